using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The start. Each line of standard input is one frame: the key names held (KeyCode names,
/// space-separated), optionally "xN" to hold them N frames; an empty line is a frame with nothing
/// held. Prints the game's log lines and each state change; ends at the end of input or when the
/// game quits. "--sandbox" starts the sandbox.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Run(Console.In, Array.IndexOf(args, "--sandbox") >= 0);
    }

    public static void Run(TextReader input, bool sandbox)
    {
        Levels.Register(sandbox);
        Application.LoadLevel(sandbox ? "Level1" : "Intro");
        string state = null, level = null;
        string line;
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            var keys = new List<KeyCode>();
            int frames = 1;
            foreach (string token in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Regex.IsMatch(token, "^x[0-9]+$")) frames = int.Parse(token.Substring(1));
                else if (Enum.TryParse(token, true, out KeyCode key)) keys.Add(key);
                else Console.Error.WriteLine("Unknown key: " + token);
            }
            Host.SetKeys(keys.ToArray());
            for (int i = 0; i < frames && !Host.QuitRequested; i++)
            {
                Host.Frame();
                if (Application.loadedLevelName != level)
                {
                    level = Application.loadedLevelName;
                    Console.WriteLine("[frame " + Time.frameCount + "] level " + level);
                }
                string now = GameLogic.game != null && GameLogic.game.state != null ? GameLogic.game.state.GetType().Name : null;
                if (now != state)
                {
                    state = now;
                    Console.WriteLine("[frame " + Time.frameCount + "] state " + state);
                }
            }
        }
        if (Host.QuitRequested) Console.WriteLine("[frame " + Time.frameCount + "] quit");
    }
}
