// The Player: the short host program that does the Unity engine's part for this client (see README).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// Returns 2 without starting anything when --config is missing, and 0 once the host asks
        /// to quit.
        /// </summary>
        public static int Main(string[] args)
        {
            string config = null, prefs = "prefs";
            // A flag is read only when a value follows it, so a trailing "--prefs" is ignored;
            // other arguments are skipped one at a time.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--config") config = args[++i];
                else if (args[i] == "--prefs") prefs = args[++i];
            }
            if (config == null)
            {
                Console.Error.WriteLine("usage: Player --config http://127.0.0.1:PORT/config [--prefs DIR]");
                return 2;
            }

            var host = new PlayerHost(config, prefs);
            // Reads stdin on a background thread into a queue so the frame loop never blocks on
            // ReadLine, and the thread does not keep the process alive once Main returns.
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
            }) { IsBackground = true };
            reader.Start();

            host.Start();
            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            // The end of input does not stop the loop; only Quit does, so a script must end with
            // "quit".
            while (!host.Quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                // Takes at most one command per pass, and none until the last wait has passed;
                // "wait 2" at 10 s holds commands until 12 s while frames keep ticking.
                if (now >= waitUntil && lines.TryTake(out string command))
                {
                    double wait = host.Execute(command, Console.Out);
                    if (wait > 0) waitUntil = now + wait;
                }
                // Each frame gets the real seconds since the previous pass; the first one counts
                // from the clock's start.
                host.Tick((float)(now - last));
                last = now;
                // The 15 ms sleep caps the loop at about 66 passes a second.
                Thread.Sleep(15);
            }
            return 0;
        }
    }
}
