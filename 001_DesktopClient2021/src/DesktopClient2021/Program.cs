/*
 * Entry point that lets only one instance run in a session. A named mutex decides: a later
 * instance sends a request over a per-user named pipe for the running one to come to the front and
 * then exits, while the first instance runs the sign-in form.
 */
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DesktopClient2021
{

  static class Program
  {

    [STAThread]
    static void Main()
    {
      // The Local\ prefix scopes the mutex to the current session; every instance must use the
      // same name for the check to work.
      using (Mutex m = new Mutex(false, "Local\\7A6ACD17-821E-4C3D-A9D7-73C6A3C5BAEF"))
      {
        // WaitOne(0) tests without waiting, and false means another process owns the mutex. The
        // owner keeps the mutex until the using block ends, which happens only after
        // Application.Run returns.
        if (!m.WaitOne(0, false))
        {
          // Another instance is already running. Try to send it a BringToFront message
          try
          {
            using (NamedPipeClientStream PipeClient = new NamedPipeClientStream
                  (".", "PipeNameKeyLinkMakeCall20130128" + Environment.UserName, PipeDirection.Out, PipeOptions.None, TokenImpersonationLevel.Impersonation))
            {
              // Connect throws if no server accepts within 1000 ms, and the empty catch then lets
              // this instance exit quietly.
              PipeClient.Connect(1000);
              if (PipeClient.IsConnected)
              {
                // The message is sent as UTF-16 bytes, so the receiving side has to decode it with
                // the same encoding.
                byte[] PipeClientData = Encoding.Unicode.GetBytes("BringToFront");
                PipeClient.Write(PipeClientData, 0, PipeClientData.Length);
              }
            }
          }
          catch
          {

          }
        }
        else
        {
          
          // Start the application normally
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);

          Application.Run(new SigninForm());
          
        }
      }
    }
    
  }
}
