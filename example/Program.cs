// The example: starts the game as the engine would (start-up hooks, then scene 0) and keeps the frame
// loop going at 60 frames a second, reading one command a line on standard input (see README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    private const float FrameTime = 1f / 60f;

    public static int Main()
    {
        // The background thread below fills this queue so the frame loop never blocks on console
        // input; CompleteAdding at end of input is what later makes IsCompleted true.
        BlockingCollection<string> commands = new BlockingCollection<string>();
        // IsBackground lets the process end when Main returns, even while this thread still waits
        // in ReadLine.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        GameHost.Start();
        // Seconds of frames still to run before the next command is taken; "wait 0.5" sets 0.5,
        // and subtracting 1/60 each frame lets about 30 frames pass before the next line is read.
        float waitFor = 0f;
        Stopwatch clock = Stopwatch.StartNew();
        while (!EngineLoop.QuitRequested)
        {
            // At most one command is taken per frame, and none while a wait is still running;
            // TryTake returns at once when the queue is empty, so ticking goes on without input.
            if (waitFor <= 0f && commands.TryTake(out string command))
            {
                waitFor = Execute(command);
            }
            else if (waitFor <= 0f && commands.IsCompleted)
            {
                // The end of the input quits as the quit command does, so what the game set is kept.
                Application.Quit();
            }
            EngineLoop.Tick(FrameTime);
            waitFor -= FrameTime;
            // Sleeps for what is left of the 1/60 s budget, timed from the last Restart, so the
            // command and the tick are included: a frame that took 5 ms sleeps (int)(16.67 - 5) =
            // 11 ms. A frame over budget does not sleep and is not made up later.
            int sleep = (int)(FrameTime * 1000f - clock.ElapsedMilliseconds);
            if (sleep > 0)
            {
                Thread.Sleep(sleep);
            }
            clock.Restart();
        }
        Console.WriteLine($"Stopped after {Time.frameCount} frames, {EngineLoop.ErrorCount} errors logged.");
        return 0;
    }

    /// <summary>
    /// Runs one command; returns the seconds to run frames before the next one is read.
    /// </summary>
    private static float Execute(string command)
    {
        // Splits into at most two parts, the command word and the rest, so arguments keep their
        // inner spaces; an empty or all-blank line yields no parts and does nothing.
        string[] p = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0)
        {
            return 0f;
        }
        string arg = p.Length > 1 ? p[1].Trim() : "";
        try
        {
            switch (p[0].ToLowerInvariant())
            {
                case "press":
                    string[] k = arg.Split(' ');
                    KeyCode key = Enum.Parse<KeyCode>(k[0], true);
                    EngineLoop.KeyDown(key);
                    // With a duration ("press Space 0.5"), frames run inside this call for that
                    // time and the key is then released; without one, the key stays down until a
                    // "release" command.
                    if (k.Length > 1)
                    {
                        float hold = float.Parse(k[1], CultureInfo.InvariantCulture);
                        EngineLoop.Run(hold, FrameTime);
                        EngineLoop.KeyUp(key);
                    }
                    return 0f;
                case "release":
                    EngineLoop.KeyUp(Enum.Parse<KeyCode>(arg, true));
                    return 0f;
                case "click":
                    GameObject target = GameHost.FindActive(arg);
                    // Click runs only when an active object with that name was found, thanks to
                    // the short-circuit &&.
                    Console.WriteLine(target != null && PointerHost.Click(target) ? $"> clicked {arg}" : $"> nothing to click named {arg}");
                    return 0f;
                case "type":
                    EngineLoop.TypeText(arg);
                    return 0f;
                case "look":
                    string[] xy = arg.Split(' ');
                    // "look x y" needs both numbers; a missing y throws IndexOutOfRangeException,
                    // which the handler below turns into a "bad command" message.
                    EngineLoop.SetAxis("Mouse X", float.Parse(xy[0], CultureInfo.InvariantCulture));
                    EngineLoop.SetAxis("Mouse Y", float.Parse(xy[1], CultureInfo.InvariantCulture));
                    return 0f;
                case "wait":
                    // The returned seconds become waitFor in Main; zero or a negative number lets
                    // the next command be read on the very next frame.
                    return float.Parse(arg, CultureInfo.InvariantCulture);
                case "quit":
                    Application.Quit();
                    return 0f;
                default:
                    Console.WriteLine($"> unknown command: {command}");
                    return 0f;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // An unknown key name throws ArgumentException from Enum.Parse, a bad or empty number
            // throws FormatException, and a missing argument throws IndexOutOfRangeException.
            // These are reported and the loop goes on; any other exception leaves Main.
            Console.WriteLine($"> bad command: {command} ({e.Message})");
            return 0f;
        }
    }
}
