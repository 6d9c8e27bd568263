/*
 * Receives text messages from one client at a time on a named pipe and raises each complete
 * message as OnMessageReceived. Start creates a message-mode server stream restricted to the
 * current Windows user and begins an asynchronous wait. WaitForConnectionCallBack then starts
 * reading into a fresh Info, and EndReadCallBack keeps appending 2048-byte chunks decoded as
 * UTF-16 until the pipe reports the message complete. After each message, or an empty read, the
 * stream is disconnected and a new wait begins, so the server loops until Stop sets mStopping and
 * closes the stream. The callbacks check mStopping both outside and inside mStreamLock before
 * touching the stream again.
 */
using DesktopClient2021.Models;

using System;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace DesktopClient2021
{
    internal class NamedPipeServer: IDisposable
    {
        /// <summary>
        /// Per-connection read state: a reusable receive buffer plus the text gathered so far. A
        /// new instance for each connection keeps clients' text apart.
        /// </summary>
        protected class Info
        {
            public readonly byte[] Buffer;

            public readonly StringBuilder StringBuilder;
            public Info()
            {
                Buffer = new byte[cReadBufferSize];
                StringBuilder = new StringBuilder();
            }
        }

        public event EventHandler<LogEventArgs> OnLog;
        public event EventHandler<StringEventArgs> OnMessageReceived;

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetNamedPipeClientProcessId(IntPtr Pipe, out uint ClientProcessId);

        private readonly object mStreamLock = new object();
        private const int cReadBufferSize = 2048;
        private NamedPipeServerStream mPipeServerStream;
        private readonly string mPipeName;
        private bool mStopping;

        /// <summary>
        /// Rejects null or empty names up front; the pipe itself is not created until Start.
        /// </summary>
        public NamedPipeServer(string aPipeName)
        {
            if (String.IsNullOrEmpty(aPipeName))
                throw new ArgumentException("PipeName must have a value");

            mPipeName = aPipeName;
        }

        /// <summary>
        /// Releases the pipe stream only if Start created one.
        /// </summary>
        protected virtual void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                if (mPipeServerStream != null)
                {
                    mPipeServerStream.Dispose();
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Logging is skipped when no handler is attached.
        /// </summary>
        protected void Log(LogLevelEnum aLevel, string aMessage)
        {
            if (OnLog != null)
            {
                OnLog(this, new LogEventArgs() { LogLevel = aLevel, Message = aMessage });
            }
        }
        /// <summary>
        /// A failure to start the read is logged rather than thrown, so no further read is queued
        /// for this connection.
        /// </summary>
        protected void BeginRead(Info aInfo)
        {
            try
            {
                mPipeServerStream.BeginRead(aInfo.Buffer, 0, cReadBufferSize, EndReadCallBack, aInfo);
            }
            catch (Exception e)
            {
                Log(LogLevelEnum.Warning, "Exception:  " + e.Message);
            }
        }


        /// <summary>
        /// Runs on a thread-pool callback. A positive byte count continues or finishes the message,
        /// while zero means the client closed its end.
        /// </summary>
        protected void EndReadCallBack(IAsyncResult aResult)
        {
            int lNumberOfBytesRead = mPipeServerStream.EndRead(aResult);
            if (lNumberOfBytesRead > 0)
            {
                var lInfo = (Info)aResult.AsyncState;
                // Encoding.Unicode is UTF-16LE, so one 2048-byte chunk holds up to 1024 UTF-16
                // code units.
                lInfo.StringBuilder.Append(Encoding.Unicode.GetString(lInfo.Buffer, 0, lNumberOfBytesRead));

                // In message mode a message longer than the buffer arrives in several reads, and
                // the same Info is passed on so they concatenate.
                if (!mPipeServerStream.IsMessageComplete)
                {
                    BeginRead(lInfo);
                }
                else
                {
                    // Trailing NUL characters the client may have written are removed before the
                    // text is raised.
                    string lMessage = lInfo.StringBuilder.ToString().TrimEnd('\0');
                    FireMessageReceivedEvent(lMessage);

                    // maxNumberOfServerInstances is 1, so this single stream must be disconnected
                    // before the next client can connect.
                    mPipeServerStream.Disconnect();
                    mPipeServerStream.BeginWaitForConnection(WaitForConnectionCallBack, null);
                }
            }
            else
            {
                if (!mStopping)
                {
                    // mStopping is checked again under the lock so that a stop requested meanwhile
                    // does not restart the wait on a closed stream.
                    lock (mStreamLock)
                    {
                        if (!mStopping)
                        {
                            mPipeServerStream.Disconnect();
                            mPipeServerStream.BeginWaitForConnection(WaitForConnectionCallBack, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Completes the pending connection and starts reading its first message unless the server
        /// is stopping.
        /// </summary>
        protected void WaitForConnectionCallBack(IAsyncResult aResult)
        {
            if (!mStopping)
            {
                lock (mStreamLock)
                {
                    if (!mStopping)
                    {
                        mPipeServerStream.EndWaitForConnection(aResult);
                        BeginRead(new Info());
                    }
                }
            }
        }

        protected void FireMessageReceivedEvent(string aMessage)
        {
            if (OnMessageReceived != null)
            {
                OnMessageReceived(this, new StringEventArgs() { Value = aMessage });
            }
        }

        /// <summary>
        /// Errors during creation are logged, not thrown, and leave the server without a stream.
        /// </summary>
        public void Start()
        {
            try
            {
                Log(LogLevelEnum.Trace, "Starting NamedPipeServer " + mPipeName);

                // Create a PipeSecurity object and set the required access control  
                var lAccessControl = new PipeSecurity();
                SecurityIdentifier lCurrentUser;
                using (var lIdentity = WindowsIdentity.GetCurrent())
                {
                    lCurrentUser = lIdentity.User;
                }
                // Only the SID of the user running the process is granted access, and only these
                // read, write, attribute, permission and synchronize rights.
                lAccessControl.AddAccessRule(new PipeAccessRule(lCurrentUser,
                                                               PipeAccessRights.ReadWrite
                                                                 | PipeAccessRights.ReadData
                                                                 | PipeAccessRights.WriteData
                                                                 | PipeAccessRights.ReadAttributes
                                                                 | PipeAccessRights.WriteAttributes
                                                                 | PipeAccessRights.ReadExtendedAttributes
                                                                 | PipeAccessRights.WriteExtendedAttributes
                                                                 | PipeAccessRights.ReadPermissions
                                                                 | PipeAccessRights.Synchronize,
                                                               AccessControlType.Allow));

                // One instance, bidirectional, message mode and asynchronous, with Int32.MaxValue
                // for both buffer size hints.
                mPipeServerStream = new NamedPipeServerStream(mPipeName,
                                                              PipeDirection.InOut,
                                                              1,
                                                              PipeTransmissionMode.Message,  // important -- client must connect in Message mode, reading is done in Message mode
                                                              PipeOptions.Asynchronous,
                                                              Int32.MaxValue,
                                                              Int32.MaxValue,
                                                              lAccessControl);
                                              
                mPipeServerStream.BeginWaitForConnection(WaitForConnectionCallBack, null);
            }
            catch (Exception e)
            {
                Log(LogLevelEnum.Error, "Exception in NamedPipeServer.Start():  " + e.Message);
            }
        }

        /// <summary>
        /// mStopping is set before closing so that callbacks fired by the close skip reconnecting.
        /// If Start never created the stream, the resulting exception is caught and logged as a
        /// warning.
        /// </summary>
        public void Stop()
        {
            try
            {
                Log(LogLevelEnum.Info, String.Format("Stopping NamedPipeServer " + mPipeName));

                mStopping = true;

                try
                {
                    if (mPipeServerStream.IsConnected)
                    {
                        mPipeServerStream.Disconnect();
                    }
                }
                finally
                {
                    // The finally block closes the stream even when Disconnect throws.
                    mPipeServerStream.Close();
                }
            }
            catch (Exception e)
            {
                Log(LogLevelEnum.Warning, "Exception in TNamedPipeServer.Stop():  " + e.Message);
            }
        }

    }

}
