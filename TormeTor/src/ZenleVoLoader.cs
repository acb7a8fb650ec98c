/*
 * Runs load.exe from the assembly's own directory with command-line arguments. Each non-empty
 * stdout line is forwarded to CommunicationMessageReceived, and each non-empty stderr line to
 * CommunicationErrorReceived. The task completes with the process exit code. The events fire on
 * Process callback threads, not on the caller's thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using TormeTor.Helpers;

namespace TormeTor
{
    public class ZenleVoLoader : IUPhilLoader
    {
        /// <summary>
        /// Holds the process only while it runs and is reset to null after exit. Overlapping loads
        /// would overwrite it.
        /// </summary>
        protected Process processAsync;

        public delegate void CommunicationMessageReceivedHandler(string message);
        public event CommunicationMessageReceivedHandler CommunicationMessageReceived;

        public delegate void CommunicationErrorReceivedHandler(string message);
        public event CommunicationErrorReceivedHandler CommunicationErrorReceived;


        public ZenleVoLoader()
        {  
        }
        private async Task<int> RunProcessAsync(string args)
        {
            string loadExePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "load.exe");

            processAsync = new Process
            {
                StartInfo = { FileName = loadExePath, Arguments = args, UseShellExecute = false, CreateNoWindow = true,WindowStyle =ProcessWindowStyle.Hidden, RedirectStandardOutput = true, RedirectStandardError = true },
                EnableRaisingEvents = true
            };

            // Because of ConfigureAwait(false), the code after this await may run on a thread-pool
            // thread.
            int r = await RunProcessAsync(processAsync).ConfigureAwait(false);
            processAsync = null;

            return r;
        }

        private Task<int> RunProcessAsync(Process process)
        {
            var tcs = new TaskCompletionSource<int>();

            // This handler fires only because EnableRaisingEvents was set when the process was
            // built. All three handlers are attached before Start so no early event is missed.
            process.Exited += (s, ea) => tcs.SetResult(process.ExitCode);
            process.OutputDataReceived += OutputDataReceived;
            process.ErrorDataReceived += ErrorDataReceived;


            if (!process.Start())
            {
                throw new InvalidOperationException("Could not start process: " + process);
            }

            // The asynchronous line reads start only after Start succeeds. Without them the
            // Output/ErrorDataReceived handlers would never run.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            return tcs.Task;
        }

        private void ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Data is null when the stream closes, and blank lines are also dropped, so listeners
            // see only text.
            if (!string.IsNullOrEmpty(e.Data))
            {
                CommunicationErrorReceived?.Invoke(e.Data);
            }
        }

        private void OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Data))
            { 
                CommunicationMessageReceived?.Invoke(e.Data);
            }
        }

        public async Task<int> LoadZenleVoFirmwareAsync()
        {
            string args = "-firmware";

            // Passes the firmware flag and returns load.exe's exit code unchanged.
            return await RunProcessAsync(args);
        }


        public bool IsZenleVoAttached()
        {
            return Utilities.IsZenleVoAttached();
        }


    }
}
