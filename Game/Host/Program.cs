using System;

namespace Host
{
    /// <summary>
    /// The game's host example: starts the game, then reads one command a line from standard input and
    /// prints the screen after each. At the end of input the game quits, as with the command quit.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var host = new GameHost();
            host.Start();
            Console.WriteLine(host.Screen());
            Console.Out.Flush();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    Console.WriteLine(host.Command(line));
                    Console.Out.Flush();
                }
            }
            Console.WriteLine(host.Command("quit"));
        }
    }
}
