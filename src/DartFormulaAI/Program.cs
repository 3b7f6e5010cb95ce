/*
 * Keeps the program to a single instance. A named mutex marks the first process, which starts a
 * pipe listener and then runs the form. A later launch joins its arguments with '|', sends them
 * over the named pipe, raises the existing window and exits. The listener splits each message on
 * '|' and passes the parts to Form1.Instance.
 */
namespace DartFormulaAI
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    static class Program
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        private const int SW_RESTORE = 9;
        private const string MutexName = "MyUniqueDartDbApp_Mutex";
        private const string PipeName = "MyUniqueDartDbApp_Pipe";
        [STAThread]
        static void Main(string[] args)
        {
            bool createdNew;
            // createdNew is false when another process already owns the mutex; the using
            // declaration holds it for the whole run of Application.Run.
            using var mutex = new Mutex(true, MutexName, out createdNew);
            //Check if was created new, if no, someone trying to open another instance of the program.
            //instread write the message to the pipe that is listened by primary program and close the programm.
            if (!createdNew)
            {
                if (args.Length > 0)
                    SendArgsToFirstInstance(string.Join("|", args));

                BringExistingInstanceToFront();
                return;
            }

            // The listener starts before the form exists, so a message arriving while
            // Form1.Instance is still null is dropped by the null-conditional call.
            StartPipeServer();

            ApplicationConfiguration.Initialize();
            Application.Run(new Form1(args));
        }

        private static void BringExistingInstanceToFront()
        {
            var current = System.Diagnostics.Process.GetCurrentProcess();
            foreach (var process in System.Diagnostics.Process.GetProcessesByName(current.ProcessName))
            {
                // The loop skips the current process and stops after restoring the first other
                // process with the same name.
                if (process.Id == current.Id) continue;

                ShowWindow(process.MainWindowHandle, SW_RESTORE);
                SetForegroundWindow(process.MainWindowHandle);
                break;
            }
        }

        private static void StartPipeServer()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                while (true)
                {
                    // A new server is created for each client; ReadToEnd returns only once the
                    // client closes its end.
                    using var server = new NamedPipeServerStream(PipeName, PipeDirection.In);
                    server.WaitForConnection();
                    using var reader = new StreamReader(server);
                    var msg = reader.ReadToEnd();
                    if (!string.IsNullOrEmpty(msg))
                        Form1.Instance?.HandleExternalArgs(msg.Split('|'));
                }
            });
        }

        private static void SendArgsToFirstInstance(string message)
        {
            try
            {
                using var client = new NamedPipeClientStream(".", PipeName, PipeDirection.Out);
                // If no server accepts within 500 ms, the exception is swallowed and the arguments
                // are lost, but the existing window is still raised.
                client.Connect(500);
                using var writer = new StreamWriter(client);
                // Disposing the writer flushes the text and closes the pipe, which ends the
                // server's ReadToEnd.
                writer.Write(message);
            }
            catch { /* first instance may not be ready */ }
        }

    }

}
