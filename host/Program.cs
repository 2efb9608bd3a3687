// dotnet run --project host [--send "OBJECT METHOD VALUE"]... : boots the game, then reads commands, one a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        List<string> sends = new List<string>();
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--send")
                sends.Add(args[++i]);
        UnityPlayer.Boot(sends);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!UnityPlayer.Run(line, Console.Out))
                    break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        PlayerPrefs.Save();
    }
}
