/*
 * The start: does the engine host's part. Starts the game server stand-in unless GAME_SERVER_URL is
 * set (its accounts kept in server.json in the data folder), loads the scene, lets sign-in settle,
 * then reads commands from standard input until quit or the end of input. Standard output carries
 * only the commands' output; logs go to standard error.
 */
using System;
using System.Text;
using UnityEngine;

static class Program
{
    static int Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        GameServer.Server server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
        {
            server = new GameServer.Server(0, System.IO.Path.Combine(Application.persistentDataPath, "server.json"));
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            Console.Error.WriteLine("game server on " + server.Url);
        }

        try
        {
            EngineHost.LoadScene(Scene.Build);
            EngineHost.Run(1f);
            // Sign-in settles when the loading screen closes or the WX loading screen asks for the button.
            for (int i = 0; i < 90 && GameObject.Find("Canvas/LoadingUI") != null && GameObject.Find("Canvas/WXLoadingUI") == null; i++)
                EngineHost.Run(0.1f);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "")
                continue;
            Console.WriteLine("> " + line);
            if (line == "quit")
                break;
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                if (!(e is Commands.Refused))
                    Console.Error.WriteLine(e);
            }
        }

        if (server != null)
            server.Dispose();
        return 0;
    }
}
