using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game once, as the player does: the run folders, the Control object of the first scene,
/// and frames until the login step. The game keeps its state in statics, so every test shares it.
/// </summary>
public class GameFixture
{
    public static readonly string Run = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    public GameFixture()
    {
        if (Control.guiManager != null) return;
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "src", "Resources"))) dir = Path.GetDirectoryName(dir);
        Directory.CreateDirectory(Run);
        Directory.SetCurrentDirectory(Run);
        Host.ResourcesPath = Path.Combine(dir, "src", "Resources");
        Host.DataPath = Path.Combine(Run, "data");
        Host.PersistentDataPath = Path.Combine(Run, "persistent");
        Directory.CreateDirectory(Host.PersistentDataPath);
        new GameObject("Control").AddComponent<Control>();
        Frames(200, () => Control.gameStatus == Control.STATUS_LOGO);
    }

    /// <summary>Runs frames until the condition holds, at most max frames; returns the condition.</summary>
    public static bool Frames(int max, Func<bool> until)
    {
        for (int i = 0; i < max; i++)
        {
            if (until()) return true;
            Host.Frame();
        }
        return until();
    }

    /// <summary>A server reply framed as the game's Message reads it: the 22-byte header, then the body.</summary>
    public static byte[] Frame(short type, Message body)
    {
        byte[] data = body.GetData();
        using (MemoryStream ms = new MemoryStream())
        using (BinaryWriter w = new BinaryWriter(ms))
        {
            w.Write(22 + data.Length);
            w.Write(type);
            w.Write((short)0);
            w.Write(7);
            w.Write(0);
            w.Write(10001);
            w.Write(type);
            w.Write(data);
            return ms.ToArray();
        }
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
