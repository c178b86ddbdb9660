// The player: the engine's part of starting the game (a stand-in for the Unity player, which
// no registry serves). It loads "Title" and reads one command a line from standard input:
// tap NAME, down NAME, up NAME, wait SECONDS, show, quit. PlayerPrefs live in the file named by
// the PLAYERPREFS environment variable, or PlayerPrefs.txt in the working folder.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    public static void Main()
    {
        PlayerPrefs.Load(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt");
        Scenes.Register();
        SceneManager.LoadScene("Title");
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "": break;
                case "tap": Host.Tap(argument); break;
                case "down": Host.Down(argument); break;
                case "up": Host.Up(argument); break;
                case "wait": Host.Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                case "show": Host.Print(Host.Show()); break;
                case "quit": PlayerPrefs.Save(); return;
                default: Host.Print("unknown command: " + line); break;
            }
        }
        PlayerPrefs.Save();
    }
}
