// Stand-in for the game's server: the console start of GameServer.Server (see Server.cs).
// Usage: dotnet run --project stubs/GameServer -- [port]   (default 15000, loopback only)
// Runs until Ctrl+C or the process ends.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = Server.DefaultPort;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer [port]");
				return 2;
			}

			Server server = new Server();
			server.Start(port);

			ManualResetEventSlim quit = new ManualResetEventSlim(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				quit.Set();
			};
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => quit.Set();
			quit.Wait();
			server.Stop();
			return 0;
		}
	}
}
