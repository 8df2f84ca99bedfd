// stand-in for the game's server; not the real one.
// Usage: dotnet run --project stubs/GameServer -- [port]   (default 8765; 0 picks a free port)
// Runs until Ctrl+C or the process is ended. It never reads stdin, so it can run in the background.

using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8765;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: GameServer [port]");
                return 2;
            }

            using (GameServerHost host = new GameServerHost(port))
            {
                host.Output = Console.Out;
                host.Start();
                Console.WriteLine("GameServer stand-in listening on " + host.Url);

                // Stop on Ctrl+C (SIGINT), SIGTERM or SIGHUP; stdin is never read.
                ManualResetEvent stop = new ManualResetEvent(false);
                Action<PosixSignalContext> onSignal = ctx => { ctx.Cancel = true; stop.Set(); };
                using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
                using (PosixSignalRegistration.Create(PosixSignal.SIGHUP, onSignal))
                {
                    stop.WaitOne();
                }
                Console.WriteLine("GameServer stand-in stopping");
            }
            return 0;
        }
    }
}
