// Game server stand-in (the real game server is not available here): command line entry.
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// dotnet run --project stubs/GameServer -- --port N [--seed S] [--bundle-hash H]
    /// Then, on stdin: "push code type json" sends a push to every client; "clients"; "quit".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            ServerSettings settings = new ServerSettings();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port":
                        settings.Port = int.Parse(value);
                        i++;
                        break;
                    case "--seed":
                        settings.Seed = int.Parse(value);
                        i++;
                        break;
                    case "--bundle-hash":
                        settings.BundleHash = value;
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("usage: GameServer --port N [--seed S] [--bundle-hash H]");
                        return 2;
                }
            }

            GameServerHost host = GameServerHost.Start(settings);
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                quit.Set();
            };

            Thread commands = new Thread(() => ReadCommands(host, quit));
            commands.IsBackground = true;
            commands.Start();
            quit.WaitOne();
            host.Stop();
            return 0;
        }

        /// <summary>
        /// When stdin ends the server keeps running until Ctrl+C.
        /// </summary>
        private static void ReadCommands(GameServerHost host, ManualResetEvent quit)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    continue;
                }

                int type;
                switch (parts[0])
                {
                    case "quit":
                        quit.Set();
                        return;
                    case "clients":
                        foreach (ClientSession session in host.Clients())
                        {
                            host.Log("[client #" + session.Id + "] key " + (session.Key != null ? "set" : "none") + ", session " + session.SessionId);
                        }

                        break;
                    case "push":
                        if (parts.Length < 3 || !int.TryParse(parts[2], out type))
                        {
                            host.Log("usage: push <code> <type> <json>");
                            break;
                        }

                        host.PushAllRaw(parts[1], type, parts.Length > 3 ? parts[3] : "{}");
                        break;
                    default:
                        host.Log("commands: push <code> <type> <json> | clients | quit");
                        break;
                }
            }
        }
    }
}
