/*
 * Extends ButtonTag with a plugin id, which is -1 until assigned.
 */
using DesktopClient2021.Models;

namespace DesktopClient2021
{
    public class ButtonPluginTag : ButtonTag
    {
        public int PluginId { get; set; } = -1;
    }
}
