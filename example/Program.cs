using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: the host's part of Unity. Builds the scenes, loads Title and runs the typed commands
/// from standard input until quit, the end of input or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PLAYERPREFS")))
            Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"));
        Scenes.Register();
        EngineHost.LoadScene("Title");
        EngineHost.RunFrame(1f / 60f);
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line))
        {
        }
    }
}
