/*
 * Acts as the client's static chat hub. It builds outgoing chat requests, parses the server's
 * replies, and turns each result into a ChatMessage handed to ChatSystemGUI. Most request methods
 * take an isReq flag: true validates the input and sends a request, and false parses a reply from
 * the Message the caller passes in. Static state is shared across all paths: the per-channel
 * send-time and send-count tables, the last sent text and the last private target, base parameters
 * fetched once, and the running operation activity. That activity is set by the notify handler or
 * its timer and read by the activity send and receive methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public static class ChatSystemManager
{
    /// <summary>
    /// Holds the name of the last private-chat target. SendChatMessage records it whenever it sends
    /// on the private channel, and Reset clears it.
    /// </summary>
    public static string sLastChatPlayerName = string.Empty;
    /// <summary>
    /// Holds the ID of the last private-chat target, or -1 when none has been recorded since start
    /// or since the last Reset.
    /// </summary>
    public static long lLastChatPlayerID = -1;
    /// <summary>
    /// Holds the text of the last sent message. The reply half of each send method rewrites it with
    /// infosToShow keys, and a failed send puts it back in the input box.
    /// </summary>
    public static string LastSentContent = string.Empty;

    /// <summary>
    /// Maps a prefix to a channel number by its index. HandleSystemMessage sets the channel to the
    /// matching index, so "&lt;team&gt;" (index 2) yields channel 2. Reordering or inserting
    /// entries changes which channel every prefix maps to.
    /// </summary>
    private static readonly string[] systemMsgTag = new string[]
    {
        "<private>",
        "<native>",
        "<team>",
        "<guild>",
        "<world>",
        "<system>",
		"<personal>",
		"<notify>"
    };

    /// <summary>
    /// Lists placeholders that are replaced by the text in systemMsgString at the same index. The
    /// two arrays are parallel, so systemMsgString needs at least as many entries as this one.
    /// </summary>
    private static readonly string[] systemMsgType = new string[]
    {
        "<pick>"
    };

    private static readonly string[] systemMsgString = new string[]
    {
        "获得了"
    };

    /// <summary>
    /// Lists prefixes that set the billboard level to their index plus one: "&lt;normal&gt;" gives
    /// 1, "&lt;service&gt;" gives 2 and "&lt;emergency&gt;" gives 3. A message with no level prefix
    /// keeps level 0.
    /// </summary>
    private static readonly string[] systemMsgLevel = new string[]
    {
        "<normal>",
        "<service>",
        "<emergency>"
    };
		
    /// <summary>
    /// Holds the input length limit, exposed only through the read-only InputStringLimitEN
    /// property.
    /// </summary>
    private static int inputStringLimitEN = 80;

    public static int InputStringLimitEN
    {
        get { return ChatSystemManager.inputStringLimitEN; }
    }

    /// <summary>
    /// Holds the item that cross-server chat requires, filled by GetChatBaseParam when the server
    /// sends an item id other than -1. While it is null, SendCSMessage skips the item check.
    /// </summary>
    private static Props cs_chat_prop = null;

    public static Props CrossServerChatProp
    {
        get
        {
            return ChatSystemManager.cs_chat_prop;
        }
    }

    /// <summary>
    /// Holds the quick-phrase table keyed by slot index, seeded with seven defaults (slots 0 to 6).
    /// GetPhrases and EditPhrases replace or extend it from server data.
    /// </summary>
    public static Dictionary<short, string> phraseList = new Dictionary<short, string>()
    {
        {0, "跟我来!"},
        {1, "快!攻击!"},
        {2, "危险!快跑!"},
        {3, "稍等一会!"},
        {4, "对不起,我错了..."},
        {5, "兄弟我先行一步,告辞!"},
        {6, "大恩不言谢,在下自当铭记于心!"}
    };
	
    /// <summary>
    /// Holds the registered hyperlink handlers, kept unique by TAG_HEAD through
    /// RegistChatHyperlinkEvent.
    /// </summary>
    private static List<ChatHyperlinkEvent> chat_hyperlink_events = new List<ChatHyperlinkEvent>();

    public static List<ChatHyperlinkEvent> ChatHyperlinkEvents
    {
        get
        {
            return ChatSystemManager.chat_hyperlink_events;
        }

    }

    public static void RegistChatHyperlinkEvent(ChatHyperlinkEvent chat_tag_event)
    {
        // Ignores a handler that is null or has an empty head or end tag, since neither tag could
        // be matched in text.
        if (chat_tag_event == null || chat_tag_event.TAG_HEAD.Length == 0 || chat_tag_event.TAG_END.Length == 0)
            return;

        // Looks for an existing handler with the same head tag. Only the first registration for a
        // head is kept, and later ones with that head are dropped silently.
        ChatHyperlinkEvent old_event = ChatSystemManager.chat_hyperlink_events.Find(delegate(ChatHyperlinkEvent item)
        {
            return item.TAG_HEAD == chat_tag_event.TAG_HEAD;
        });

        if (old_event == null)
        {
            ChatSystemManager.chat_hyperlink_events.Add(chat_tag_event);
        }
    }

    /// <summary>
    /// Holds the activity currently running, or null. It is set by HandleActivityNotify and
    /// OperateActivityTimerEvent, and SendActivityMsg and HandleActivityMessage refuse to act while
    /// it is null.
    /// </summary>
    private static OperationActivity acting_operation_activity = null;

    public static OperationActivity ActingOperationActivity
    {
        get
        {
            return ChatSystemManager.acting_operation_activity;
        }
    }

    #region 启用语音聊天
    /// <summary>
    /// Holds the voice-chat switch. It is false until a successful GetChatBaseParam reply sets it
    /// from a byte equal to 1.
    /// </summary>
    private static bool is_enable_voice_chat = false;

    public static bool EnableVoiceChat
    {
        get { return ChatSystemManager.is_enable_voice_chat; }
    }
    #endregion
	
    /// <summary>
    /// Guards GetChatBaseParam so its request goes out only once. It is set only on a successful
    /// reply, so a failed reply allows another request.
    /// </summary>
    public static bool isGotBaseParam = false;
    
    /// <summary>
    /// Clears session state: the private target, last content, running activity, voice flag,
    /// cross-server item and the base-parameter flag. The rate tables, phrase list and hyperlink
    /// registrations are left as they are.
    /// </summary>
    public static void Reset()
    {
        ChatSystemManager.sLastChatPlayerName = string.Empty;
        ChatSystemManager.lLastChatPlayerID = -1;
        ChatSystemManager.LastSentContent = string.Empty;
        ChatSystemManager.acting_operation_activity = null;
        ChatSystemManager.is_enable_voice_chat = false;
        ChatSystemManager.cs_chat_prop = null;
        ChatSystemManager.isGotBaseParam = false;
    }

    public static void GetPhrases(bool isReq, Message reMsg)
    {
        // The request half ignores the passed reMsg and sends a request with an empty body.
        if (isReq)
        {
            reMsg = new Message(3012);
            reMsg.Send();
        }
        else
        {
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    // A count of exactly 7, equal to the seven default slots, clears the table
                    // first so it is rebuilt from the reply. Any other count updates or adds only
                    // the listed slots and keeps the rest.
                    short changeCount = reMsg.GetShort();
                    if (changeCount == 7)
                    {
                        phraseList.Clear();
                    }
                    for (short i = 0; i < changeCount; i++)
                    {
                        short index = reMsg.GetShort();
                        string phrase = reMsg.GetString();
                        // The key check avoids Dictionary.Add throwing on a slot that already
                        // exists; existing slots are overwritten instead.
                        if (!phraseList.ContainsKey(index))
                        {
                            phraseList.Add(index, phrase);
                        }
                        else
                        {
                            phraseList[index] = phrase;
                        }
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(null, "获取快捷短语失败!", string.Empty));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(null, "获取快捷短语失败,服务器错误!", string.Empty));
                    break;
                // This result empties the phrase table with no message shown.
                case -3:
                    phraseList.Clear();
                    break;
            }
        }
    }

    public static void EditPhrases(bool isReq, short index, string phrase, Message reMsg)
    {
        if (isReq)
        {
            // Sends the slot index and the new text. The table is changed only when the reply
            // comes back with result 0.
            reMsg = new Message(3013);
            reMsg.PutShort(index);
            reMsg.PutString(phrase);
            reMsg.Send();
        }
        else
        {
            // Reads the result, then the index and text echoed by the server. The local index and
            // phrase are overwritten, so the reply's values are the ones applied.
            short returnValue = reMsg.GetShort();
            index = reMsg.GetShort();
            phrase = reMsg.GetString();
            switch (returnValue)
            {
                case 0:
                    // The indexer adds the slot if it is missing and overwrites it otherwise.
                    phraseList[index] = phrase;
                    PhrasesGUI phrasesGUI = (PhrasesGUI)Control.guiManager.FindGUI(GUIDef.GUI_PhrasesGUI);
                    if (phrasesGUI != null)
                    {
                        // If the phrases window is open, it recomputes the layout for the edited
                        // slot so the new text length is reflected.
                        phrasesGUI.CalcTextRect(index);
                    }
                    Control.guiManager.OpenGUI(new ShowInfoGUI(null, "编辑快捷短语成功!", string.Empty));
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(null, "编辑快捷短语失败!", string.Empty));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(null, "编辑快捷短语失败,服务器错误!", string.Empty));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(null, "编辑快捷短语失败,索引错误!", string.Empty));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(null, "编辑快捷短语失败,快捷语长度太长!", string.Empty));
                    break;
            }
        }
    }

    /// <summary>
    /// Inserts a prop link into a local message at propPos, then adds it to the chat. A propPos of
    /// -1 inserts before the last character: for "Got !" (length 5), the link lands at 4, before
    /// "!".
    /// </summary>
    public static void HandleLoaclMessage(string sMsg, Props prop, int propPos, ChatMessageChannel channel, bool showInBillboard = false)
    {
        if (propPos == -1)
        {
            // With a prop and an empty sMsg, this position is -1, and String.Insert throws.
            // Callers using the default position therefore pass non-empty text.
            propPos = sMsg.Length - 1;
        }

        if (prop != null)
        {
            string sProp = ChatMessage.PropString(prop.id, prop.strName, prop.iPropsId, prop.iQuality);
            sMsg = sMsg.Insert(propPos, sProp);
        }
        ChatSystemManager.HandleLoaclMessage(sMsg, channel, showInBillboard);
    }

    public static string GetPropString(Props prop)
    {
        // Builds the prop link followed by "x" and the current stack count, for example a link
        // then "x3" for a stack of three.
        return ChatMessage.PropString(prop.id, prop.strName, prop.iPropsId, prop.iQuality) + "x" + prop.iCurStack;
    }

    public static void HandleLoaclMessage(string sMsg, Props prop, ChatMessageChannel channel, bool showInBillboard = false)
    {
        ChatSystemManager.HandleLoaclMessage(sMsg, prop, -1, channel, showInBillboard);
    }

    /// <summary>
    /// Builds a client-side message stamped with the seconds since game start (Time.time
    /// truncated). A true showInBillboard maps to billboard level 1, and false to 0.
    /// </summary>
    public static void HandleLoaclMessage(string sMsg, ChatMessageChannel channel, bool showInBillboard)
    {
        ChatSystemGUI.AddMessage(new ChatMessage()
        {
            channel = (short)channel,
            recvTime = (int)Time.time,
            messageText = sMsg,
            billBoardLevel = (byte)(showInBillboard ? 1 : 0)
        });
    }

    /// <summary>
    /// Behaves like the bool overload but takes the billboard level directly. A literal 0 argument
    /// binds here, because an int constant converts to byte but not to bool.
    /// </summary>
    public static void HandleLoaclMessage(string sMsg, ChatMessageChannel channel, byte billBoardLevel = 0)
    {
        ChatSystemGUI.AddMessage(new ChatMessage()
        {
            channel = (short)channel,
            recvTime = (int)Time.time,
            messageText = sMsg,
            billBoardLevel = billBoardLevel
        });
    }

    /// <summary>
    /// Parses a relayed chat message. The reads must follow the reply's field order: channel,
    /// receiver ID, sender ID, sender name, time, then text. The receiver name is the local
    /// player's.
    /// </summary>
    public static void HandleChatMessage(Message msg)
    {
        ChatMessage chatMessage = new ChatMessage();
        chatMessage.recverName = PlayerManager.player.strName;
        chatMessage.channel = msg.GetShort();
        chatMessage.recverID = msg.GetLong();
        chatMessage.senderID = msg.GetLong();
        chatMessage.senderName = msg.GetString();
        chatMessage.recvTime = msg.GetInt();
        chatMessage.messageText = msg.GetString();
        // Removes line breaks from the sender name before display.
        chatMessage.senderName = chatMessage.senderName.Replace("\n", string.Empty);
        ChatSystemGUI.AddMessage(chatMessage);
    }

    public static void HandleSystemMessage(Message msg)
    {
        ChatMessage chatMessage = new ChatMessage();
        chatMessage.recverName = PlayerManager.player.strName;
        chatMessage.channel = msg.GetShort();
        // Every channel other than notice is first forced to system. A leading tag below may then
        // override it.
        if (chatMessage.channel != (short)ChatMessageChannel.EMSGTYPE_NOTICE)
        {
            chatMessage.channel = (short)ChatMessageChannel.EMSGTYPE_SYSTEM;
        }
        chatMessage.recverID = msg.GetLong();
        chatMessage.recvTime = msg.GetInt();
        chatMessage.messageText = msg.GetString();

        // Strips at most one channel prefix and uses its array index as the channel. For
        // "<world><emergency>text", this step leaves "<emergency>text" with channel 4.
        for (short i = 0; i < systemMsgTag.Length; i++)
        {
            if (chatMessage.messageText.StartsWith(systemMsgTag[i]))
            {
                chatMessage.messageText = chatMessage.messageText.Remove(0, systemMsgTag[i].Length);
                chatMessage.channel = i;
                break;
            }
        }

        // Runs after the channel step, so a level prefix is recognised only directly after the
        // channel tag or at the very start. Continuing the example, "text" remains with billboard
        // level 3.
        for (byte i = 0; i < systemMsgLevel.Length; i++)
        {
            if (chatMessage.messageText.StartsWith(systemMsgLevel[i]))
            {
                chatMessage.messageText = chatMessage.messageText.Remove(0, systemMsgLevel[i].Length);
                chatMessage.billBoardLevel = (byte)((i + 1));
                break;
            }
        }

        // Replaces every occurrence of each placeholder, not only a leading one.
        for (int i = 0; i < systemMsgType.Length; i++)
        {
            chatMessage.messageText = chatMessage.messageText.Replace(systemMsgType[i], systemMsgString[i]);
        }

        ChatSystemGUI.AddMessage(chatMessage);
    }

    /// <summary>
    /// Forwards an already built message to the chat window unchanged.
    /// </summary>
    public static void AddMessage(ChatMessage msg)
    {
        ChatSystemGUI.AddMessage(msg);
    }

    /// <summary>
    /// On request, validates the input, applies the per-channel send-window bookkeeping and sends.
    /// On reply, shows the result, restores or trims the input state and, on success, echoes the
    /// sent message into the chat. It returns false when the request is rejected locally or the
    /// reply carries a non-zero result.
    /// </summary>
    public static bool SendChatMessage(bool isReq, string sMessage, ChatMessageChannel channel, long targetID = -1, string targetName = null, Message msg = null, bool record_last = true)
    {
        if (isReq)
        {
            // An empty message is rejected with no notice.
            if (sMessage.Length < 1)
            {
                return false;
            }

            // Text that the GM system consumes is treated as handled and is never sent as chat.
            if (Control.gmSystemManager.IsGMInfo(sMessage, true))
            {
                return true;
            }

            // This check reads the channel selected in the chat window, not the channel argument,
            // and requires a target name when that is private.
            if ((short)ChatChannelGUI.sendChannel == (short)ChatMessageChannel.EMSGTYPE_PRIVATE) //私聊发送需要检查对象昵称是否为空
            {
                if (targetName == null || targetName.Length <= 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "没有私聊对象", false));
                    return false;
                }
            }

            if (channel == ChatMessageChannel.EMSGTYPE_GUILD && (!GuildManager.IsHasGuild))
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有军团!", Color.red, false));
                return false;
            }

            // Normalises a null name to empty before it is written into the request.
            if (targetName == null)
                targetName = string.Empty;

            // Starts a new send window once the channel's cooldown has passed. With the world
            // cooldown of 20s and a first send at t=100, the -30 start gives 130 > 20, so the
            // count resets.
            if (Time.time - ChatSystemManager.LastSendTime[channel] > ChatSystemManager.SendMsgCD[channel])
            {
                ChatSystemManager.LastSentCount[channel] = 0;
            }
            msg = new Message(3000);
            msg.PutShort((short)channel);
            msg.PutLong(targetID);
            msg.PutString(targetName);
            msg.PutString(sMessage);
            msg.Send();


            // Remembers the private target so it can be reused.
            if ((short)channel == (short)ChatMessageChannel.EMSGTYPE_PRIVATE)
            {
                sLastChatPlayerName = targetName;
                lLastChatPlayerID = targetID;
            }

            // Stamps the time only for the first send of a window. In the world example, a send at
            // t=110 keeps the count and raises it to 2, while one at t=125 (25 > 20) resets,
            // stamps 125 and counts 1.
            if (ChatSystemManager.LastSentCount[channel] == 0)
            {
                ChatSystemManager.LastSendTime[channel] = Time.time;
            }
            ChatSystemManager.LastSentCount[channel]++;

            // record_last false leaves the previous LastSentContent in place for this send.
            if (record_last)
                ChatSystemManager.LastSentContent = sMessage;
        }
        else
        {
            // The reply fields are read whether or not the result is 0, so the read position in
            // msg always reaches the echoed message.
            short result = msg.GetShort();
            switch (result)
            {
                case (short)0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "消息发送失败", Color.red, false));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误! 消息发送失败", Color.red, false));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有军团", Color.red, false));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有队伍", Color.red, false));
                    break;
                case -100:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您发送消息过于频繁,请稍后再试", Color.red, false));
                    break;
                case -101:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "对方玩家不在线", Color.red, false));
                    break;
                case -102:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被对方添加到黑名单", Color.red, false));
                    break;
                case -103:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被禁言,无法发送消息", Color.red, false));
                    break;
                case -104:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动已结束", Color.red, false));
                    break;
                case -105:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "所需道具不足", Color.red, false));
                    break;
                default:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "消息发送失败", Color.red, false));
                    break;
            }
            ChatMessage chatMessage = new ChatMessage();
            chatMessage.senderName = PlayerManager.player.strName;
            chatMessage.channel = msg.GetShort();
            chatMessage.recverID = msg.GetLong();
            chatMessage.recverName = msg.GetString();
            chatMessage.senderID = msg.GetLong();
            chatMessage.recvTime = msg.GetInt();
            chatMessage.messageText = msg.GetString();

            // Turns each infosToShow value in the last content back into its key, so the text can
            // be restored to the input box or matched against keys below.
            foreach (string key in ChatSystemGUI.infosToShow.Keys)
            {
                string value = ChatSystemGUI.infosToShow[key];
                if (ChatSystemManager.LastSentContent.Contains(value))
                {
                    ChatSystemManager.LastSentContent = ChatSystemManager.LastSentContent.Replace(value, key);
                }
            }

            // On failure, puts the restored text back in the input box so the player can resend
            // it.
            if (result != 0)
            {
                ChatSystemGUI.InputContent = ChatSystemManager.LastSentContent;
                return false;
            }

            // Keys no longer present in the sent text are collected first and removed afterwards,
            // because removing from a Dictionary while enumerating its keys throws
            // InvalidOperationException.
            List<string> removeKey = new List<string>();
            foreach (string key in ChatSystemGUI.infosToShow.Keys)
            {
                if (!LastSentContent.Contains(key))
                    removeKey.Add(key);
            }
            foreach (string key in removeKey)
            {
                ChatSystemGUI.infosToShow.Remove(key);
            }
            removeKey.Clear();

            ChatSystemGUI.AddMessage(chatMessage);
            // A successful private message records the receiver as a recent contact. The 64-bit ID
            // is narrowed to int for that call.
            if (chatMessage.channel == (short)ChatMessageChannel.EMSGTYPE_PRIVATE)
            {
                FriendsManager.AddSociality(true, chatMessage.recverName, (int)chatMessage.recverID, 3, null);
            }
        }

        return true;
    }

    #region 跨服聊天
    /// <summary>
    /// Sends cross-server chat and handles its reply, following the same flow as SendChatMessage.
    /// It uses the cross-server channel's send window and an optional required item in place of the
    /// target and guild checks.
    /// </summary>
    public static bool SendCSMessage(bool isReq, string sMessage, Message msg)
    {
        if (isReq)
        {
            if (sMessage.Length < 1)
            {
                return false;
            }

            if (Control.gmSystemManager.IsGMInfo(sMessage, true))
            {
                return true;
            }

            // When the base parameters named an item, at least one must be in the package.
            // Otherwise a tip names the item in its quality colour and nothing is sent.
            if (ChatSystemManager.cs_chat_prop != null)
            {
                if (Control.packageManager.GetPropsNumByID(ChatSystemManager.cs_chat_prop.iPropsId) < 1)
                {
                    string prop_str = ViewBlock.ColorText(string.Format("[{0}]", ChatSystemManager.cs_chat_prop.strName), CommonText.textColors[ChatSystemManager.cs_chat_prop.iQuality]);
                    string error_str = ViewBlock.ColorText("您缺少", CommonText.textColors[9]) + prop_str;
                    TipsInfoGUI nonePropGUI = new TipsInfoGUI(1, 3, error_str, Color.white, false);
                    Control.guiManager.OpenGUI(nonePropGUI);
                    return false;
                }
            }
  
            // Uses the same window bookkeeping as SendChatMessage, on the cross-server channel,
            // whose default cooldown is 20s.
            if (Time.time - ChatSystemManager.LastSendTime[ChatMessageChannel.EMSGTYPE_CS] > ChatSystemManager.SendMsgCD[ChatMessageChannel.EMSGTYPE_CS])
                ChatSystemManager.LastSentCount[ChatMessageChannel.EMSGTYPE_CS] = 0;

            msg = new Message(3006);
            msg.PutString(sMessage);
            msg.Send();

            if (ChatSystemManager.LastSentCount[ChatMessageChannel.EMSGTYPE_CS] == 0)
                ChatSystemManager.LastSendTime[ChatMessageChannel.EMSGTYPE_CS] = Time.time;

            // The last content is always recorded here, since there is no record_last option.
            ChatSystemManager.LastSentContent = sMessage;
            ChatSystemManager.LastSentCount[ChatMessageChannel.EMSGTYPE_CS]++;
        }
        else
        {
            short result = msg.GetShort();

            switch (result)
            {
                case (short)0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发送消息失败", Color.red, false));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发送消息失败,服务器错误", Color.red, false));
                    break;
                case -100:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您发送消息过于频繁,请稍后再试", Color.red, false));
                    break;
                case -101:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "对方玩家不在线", Color.red, false));
                    break;
                case -102:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被对方添加到黑名单", Color.red, false));
                    break;
                case -103:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被禁言,无法发送消息", Color.red, false));
                    break;
                case -104:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动已结束", Color.red, false));
                    break;
                case -105:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "所需道具不足", Color.red, false));
                    break;
                default:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "消息发送失败", Color.red, false));
                    break;
            }
                
            // The echoed message is tagged with the server the client last connected to. Its
            // sender name is left unset.
            ChatMessage chatMessage = new ChatMessage();
            chatMessage.channel = (short)ChatMessageChannel.EMSGTYPE_CS;
            chatMessage.senderServerID = MessageHandler.serverList.LastServerID();
            chatMessage.senderID = msg.GetLong();
            chatMessage.recvTime = msg.GetInt();
            chatMessage.messageText = msg.GetString();

            // Uses the same key restoration and cleanup as SendChatMessage. The removal is
            // deferred for the same enumeration reason.
            foreach (string key in ChatSystemGUI.infosToShow.Keys)
            {
                string value = ChatSystemGUI.infosToShow[key];
                if (LastSentContent.Contains(value))
                {
                    LastSentContent = LastSentContent.Replace(value, key);
                }
            }

            if (result != 0)
            {
                ChatSystemGUI.InputContent = ChatSystemManager.LastSentContent;
                return false;
            }

            List<string> removeKey = new List<string>();
            foreach (string key in ChatSystemGUI.infosToShow.Keys)
            {
                if (!ChatSystemManager.LastSentContent.Contains(key))
                    removeKey.Add(key);
            }
            foreach (string key in removeKey)
            {
                ChatSystemGUI.infosToShow.Remove(key);
            }
            removeKey.Clear();

            ChatSystemGUI.AddMessage(chatMessage);
        }

        return true;
    }

    /// <summary>
    /// Parses a cross-server message from another player. Its sender server ID comes from the
    /// message, unlike the local echo in SendCSMessage.
    /// </summary>
    public static void HandleCSMessage(Message msg)
    {
        ChatMessage chatMessage = new ChatMessage();
        chatMessage.channel = (short)ChatMessageChannel.EMSGTYPE_CS;
        chatMessage.senderID = msg.GetLong();
        chatMessage.senderName = msg.GetString();
        chatMessage.senderServerID = msg.GetInt();
        chatMessage.recvTime = msg.GetInt();
        chatMessage.messageText = msg.GetString();
        chatMessage.senderName = chatMessage.senderName.Replace("\n", string.Empty);
        ChatSystemGUI.AddMessage(chatMessage);
    }
    #endregion


    /// <summary>
    /// Records when each channel's current send window began. The -30 start makes the first send
    /// exceed every default cooldown, the largest being 20s.
    /// </summary>
    public static Dictionary<ChatMessageChannel, float> LastSendTime = new Dictionary<ChatMessageChannel, float>()
    {
        {ChatMessageChannel.EMSGTYPE_ALL, -30f},
        {ChatMessageChannel.EMSGTYPE_NATIVE, -30f},
        {ChatMessageChannel.EMSGTYPE_TEAM, -30f},
        {ChatMessageChannel.EMSGTYPE_GUILD, -30f},
        {ChatMessageChannel.EMSGTYPE_WORLD, -30f},
        {ChatMessageChannel.EMSGTYPE_SYSTEM, -30f},
        {ChatMessageChannel.EMSGTYPE_PRIVATE, -30f},
        {ChatMessageChannel.EMSGTYPE_GLOBAL, -30f},
        {ChatMessageChannel.EMSGTYPE_CS, -30f},
        {ChatMessageChannel.EMSGTYPE_ACTIVITY, -30f},
        {ChatMessageChannel.EMSGTYPE_NOTICE, -30f}
    };

    /// <summary>
    /// Counts sends in each channel's current window. It is reset to 0 when a window expires and
    /// raised after each send.
    /// </summary>
    public static Dictionary<ChatMessageChannel, int> LastSentCount = new Dictionary<ChatMessageChannel, int>()
    {
        {ChatMessageChannel.EMSGTYPE_ALL, 0},
        {ChatMessageChannel.EMSGTYPE_NATIVE, 0},
        {ChatMessageChannel.EMSGTYPE_TEAM, 0},
        {ChatMessageChannel.EMSGTYPE_GUILD, 0},
        {ChatMessageChannel.EMSGTYPE_WORLD, 0},
        {ChatMessageChannel.EMSGTYPE_SYSTEM, 0},
        {ChatMessageChannel.EMSGTYPE_PRIVATE, 0},
        {ChatMessageChannel.EMSGTYPE_GLOBAL, 0},
		{ChatMessageChannel.EMSGTYPE_CS, 0},
		{ChatMessageChannel.EMSGTYPE_ACTIVITY, 0},
		{ChatMessageChannel.EMSGTYPE_NOTICE, 0}
    };

    /// <summary>
    /// Gives per-channel send counts: 1 for the player-usable channels and 0 for all, system,
    /// global and notice.
    /// </summary>
    public static Dictionary<ChatMessageChannel, int> SendCountLimit = new Dictionary<ChatMessageChannel, int>()
    {
        {ChatMessageChannel.EMSGTYPE_ALL, 0},
        {ChatMessageChannel.EMSGTYPE_NATIVE, 1},
        {ChatMessageChannel.EMSGTYPE_TEAM, 1},
        {ChatMessageChannel.EMSGTYPE_GUILD, 1},
        {ChatMessageChannel.EMSGTYPE_WORLD, 1},
        {ChatMessageChannel.EMSGTYPE_SYSTEM, 0},
        {ChatMessageChannel.EMSGTYPE_PRIVATE, 1},
        {ChatMessageChannel.EMSGTYPE_GLOBAL, 0},
		{ChatMessageChannel.EMSGTYPE_CS, 1},
		{ChatMessageChannel.EMSGTYPE_ACTIVITY, 1},
		{ChatMessageChannel.EMSGTYPE_NOTICE, 0}
    };

    /// <summary>
    /// Gives per-channel cooldowns in seconds. GetChatBaseParam overwrites or adds entries from the
    /// server.
    /// </summary>
    public static Dictionary<ChatMessageChannel, float> SendMsgCD = new Dictionary<ChatMessageChannel, float>()
    {
        {ChatMessageChannel.EMSGTYPE_ALL, 0f},
        {ChatMessageChannel.EMSGTYPE_NATIVE, 5f},
        {ChatMessageChannel.EMSGTYPE_TEAM, 1f},
        {ChatMessageChannel.EMSGTYPE_GUILD, 1f},
        {ChatMessageChannel.EMSGTYPE_WORLD, 20f},
        {ChatMessageChannel.EMSGTYPE_SYSTEM, 0f},
        {ChatMessageChannel.EMSGTYPE_PRIVATE, 1f},
        {ChatMessageChannel.EMSGTYPE_GLOBAL, 0f},
		{ChatMessageChannel.EMSGTYPE_CS, 20f},
		{ChatMessageChannel.EMSGTYPE_ACTIVITY, 5f},
		{ChatMessageChannel.EMSGTYPE_NOTICE, 0f}
    };

    /// <summary>
    /// Gives per-channel numbers: 200 for all, system and notice, and 100 for the rest.
    /// </summary>
    public static Dictionary<ChatMessageChannel, int> MsgViewCountLimit = new Dictionary<ChatMessageChannel, int>()
    {
        {ChatMessageChannel.EMSGTYPE_ALL, 200},
        {ChatMessageChannel.EMSGTYPE_NATIVE, 100},
        {ChatMessageChannel.EMSGTYPE_TEAM, 100},
        {ChatMessageChannel.EMSGTYPE_GUILD, 100},
        {ChatMessageChannel.EMSGTYPE_WORLD, 100},
        {ChatMessageChannel.EMSGTYPE_SYSTEM, 200},
        {ChatMessageChannel.EMSGTYPE_PRIVATE, 100},
        {ChatMessageChannel.EMSGTYPE_GLOBAL, 100},
		{ChatMessageChannel.EMSGTYPE_CS, 100},
		{ChatMessageChannel.EMSGTYPE_ACTIVITY,100},
		{ChatMessageChannel.EMSGTYPE_NOTICE, 200}
    };

    /// <summary>
    /// Fetches the server's chat settings once per session. These are the per-channel cooldowns,
    /// the voice-chat switch and the optional cross-server item. Reset clears the guard so they are
    /// fetched again.
    /// </summary>
    public static void GetChatBaseParam(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            if (ChatSystemManager.isGotBaseParam)
            {
                return;
            }

            msg = new Message(3015);
            msg.Send();
        }
        else
        {
            short result = msg.GetShort();
            switch (result)
            {
                case 0:
                    short countChannel = msg.GetShort();
                    for (int i = 0; i < countChannel; i++)
                    {
                        short channel = msg.GetShort();
                        // The cooldown arrives as a short, so server-supplied cooldowns are whole
                        // seconds.
                        float cd = msg.GetShort();
                        // Checking first avoids Dictionary.Add throwing for known channels. A
                        // channel missing from the table is added.
                        if (ChatSystemManager.SendMsgCD.ContainsKey((ChatMessageChannel)channel))
                        {
                            ChatSystemManager.SendMsgCD[(ChatMessageChannel)channel] = cd;
                        }
                        else
                        {
                            ChatSystemManager.SendMsgCD.Add((ChatMessageChannel)channel, cd);
                        }
                    }

                    #region 启用语音聊天
                    ChatSystemManager.is_enable_voice_chat = (msg.GetByte() == 1);
                    #endregion

                    int propId = msg.GetInt();
                    // An id of -1 means no item is required. In that case no name or quality
                    // follows, and cs_chat_prop is left unchanged.
                    if (propId != -1)
                    {
                        ChatSystemManager.cs_chat_prop = new Props();
                        ChatSystemManager.cs_chat_prop.iPropsId = propId;
                        ChatSystemManager.cs_chat_prop.strName = msg.GetString();
                        ChatSystemManager.cs_chat_prop.iQuality = msg.GetByte();
                    }

                    ChatSystemManager.isGotBaseParam = true;
                    break;
                // Failure replies leave isGotBaseParam false, so a later request is sent again.
                case -1:
                    return;
                case -2:
                    return;
            }
        }
    }

    #region 运营活动广播
    /// <summary>
    /// Parses an activity announcement and decides, from the current time, whether it is upcoming,
    /// running or over. It posts the matching system notice and either schedules a timer or sets or
    /// clears the running activity.
    /// </summary>
    public static void HandleActivityNotify(Message msg)
    {
        OperationActivity operationActivity = new OperationActivity();
        operationActivity.id = msg.GetInt();
        operationActivity.type = msg.GetByte();
        operationActivity.start_tip = msg.GetString();
        operationActivity.end_tip = msg.GetString();
        operationActivity.start_time = msg.GetInt();
        operationActivity.duration_time = msg.GetInt();

        operationActivity.cost_prop_id = msg.GetInt();
        operationActivity.cost_prop_name = msg.GetString();
        operationActivity.cost_prop_quality = msg.GetByte();

        // Three parallel arrays of this length are filled together. Index i holds the content ID,
        // its text and its item cost.
        short all_content_count = msg.GetShort();
        operationActivity.msg_content_id = new int[all_content_count];
        operationActivity.msg_content = new string[all_content_count];
        operationActivity.cost_prop_count = new short[all_content_count];
        for (int i = 0; i < all_content_count; i++)
        {
            operationActivity.msg_content_id[i] = msg.GetInt();
            operationActivity.msg_content[i] = msg.GetString();
            operationActivity.cost_prop_count[i] = msg.GetShort();
        }

        // Compares seconds. The match time is divided by 1000, and start_time is treated as
        // seconds since 1970, as the date conversion below also shows.
        long curr_time = Utils.GetMatchTime() / 1000;
        // A positive value means the activity has not started yet. For start 1000 and now 1600 it
        // is -600, meaning it started 600s ago.
        int left_secs = (int)(operationActivity.start_time - curr_time);

        ChatMessage chat_msg = new ChatMessage();
        chat_msg.senderID = -1;
        chat_msg.billBoardLevel = (byte)2;
        chat_msg.channel = (short)ChatMessageChannel.EMSGTYPE_SYSTEM;

        if (left_secs > 0)
        {
            // DateTime.Parse converts a time marked with Z to local time by default, so the
            // announced start date is in the player's local time.
            System.DateTime user_start_date = DateTime.Parse("1970-01-01T00:00Z");
            user_start_date = user_start_date.AddSeconds(operationActivity.start_time);

            // Schedules a check for when the activity begins. That timer then posts the start or
            // end tip itself.
            OperateActivityTimerEvent event_timer = new OperateActivityTimerEvent(operationActivity, left_secs, true);
            Control.eventTimerManager.Add(event_timer);

            chat_msg.messageText = string.Format("系统将于{0}开启{1},届时可在聊天-活动频道中参与活动,敬请期待!",
                user_start_date.ToString("MM月dd日HH点mm分"), ChatMessage.ColorString(0x13ff44ff, operationActivity.name));
        }
        else if (Mathf.Abs(left_secs) < operationActivity.duration_time)
        {
            chat_msg.messageText = operationActivity.start_tip;
            acting_operation_activity = operationActivity;
        }
        else
        {
            // Past its duration the activity is over, so its end tip is shown and any running
            // activity is cleared.
            chat_msg.messageText = operationActivity.end_tip;
            acting_operation_activity = null;
        }

        // Posts to the all, system and activity channels. The timer's later notice goes only to
        // system and activity.
        ChatSystemGUI.AddMessage(chat_msg, ChatMessageChannel.EMSGTYPE_ALL, ChatMessageChannel.EMSGTYPE_SYSTEM, ChatMessageChannel.EMSGTYPE_ACTIVITY);
    }

    /// <summary>
    /// Fires when a scheduled activity is due to start. It re-checks the time, because the activity
    /// may already be over when the timer runs.
    /// </summary>
    public class OperateActivityTimerEvent : EventTimer
    {
        private OperationActivity activity;

        public OperateActivityTimerEvent(OperationActivity activity, int endTime, bool isRemove)
            : base(endTime, isRemove)
        {
            this.activity = activity;
        }

        public override void OnTimeUp()
        {
            if (activity == null) return;

            ChatMessage chat_msg = new ChatMessage();
            chat_msg.senderID = -1;
            chat_msg.billBoardLevel = (byte)2;
            chat_msg.channel = (short)ChatMessageChannel.EMSGTYPE_SYSTEM;

            // Still within start plus duration, so the activity becomes the running one. Otherwise
            // the end tip is shown and the running activity is cleared.
            if (Utils.GetMatchTime() / 1000 < activity.start_time + activity.duration_time)
            {
                chat_msg.messageText = activity.start_tip;
                ChatSystemManager.acting_operation_activity = activity;
            }
            else
            {
                chat_msg.messageText = activity.end_tip;
                ChatSystemManager.acting_operation_activity = null;
            }

            ChatSystemGUI.AddMessage(chat_msg, ChatMessageChannel.EMSGTYPE_SYSTEM, ChatMessageChannel.EMSGTYPE_ACTIVITY);
        }
    }

    /// <summary>
    /// On request, sends the chosen content ID for the running activity after checking that the
    /// activity is active, not expired and off cooldown. On reply, shows any error and matches the
    /// reply against the running activity.
    /// </summary>
    public static void SendActivityMsg(bool isReq, int msg_id, Message msg = null)
    {
        if (isReq)
        {
            if (acting_operation_activity == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前没有开启相关活动,无法发送消息!", Color.red, false));
                return;
            }

            // Gives the seconds left in the activity. For duration 3600, start 1000 and now 4000,
            // that is 3600 - 3000 = 600.
            float left_time = acting_operation_activity.duration_time - (Utils.GetMatchTime() / 1000 - acting_operation_activity.start_time);

            if (left_time <= 0.0f)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动已结束,请关注下一次活动!", Color.red, false));
                return;
            }

            // Activity chat uses only the time since the last send, not the window counter. With
            // the default 5s cooldown, a second send 3s after the first is refused.
            if (ChatSystemManager.SendMsgCD[ChatMessageChannel.EMSGTYPE_ACTIVITY] > (Time.time - ChatSystemManager.LastSendTime[ChatMessageChannel.EMSGTYPE_ACTIVITY]))
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您发送消息过于频繁,请稍后再试!", Color.red, false));
                return;
            }

            msg = new Message(3017);
            msg.PutInt(acting_operation_activity.id);
            msg.PutInt(msg_id);
            msg.Send();

            // Stamps the send time on every send, unlike the windowed channels, which stamp only
            // the first send of a window.
            LastSendTime[ChatMessageChannel.EMSGTYPE_ACTIVITY] = Time.time;
        }
        else
        {
            short result = msg.GetShort();

            switch (result)
            {
                case (short)0:
                    break;
                // Results -1 to -5 stop here without reading further. The other results continue
                // to read the echoed activity ID.
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动消息发送失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动消息发送失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动已结束,无法发言", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您发送消息过于频繁,请稍后重试", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被禁言", Color.red, false));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发送消息失败,消耗道具不足", Color.red, false));
                    break;
                case -100:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您发送消息过于频繁,请稍后再试", Color.red, false));
                    break;
                case -101:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "对方玩家不在线", Color.red, false));
                    break;
                case -102:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被对方添加到黑名单", Color.red, false));
                    break;
                case -103:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被禁言,无法发送消息", Color.red, false));
                    break;
                case -104:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动已结束", Color.red, false));
                    break;
                case -105:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "所需道具不足", Color.red, false));
                    break;
                default:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "消息发送失败", Color.red, false));
                    break;
            }

            int activity_id = msg.GetInt();
            // Replies for an activity other than the running one are ignored.
            if (acting_operation_activity == null || acting_operation_activity.id != activity_id) return;

            msg_id = msg.GetInt();
        }
    }

    /// <summary>
    /// Builds one line for an activity message from another player. The line holds the server name,
    /// a floor number for type 1 activities, a player link, then the content text looked up by ID.
    /// </summary>
    public static void HandleActivityMessage(Message msg)
    {
        int activity_id = msg.GetInt();
        // Drops messages that do not belong to the running activity.
        if (acting_operation_activity == null || acting_operation_activity.id != activity_id) return;

        int content_id = msg.GetInt();
        int sender_uid = msg.GetInt();
        string sender_name = msg.GetString();
        int sender_server_id = msg.GetInt();
        int sender_platform_floor = msg.GetInt();

        string titleText = string.Empty;
        ServerInfo server = null;
        ServerInfo[] allServer = MessageHandler.serverList.GetAllServer();
        // Has no break, so when IDs repeat, the last server in the list with that ID supplies the
        // name.
        foreach (ServerInfo si in allServer)
        {
            if (si.id == sender_server_id)
            {
                server = si;
            }
        }
        if (server != null)
            titleText += ChatMessage.ColorString(0x53ef9fff, string.Format("{0}", server.name));

        switch (acting_operation_activity.type)
        {
            case 0:
                break;
            case 1:
                titleText += ChatMessage.ColorString(0x4fe375ff, string.Format("{0}楼", sender_platform_floor));
                break;
            case 2:
                break;
        }

        titleText += ChatMessage.PlayerString(sender_uid, sender_name, sender_server_id);

        string contentStr = string.Empty;
        // Looks up the text for the content ID. If no entry matches, the line ends with an empty
        // text after the colon.
        for (int i = 0; i < acting_operation_activity.msg_content_id.Length; i++)
        {
            if (acting_operation_activity.msg_content_id[i] == content_id)
            {
                contentStr = acting_operation_activity.msg_content[i];
                break;
            }
        }

        titleText += string.Format(":{0}", contentStr);
        // Literal 0 binds to the byte overload, so activity lines get billboard level 0 on the
        // activity channel.
        HandleLoaclMessage(titleText, ChatMessageChannel.EMSGTYPE_ACTIVITY, 0);
    }
    #endregion
}
