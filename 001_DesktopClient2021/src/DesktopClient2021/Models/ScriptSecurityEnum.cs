/*
 * Three script-security policies: allow all, ask for confirmation, or block all.
 */
using Newtonsoft.Json;

namespace DesktopClient2021.Models
{
    public enum ScriptSecurityEnum
    {
        AllowAll,
        AskForConfirmation,
        BlockAll
    }



}
