using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[Collection("game")]
public class NetworkTests
{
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
    public void RequestGoesOutFramedAndAReplySplitAcrossReadsIsReadBack()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        int port = ((IPEndPoint)server.LocalEndpoint).Port;
        Assert.True(NetManager.socketManager.ConnectSocket("127.0.0.1", port));
        using (Socket peer = server.AcceptSocket())
        {
            Message request = new Message(MessageType.C_2_S_ROLE_LIST);
            request.PutInt(42);
            request.PutString("名字");
            request.Send();
            GameFixture.Frames(3, () => false);

            byte[] got = new byte[64];
            peer.ReceiveTimeout = 5000;
            int n = peer.Receive(got);
            BinaryReader r = new BinaryReader(new MemoryStream(got, 0, n));
            Assert.Equal(n, r.ReadInt32());
            Assert.Equal(MessageType.C_2_S_ROLE_LIST, r.ReadInt16());
            r.ReadBytes(14);
            Assert.Equal(MessageType.C_2_S_ROLE_LIST, r.ReadInt16());
            Assert.Equal(42, r.ReadInt32());
            Assert.Equal("名字", System.Text.Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt16())));

            // Two replies in one stream, cut at places that split a header and a body.
            byte[] one = GameFixture.Frame(MessageHandler.S2C_LOGIN, LoginReply(0));
            byte[] two = GameFixture.Frame(MessageHandler.S2C_LOGIN, LoginReply(0, "X区"));
            byte[] all = new byte[one.Length + two.Length];
            one.CopyTo(all, 0);
            two.CopyTo(all, one.Length);
            MessageHandler.serverList = new ServerList();
            peer.Send(all, 0, 10, SocketFlags.None);
            System.Threading.Thread.Sleep(100);
            peer.Send(all, 10, one.Length + 5, SocketFlags.None);
            System.Threading.Thread.Sleep(100);
            peer.Send(all, one.Length + 15, all.Length - one.Length - 15, SocketFlags.None);
            Assert.True(GameFixture.Frames(60, () => MessageHandler.serverList.GetAllServer() != null
                && MessageHandler.serverList.GetServer(0).name.StartsWith("X")));
            NetManager.socketManager.CloseSocket();
        }
        server.Stop();
    }

    [Fact]
    public void LoginReplyFillsTheServerListAndOpensTheServerChoice()
    {
        MessageHandler.serverList = new ServerList();
        Control.messageHandler.ProcessMessage(new Message(GameFixture.Frame(MessageHandler.S2C_LOGIN, LoginReply(0))));
        Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI) != null));

        ServerInfo[] servers = MessageHandler.serverList.GetAllServer();
        Assert.Equal(2, servers.Length);
        Assert.Equal("二区", servers[1].name);
        Assert.Equal(7103, servers[1].port);
        Assert.StartsWith("公告", MessageHandler.serverList.ServerAnnouncement);
        Assert.Same(servers[1], MessageHandler.serverList.GetServerByID(2));
    }

    [Fact]
    public void ActivationCodeErrorOnlyShowsItsTip()
    {
        MessageHandler.serverList = new ServerList();
        Message reply = new Message();
        reply.PutShort(-5);
        Control.guiManager.isShowTipsInfoGUI = false;
        Control.messageHandler.ProcessMessage(new Message(GameFixture.Frame(MessageHandler.S2C_LOGIN, reply)));

        Assert.True(GameFixture.Frames(30, () => Control.guiManager.isShowTipsInfoGUI));
        Assert.Null(MessageHandler.serverList.GetAllServer());
    }
}
