using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The spirits (元神, SpiritManager and SpiritGUI: init, training, level up, strengthening, cool down)
/// and the holy beasts with their spirits (AlphardSystemManager and AlphardSystemGUI).
/// </summary>
[Collection("game")]
public class SpiritTests : IDisposable
{
    readonly ExceptionWatch watch = new ExceptionWatch();

    public void Dispose()
    {
        watch.Dispose();
    }

    static void Reply(short type, Action<Message> body)
    {
        Message m = new Message();
        body(m);
        GameFixture.Server.Send(type, m);
    }

    static bool ShowsSoon(string caption)
    {
        return GameFixture.Frames(30, () => GameFixture.Shows(caption));
    }

    /// <summary>A spirit as SpiritManager.GetSpiritFromMsg reads it.</summary>
    public static void Spirit(Message m, short id, string name, short state = 1, short pinzhi = 1, short level = 1, int total = 100, int current = 20, int gold = 50)
    {
        m.PutShort(id); m.PutShort(1); m.PutShort(state); m.PutString(name); m.PutString("ys_pic");
        m.PutShort(pinzhi); m.PutShort(level); m.PutShort(1); m.PutInt(total); m.PutInt(current);
        m.PutInt(1); m.PutInt(gold); m.PutFloat(0.5f); m.PutInt(7); m.PutInt(30);
    }

    /// <summary>The init reply (14300): 500 将魂, cool-down costs 20 silver, no cool-down running,
    /// 青龙 open and 白虎 still locked.</summary>
    static void SpiritInitReply()
    {
        Reply(MessageStruct.ID_MESSAGE_INITLHW, m =>
        {
            m.PutShort(0); m.PutInt(500); m.PutInt(0); m.PutInt(20); m.PutInt(0); m.PutShort(0); m.PutFloat(1.5f);
            m.PutShort(2);
            Spirit(m, 1, "青龙");
            Spirit(m, 2, "白虎", state: 0);
            m.PutInt(1200);
        });
    }

    /// <summary>Opens the spirit window as the HUD menu does (the menu itself is not loaded in the new
    /// role's first instance): with no data it asks for it (4300) and the reply opens the window.</summary>
    static SpiritGUI OpenSpirits()
    {
        Control.spiritManager.Reset();
        GameFixture.Server.Clear();
        SpiritManager.isNeedOpenGUI = true;
        Control.spiritManager.Init();
        GameFixture.Server.Expect(4300);
        SpiritInitReply();
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI) != null));
        GameFixture.Frames(3, () => false);
        return (SpiritGUI)Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI);
    }

    static void Close()
    {
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
        GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI);
    }
}
