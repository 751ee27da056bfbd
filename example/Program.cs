/*
 * Runs the game without a window. It reads the screen size and random seed from the command line,
 * registers and boots the Main scene, then turns each non-blank line of standard input into one
 * command, runs it and prints MainScene.Describe().
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: loads the Main scene on the stand-in engine and drives it with commands from
/// standard input, printing what the screen shows after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Because the loop requires i + 1 < args.Length, a flag given last with no value after it
        // is ignored.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "-screen-width")
            {
                Screen.width = int.Parse(args[i + 1]);
            }
            if (args[i] == "-screen-height")
            {
                Screen.height = int.Parse(args[i + 1]);
            }
            if (args[i] == "-seed")
            {
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
        }
        Application.identifier = MainScene.appIdentifier;
        SceneManager.Register("Main", MainScene.Build);
        Engine.Boot("Main");
        bool running = true;
        string line;
        // The loop stops at the end of input, or once a command returns false because the game
        // quit.
        while (running && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                running = Command(words);
                Console.WriteLine(MainScene.Describe());
            }
        }
    }

    static bool Command(string[] words)
    {
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait":
                // Run steps round(seconds / 0.02) frames, so "wait 1" runs 50 frames.
                return Engine.Run(Number(1));
            case "down":
            case "move":
                // "down" and "move" do the same thing; a press is told from a drag by whether the
                // finger was held the frame before.
                Input.mouseHeld = true;
                Input.mousePosition = new Vector3(Number(1), Number(2));
                return Engine.Step();
            case "up":
                Input.mouseHeld = false;
                return Engine.Step();
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                return Engine.Step();
            case "tap":
                MainScene.Tap(words[1]);
                return Engine.Step();
            case "slider":
                MainScene.ui.controlSlider.value = Number(1);
                return Engine.Step();
            case "pause":
            case "resume":
                // This sends OnApplicationPause to every active behaviour without running a frame.
                Engine.Pause(words[0] == "pause");
                return true;
        }
        Console.WriteLine("unknown command: " + words[0]);
        return true;
    }
}
