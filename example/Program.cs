using System;

/// <summary>
/// dotnet run --project example -- "SCENE" &lt; commands.txt
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.WriteLine("usage: example \"1 Main Menu\"|\"2 Game\"|Editor|Test < commands");
			return 2;
		}
		Runner.Run(args[0], Console.In, Console.Out);
		return 0;
	}
}
