// Starts the game: builds the scene, then reads one command a line (see README.md).
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string saves = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "balance-game");
        Directory.CreateDirectory(saves);
        Host host = new Host(saves, Array.IndexOf(args, "--keyboard") >= 0, Array.IndexOf(args, "--debug") >= 0);
        string line;
        while (!host.Stopped && (line = Console.ReadLine()) != null)
        {
            string output = host.Execute(line.Trim());
            if (output.Length > 0) Console.WriteLine(output.TrimEnd());
        }
    }
}
