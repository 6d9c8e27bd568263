// Stand-in for makecall.exe, the URL-protocol handler that DialerMethods registers beside the client:
// "makecall.exe /number=<link>" (or "makecall.exe <link>") sends the link to the running client over
// the pipe that Program.cs writes to, in the same way, as UTF-16.
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;

namespace MakeCall
{
    static class Program
    {
        static int Main(string[] aArguments)
        {
            if (aArguments.Length == 0)
            {
                Console.Error.WriteLine("Usage: makecall.exe /number=<link>");
                return 2;
            }
            string lLink = string.Join(" ", aArguments);
            if (lLink.StartsWith("/number=", StringComparison.OrdinalIgnoreCase))
            {
                lLink = lLink.Substring(8);
            }
            try
            {
                using (NamedPipeClientStream lPipe = new NamedPipeClientStream(".", "PipeNameKeyLinkMakeCall20130128" + Environment.UserName, PipeDirection.Out, PipeOptions.None, TokenImpersonationLevel.Impersonation))
                {
                    lPipe.Connect(1000);
                    byte[] lData = Encoding.Unicode.GetBytes(lLink);
                    lPipe.Write(lData, 0, lData.Length);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The client is not running: " + e.Message);
                return 1;
            }
        }
    }
}
