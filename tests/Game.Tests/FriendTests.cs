/*
 * These tests drive the friends tab of the social window against a scripted server. Each helper
 * acts in the UI, waits with Expect for the request the client sends, and answers with a Message
 * whose fields are written in the order the client reads them. OpenFriends chains the count query
 * (3206) into the first list page (3203). Settle runs before each window is opened, because a
 * reply still awaited or a list still loading from an earlier test would block input or the next
 * list request. FriendsManager and guiManager are static and shared across the "game" collection,
 * so every test closes its window when it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends: the friends tab of the social window, the count and list queries, adding a friend by
/// name, the add-by-others push, deleting, the blacklist, recent contacts and blessing.
/// </summary>
[Collection("game")]
public class FriendTests
{
    /// <summary>
    /// Writes one social entry: online flag (1 or 0), id, name and level, then a fixed location
    /// string, an empty string and a byte 1. List pages and successful add replies share this
    /// layout.
    /// </summary>
    static void Entry(Message l, bool online, int id, string name, int level)
    {
        l.PutByte((byte)(online ? 1 : 0)); l.PutInt(id); l.PutString(name); l.PutInt(level); l.PutString("洛阳"); l.PutString(""); l.PutByte(1);
    }

    /// <summary>Opens the friends tab with two friends (one online), one recent contact and three blessings left.</summary>
    static SocialGUI OpenFriends()
    {
        Settle();
        // Clearing the recorded requests means Expect(3206) can only match the count query this
        // window sends.
        GameFixture.Server.Clear();
        SocialGUI gui = new SocialGUI(SocialGUI.TAB_FRIENDS);
        Control.guiManager.OpenGUI(gui);
        GameFixture.Server.Expect(3206);
        Message c = new Message();
        c.PutShort(0);
        c.PutByte(2); c.PutByte(0); c.PutByte(1); c.PutByte(0);       // friends, black, recent, team
        c.PutByte(1); c.PutByte(0); c.PutByte(1); c.PutByte(0);       // of them online
        c.PutByte(3);                                                 // blessings left
        GameFixture.Server.Send(13206, c);
        // The count reply makes the client ask for the first friend page; its first two bytes must
        // be 0 and 6.
        Message req = GameFixture.Server.Expect(3203);
        Assert.Equal(0, req.GetByte());
        Assert.Equal(6, req.GetByte());
        Assert.Equal(FriendsManager.RELATION_FRIEND, req.GetByte());
        Message l = new Message();
        // Page header: result 0, byte 0, relation 1 (the friend relation the add replies also use)
        // and an entry count of 2. Settle sends the same header with byte 1 and a count of 0.
        l.PutShort(0); l.PutByte(0); l.PutByte(1); l.PutShort(2);
        Entry(l, true, 2002, "张三", 12);
        Entry(l, false, 2003, "李四", 8);
        GameFixture.Server.Send(13203, l);
        // 李四 is the second entry, so once it shows the whole page has been drawn.
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("李四")));
        return gui;
    }

    /// <summary>Starts from the world with no window open and nothing waited for: a request that
    /// still waits for its reply keeps input off (for up to 20 s), so it gets a failure reply; list
    /// requests left pending hold their list's loading flag, so they get an empty page.</summary>
    internal static void Settle()
    {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        // A result of -1 sent on the awaited request's own protocol id ends the wait. The loop
        // then gives it up to 30 frames to clear.
        if (MessageHandler.isHaveReq() == 1)
        {
            Message failed = new Message();
            failed.PutShort(-1);
            GameFixture.Server.Send((short)MessageHandler.GetReqProtocol(), failed);
            Assert.True(GameFixture.Frames(30, () => MessageHandler.isHaveReq() != 1));
            // The failure reply may itself open a tip or window, so everything is closed again.
            Control.guiManager.CloseAllGUI();
            Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        }
        // Relation types 1 to 4 are checked. A list still flagged as loading gets an empty page,
        // which clears the flag. The lambda reads t while the same iteration is running, so it
        // always sees the current type.
        for (byte t = 1; t <= 4; t++)
        {
            if (!FriendsManager.isGettingSocials[t]) continue;
            Message l = new Message();
            l.PutShort(0); l.PutByte(1); l.PutByte(t); l.PutShort(0);
            GameFixture.Server.Send(13203, l);
            Assert.True(GameFixture.Frames(30, () => !FriendsManager.isGettingSocials[t]));
        }
        // Frames with a predicate that is never true only lets that many frames pass; its result
        // is ignored.
        GameFixture.Frames(2, () => false);
    }

    /// <summary>
    /// Closes the tip before the window, then waits 3 frames so the next test starts with both
    /// gone.
    /// </summary>
    static void Close(SocialGUI gui)
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.guiManager.CloseGUI(gui);
        GameFixture.Frames(3, () => false);
    }

    static void TypeIntoInputBox(string text)
    {
        // Waits up to 5 frames for the input box and its 确定 button. It then keeps the last "field"
        // entry drawn, clicks its centre to focus it, types the text and confirms.
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_InputBoxGUI) != null && GameFixture.Shows("确定")));
        GUIRecord.Entry field = null;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "field") field = e;
        GUIRecord.Click(field.Rect.center.x, field.Rect.center.y);
        GameFixture.Frames(1, () => false);
        GUIRecord.Type(text);
        GameFixture.Frames(1, () => false);
        Assert.True(GameFixture.Click("确定"));
    }

    /// <summary>
    /// Builds an add reply (13200): result, relation type, and an entry at level 20 only when the
    /// result is 0. A failure therefore carries just its two leading fields.
    /// </summary>
    static Message Added(short result, byte type, bool online, int id, string name)
    {
        Message m = new Message();
        m.PutShort(result); m.PutByte(type);
        if (result == 0) Entry(m, online, id, name, 20);
        return m;
    }

    [Fact]
    public void TheFriendListFillsFromItsCountAndFirstPageAndAFriendAddedByNameJoinsIt()
    {
        SocialGUI gui = OpenFriends();
        Assert.True(GameFixture.Shows("张三"));
        // （1/2） is online over total, taken from the count reply (1 friend online, 2 in all).
        Assert.True(GameFixture.Shows("（1/2）"));
        Assert.Equal(2, FriendsManager.friendsList.Count);
        Assert.Equal(2002, FriendsManager.friendsList[0].playerID);

        Assert.True(GameFixture.Click("添加好友"));
        TypeIntoInputBox("王五");
        Message req = GameFixture.Server.Expect(3200);
        Assert.Equal("王五", req.GetString());
        Assert.Equal(-1, req.GetInt());
        Assert.Equal(FriendsManager.RELATION_FRIEND, req.GetByte());
        // Type 1 adds to the friends list. 王五 is online, so he is placed ahead of the existing
        // two.
        GameFixture.Server.Send(13200, Added(0, 1, true, 2004, "王五"));
        Assert.True(GameFixture.Frames(30, () => FriendsManager.friendsList.Count == 3));
        Assert.Equal("王五", FriendsManager.friendsList[0].playerName);        // online ones go first
        Assert.Equal(3, FriendsManager.socialsCount[FriendsManager.RELATION_FRIEND]);
        // The header becomes （2/3）: both counters rose by one, because the added friend is online.
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("（2/3）") && GameFixture.Shows("王五")));
        Assert.True(GameFixture.Shows("添加好友成功"));
        Close(gui);
    }

    [Theory]
    [InlineData(-3, "添加好友失败,目标角色不存在")]
    [InlineData(-4, "添加好友失败,目标已经存在您的好友列表中")]
    [InlineData(-6, "添加好友失败,您的好友列表已达上限")]
    public void AFailedAddShowsWhyAndChangesNothing(short result, string tip)
    {
        SocialGUI gui = OpenFriends();
        Assert.True(GameFixture.Click("添加好友"));
        TypeIntoInputBox("张三");
        GameFixture.Server.Expect(3200);
        // Only the failure tip appears; the list and the count stay at 2.
        GameFixture.Server.Send(13200, Added(result, 1, true, 2002, "张三"));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows(tip)));
        Assert.Equal(2, FriendsManager.friendsList.Count);
        Assert.Equal(2, FriendsManager.socialsCount[FriendsManager.RELATION_FRIEND]);
        Close(gui);
    }

    [Fact]
    public void DeletingAFriendAsksFirstAndTakesHimOffTheList()
    {
        SocialGUI gui = OpenFriends();
        GUIRecord.Entry row = null;
        bool seen = false;
        // The first button drawn after 李四's name is the row's button, which opens his menu.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Text == "李四") seen = true;
            else if (seen && e.Kind == "button") { row = e; break; }
        }
        GUIRecord.Click(row.Rect.center.x, row.Rect.center.y);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("删除好友")));
        Assert.False(GameFixture.Shows("私    聊"));          // an offline friend's menu
        Assert.True(GameFixture.Click("删除好友"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确定")));
        // Nothing is sent until the confirm dialog is accepted.
        Assert.False(GameFixture.Server.Sent(3201));
        Assert.True(GameFixture.Click("确定"));
        Message req = GameFixture.Server.Expect(3201);
        Assert.Equal(2003, req.GetInt());
        Assert.Equal(FriendsManager.RELATION_FRIEND, req.GetByte());
        Message m = new Message();
        // Delete reply: result 0, id, name and relation 1.
        m.PutShort(0); m.PutInt(2003); m.PutString("李四"); m.PutByte(1);
        GameFixture.Server.Send(13201, m);
        Assert.True(GameFixture.Frames(30, () => FriendsManager.friendsList.Count == 1));
        Assert.Equal(1, FriendsManager.socialsCount[FriendsManager.RELATION_FRIEND]);
        // The online count stays at 1, because 李四 was the offline friend.
        Assert.Equal(1, FriendsManager.onlineSocialsCount[FriendsManager.RELATION_FRIEND]);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("李四移除好友成功") && !GameFixture.Shows("李四")));
        Close(gui);
    }

    [Fact]
    public void BlacklistingAFriendMovesHimFromTheFriendsToTheBlacklist()
    {
        SocialGUI gui = OpenFriends();
        // Switches to the blacklist tab, which does not show the friend 张三.
        ClickToggleBefore("黑名单");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("添加黑名单")));
        Assert.False(GameFixture.Shows("张三"));
        Assert.True(GameFixture.Click("添加黑名单"));
        TypeIntoInputBox("张三");
        Message req = GameFixture.Server.Expect(3200);
        Assert.Equal("张三", req.GetString());
        Assert.Equal(-1, req.GetInt());
        Assert.Equal(FriendsManager.RELATION_BLACK, req.GetByte());
        // Blacklisting 张三 (id 2002, the online friend) removes him from the friends list as well.
        // That leaves 1 friend and 0 online.
        GameFixture.Server.Send(13200, Added(0, 2, true, 2002, "张三"));
        Assert.True(GameFixture.Frames(30, () => FriendsManager.blackList.Count == 1));
        Assert.Single(FriendsManager.friendsList);
        Assert.Equal(1, FriendsManager.socialsCount[FriendsManager.RELATION_FRIEND]);
        Assert.Equal(0, FriendsManager.onlineSocialsCount[FriendsManager.RELATION_FRIEND]);
        Assert.Equal(1, FriendsManager.socialsCount[FriendsManager.RELATION_BLACK]);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("张三") && GameFixture.Shows("张三 已列入您的黑名单")));

        // the recent contacts come as their own list
        GameFixture.Server.Clear();
        // Opening recent contacts sends its own list request; the two leading bytes are skipped
        // and the relation is checked.
        ClickToggleBefore("最近联系");
        Message recent = GameFixture.Server.Expect(3203);
        recent.GetByte(); recent.GetByte();
        Assert.Equal(FriendsManager.RELATION_CHAT, recent.GetByte());
        Message l = new Message();
        l.PutShort(0); l.PutByte(0); l.PutByte(3); l.PutShort(1);
        Entry(l, true, 3003, "王五", 30);
        GameFixture.Server.Send(13203, l);
        // Only the recent contact 王五 shows, and the blacklisted 张三 is gone from view.
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("王五") && !GameFixture.Shows("张三")));
        Assert.Single(FriendsManager.chatsList);
        Close(gui);
    }

    /// <summary>Clicks the toggle drawn just before the label with the text.</summary>
    static void ClickToggleBefore(string label)
    {
        // Keeps the last toggle seen before the label's entry, so it picks the toggle drawn right
        // before that label.
        GUIRecord.Entry toggle = null;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Kind == "toggle") toggle = e;
            if (e.Text == label) break;
        }
        GUIRecord.Click(toggle.Rect.center.x, toggle.Rect.center.y);
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void APlayerWhoAddsYouIsAnnouncedInChat()
    {
        // The push carries no result field, only the adder's id and name. It lands in the personal
        // chat channel.
        Message m = new Message();
        m.PutInt(4004); m.PutString("赵六");
        GameFixture.Server.Send(13208, m);
        Assert.True(GameFixture.Frames(30, () => ChatSystemGUI.mainMessageLists[ChatMessageChannel.EMSGTYPE_PERSONAL]
            .Exists(v => v.message != null && v.message.messageText.EndsWith("加您为好友") && v.message.messageText.Contains("赵六"))));
    }

    [Fact]
    public void BlessingNeedsLevelFive()
    {
        SocialGUI gui = OpenFriends();
        // Clearing first lets Sent(3209) prove that the click sent no blessing request.
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("一键祝福"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("您需要达到5级开启发送好友祝福!")));
        Assert.False(GameFixture.Server.Sent(3209));
        Close(gui);
    }
}
