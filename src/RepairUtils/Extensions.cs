/*
 * Extension helpers that turn a process exit into an awaitable task and fill a progress
 * placeholder in message text.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace VstoInstaller.RepairUtils
{
    public static class Extensions
    {
        public static Task ExitedAsync(this Process p)
        {
            var tcs = new TaskCompletionSource<object>();

            p.EnableRaisingEvents = true;
            p.Exited += (s, e) => tcs.TrySetResult(null);

            // Checked after subscribing so that an exit which already happened still completes the
            // task; TrySetResult tolerates both paths firing.
            if (p.HasExited)
            {
                tcs.TrySetResult(null);
            }

            return tcs.Task;
        }

        public static string ToDownloadProgress(this string s, string progress)
        {
            return s.Replace("{{ progress }}", progress);
        }
    }
}
