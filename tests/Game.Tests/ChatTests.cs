/*
 * Drives the chat UI through the recorded GUI and a scripted game server. Helpers build the
 * server's chat messages field by field, open and close the chat window by clicking recorded
 * entries, and find buttons by where they are drawn relative to a label. Each test opens the chat
 * and acts, then checks two things: the request the game sent, and the lists ChatSystemGUI fills
 * from the server's reply or push. Afterwards it puts back the shared static state it touched
 * (cooldowns, input text, send channel, banned mask, phrase list), because every test in the
 * "game" collection runs against the same game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Chat: the chat window and its input, sending on a channel, pushed messages into the channel
/// lists, the mini window and the billboard, private chat, banned channels, phrases and faces.
/// </summary>
[Collection("game")]
public class ChatTests
{
    /// <summary>
    /// Builds a pushed chat line in this field order: channel, a -1 long, sender id, sender name,
    /// an int 100, then the text. The tests show that channel 0 lands in the private list, 1 in the
    /// nearby list and 4 in the world list.
    /// </summary>
    static Message ChatPush(short channel, long senderID, string sender, string text)
    {
        Message m = new Message();
        m.PutShort(channel); m.PutLong(-1); m.PutLong(senderID); m.PutString(sender); m.PutInt(100); m.PutString(text);
        return m;
    }

    /// <summary>
    /// Builds the server's answer to the player's own send. The result comes first: 0 lists the
    /// echo, and a negative code such as -103 is refused with a tip. Then come channel, receiver id
    /// and name, 1001 (the id FubenScene gives the role), 100 and the text.
    /// </summary>
    static Message SendReply(short result, short channel, long recverID, string recver, string text)
    {
        Message m = new Message();
        m.PutShort(result); m.PutShort(channel); m.PutLong(recverID); m.PutString(recver); m.PutLong(1001); m.PutInt(100); m.PutString(text);
        return m;
    }

    static bool Listed(ChatMessageChannel channel, string text)
    {
        // Matches the text exactly against the channel's list in ChatSystemGUI.mainMessageLists,
        // skipping entries that carry no message.
        return ChatSystemGUI.mainMessageLists[channel].Exists(v => v.message != null && v.message.messageText == text);
    }

    /// <summary>
    /// Clicks the HUD chat button texture, then allows up to 5 frames for the chat GUI and its send
    /// label to appear.
    /// </summary>
    static void OpenChat()
    {
        FriendTests.Settle();
        Assert.True(GameFixture.Click("UI3/sys1_zjm_liaotian_up"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_ChatMainGUI) != null && GameFixture.Shows("发送")));
    }

    static void TypeInput(string text)
    {
        // Later matches overwrite earlier ones, so the last entry drawn with the input box texture
        // is the one clicked.
        GUIRecord.Entry box = null;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.TextureName == "UI3/sys1_shurukuang") box = e;
        // Clicks the centre of the box to focus it. The two idle frames (a predicate that is never
        // true just runs that many frames) let the focus take effect before typing.
        GUIRecord.Click(box.Rect.x + box.Rect.width / 2, box.Rect.y + box.Rect.height / 2);
        GameFixture.Frames(2, () => false);
        GUIRecord.Type(text);
        // Fails the test unless the typed text reaches ChatSystemGUI.InputContent within 5 frames.
        Assert.True(GameFixture.Frames(5, () => ChatSystemGUI.InputContent == text));
    }

    static void CloseChat()
    {
        // Any tips window is closed first, so the clicks below reach the chat window rather than
        // the tip.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Assert.True(GameFixture.Click("综合"));
        GameFixture.Frames(2, () => false);
        // A tap above the chat window closes it.
        GUIRecord.Click(400, 100);
        // The window must be gone within 5 frames; the two extra frames after it let the HUD
        // settle before the next test.
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_ChatMainGUI) == null));
        GameFixture.Frames(2, () => false);
    }

    static List<GUIRecord.Entry> ButtonsAfter(string text)
    {
        // Walks the entries in draw order. The label equal to text starts a fresh list, the next
        // label ends it, and the buttons in between are collected. For example, label 短语0, button
        // row, button edit, label 短语1 gives [row, edit]. The result is null if the label is never
        // drawn.
        List<GUIRecord.Entry> found = null;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Kind == "label" && e.Text == text) found = new List<GUIRecord.Entry>();
            else if (e.Kind == "label" && found != null) break;
            else if (e.Kind == "button" && found != null) found.Add(e);
        }
        return found;
    }

    static GUIRecord.Entry Find(string text)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text == text) return e;
        Assert.Fail("not on screen: " + text);
        return null;
    }

    /// <summary>Clicks the first button drawn after the label that holds the text.</summary>
    static void ClickButtonAfter(string text)
    {
        // Unlike the exact match in DungeonTests, the label here only has to contain the text, so
        // a partial label such as 世界消息 is enough.
        bool seen = false;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Kind == "label" && e.Text != null && e.Text.Contains(text)) seen = true;
            else if (seen && e.Kind == "button")
            {
                // Clicks the centre of the first button after the label; Host.Frame lets the game
                // handle the click before the caller checks anything.
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return;
            }
        }
        Assert.Fail("no button after " + text);
    }

    internal static void ClearCooldown(ChatMessageChannel channel)
    {
        // Resets the channel's send bookkeeping in ChatSystemManager to a count of 0 and a last
        // send time of -30, so a cooldown started by one test does not block a send in another.
        ChatSystemManager.LastSentCount[channel] = 0;
        ChatSystemManager.LastSendTime[channel] = -30f;
    }

    /// <summary>In a main stage the HUD's chat button opens the chat, and the auto fight button beside it
    /// its settings (from level 4): neither lies on the other.</summary>
    [Fact]
    public void InAStageTheHudChatButtonOpensTheChatAndTheAutoFightButtonItsSettings()
    {
        // The level is saved so the finally block can put it back after LevelUp(4).
        short own = (short)PlayerManager.player.iLevel;
        try
        {
            // Puts the role into stage 102 with big type 2, the HUD layout where both buttons are
            // drawn.
            GameFixture.Server.Send(MessageID.FUBEN_REP, DungeonTests.FubenScene(102, "讨伐张角", 2));
            Assert.True(DungeonTests.SceneReady(102));
            TaskTests.LevelUp(4);
            OpenChat();
            // Opening and closing the chat first shows that the chat button is reachable. The auto
            // fight click that follows then shows that the two buttons do not cover each other.
            CloseChat();
            Assert.True(GameFixture.Click("UI3/sys1_zhujiemian_zdzd_down"));
            Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_AutoFightSetGUI) != null));
        }
        finally
        {
            Control.guiManager.CloseAllGUI();
            TaskTests.LevelUp(own);
            DungeonTests.BackToGuide();
        }
    }

    [Fact]
    public void TypedMessageGoesOutOnTheChannelAndTheEchoShowsInTheWindowAndTheMiniWindow()
    {
        OpenChat();
        Assert.True(GameFixture.Shows("附近"));
        TypeInput("大家好呀");
        // Clearing the server's record means Expect sees only the request this click sends.
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("发送"));

        // The request's fields are read in order: channel, receiver id (-1 with no receiver),
        // receiver name (empty) and text. Sending also empties the input.
        Message req = GameFixture.Server.Expect(3000);
        Assert.Equal((short)ChatMessageChannel.EMSGTYPE_NATIVE, req.GetShort());
        Assert.Equal(-1L, req.GetLong());
        Assert.Equal("", req.GetString());
        Assert.Equal("大家好呀", req.GetString());
        Assert.Equal("", ChatSystemGUI.InputContent);

        // A reply with result 0 on channel 1 is the echo. It is listed under both the nearby list
        // and the all list.
        GameFixture.Server.Send(13000, SendReply(0, 1, -1, "", "大家好呀"));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows(":大家好呀")));
        Assert.True(Listed(ChatMessageChannel.EMSGTYPE_NATIVE, "大家好呀"));
        Assert.True(Listed(ChatMessageChannel.EMSGTYPE_ALL, "大家好呀"));
        Assert.True(GameFixture.Shows("[无名侠客]"));
        // After a send, the button label carries the nearby channel's remaining wait, here 5.
        Assert.True(GameFixture.Shows("发送(5)"));       // the nearby channel's cooldown

        CloseChat();
        Assert.True(GameFixture.Shows(":大家好呀"));      // the mini window
        ClearCooldown(ChatMessageChannel.EMSGTYPE_NATIVE);
    }

    [Fact]
    public void FailedSendShowsItsTipAndPutsTheTextBackIntoTheInput()
    {
        OpenChat();
        TypeInput("再说一遍");
        Assert.True(GameFixture.Click("发送"));
        GameFixture.Server.Expect(3000);
        // The tips flag is cleared so that the check below proves this reply raised it.
        Control.guiManager.isShowTipsInfoGUI = false;
        // Result -103 is a refusal: the text goes back into the input, the refusal tip shows, and
        // nothing is listed.
        GameFixture.Server.Send(13000, SendReply(-103, 1, -1, "", "再说一遍"));
        Assert.True(GameFixture.Frames(30, () => ChatSystemGUI.InputContent == "再说一遍"));
        Assert.True(Control.guiManager.isShowTipsInfoGUI);
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows("您已被禁言,无法发送消息"));
        Assert.False(Listed(ChatMessageChannel.EMSGTYPE_ALL, "再说一遍"));
        // The restored text is cleared so later tests start with an empty input.
        ChatSystemGUI.InputContent = string.Empty;
        CloseChat();
        ClearCooldown(ChatMessageChannel.EMSGTYPE_NATIVE);
    }

    [Fact]
    public void PushedMessagesGoToTheirChannelAndAllAndANoticeToTheBillboard()
    {
        // The "/01" in the text is drawn as the face texture Face/01, checked further down.
        GameFixture.Server.Send(13004, ChatPush(4, 2002, "张三", "世界你好/01"));
        // Although it is sent on channel 4, the <team> tag puts this system line in the team list
        // and not the system list. The tags are stripped from the listed text, and the line is
        // also drawn on the notice board (sys1_gonggao_di).
        GameFixture.Server.Send(13005, SystemPush(4, "<team><emergency>队伍集合"));
        Assert.True(GameFixture.Frames(30, () => Listed(ChatMessageChannel.EMSGTYPE_TEAM, "队伍集合")));
        Assert.True(Listed(ChatMessageChannel.EMSGTYPE_WORLD, "世界你好/01"));
        Assert.True(Listed(ChatMessageChannel.EMSGTYPE_ALL, "世界你好/01"));
        Assert.False(Listed(ChatMessageChannel.EMSGTYPE_SYSTEM, "队伍集合"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("队伍集合") && GameFixture.Shows(":世界你好")));
        Assert.Contains(GUIRecord.Entries, e => e.TextureName == "Face/01");
        Assert.Contains(GUIRecord.Entries, e => e.TextureName == "UI3/sys1_gonggao_di");

        OpenChat();
        Assert.True(GameFixture.Click("世界"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("[张三]")));
        Assert.Equal(ChatMessageChannel.EMSGTYPE_WORLD, ChatChannelGUI.sendChannel);
        // The second 世界 entry is the talk channel button. Choosing 附近 in the window it opens (357)
        // switches ChatChannelGUI.sendChannel to nearby.
        LoginFlow.ClickNth("世界", 1);                  // the talk channel button, drawn after the tab
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(357) != null));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("附近"));
        Assert.True(GameFixture.Frames(5, () => ChatChannelGUI.sendChannel == ChatMessageChannel.EMSGTYPE_NATIVE));
        CloseChat();
    }

    static Message SystemPush(short channel, string text)
    {
        Message m = new Message();
        // Same layout as ChatPush but with no sender id or name: channel, -1, 100, text.
        m.PutShort(channel); m.PutLong(-1); m.PutInt(100); m.PutString(text);
        return m;
    }

    [Fact]
    public void ABannedChannelDropsItsMessagesUntilItIsLetThroughAgain()
    {
        // The mask is saved and written back to both ChatSystemGUI and Config at the end.
        int mask = ChatSystemGUI.ChatMsgBannedMask;
        OpenChat();
        Assert.True(GameFixture.Click("UI3/sys1_pingbi_up"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(358) != null && GameFixture.Shows("保存配置")));
        // Toggles the world channel in the banned settings (window 358). Saving sets bit 4 of the
        // mask, the bit of channel 4.
        ClickButtonAfter("世界消息");
        Assert.True(GameFixture.Click("保存配置"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(358) == null));
        Assert.Equal(1 << 4, ChatSystemGUI.ChatMsgBannedMask & (1 << 4));

        GameFixture.Server.Send(13004, ChatPush(4, 2002, "张三", "被屏蔽的话"));
        GameFixture.Server.Send(13004, ChatPush(1, 2002, "张三", "附近的话"));
        // The nearby push was sent after the banned world one, so waiting for it gives the world
        // push time to be handled before its absence is checked.
        Assert.True(GameFixture.Frames(30, () => Listed(ChatMessageChannel.EMSGTYPE_NATIVE, "附近的话")));
        Assert.False(Listed(ChatMessageChannel.EMSGTYPE_ALL, "被屏蔽的话"));

        ChatSystemGUI.ChatMsgBannedMask = Config.ChatMsgBannedMask = mask;
        CloseChat();
    }

    [Fact]
    public void PrivateChatFromAPlayerNameSendsToThatPlayerAndKeepsHimAsARecentContact()
    {
        // A push on channel 0 lands in the private list and shows as the sender saying the text to
        // you.
        GameFixture.Server.Send(13004, ChatPush(0, 3003, "王五", "在吗"));
        Assert.True(GameFixture.Frames(30, () => Listed(ChatMessageChannel.EMSGTYPE_PRIVATE, "在吗")));
        OpenChat();
        Assert.True(GameFixture.Click("私聊"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("[王五]")));
        Assert.True(GameFixture.Shows("对你说:在吗"));
        // Clicking the sender's name opens a menu. Its 私    聊 entry sets the current chat partner
        // and switches the send channel to private.
        Assert.True(GameFixture.Click("[王五]"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("私    聊")));
        Assert.True(GameFixture.Click("私    聊"));
        Assert.True(GameFixture.Frames(5, () => ChatSystemGUI.sCurrChatPlayerName == "王五"));
        Assert.Equal(ChatMessageChannel.EMSGTYPE_PRIVATE, ChatChannelGUI.sendChannel);

        TypeInput("在的");
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("发送"));
        // A private send names the receiver: channel 0, id 3003, name 王五, then the text.
        Message req = GameFixture.Server.Expect(3000);
        Assert.Equal((short)0, req.GetShort());
        Assert.Equal(3003L, req.GetLong());
        Assert.Equal("王五", req.GetString());
        Assert.Equal("在的", req.GetString());

        GameFixture.Server.Send(13000, SendReply(0, 0, 3003, "王五", "在的"));
        // After a successful private send, the game reports the partner as a recent contact
        // (request 3200) with name, id as an int, and the RELATION_CHAT byte.
        Message contact = GameFixture.Server.Expect(3200);
        Assert.Equal("王五", contact.GetString());
        Assert.Equal(3003, contact.GetInt());
        Assert.Equal(FriendsManager.RELATION_CHAT, contact.GetByte());
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("你对")));
        Assert.Equal("王五", ChatSystemManager.sLastChatPlayerName);

        // With the partner cleared, a private send is held back: no request goes out, and a tip
        // shows instead.
        ChatSystemGUI.sCurrChatPlayerName = string.Empty;
        ChatSystemGUI.lCurrChatPlayerID = -1;
        ClearCooldown(ChatMessageChannel.EMSGTYPE_PRIVATE);
        TypeInput("没人听");
        GameFixture.Server.Clear();
        Control.guiManager.isShowTipsInfoGUI = false;
        Assert.True(GameFixture.Click("发送"));
        GameFixture.Frames(3, () => false);
        Assert.False(GameFixture.Server.Sent(3000));
        Assert.True(Control.guiManager.isShowTipsInfoGUI);
        ChatSystemGUI.InputContent = string.Empty;
        ChatChannelGUI.sendChannel = ChatMessageChannel.EMSGTYPE_NATIVE;
        // Removes the contact the successful send added to FriendsManager.chatsBuffer.
        FriendsManager.chatsBuffer.Remove(3003);
        CloseChat();
    }

    [Fact]
    public void APhraseIsSentOnTheTalkChannelAndAnEditedPhraseIsSaved()
    {
        OpenChat();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("快捷语"));
        // Opening the phrase window asks for the list (3012). The reply (13012) is result 0, a
        // count of 7, then an index and text for each phrase.
        GameFixture.Server.Expect(3012);
        Message list = new Message();
        list.PutShort(0); list.PutShort(7);
        for (short i = 0; i < 7; i++) { list.PutShort(i); list.PutString("短语" + i); }
        GameFixture.Server.Send(13012, list);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("短语3")));

        // The row and edit rects are taken before any click and reused later, which relies on the
        // row staying in place while it is edited.
        GUIRecord.Entry edit = ButtonsAfter("短语0")[1];
        GUIRecord.Entry row = ButtonsAfter("短语0")[0];
        GUIRecord.Click(edit.Rect.center.x, edit.Rect.center.y);
        GameFixture.Frames(2, () => false);
        GUIRecord.Click(row.Rect.center.x, row.Rect.center.y);
        GameFixture.Frames(1, () => false);
        // Clicking edit and then the row focuses the row's text. Typing 改 appends to it, and the
        // second edit click saves it as 短语0改 with index 0 (request 3013).
        GUIRecord.Type("改");
        GameFixture.Frames(2, () => false);
        GUIRecord.Click(edit.Rect.center.x, edit.Rect.center.y);
        Message change = GameFixture.Server.Expect(3013);
        Assert.Equal((short)0, change.GetShort());
        Assert.Equal("短语0改", change.GetString());
        Message saved = new Message();
        // The save reply is result 0, index 0 and the new text. The success dialog it raises is
        // closed with 确定.
        saved.PutShort(0); saved.PutShort(0); saved.PutString("短语0改");
        GameFixture.Server.Send(13013, saved);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("短语0改") && GameFixture.Shows("编辑快捷短语成功!")));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);

        // Clicking a phrase's send button sends it at once on the current talk channel and closes
        // the phrase window (356). Receiver id and name are skipped unchecked.
        ClickButtonAfter("短语3");
        Message req = GameFixture.Server.Expect(3000);
        Assert.Equal((short)ChatMessageChannel.EMSGTYPE_NATIVE, req.GetShort());
        req.GetLong(); req.GetString();
        Assert.Equal("短语3", req.GetString());
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(356) == null));
        ClearCooldown(ChatMessageChannel.EMSGTYPE_NATIVE);
        CloseChat();
        // The phrase list is refilled from Defaults so the edit does not leak into other tests.
        ChatSystemManager.phraseList.Clear();
        foreach (KeyValuePair<short, string> p in Defaults) ChatSystemManager.phraseList[p.Key] = p.Value;
    }

    /// <summary>
    /// A copy of ChatSystemManager.phraseList, used to put the list back after the phrase test
    /// changes it.
    /// </summary>
    static readonly Dictionary<short, string> Defaults = new Dictionary<short, string>(ChatSystemManager.phraseList);

    [Fact]
    public void AFaceIsAddedToTheInput()
    {
        OpenChat();
        Assert.True(GameFixture.Click("UI3/sys1_liaotian_biaoqing_up"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(355) != null && GameFixture.Shows("") ));
        GameFixture.Frames(2, () => false);
        // Picking Face/02 appends "/02" to the input, the same slash form that drew Face/01 from a
        // pushed line.
        Assert.True(GameFixture.Click("Face/02"));
        Assert.True(GameFixture.Frames(5, () => ChatSystemGUI.InputContent == "/02"));
        ChatSystemGUI.InputContent = string.Empty;
        CloseChat();
    }
}
