// Stand-in for what the Android host and its SDKs record: the lines the Android, ad and analytics
// stand-ins write go to standard error and to host.log in the game's data folder, where tests read them.
using System;
using System.IO;
using UnityEngine;

public static class HostLog
{
    public static void Write(string line)
    {
        Console.Error.WriteLine(line);
        File.AppendAllText(Path.Combine(Application.persistentDataPath, "host.log"), line + "\n");
    }
}
