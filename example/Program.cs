using System;

/// <summary>
/// The start: `dotnet run --project example` plays the game from its logo, taking typed lines
/// (README lists them). `--server PORT` runs the game server stand-in instead.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if(args.Length == 2 && args[0] == "--server")
		{
			Server.GameServer server = new Server.GameServer(int.Parse(args[1]));
			server.Start();
			Console.WriteLine("game server on 127.0.0.1:" + server.Port);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
		new Host().Run(Console.In, Console.Out);
		return 0;
	}
}
