// The start: `dotnet run --project Host` loads "splashscreen" and runs the typed command lines of standard
// input through GamePlayer (its header lists the commands); end of input quits.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var player = new GamePlayer(Console.Out);
            player.Start(args.Length > 0 ? args[0] : "splashscreen");
            string line;
            while (!player.HasQuit && (line = Console.ReadLine()) != null) player.Do(line);
            player.Quit();
            Console.Out.Flush();
            return 0;
        }
    }
}
