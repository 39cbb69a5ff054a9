using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene and reads keys from standard input, separated by white space, until
/// it ends. Exits 1 if a script threw. Usage: play [--seed N]
/// </summary>
public static class Program {
    public static int Main(string[] args) {
        int? seed = null;
        if (args.Length == 2 && args[0] == "--seed" && int.TryParse(args[1], out int n)) {
            seed = n;
        } else if (args.Length > 0) {
            Console.Error.WriteLine("usage: play [--seed N]");
            return 2;
        }
        Session session = new Session(Console.Out, seed);
        string line;
        while ((line = Console.In.ReadLine()) != null) {
            session.Run(line);
        }
        return EngineLoop.exceptions > 0 ? 1 : 0;
    }
}
