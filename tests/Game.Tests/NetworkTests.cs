/*
 * Drives the client's message layer against the shared test server: a request built with Message
 * and Send must arrive field by field at the server, and framed replies pushed into the receive
 * queue in pieces must be joined back. Login replies are framed and handed straight to the message
 * handler, which either fills the server list or raises a tip. Every class here is in the "game"
 * collection and shares one running game, so each test puts back what it changes (server list,
 * game status, open windows) before the next one runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[Collection("game")]
public class NetworkTests
{
    /// <summary>
    /// Writes the fields in the order the login handler reads them: result, last server, server
    /// count, then for each server its id, name, host, port and two bytes, and after that three
    /// strings and a trailing int. The first parameter lets a test rename the first server.
    /// </summary>
    static Message LoginReply(short result, string first = "一区")
    {
        Message m = new Message();
        m.PutShort(result);
        m.PutInt(2);                 // last server
        m.PutShort(2);               // servers
        m.PutInt(1); m.PutString(first); m.PutString("127.0.0.1"); m.PutShort(7102); m.PutByte(1); m.PutByte(0);
        m.PutInt(2); m.PutString("二区"); m.PutString("127.0.0.1"); m.PutShort(7103); m.PutByte(2); m.PutByte(1);
        m.PutString("公告");
        m.PutString("user");
        m.PutString("mail");
        m.PutInt(0);
        return m;
    }

    [Fact]
    public void RequestGoesOutFramedAndRepliesSplitAcrossReadsAreReadBack()
    {
        TestServer server = GameFixture.Server;
        Message request = new Message(MessageType.C_2_S_SEE_OTHERPLAYER_DATA);
        request.PutLong(1002);
        request.PutString("名字");
        request.Send();
        Message got = server.Expect(MessageType.C_2_S_SEE_OTHERPLAYER_DATA);
        Assert.Equal(1002, got.GetLong());
        Assert.Equal("名字", got.GetString());

        // Two replies in one stream, cut at places that split a header and a body.
        Message one = new Message();
        one.PutShort(0);
        one.PutString("甲");
        Message two = new Message();
        two.PutShort(0);
        two.PutString("乙乙");
        // Both replies are framed on the same channel and then joined into one stream, so the cuts
        // below can fall anywhere in either frame.
        byte[] a = GameFixture.Frame(MessageHandler.S2C_CHANNEL_SERVER, one), b = GameFixture.Frame(MessageHandler.S2C_CHANNEL_SERVER, two);
        byte[] all = new byte[a.Length + b.Length];
        a.CopyTo(all, 0);
        b.CopyTo(all, a.Length);
        // With a 30 bytes long, the first push carries bytes 0..9 and the second carries 10..34,
        // which is the rest of a plus the first 5 bytes of b. The last push gets everything after
        // that. A frame runs between pushes, so the queue has to keep partial data from one frame
        // to the next.
        foreach (int cut in new[] { 10, a.Length - 5 })
        {
            Control.messageQueue.PutToReceiveQueue(all[..cut]);
            all = all[cut..];
            Host.Frame();
        }
        Control.messageQueue.PutToReceiveQueue(all);
        // The check can only pass once the second frame's string has reached serverID, and that
        // needs every piece to be rejoined in order.
        Assert.True(GameFixture.Frames(60, () => Control.messageEvents.serverID == "乙乙"));
    }

    [Fact]
    public void LoginReplyFillsTheServerListAndOpensTheServerChoice()
    {
        // A fresh list, so the reply's two servers are the only ones counted.
        MessageHandler.serverList = new ServerList();
        // Saved here and put back at the end of the test.
        int status = Control.gameStatus;
        // Framing the reply and wrapping it again in a Message lets ProcessMessage see it as
        // socket input, with no server round trip.
        Control.messageHandler.ProcessMessage(new Message(GameFixture.Frame(MessageHandler.S2C_LOGIN, LoginReply(0))));
        Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI) != null));

        ServerInfo[] servers = MessageHandler.serverList.GetAllServer();
        Assert.Equal(2, servers.Length);
        Assert.Equal("二区", servers[1].name);
        Assert.Equal(7103, servers[1].port);
        Assert.StartsWith("公告", MessageHandler.serverList.ServerAnnouncement);
        // The lookup goes by the id in the reply (2), not by list position, and it must still
        // return the same instance as index 1.
        Assert.Same(servers[1], MessageHandler.serverList.GetServerByID(2));
        // The choice window puts the game back to the login status; the world is left as it was.
        Control.guiManager.CloseGUI(GUIDef.GUI_ServerFirstChoiceGUI);
        Control.gameStatus = status;
        // Two idle frames let the closed window and the restored status take effect before the
        // next test.
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void ActivationCodeErrorOnlyShowsItsTip()
    {
        MessageHandler.serverList = new ServerList();
        Message reply = new Message();
        // Only a negative result is written. No server fields follow, so GetAllServer must stay
        // null.
        reply.PutShort(-5);
        // Cleared first, so the wait below can only succeed on a tip raised by this reply.
        Control.guiManager.isShowTipsInfoGUI = false;
        Control.messageHandler.ProcessMessage(new Message(GameFixture.Frame(MessageHandler.S2C_LOGIN, reply)));

        Assert.True(GameFixture.Frames(30, () => Control.guiManager.isShowTipsInfoGUI));
        Assert.Null(MessageHandler.serverList.GetAllServer());
    }
}

[Collection("game")]
public class StartTests
{
    [Fact]
    public void ANewRoleEntersTheWorldWithTheFightHud()
    {
        // Relies on the fixture having already created a role and entered the game loop; the
        // server log must hold the create-role request.
        Assert.Equal(Control.STATUS_GAMELOOP, Control.gameStatus);
        Assert.Equal("无名侠客", PlayerManager.player.strName);
        Assert.Contains(MessageType.C_2_S_CREATE_ROLE, GameFixture.Server.Log);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("新手引导") && GameFixture.Shows("500/500")));
    }
}
