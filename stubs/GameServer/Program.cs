// Stand-in for the game server: dotnet run --project stubs/GameServer -- <port> [--playerless]
// serves the game and the sign-in service on 127.0.0.1:<port> until it is stopped.
using System;
using System.IO;
using System.Threading;

public static class Program
{
	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		GameServer server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "ServerData.json"));
		server.Playerless = Array.IndexOf(args, "--playerless") >= 0;
		server.Start();
		Console.Error.WriteLine("GameServer: listening on 127.0.0.1:" + port + (server.Playerless ? ", new accounts have no player" : string.Empty));
		Thread.Sleep(Timeout.Infinite);
	}
}
