/*
 * Drives the social window's mail tab against a scripted fake server. Each test opens the box
 * through OpenMailBox, which answers the count request and any page requests, then clicks recorded
 * GUI entries and checks the outgoing requests and the mail manager's state after each scripted
 * reply. Page and Content write replies field by field, so their layouts must match what the
 * client reads. ClickRow and OpenCompose find controls by kind and text in GUIRecord, so a changed
 * caption breaks them. Tests share Control.mailManager and the player's gold, which is why
 * OpenMailBox drains leftover page requests and the compose tests restore the gold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Mail: the mail tab of the social window, the count, list and content requests, reading a mail,
/// taking its attachments, deleting, writing and posting a mail.
/// </summary>
[Collection("game")]
public class MailTests
{
    /// <summary>The empty mail box, then its "写邮件" toggle (its caption is a label of its own): the form.</summary>
    static SocialGUI OpenCompose()
    {
        // With a count of zero and no pages, the box holds no mail rows. The first toggle whose
        // note contains "off" is taken as the compose toggle. If the recipient caption does not
        // appear within five frames, the assertion fails.
        SocialGUI gui = OpenMailBox(0, 0);
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "toggle" && e.Note != null && e.Note.Contains("off")) { GUIRecord.Click(e.Rect.center.x, e.Rect.center.y); break; }
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("收件人：")));
        return gui;
    }

    /// <summary>
    /// Count and unread go into the 13103 reply. Each page is then answered in turn, waiting until
    /// LoadingMailPage is back to -1 so the next Expect matches a fresh request.
    /// </summary>
    static SocialGUI OpenMailBox(short count, short unread, params Message[] pages)
    {
        FriendTests.Settle();
        // Any value other than -1 means an earlier visit is still waiting for a page. That request
        // is answered with an empty page 1 so it cannot take one of this visit's replies.
        if (Control.mailManager.LoadingMailPage != -1)
        {
            // a page asked for by an earlier visit and never answered
            GameFixture.Server.Send(13104, Page(1));
            Assert.True(GameFixture.Frames(30, () => Control.mailManager.LoadingMailPage == -1));
        }
        // Two idle frames let stray traffic arrive. Clear then forgets it, so Expect(3103) matches
        // only this opening of the window.
        GameFixture.Frames(2, () => false);
        GameFixture.Server.Clear();
        SocialGUI gui = new SocialGUI(SocialGUI.TAB_MAILS);
        Control.guiManager.OpenGUI(gui);
        GameFixture.Server.Expect(3103);
        Message m = new Message();
        // The layout is status 0, then count, then unread. For example, OpenMailBox(2, 1, ...)
        // reports two mails with one unread.
        m.PutShort(0); m.PutShort(count); m.PutShort(unread);
        GameFixture.Server.Send(13103, m);
        foreach (Message page in pages)
        {
            GameFixture.Server.Expect(3104);
            GameFixture.Server.Send(13104, page);
            Assert.True(GameFixture.Frames(30, () => Control.mailManager.LoadingMailPage == -1));
        }
        // The client may still ask for a page based on the previous visit's count. After five
        // frames, such a request is answered with an empty page and the test waits for the load to
        // finish.
        GameFixture.Frames(5, () => false);
        if (GameFixture.Server.Sent(3104))
        {
            // asked for on the count of the last visit, before this visit's count came
            GameFixture.Server.Send(13104, Page(1));
            Assert.True(GameFixture.Frames(30, () => Control.mailManager.LoadingMailPage == -1));
        }
        return gui;
    }

    /// <summary>
    /// The reply layout is status, page number and mail count, then per mail: a long id, a byte,
    /// sender, topic, two bytes and a fixed 7. The tests show m[4] as the read flag (0 is unread, 1
    /// after reading) and m[5] as the attachment flag. Each array element must already have the
    /// exact type of its cast, because unboxing a boxed int as long throws; hence literals like
    /// 501L and (byte)0.
    /// </summary>
    static Message Page(short page, params object[][] mails)
    {
        Message l = new Message();
        l.PutShort(0); l.PutShort(page); l.PutShort((short)mails.Length);
        foreach (object[] m in mails)
        {
            l.PutLong((long)m[0]); l.PutByte((byte)m[1]); l.PutString((string)m[2]); l.PutString((string)m[3]);
            l.PutByte((byte)m[4]); l.PutByte((byte)m[5]); l.PutByte(7);
        }
        return l;
    }

    /// <summary>
    /// The byte 7 is what the first test expects to see as "7天". The optional attachment record
    /// ends in quantity 3, which is the "3" that test looks for. The short before the record is the
    /// attachment count, 1 or 0.
    /// </summary>
    static Message Content(long id, string topic, string text, bool attached)
    {
        Message c = new Message();
        c.PutShort(0); c.PutLong(id); c.PutInt(2002); c.PutString("李四"); c.PutByte(0); c.PutByte(0); c.PutByte(7);
        c.PutInt(0); c.PutString(topic); c.PutString(text);
        c.PutShort((short)(attached ? 1 : 0));
        if (attached)
        {
            c.PutByte(0); c.PutLong(-1); c.PutInt(10001); c.PutString("金疮药"); c.PutByte(2); c.PutString("icon_1"); c.PutShort(3);
        }
        c.PutInt(0);
        return c;
    }

    /// <summary>Clicks the part of the mail row right of its tick cell, which opens the mail.</summary>
    static void ClickRow(string topic, bool tick = false)
    {
        // The row's y comes from the label whose text equals the topic; if several match, the last
        // one wins.
        List<GUIRecord.Entry> buttons = new List<GUIRecord.Entry>();
        float y = -1;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "label" && e.Text == topic) y = e.Rect.y;
        Assert.True(y >= 0, "no mail row " + topic);
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "button" && e.Text == "" && e.Rect.Contains(new Vector2(e.Rect.x, y))) buttons.Add(e);
        // Index 0 is the tick cell and index 1 the rest of the row. A row with fewer buttons
        // throws here. Clicking the tick cell again unticks it, as the third test relies on.
        GUIRecord.Entry b = buttons[tick ? 0 : 1];
        GUIRecord.Click(b.Rect.center.x, b.Rect.center.y);
        GameFixture.Frames(1, () => false);
    }

    static void Close(SocialGUI gui)
    {
        // The tips window goes first, in case a result dialog is still open. The three frames let
        // the next test start with neither window shown.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.guiManager.CloseGUI(gui);
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void ReadingAMailTakesItsAttachmentAndDeletesIt()
    {
        SocialGUI gui = OpenMailBox(2, 1, Page(1,
            new object[] { 501L, (byte)0, "李四", "问候", (byte)0, (byte)1 },
            new object[] { 502L, (byte)1, "", "系统奖励", (byte)1, (byte)0 }));
        Assert.Equal(2, Control.mailManager.RecvMailList.Count);
        // Mail 502 has the second field 1 and an empty sender, and is expected to show as "系统邮件".
        Assert.True(GameFixture.Shows("系统邮件"));
        Assert.True(GameFixture.Shows("1/2"));

        ClickRow("问候");
        Message req = GameFixture.Server.Expect(3105);
        Assert.Equal(501L, req.GetLong());
        GameFixture.Server.Send(13105, Content(501, "问候", "好久不见", true));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("好久不见")));
        // The only unread mail has now been read, so the unread count drops to zero and the list
        // entry's read flag becomes 1.
        Assert.Equal(0, Control.mailManager.NewMailCount);
        Assert.Equal(1, Control.mailManager.RecvMailList[0].ReadStatus);
        Assert.True(GameFixture.Shows("3"));
        foreach (string[] field in new[] { new[] { "发件人：", "李四" }, new[] { "剩余时间：", "7天" }, new[] { "主    题：", "问候" } })
            Assert.True(GameFixture.Beside(field[0], field[1]), field[0]);
        // Every recorded control of the open mail must be reachable inside an 800×480 screen.
        Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));

        Assert.True(GameFixture.Click("收件"));
        req = GameFixture.Server.Expect(3107);
        Assert.Equal(501L, req.GetLong());
        Message taken = new Message();
        // A status of 0 followed by the mail id is a successful take. The client then clears the
        // cached attachments and the list entry's flag, and hides the take button.
        taken.PutShort(0); taken.PutLong(501);
        GameFixture.Server.Send(13107, taken);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("提取附件成功!")));
        Assert.Null(Control.mailManager.MailCache[501].Attachments);
        Assert.Equal(0, Control.mailManager.RecvMailList[0].IsWithAttach);
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);
        Assert.False(GameFixture.Shows("收件"));

        Assert.True(GameFixture.Click("删除"));
        req = GameFixture.Server.Expect(3108);
        // A delete request carries a short count, then that many ids.
        Assert.Equal((short)1, req.GetShort());
        Assert.Equal(501L, req.GetLong());
        Message deleted = new Message();
        deleted.PutShort(0);
        GameFixture.Server.Send(13108, deleted);
        Assert.True(GameFixture.Frames(30, () => Control.mailManager.RecvMailList.Count == 1));
        Assert.Equal(1, Control.mailManager.RecvMailCount);
        // Deletion removes the mail from the list, from the count and from the content cache.
        Assert.False(Control.mailManager.MailCache.ContainsKey(501));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("系统奖励")));     // back on the list
        Close(gui);
    }

    [Fact]
    public void TickedMailsAreDeletedTogetherAfterAskingAboutTheUnreadOne()
    {
        SocialGUI gui = OpenMailBox(3, 1, Page(1,
            new object[] { 801L, (byte)0, "甲", "一封", (byte)1, (byte)0 },
            new object[] { 802L, (byte)0, "乙", "二封", (byte)0, (byte)0 },
            new object[] { 803L, (byte)0, "丙", "三封", (byte)1, (byte)0 }));
        ClickRow("一封", true);
        ClickRow("二封", true);
        GameFixture.Frames(1, () => false);
        // Clearing here means Sent(3108) below can only see a request caused by the delete click.
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("删除所选"));
        // Mail 802 has read flag 0, so the client asks first and sends nothing until the dialog is
        // confirmed.
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("标记的邮件中含有未读邮件,确定删除邮件?")));
        Assert.False(GameFixture.Server.Sent(3108));
        Assert.True(GameFixture.Click("确定"));
        Message req = GameFixture.Server.Expect(3108);
        // The ids follow the order in which the mails were ticked.
        Assert.Equal((short)2, req.GetShort());
        Assert.Equal(801L, req.GetLong());
        Assert.Equal(802L, req.GetLong());
        Message deleted = new Message();
        deleted.PutShort(0);
        GameFixture.Server.Send(13108, deleted);
        Assert.True(GameFixture.Frames(30, () => Control.mailManager.RecvMailList.Count == 1));
        Assert.Equal(803L, Control.mailManager.RecvMailList[0].MailID);
        Assert.Equal(1, Control.mailManager.RecvMailCount);
        // The only unread mail was among those deleted, so no unread mail remains.
        Assert.Equal(0, Control.mailManager.NewMailCount);
        Close(gui);
    }

    [Fact]
    public void AFailedDeleteKeepsItsMailWhenALaterDeleteSucceeds()
    {
        SocialGUI gui = OpenMailBox(2, 0, Page(1,
            new object[] { 901L, (byte)0, "甲", "留下", (byte)1, (byte)0 },
            new object[] { 902L, (byte)0, "乙", "删掉", (byte)1, (byte)0 }));
        ClickRow("留下", true);
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("删除所选"));
        Message req = GameFixture.Server.Expect(3108);
        Assert.Equal((short)1, req.GetShort());
        Assert.Equal(901L, req.GetLong());
        Message failed = new Message();
        // A negative status is a failure; the client shows a message and keeps the mail.
        failed.PutShort(-1);
        GameFixture.Server.Send(13108, failed);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("删除邮件失败!")));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);

        ClickRow("留下", true);         // unticked
        ClickRow("删掉", true);
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("删除所选"));
        req = GameFixture.Server.Expect(3108);
        Assert.Equal((short)1, req.GetShort());
        Assert.Equal(902L, req.GetLong());
        Message deleted = new Message();
        deleted.PutShort(0);
        GameFixture.Server.Send(13108, deleted);
        Assert.True(GameFixture.Frames(30, () => Control.mailManager.RecvMailList.Count == 1));
        // Mail 901 survives even though a delete for it was sent earlier. Only the ids of the
        // request that succeeded are removed.
        Assert.Equal(901L, Control.mailManager.RecvMailList[0].MailID);
        Assert.Equal(1, Control.mailManager.RecvMailCount);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("留下")));
        Close(gui);
    }

    [Fact]
    public void AnAttachmentThatCannotBeTakenShowsWhyAndStaysInTheMail()
    {
        SocialGUI gui = OpenMailBox(1, 1, Page(1, new object[] { 701L, (byte)0, "李四", "礼物", (byte)0, (byte)1 }));
        ClickRow("礼物");
        GameFixture.Server.Expect(3105);
        GameFixture.Server.Send(13105, Content(701, "礼物", "收下吧", true));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("收件")));
        Assert.True(GameFixture.Click("收件"));
        GameFixture.Server.Expect(3107);
        Message full = new Message();
        // Status -102 with the id shows the bag-full message, and neither the cached attachments
        // nor the list flag change.
        full.PutShort(-102); full.PutLong(701);
        GameFixture.Server.Send(13107, full);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("包裹空间不足!")));
        Assert.NotNull(Control.mailManager.MailCache[701].Attachments);
        Assert.Equal(1, Control.mailManager.RecvMailList[0].IsWithAttach);
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);

        // Deleting a mail that still holds an attachment asks first.
        GameFixture.Server.Clear();
        // A single delete of a mail that still holds an attachment asks first. Cancelling sends no
        // request.
        Assert.True(GameFixture.Click("删除"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("标记的邮件中含有附件,确定删除邮件?")));
        Assert.False(GameFixture.Server.Sent(3108));
        Assert.True(GameFixture.Click("取消"));
        GameFixture.Frames(3, () => false);
        Assert.False(GameFixture.Server.Sent(3108));
        Close(gui);
    }

    [Fact]
    public void AWrittenMailIsPostedForItsFeeAndTooLittleGoldRefuses()
    {
        int gold = PlayerManager.player.iGold;
        SocialGUI gui = OpenCompose();
        List<GUIRecord.Entry> fields = new List<GUIRecord.Entry>();
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "field") fields.Add(e);
        // The three fields are filled in recorded order: recipient, topic, body.
        Assert.Equal(3, fields.Count);
        string[] typed = { "李四", "约战", "明日城外一战" };
        for (int i = 0; i < 3; i++)
        {
            GUIRecord.Click(fields[i].Rect.center.x, fields[i].Rect.center.y);
            GameFixture.Frames(1, () => false);
            GUIRecord.Type(typed[i]);
            GameFixture.Frames(1, () => false);
        }

        // After a success the gold drops from 5000 to 3000, a fee of 2000. So 1999 is one short,
        // and the client refuses before sending anything.
        PlayerManager.player.iGold = 1999;
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("发送"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("金钱不足,发送失败")));
        Assert.False(GameFixture.Server.Sent(3100));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);

        PlayerManager.player.iGold = 5000;
        Assert.True(GameFixture.Click("发送"));
        Message req = GameFixture.Server.Expect(3100);
        // A recipient typed by name is sent with id -1, followed by name, topic and body.
        Assert.Equal(-1, req.GetInt());
        Assert.Equal("李四", req.GetString());
        Assert.Equal("约战", req.GetString());
        Assert.Equal("明日城外一战", req.GetString());
        Message sent = new Message();
        sent.PutShort(0);
        GameFixture.Server.Send(13100, sent);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("邮件发送成功")));
        Assert.Equal(3000, PlayerManager.player.iGold);
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);
        Assert.False(GameFixture.Shows("明日城外一战"));       // the form starts empty again
        PlayerManager.player.iGold = gold;
        Close(gui);
    }

    [Fact]
    public void AMailToAFriendPickedByTheFriendsButtonCarriesTheFriendsIdAndTheTypedTopic()
    {
        int gold = PlayerManager.player.iGold;
        SocialGUI gui = OpenCompose();
        // 好友 (a caption of the friends tab too) lies on no other control of the form
        Rect pick = GUIRecord.Entries.Last(e => e.Kind == "button" && e.Text == "好友").Rect;
        Assert.Single(GameFixture.Overlapping(pick));
        GameFixture.Server.Clear();
        GUIRecord.Click(pick.center.x, pick.center.y);
        // Picking a friend first fetches the friend list; these scripted replies give one friend
        // with id 5301.
        GameFixture.Server.Expect(3206);
        GameFixture.Server.Send(13206, m => { m.PutShort(0); m.PutByte(1); m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutByte(1); m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutByte(3); });
        GameFixture.Server.Expect(3203);
        GameFixture.Server.Send(13203, m => { m.PutShort(0); m.PutByte(0); m.PutByte(1); m.PutShort(1); m.PutByte(1); m.PutInt(5301); m.PutString("孙尚香"); m.PutInt(20); m.PutString("江东"); m.PutString(""); m.PutByte(1); });
        Assert.True(GameFixture.ShowsSoon("孙尚香"));
        // The friend row is taken to be the last textless button without a texture. Clicking it
        // fills the recipient field with the friend's name.
        Rect row = GUIRecord.Entries.Last(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName)).Rect;
        GUIRecord.Click(row.center.x, row.center.y);
        Assert.True(GameFixture.Frames(10, () => GUIRecord.Entries.Any(e => e.Kind == "field" && e.Text == "孙尚香")));
        List<GUIRecord.Entry> fields = GUIRecord.Entries.Where(e => e.Kind == "field").ToList();
        string[] typed = { "邀约", "明日校场比武" };
        for (int i = 0; i < 2; i++)
        {
            // The offset skips the recipient field, which the friend pick has already filled.
            GUIRecord.Click(fields[i + 1].Rect.center.x, fields[i + 1].Rect.center.y);
            GameFixture.Frames(1, () => false);
            GUIRecord.Type(typed[i]);
            GameFixture.Frames(1, () => false);
        }

        PlayerManager.player.iGold = 5000;
        Assert.True(GameFixture.Click("发送"));
        Message req = GameFixture.Server.Expect(3100);
        // A picked friend is sent with the friend's id from the list reply instead of -1.
        Assert.Equal(5301, req.GetInt());
        Assert.Equal("孙尚香", req.GetString());
        Assert.Equal("邀约", req.GetString());
        Assert.Equal("明日校场比武", req.GetString());
        GameFixture.Server.Send(13100, m => m.PutShort(0));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("邮件发送成功")));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);
        PlayerManager.player.iGold = gold;
        Close(gui);
    }
}
