/*
 * Wraps a Process's exit in a Task that completes once the process has exited.
 */
using System.Diagnostics;
using System.Threading.Tasks;

namespace KPUApp.Extensions
{
    public static class ExtensionMethod
    {
        public static Task ExitedAsync(this Process p)
        {
            var tcs = new TaskCompletionSource<object>();

            // Exited is raised only when EnableRaisingEvents is on. Subscribing before the
            // HasExited check means no exit is missed, and TrySetResult keeps a double completion
            // harmless.
            p.EnableRaisingEvents = true;
            p.Exited += (s, e) => tcs.TrySetResult(null);

            // The process may already have exited before the handler was attached
            if (p.HasExited)
            {
                tcs.TrySetResult(null);
            }

            return tcs.Task;
        }
    }
}
