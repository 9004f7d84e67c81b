// The host's part, as Unity's player does it: sets the run folders, creates what the first scene
// holds (the Main Camera and the Control object) and runs frames, feeding the input that an input
// script gives.
//
//   dotnet run --project player -- INPUT_SCRIPT [RESOURCES_DIR] [RUN_DIR]
//
// Input script, one command a line (# starts a comment):
//   wait N            run N frames
//   click X Y         click at the GUI point (X, Y), then run a frame
//   click "TEXT"      click what the last screen shows with that caption or texture name (a control
//                     first, the first drawn that a click at its centre reaches), then run a frame
//   tap X Y           tap a finger at (X, Y): a touch (and mouse button 0), not a GUI click (the game's own buttons, e.g.
//                     the HUD's attack and skills, answer touches only), then run a frame; the touch
//                     ends in the next frame
//   tap "TEXT"        tap what click "TEXT" would click
//   press X Y         press and hold at (X, Y) (mouse button and finger), then run a frame; it stays
//                     held through the frames after it (wait N) until a release: the joystick, a drag,
//                     a GUI button held down
//   release X Y       let the press go at (X, Y), then run two frames; a press, frames, and a release at
//                     another point make a drag: the finger moves there in the first frame and is
//                     lifted in the second
//   type TEXT         type TEXT into the open keyboard or the focused field, then run a frame
//   key NAME          press a key (KeyCode name), then run a frame
//   screen            print the last frame's screen record
// Frames are paced to the engine's frame step in real time, as on a device, so that the servers'
// replies come in the frames they would.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    static Stopwatch clock;
    static long frames;

    static void Frame()
    {
        int ahead = (int)(++frames * Host.FrameStep * 1000 - clock.ElapsedMilliseconds);
        if (ahead > 0) Thread.Sleep(ahead);
        Host.Frame();
    }

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Player INPUT_SCRIPT [RESOURCES_DIR] [RUN_DIR]");
            return 2;
        }
        string[] script = File.ReadAllLines(args[0]);
        string resources = Path.GetFullPath(args.Length > 1 ? args[1] : "src/Resources");
        string run = Path.GetFullPath(args.Length > 2 ? args[2] : "run");
        Directory.CreateDirectory(run);
        Directory.SetCurrentDirectory(run);
        Host.ResourcesPath = resources;
        Host.DataPath = Path.Combine(run, "data");
        Host.PersistentDataPath = Path.Combine(run, "persistent");
        Directory.CreateDirectory(Host.DataPath);
        Directory.CreateDirectory(Host.PersistentDataPath);

        // What a new Unity scene holds: the camera tagged MainCamera, and the game's Control object.
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("Control").AddComponent<Control>();
        clock = Stopwatch.StartNew();

        foreach (string raw in script)
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "wait":
                    for (int i = int.Parse(rest); i > 0 && !Host.QuitRequested; i--) Frame();
                    break;
                case "click":
                case "tap":
                    if (rest.StartsWith("\""))
                    {
                        string caption = rest.Trim('"');
                        if (!(command == "tap" ? GUIRecord.Tap(caption) : GUIRecord.Click(caption)))
                            Console.WriteLine("# nothing on the screen shows " + rest);
                    }
                    else
                    {
                        string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (command == "tap") GUIRecord.Tap(float.Parse(xy[0]), float.Parse(xy[1]));
                        else GUIRecord.Click(float.Parse(xy[0]), float.Parse(xy[1]));
                    }
                    Frame();
                    break;
                case "press":
                case "release":
                    string[] at = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (command == "press") GUIRecord.Press(float.Parse(at[0]), float.Parse(at[1]));
                    else GUIRecord.Release(float.Parse(at[0]), float.Parse(at[1]));
                    Frame();
                    if (command == "release") Frame();
                    break;
                case "type":
                    GUIRecord.Type(rest);
                    Frame();
                    break;
                case "key":
                    if (!GUIRecord.Key(rest)) Console.WriteLine("# no key named " + rest);
                    Frame();
                    break;
                case "screen":
                    Console.WriteLine("== frame " + Time.frameCount + ", Control.gameStatus " + Control.gameStatus);
                    Console.WriteLine(GUIRecord.Print());
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + line);
                    return 2;
            }
            if (Host.QuitRequested) break;
        }
        Host.Stop();
        return 0;
    }
}
