/*
 * Keeps the client's mailbox state in static fields behind a lazily created singleton, and talks
 * to the server through methods that each run twice: once with isReq true, to check input and send
 * a request Message, and once with isReq false, to parse the reply Message. The reply side updates
 * the inbox list, the full-mail cache and the counters, or opens a result dialog. State set on the
 * request side waits for the reply in lastSentMail, lastDelList, loadingMailPage and
 * isGettedMailCount. The list holds summary entries loaded page by page, while the cache holds
 * full mails with attachments and icons, keyed by mail ID. CheckMailAttach recomputes a mail's
 * attachment flag after its contents change.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MailManager : IMailManager
{
    /// <summary>
    /// Private, so callers get the object through Instance(); since every field is static, all
    /// state is shared regardless.
    /// </summary>
    private MailManager() {}

    /// <summary>
    /// Created on the first Instance() call and reused afterwards.
    /// </summary>
    private static MailManager mailManager = null;
    /// <summary>
    /// Page of a list request still waiting for its reply, or -1 when none is pending; GetMailList
    /// sets it on request and resets it on any reply, and Reset sets it to -1.
    /// </summary>
    private static int loadingMailPage = -1;

    /// <summary>
    /// Entries stay unique by MailID, because GetMailList removes an entry with the same ID before
    /// adding the new one.
    /// </summary>
    private static List<Mail> recvMailList = new List<Mail>();          //收件箱
    /// <summary>
    /// Filled only by GetMailContent replies; cached attachments own icons that ClearCache frees.
    /// </summary>
    private static Dictionary<long, Mail> mailCache = new Dictionary<long,Mail>();        //邮件缓存

    /// <summary>
    /// Total reported by the server; a successful delete lowers it by the number of IDs sent.
    /// </summary>
    private static int recvMailCount = 0;
    /// <summary>
    /// Unread count; lowered when an unread mail is first opened or an unread loaded mail is
    /// deleted.
    /// </summary>
    private static int newMailCount = 0;
    /// <summary>
    /// The mail from the last send request, kept so a success reply can reset it.
    /// </summary>
    private static Mail lastSentMail = null;
    /// <summary>
    /// True from sending a count request until its reply arrives, whatever the result.
    /// </summary>
    private static bool isGettedMailCount = false;
    private static List<long> lastDelList = new List<long>();          //上次删除的IDs

    public static MailManager Instance()
    {
        if (mailManager != null)
        {
            return mailManager;
        }
        mailManager =  new MailManager();
        return mailManager;
    }
    
    public int LoadingMailPage
    {
        get{return loadingMailPage;}
    }

    /// <summary>
    /// Returns the live list, so changes made by callers change the manager's state.
    /// </summary>
    public List<Mail> RecvMailList
    {
        get{return recvMailList;}
    }

    public Dictionary<long, Mail> MailCache
    {
        get{return mailCache;}
    }

    public int NewMailCount
    {
        get{return newMailCount;}
    }
    
     public int RecvMailCount
    {
        get{return recvMailCount;}
    }

    /// <summary>
    /// Fixed at 20; GetMailList sends only the page number, not this size.
    /// </summary>
    public int MailCountPerPage
    {
        get{return 20;}
    }

    public bool IsGettedMailCount
    {
        get{return isGettedMailCount;}
    }


    /// <summary>
    /// Leaves isGettedMailCount, lastSentMail and lastDelList untouched, so a reply arriving later
    /// still finds its pending state.
    /// </summary>
    public void Reset()
    {
        loadingMailPage = -1;
        recvMailList.Clear();
        ClearCache();
        recvMailCount = 0;
        newMailCount = 0;
    }

    /// <summary>
    /// Icons loaded in GetMailContent are freed here by picName; mails with a null Attachments
    /// array are skipped.
    /// </summary>
    public void ClearCache()
    {
        foreach (Mail mail in mailCache.Values)
        {
            if (null == mail.Attachments)
                continue;

            foreach (Attachment attach in mail.Attachments)
            {
                if (null != attach.picture)
                {
                    Resource.FreeIcon(attach.picName);
                }
            }
        }
        mailCache.Clear();
    }
    
    public void PostMail(bool isReq, Mail mail, Message reMsg)
    {
        if (isReq)
        {
            if (null == mail)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "邮件数据错误,发送失败"));
                return;
            }
            // With a ReceiverID of -1 the receiver name must be non-empty; with any other ID the
            // name is not checked.
            if (-1 == mail.ReceiverID)
            {
                if (null == mail.ReceiverName || mail.ReceiverName.Length <= 0)
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "收件人错误,发送失败"));
                    return;
                }
            }
            if (null == mail.MailContent || mail.MailContent.Length <= 0) 
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "邮件内容为空,发送失败"));
                return;
            }
            // The 2000 gold cost is only checked here; the local deduction happens on a success
            // reply.
            if (PlayerManager.player.iGold < 2000)    //检查发送花费
            {
                //money not enough
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "金钱不足,发送失败"));
                return;
            }
            // An empty topic is replaced with a default text, which changes the caller's mail
            // object.
            if (null == mail.MailTopic || mail.MailTopic.Length <= 0)
            {
                mail.MailTopic = "空主题";
            }
            // Fields are written as receiver ID, receiver name, topic, then content.
            Message sendMsg = new Message(3100);
            sendMsg.PutInt(mail.ReceiverID);
            sendMsg.PutString(mail.ReceiverName);
            sendMsg.PutString(mail.MailTopic);
            sendMsg.PutString(mail.MailContent);
            sendMsg.Send();
            // Failure replies leave this set, so the next send replaces it.
            lastSentMail = mail;
            MessageHandler.EnableSendingStatus(13100);
        }
        else
        {
            // Each known code opens a dialog; an unlisted code shows nothing and changes nothing.
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(true, "邮件发送成功"));
                    // Deducts the same 2000 the request checked, and records that amount in the
                    // statistics.
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -2000, 1);
                    Statistics.UseCoins("邮件-发送邮件", 1, "黄金", 2000d);
                    if (null != lastSentMail)
                    {
                        // Clears the object the caller passed in, only after the server confirms
                        // the send.
                        lastSentMail.Reset();
                        lastSentMail = null;
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "邮件发送失败"));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "服务器错误"));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "邮件中含有不可发送物品,发送失败"));
                    break;
                case -100:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "金钱不足"));
                    break;
                case -101:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "目标角色不存在"));
                    break;
                    
                case -110:                     //对方邮箱已满
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "对方邮箱已满,无法发送"));
                    break;
    
            }
        }
        
    }

    /// <summary>
    /// A count request carries no fields; the reply gives the total and the unread count.
    /// </summary>
    public void GetMailCount(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message sendMsg = new Message(3103);
            sendMsg.Send();
            // Callers can read IsGettedMailCount to see that a count request is pending.
            isGettedMailCount = true;
        }
        else
        {
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    // On success two shorts follow, the total first and then the unread count; on
                    // failure both counts keep their old values.
                    recvMailCount = reMsg.GetShort();
                    newMailCount = reMsg.GetShort();
                    break;
                    
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "获取邮件数目失败"));
                    break;
                    
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "获取邮件数目失败 : 服务器错误"));
                    break;
                    
            }
            isGettedMailCount = false;
        }
    }

    public void GetMailList(bool isReq, Int16 page, Message reMsg)
    {
        if (isReq)
        {
            // Recorded before sending so LoadingMailPage shows the pending page until a reply
            // arrives.
            loadingMailPage = page;
            Message sendMsg = new Message(3104);
            sendMsg.PutShort(page);
            sendMsg.Send();
        }
        else
        {
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    // Overwrites the parameter with the page in the reply; it is not used
                    // afterwards.
                    page = reMsg.GetShort();
                    // Each entry is read as ID, type, sender, topic, read status, attachment flag
                    // and remaining time, in this order.
                    int listCount = reMsg.GetShort();
                    for (int i = 0; i < listCount; i++)
                    {
                        Mail mail = new Mail();
                        mail.MailID = reMsg.GetLong();
                        mail.MailType = reMsg.GetByte();
                        mail.SenderName = reMsg.GetString();
                        mail.MailTopic = reMsg.GetString();
                        mail.ReadStatus = reMsg.GetByte();
                        mail.IsWithAttach = reMsg.GetByte();
                        mail.RemainTime = reMsg.GetByte();
                        // Type 1 entries show a fixed system sender name instead of the one sent.
                        if (mail.MailType == 1)
                        {
                            mail.SenderName = "系统邮件";
                        }
                        recvMailList.RemoveAll( delegate(Mail m){ return m.MailID == mail.MailID; } );            //如果存在相同ID,则移除掉，新的覆盖
                        // New and replaced entries go to the end, so list order follows arrival,
                        // not page order.
                        recvMailList.Add(mail);
                    }
                    break;
                    
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "获取邮件列表失败"));
                    break;
                    
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "服务器错误"));
                    break;
                    
            }
            // Reset for every result, unknown codes included, so a failed page does not stay
            // marked as loading.
            loadingMailPage = -1;
        }
    }

    public void GetMailContent(bool isReq, long mailID, Message reMsg)
    {
        if (isReq)
        {
            // A cached mail is not requested again; callers read it from MailCache, where it stays
            // until deleted or ClearCache runs.
            if (mailCache.ContainsKey(mailID))
            {
                return;
            }
            Message sendMsg = new Message(3105);
            sendMsg.PutLong(mailID);
            sendMsg.Send();
            MessageHandler.EnableSendingStatus(13105);
        }
        else
        {
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    Mail selectedMail = new Mail();
                    selectedMail.MailID = reMsg.GetLong();
                    selectedMail.SenderID = reMsg.GetInt();
                    selectedMail.SenderName = reMsg.GetString();
                    selectedMail.MailType = reMsg.GetByte();
                    selectedMail.ReadStatus = reMsg.GetByte();
                    selectedMail.RemainTime = reMsg.GetByte();
                    selectedMail.SendTime = reMsg.GetInt();
                    selectedMail.MailTopic = reMsg.GetString();
                    selectedMail.MailContent = reMsg.GetString();
                    int attachCount = reMsg.GetShort();
                    // A count of zero or less leaves Attachments null, which ClearCache and
                    // CheckMailAttach both skip.
                    if (attachCount > 0)
                    {
                        selectedMail.Attachments = new Attachment[attachCount];
                        for (int i = 0; i < attachCount; ++i)
                        {
                            selectedMail.Attachments[i] = new Attachment();
                            selectedMail.Attachments[i].pos = reMsg.GetByte();
                            selectedMail.Attachments[i].guid = reMsg.GetLong();
                            selectedMail.Attachments[i].id = reMsg.GetInt();
                            selectedMail.Attachments[i].name = reMsg.GetString();
                            selectedMail.Attachments[i].quality = reMsg.GetByte();
                            selectedMail.Attachments[i].picName = reMsg.GetString();
                            selectedMail.Attachments[i].num = reMsg.GetShort();
                            // Each attachment's icon is loaded at 64 by 64 under its picName, the
                            // same name ClearCache passes to FreeIcon.
                            selectedMail.Attachments[i].picture = Resource.GetIcon(selectedMail.Attachments[i].picName,
                                64, 64);
                        }
                    }
                    // Only this amount is read here; AttachMoney and AttachYinYuanBao are not set
                    // by the reply.
                    selectedMail.AttachJinYuanBao = reMsg.GetInt();
                    if (selectedMail.MailType == 1)
                    {
                        selectedMail.SenderName = "系统邮件";
                    }
                    // Sets IsWithAttach on the cached copy from the contents just read, not from
                    // the list entry's flag.
                    CheckMailAttach(selectedMail);
                    if (null != recvMailList)
                    {
                        Mail in_list = recvMailList.Find(delegate(Mail m){ return m.MailID == selectedMail.MailID; });   // 设置为已读
                        // Marks the list entry read only once: with newMailCount 3, opening an
                        // unread mail makes it 2, and opening it again finds ReadStatus 1 and
                        // changes nothing.
                        if (null != in_list && in_list.ReadStatus == 0)
                        {
                            in_list.ReadStatus = 1;
                            if (newMailCount > 0)
                                newMailCount--;
                        }
                        // Removing first is needed because Dictionary.Add throws on a key that
                        // already exists.
                        if (mailCache.ContainsKey(selectedMail.MailID))
                        {
                            mailCache.Remove(selectedMail.MailID);
                        }
                        mailCache.Add(selectedMail.MailID, selectedMail);
                    }
                    break;
                    
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "获取邮件失败"));
                    break;
                    
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "服务器错误"));
                    break;
                    
            }
            
        }
    }

    public void PickAttachMent(bool isReq, long mailID, Message reMsg)
    {
        if (isReq)
        {
            Message sendMsg = new Message(3107);
            sendMsg.PutLong(mailID);
            sendMsg.Send();
            MessageHandler.EnableSendingStatus(13107);
        }
        else
        {
            short result = reMsg.GetShort();
            // The mail ID follows the result code in every reply, so it is read before the switch.
            mailID = reMsg.GetLong();
            switch (result)
            {
                case 0:
                    Mail cache_mail = null;
                    if (mailCache.ContainsKey(mailID))
                    {
                        cache_mail = mailCache[mailID];
                    }
                    // The cached copy loses its attachments and every amount, so CheckMailAttach
                    // then sets IsWithAttach to 0.
                    if (null != cache_mail && cache_mail.MailID == mailID)
                    {
                        cache_mail.Attachments = null;
                        cache_mail.IsNeedPay = 0;
                        cache_mail.MailPay = 0;
                        cache_mail.AttachMoney = 0;
                        cache_mail.AttachYinYuanBao = 0;
                        cache_mail.AttachJinYuanBao = 0;
                        CheckMailAttach(cache_mail);
                    }
                    // List entries only have their pay fields cleared before their flag is
                    // recomputed from the amounts they still hold.
                    foreach (Mail mail in recvMailList)
                    {
                        if (mail.MailID == mailID)
                        {
                            mail.MailPay = 0;
                            mail.IsNeedPay = 0;
                            CheckMailAttach(mail);
                        }
                    }
                    Control.guiManager.OpenGUI(new ShowInfoGUI(true, "提取附件成功!"));
                    break;
                    
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "提取附件失败!"));
                    break;
                    
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "服务器错误!"));
                    break;
                    
                case -100:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "金钱不足!"));
                    break;
                    
                case -102:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "包裹空间不足!"));
                    break;
                    
            }
        }
    }

    public void DelMail(bool isReq, long[] mailIDs, Message reMsg)
    {
        if (isReq)
        {
            if (null == mailIDs || mailIDs.Length <= 0)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "未选中邮件"));
                return;
            }
            Message sendMsg = new Message(3108);
            // The count goes first as a short, then each ID as a long.
            sendMsg.PutShort((short)mailIDs.Length);
            foreach (long mailID in mailIDs)
            {
                sendMsg.PutLong(mailID);
            }
            sendMsg.Send();
            // The IDs are kept until the reply, because the delete reply carries only a
            // result code and not which mails were removed.
            lastDelList.AddRange(mailIDs);
            MessageHandler.EnableSendingStatus(13108);
        }
        else
        {
            short result = reMsg.GetShort();
            switch (result)
            {
                // Example: lastDelList holds 5 and 9, and only 5 is loaded and unread;
                // recvMailCount drops by 2, newMailCount by 1, and only 5 leaves the list and the
                // cache.
                case 0:                 
                    // The count drops by every ID sent in the request, including
                    // IDs that are not in the loaded list; the loop below only touches mails that
                    // are loaded.
                    recvMailCount -= lastDelList.Count;
                    foreach (long mailID in lastDelList)
                    {
                        Mail in_list = recvMailList.Find(delegate(Mail m){ return mailID == m.MailID;}); 
                        if (null == in_list) continue;
                        if (in_list.ReadStatus == 0)
                        {
                            newMailCount--;
                        }
                        recvMailList.Remove(in_list);
                        if (mailCache.ContainsKey(mailID))
                        {
                            mailCache.Remove(mailID);
                        }
                    }
                    lastDelList.Clear();
                    break;
                    
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "删除邮件失败!"));
                    break;
                    
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "服务器错误!"));
                    break;
            }
            // Cleared for every result, so IDs from a failed delete are not applied by the next
            // reply.
            lastDelList.Clear();
        }
    }
    /// <summary>
    /// Any positive money amount sets the flag at once; otherwise an attachment counts only if its
    /// id is not -1 and its num is above 0, so a single attachment with id -1 and num 5 gives 0.
    /// </summary>
    public void CheckMailAttach(Mail mail)
    {
        mail.IsWithAttach = 0;
        if (mail.AttachMoney > 0 || mail.AttachJinYuanBao > 0 || mail.AttachYinYuanBao > 0)
        {
            mail.IsWithAttach = 1;
            return;
        }
        if (null != mail.Attachments)
        {
            for (int i = 0; i < mail.Attachments.Length; ++i)
            {
                if (mail.Attachments[i].id != -1 && mail.Attachments[i].num > 0)
                {
                    mail.IsWithAttach = 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sends a feedback type and its text; the reply repeats the type, which selects the success
    /// message.
    /// </summary>
    public void SendFeedback(bool isReq, short feedback_type, string content, Message reMsg)
    {
        if (isReq)
        {
            Message sendMsg = new Message(4102);
            sendMsg.PutShort(feedback_type);
            sendMsg.PutString(content);
            sendMsg.Send();
        }
        else
        {
            short result = reMsg.GetShort();
            if (result == 0)
            {
                // Types 1 to 4 share one confirmation and type 5 has its own; any other type shows
                // nothing.
                short type = reMsg.GetShort();
                switch (type)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, "您的问题已提交成功，感谢您对游戏的支持与热爱，客服人员将第一时间通过系统邮件给予回复处理结果，敬请留意！"));
                        break;
                    case 5:
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, "兑换号发送成功！"));
                        break;
                }
            }
            else if (result == -1)
            {
                // Failure results are shown as red tips rather than dialogs; an unlisted result
                // shows nothing.
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请求失败。", Color.red));
            }
            else if (result == -2)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误。", Color.red));
            }
            else if (result == -3)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "兑换码已发送过。", Color.red));
            }
        }
    }
}
