/*
 * Keeps the whole client's chat state in static fields: a view list per channel, a mini window
 * that shows the last four lines, the chat button, the pending input and a queue of scrolling bill
 * board lines. AddMessage turns each ChatMessage into prefixed text and lays it out with
 * CreateMessageView into ViewBlocks (coloured runs, signed hyperlinks, face images). One main view
 * is shared by several channel lists and counted in ref_count. Init must run before layout or
 * drawing; AddMessage and Upate call it lazily, and Free unloads textures and clears Inited so the
 * next call reloads them. Reset drops all messages, and the Draw, ChatMainUI and DrawBillBoard
 * methods paint from the OnGUI pass.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 聊天系统界面数据: 各频道消息列表, 小聊天窗, 聊天按钮, 输入内容, 滚动公告板
/// </summary>
public static class ChatSystemGUI
{
    /// <summary>
    /// Init loads face textures keyed "01" through "35", using i.ToString("00"), from the Face
    /// folder.
    /// </summary>
    private const int FaceCount = 35;               // 表情数量
    /// <summary>
    /// AddMessage frees the oldest mini view as soon as a fifth one arrives.
    /// </summary>
    private const int MiniMessageCount = 4;         // 小聊天窗显示的消息条数
    /// <summary>
    /// Multiplied by Utils.scaleX in UpdateBillBoard, so it is 80 pixels per second only at scale
    /// 1.
    /// </summary>
    private const float BillBoardSpeed = 80f;       // 公告板滚动速度(像素/秒)

    /// <summary>
    /// Set at the end of Init and cleared by Free; most entry points call Init while this is false.
    /// </summary>
    public static bool Inited = false;
    public static bool EnableHyperlink = true;      // 超链接是否可点击
    public static bool ShowHideButton = true;       // 是否显示聊天按钮
    public static bool EnableMiniWindow = true;     // 小聊天窗是否可用
    public static string InputContent = string.Empty;
    /// <summary>
    /// -1 means no target; SendChatMessage uses it only on the private channel.
    /// </summary>
    public static long lCurrChatPlayerID = -1;      // 当前私聊对象
    public static string sCurrChatPlayerName = string.Empty;
    /// <summary>
    /// Reloaded from Config in every Init; AddMessage tests 1 &lt;&lt; msg.channel, so a mask of 20
    /// (binary 10100) drops channels 2 and 4 before any list, mini window or bill board sees them.
    /// </summary>
    public static int ChatMsgBannedMask = 0;        // 屏蔽频道, 第n位对应频道值n

    public static Color PlayerNameColor = new Color(80 / 255f, 200 / 255f, 1f);
    /// <summary>
    /// Evaluated once during type initialisation, so assigning PlayerNameColor later does not
    /// change this code.
    /// </summary>
    public static string PlayerNameColorCode = ViewBlock.ColorCode(PlayerNameColor);
    public static string SelfNameColorCode = ViewBlock.ColorCode(new Color(1f, 215 / 255f, 0f));

    public static GUIStyle hideButtonStyle = new GUIStyle();
    public static GUIStyle textStyle = new GUIStyle();
    public static Texture2D windowBG;
    public static Texture2D windowFrmUp;
    /// <summary>
    /// Placed by Init 40 scaled pixels above the mini window; it stays empty until Init runs.
    /// </summary>
    public static Rect phraseBtnRect = new Rect();

    // 聊天按钮, 位于右上角按钮行 (594 一格) 之下, 小助手挂在它下面: 避开左上的体力/自动战斗按钮
    // (195-255)、宠物行为按钮 (195-227), 屏幕中间的提示条 (多在 250-550) 和右边的活动/队友 (从652起)
    public static Rect hideBtnRect
    {
        // Built fresh on every read so it follows the current Utils.scaleX, unlike the rects that
        // Init caches.
        get { return new Rect(590f * Utils.scaleX, 65f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX); }
    }

    // 可发言频道, 顺序与频道值一致
    public static List<ChatMessageChannel> channel_can_talk = new List<ChatMessageChannel>()
    {
        ChatMessageChannel.EMSGTYPE_PRIVATE,
        ChatMessageChannel.EMSGTYPE_NATIVE,
        ChatMessageChannel.EMSGTYPE_TEAM,
        ChatMessageChannel.EMSGTYPE_GUILD,
        ChatMessageChannel.EMSGTYPE_WORLD,
        ChatMessageChannel.EMSGTYPE_CS,
    };

    // 可屏蔽频道
    public static List<ChatMessageChannel> channel_can_banned = new List<ChatMessageChannel>()
    {
        ChatMessageChannel.EMSGTYPE_WORLD,
        ChatMessageChannel.EMSGTYPE_NATIVE,
        ChatMessageChannel.EMSGTYPE_TEAM,
        ChatMessageChannel.EMSGTYPE_GUILD,
        ChatMessageChannel.EMSGTYPE_PRIVATE,
        ChatMessageChannel.EMSGTYPE_CS,
        ChatMessageChannel.EMSGTYPE_ACTIVITY,
        ChatMessageChannel.EMSGTYPE_SYSTEM,
    };

    // 聊天主界面的频道页
    public static ChatMessageChannel[] ShowChannels = new ChatMessageChannel[]
    {
        ChatMessageChannel.EMSGTYPE_ALL,
        ChatMessageChannel.EMSGTYPE_WORLD,
        ChatMessageChannel.EMSGTYPE_NATIVE,
        ChatMessageChannel.EMSGTYPE_TEAM,
        ChatMessageChannel.EMSGTYPE_GUILD,
        ChatMessageChannel.EMSGTYPE_PRIVATE,
        ChatMessageChannel.EMSGTYPE_CS,
        ChatMessageChannel.EMSGTYPE_ACTIVITY,
        ChatMessageChannel.EMSGTYPE_SYSTEM,
    };

    /// <summary>
    /// The static constructor looks up every ShowChannels entry here and throws
    /// KeyNotFoundException if one is missing; a channel without an entry gets no "[title]" prefix
    /// in BuildMessageText.
    /// </summary>
    public static Dictionary<ChatMessageChannel, string> ChatChannelTitle = new Dictionary<ChatMessageChannel, string>()
    {
        {ChatMessageChannel.EMSGTYPE_PRIVATE, "私聊"},
        {ChatMessageChannel.EMSGTYPE_NATIVE, "附近"},
        {ChatMessageChannel.EMSGTYPE_TEAM, "队伍"},
        {ChatMessageChannel.EMSGTYPE_GUILD, "军团"},
        {ChatMessageChannel.EMSGTYPE_WORLD, "世界"},
        {ChatMessageChannel.EMSGTYPE_SYSTEM, "系统"},
        {ChatMessageChannel.EMSGTYPE_PERSONAL, "个人"},
        {ChatMessageChannel.EMSGTYPE_NOTICE, "公告"},
        {ChatMessageChannel.EMSGTYPE_ACTIVITY, "活动"},
        {ChatMessageChannel.EMSGTYPE_CS, "跨服"},
        {ChatMessageChannel.EMSGTYPE_ALL, "综合"},
        {ChatMessageChannel.EMSGTYPE_GLOBAL, "全局"},
    };

    /// <summary>
    /// BuildMessageText indexes this for every channel that has a title, so each titled channel
    /// also needs a colour here.
    /// </summary>
    public static Dictionary<ChatMessageChannel, Color> messageChannelColor = new Dictionary<ChatMessageChannel, Color>()
    {
        {ChatMessageChannel.EMSGTYPE_PRIVATE, new Color(1f, 120 / 255f, 1f)},
        {ChatMessageChannel.EMSGTYPE_NATIVE, Color.white},
        {ChatMessageChannel.EMSGTYPE_TEAM, new Color(40 / 255f, 156 / 255f, 1f)},
        {ChatMessageChannel.EMSGTYPE_GUILD, new Color(160 / 255f, 1f, 0f)},
        {ChatMessageChannel.EMSGTYPE_WORLD, new Color(223 / 255f, 189 / 255f, 91 / 255f)},
        {ChatMessageChannel.EMSGTYPE_SYSTEM, new Color(1f, 100 / 255f, 0f)},
        {ChatMessageChannel.EMSGTYPE_PERSONAL, new Color(1f, 100 / 255f, 0f)},
        {ChatMessageChannel.EMSGTYPE_NOTICE, Color.red},
        {ChatMessageChannel.EMSGTYPE_ACTIVITY, new Color(230 / 255f, 70 / 255f, 1f)},
        {ChatMessageChannel.EMSGTYPE_CS, Color.green},
        {ChatMessageChannel.EMSGTYPE_ALL, Color.white},
        {ChatMessageChannel.EMSGTYPE_GLOBAL, Color.yellow},
    };

    /// <summary>
    /// Filled by the static constructor and kept index-aligned with ShowChannels.
    /// </summary>
    public static string[] showChannelString;
    /// <summary>
    /// The static constructor gives every enum value an empty list; AddView also creates a list for
    /// any channel that is missing.
    /// </summary>
    public static Dictionary<ChatMessageChannel, List<MessageView>> mainMessageLists = new Dictionary<ChatMessageChannel, List<MessageView>>();
    /// <summary>
    /// Keyed by the channel cast to short; holds the running sum of maxHeight over that channel's
    /// list, kept in step by AddView and Reset.
    /// </summary>
    public static Dictionary<short, float> mainMessageHeights = new Dictionary<short, float>();
    /// <summary>
    /// Its keys are also the face names that MatchFace recognises, so after Free clears it, layout
    /// finds no faces until Init runs again.
    /// </summary>
    public static Dictionary<string, Texture2D> faceTextures = new Dictionary<string, Texture2D>();
    // 输入框中显示的简短内容 -> 发送时替换成的完整内容(道具, 宠物链接)
    public static Dictionary<string, string> infosToShow = new Dictionary<string, string>();

    // 点击聊天中的玩家名弹出的菜单
    public static string[] menuInfoAll = { "查    看", "私    聊", "邮    件", "添加好友", "黑 名 单", "邀请军团", "邀请入队", "参观家园", "切    磋", "决    斗", "袭    击", "取    消" };
    /// <summary>
    /// Index-aligned with menuInfoAll; both hold 12 entries and the final 0 pairs with the cancel
    /// entry.
    /// </summary>
    public static int[] menuTypeAll = { 104, 102, 105, 103, 109, 107, 201, 122, 114, 115, 116, 0 };

    private static bool showMiniWindow = true;
    /// <summary>
    /// Also written directly by the ShowMiniWindow setter, which opens or closes no GUI.
    /// </summary>
    private static bool isMainWindowOpen = false;
    private static List<MessageView> miniMessages = new List<MessageView>();
    private static Rect miniWindowRect = new Rect();
    private static GUIStyle phraseBtnStyle;
    /// <summary>
    /// Default used until Init measures the real line height from textStyle.
    /// </summary>
    private static float lineHeight = 24f;
    /// <summary>
    /// Glyph widths measured with textStyle; Init and Free clear it because a new style can measure
    /// differently.
    /// </summary>
    private static Dictionary<char, float> charWidths = new Dictionary<char, float>();
    /// <summary>
    /// Channels whose new messages make the chat button flash while the main window is closed.
    /// </summary>
    private static List<ChatMessageChannel> flashChannels = new List<ChatMessageChannel>();
    private static bool hasFlashMessage = false;

    /// <summary>
    /// level comes from msg.billBoardLevel; it orders the queue and picks the text colour in
    /// DrawBillBoard.
    /// </summary>
    private class BillBoardItem
    {
        public MessageView view;
        public byte level;
    }
    private static List<BillBoardItem> billBoardQueue = new List<BillBoardItem>();
    private static BillBoardItem currBillBoard = null;
    /// <summary>
    /// Left edge of the scrolling view inside billBoardRect; it starts at the rect's width, just
    /// past the right edge, and decreases every frame.
    /// </summary>
    private static float billBoardX;
    private static Rect billBoardRect = new Rect();
    private static Texture2D billBoardBG;
    private static GUIStyle billBoardStyle;

    /// <summary>
    /// Runs before the first use of the class, so every channel value has a list and a zero height
    /// before any message arrives.
    /// </summary>
    static ChatSystemGUI()
    {
        showChannelString = new string[ShowChannels.Length];
        for (int i = 0; i < ShowChannels.Length; i++)
        {
            showChannelString[i] = ChatChannelTitle[ShowChannels[i]];
        }
        foreach (ChatMessageChannel chn in System.Enum.GetValues(typeof(ChatMessageChannel)))
        {
            mainMessageLists[chn] = new List<MessageView>();
            mainMessageHeights[(short)chn] = 0f;
        }
    }

    /// <summary>
    /// 聊天主界面是否打开
    /// </summary>
    public static bool ShowMainWindow
    {
        get { return isMainWindowOpen; }
        set
        {
            // Acts only when the flag changes, so setting true while already open does not open a
            // second ChatMainGUI; opening also stops the button flash.
            if (value && !isMainWindowOpen)
            {
                isMainWindowOpen = true;
                hasFlashMessage = false;
                Control.guiManager.OpenGUI(new ChatMainGUI());
            }
            else if (!value && isMainWindowOpen)
            {
                isMainWindowOpen = false;
                Control.guiManager.CloseGUI(GUIDef.GUI_ChatMainGUI);
            }
        }
    }

    /// <summary>
    /// 小聊天窗是否显示; 聊天主界面打开时隐藏, 关闭时显示
    /// </summary>
    public static bool ShowMiniWindow
    {
        get { return showMiniWindow; }
        set
        {
            showMiniWindow = value;
            // Only the two flags change; because ShowMainWindow acts only when this flag changes,
            // setting ShowMiniWindow to false makes a later ShowMainWindow = true skip OpenGUI.
            isMainWindowOpen = !value;
        }
    }

    /// <summary>
    /// Loads textures and styles, measures lines, registers the hyperlink handlers and caches the
    /// scaled rects; AddMessage and Upate call it lazily, so it runs again after every Free.
    /// </summary>
    private static void Init()
    {
        float scale = Utils.scaleX;

        textStyle = new GUIStyle(CommonText.str18leftStyles[2]);
        textStyle.wordWrap = false;
        textStyle.richText = true;
        // One CJK glyph's height plus 4 scaled pixels; for example, a 20 px glyph at scale 1.5
        // gives 20 + 6 = 26.
        lineHeight = textStyle.CalcSize(new GUIContent("中")).y + 4f * scale;
        // Widths cached under the previous style would give wrong wrap points.
        charWidths.Clear();

        billBoardStyle = new GUIStyle(textStyle);

        windowBG = Resources.Load("UI3/sys1_liaotian_beijing", typeof(Texture2D)) as Texture2D;
        windowFrmUp = Resources.Load("UI3/sys1_liaotian_shangkuang", typeof(Texture2D)) as Texture2D;
        billBoardBG = Resources.Load("UI3/sys1_gonggao_di", typeof(Texture2D)) as Texture2D;
        hideButtonStyle.normal.background = Resources.Load("UI3/sys1_zjm_liaotian_up", typeof(Texture2D)) as Texture2D;
        hideButtonStyle.active.background = Resources.Load("UI3/sys1_zjm_liaotian_down", typeof(Texture2D)) as Texture2D;
        phraseBtnStyle = new GUIStyle(CommonStyle.buttonStyle2);

        faceTextures.Clear();
        for (int i = 1; i <= FaceCount; i++)
        {
            string key = i.ToString("00");
            faceTextures.Add(key, Resources.Load("Face/" + key, typeof(Texture2D)) as Texture2D);
        }

        // AddHyperlink walks ChatSystemManager.ChatHyperlinkEvents, so these registrations decide
        // which tags the layout can turn into links.
        ChatSystemManager.RegistChatHyperlinkEvent(new PlayerHyperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new PropHyperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new PetHyperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new NPCHyperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new MonsterHyperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new ColorHyperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new TeamHyeperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new CSRoomHyperlinkEvent());
        ChatSystemManager.RegistChatHyperlinkEvent(new ServerHyperlinkEvent());

        ChatMsgBannedMask = Config.ChatMsgBannedMask;

        // 小聊天窗在摇杆与技能区之间, 快捷语按钮在它的左上方
        miniWindowRect = new Rect(205f * scale, Screen.height - 95f * scale, 340f * scale, 90f * scale);
        // With Screen.height 720 at scale 1, the mini window sits at (205, 625) and is 340x90, and
        // this button sits at y 585.
        phraseBtnRect = new Rect(205f * scale, miniWindowRect.y - 40f * scale, 70f * scale, 36f * scale);
        // Centred horizontally; with a screen 1280 wide at scale 1, x = (1280 - 400) / 2 = 440.
        billBoardRect = new Rect((Screen.width - 400f * scale) * 0.5f, 70f * scale, 400f * scale, 28f * scale);

        Inited = true;
    }

    /// <summary>
    /// 释放界面资源, 消息保留
    /// </summary>
    public static void Free()
    {
        // Calling Free twice, or before Init, does nothing.
        if (!Inited)
        {
            return;
        }
        Resources.UnloadAsset(windowBG);
        Resources.UnloadAsset(windowFrmUp);
        Resources.UnloadAsset(billBoardBG);
        Resources.UnloadAsset(hideButtonStyle.normal.background);
        Resources.UnloadAsset(hideButtonStyle.active.background);
        foreach (Texture2D tex in faceTextures.Values)
        {
            Resources.UnloadAsset(tex);
        }
        faceTextures.Clear();
        windowBG = null;
        windowFrmUp = null;
        billBoardBG = null;
        hideButtonStyle.normal.background = null;
        hideButtonStyle.active.background = null;
        charWidths.Clear();
        // Messages are kept, and the next AddMessage or Upate runs Init again to reload the
        // textures.
        Inited = false;
    }

    /// <summary>
    /// 退出角色时清空聊天数据
    /// </summary>
    public static void Reset()
    {
        // One view can sit in several lists, so each list drops one reference; the view is freed
        // only at zero and only while its viewBlocks is still set.
        foreach (List<MessageView> views in mainMessageLists.Values)
        {
            foreach (MessageView view in views)
            {
                if (--view.ref_count <= 0 && view.viewBlocks != null)
                {
                    view.Free();
                }
            }
            views.Clear();
        }
        foreach (ChatMessageChannel chn in mainMessageLists.Keys)
        {
            mainMessageHeights[(short)chn] = 0f;
        }
        // Mini views and bill board views are separate objects from the main views, so they are
        // freed directly without ref counting.
        foreach (MessageView view in miniMessages)
        {
            view.Free();
        }
        miniMessages.Clear();
        foreach (BillBoardItem item in billBoardQueue)
        {
            item.view.Free();
        }
        billBoardQueue.Clear();
        if (currBillBoard != null)
        {
            currBillBoard.view.Free();
            currBillBoard = null;
        }
        infosToShow.Clear();
        flashChannels.Clear();
        hasFlashMessage = false;
        InputContent = string.Empty;
        lCurrChatPlayerID = -1;
        sCurrChatPlayerName = string.Empty;
        // The send channel goes back to nearby for the next character.
        ChatChannelGUI.sendChannel = ChatMessageChannel.EMSGTYPE_NATIVE;
    }

    /// <summary>
    /// Only makes sure Init has run; it is meant to be called each frame before drawing.
    /// </summary>
    public static void Upate()
    {
        if (!Inited)
        {
            Init();
        }
    }

    #region 消息
    /// <summary>
    /// 加入一条消息. channels为空时加入综合频道和消息自己的频道, 否则加入给出的频道
    /// </summary>
    public static void AddMessage(ChatMessage msg, params ChatMessageChannel[] channels)
    {
        if (!Inited)
        {
            Init();
        }

        ChatMessageChannel channel = (ChatMessageChannel)msg.channel;
        // Checked before anything is built; a message on channel 3 is dropped when bit 8 (1 << 3)
        // is set.
        if ((ChatMsgBannedMask & (1 << msg.channel)) != 0)
        {
            return;
        }

        string text = BuildMessageText(msg, channel);

        // By default a message goes to the combined list and to its own channel; a message whose
        // own channel is ALL is added once, so the same view is not counted twice in one list.
        if (channels == null || channels.Length == 0)
        {
            if (channel == ChatMessageChannel.EMSGTYPE_ALL)
            {
                channels = new ChatMessageChannel[] { ChatMessageChannel.EMSGTYPE_ALL };
            }
            else
            {
                channels = new ChatMessageChannel[] { ChatMessageChannel.EMSGTYPE_ALL, channel };
            }
        }

        // One view, wrapped to the screen width minus 10 scaled pixels, is shared by every target
        // channel.
        MessageView view = CreateMessageView(text, channel, Screen.width - 10f * Utils.scaleX);
        view.message = msg;
        ChatMainGUI mainGUI = Control.guiManager.FindGUI(GUIDef.GUI_ChatMainGUI) as ChatMainGUI;
        foreach (ChatMessageChannel chn in channels)
        {
            AddView(chn, view);
            if (mainGUI != null)
            {
                // An open main window is told about each channel that received the view.
                mainGUI.OnNewMessage(chn);
            }
        }

        // A second layout at the mini window's width; miniMessages alone owns it and it is not ref
        // counted.
        MessageView miniView = CreateMessageView(text, channel, miniWindowRect.width);
        miniView.message = msg;
        miniMessages.Add(miniView);
        // Keeps the latest MiniMessageCount views; the fifth message frees and removes the oldest.
        if (miniMessages.Count > MiniMessageCount)
        {
            miniMessages[0].Free();
            miniMessages.RemoveAt(0);
        }

        // A third, unwrapped view goes into the bill board queue only when billBoardLevel is above
        // zero.
        if (msg.billBoardLevel > 0)
        {
            AddBillBoard(msg, channel);
        }

        // Only watched channels flash, and only while the main window is closed; opening it clears
        // the flag.
        if (!isMainWindowOpen && flashChannels.Contains(channel))
        {
            hasFlashMessage = true;
        }
    }

    /// <summary>
    /// Appends the view, takes one reference, adds its height to the channel total, then trims from
    /// the front to the channel's limit.
    /// </summary>
    private static void AddView(ChatMessageChannel chn, MessageView view)
    {
        List<MessageView> views;
        if (!mainMessageLists.TryGetValue(chn, out views))
        {
            views = new List<MessageView>();
            mainMessageLists.Add(chn, views);
            mainMessageHeights[(short)chn] = 0f;
        }
        views.Add(view);
        view.ref_count++;
        mainMessageHeights[(short)chn] += view.maxHeight;

        int limit;
        if (!ChatSystemManager.MsgViewCountLimit.TryGetValue(chn, out limit))
        {
            // Channels without an entry in MsgViewCountLimit keep 100 views.
            limit = 100;
        }
        while (views.Count > limit)
        {
            MessageView old = views[0];
            views.RemoveAt(0);
            mainMessageHeights[(short)chn] -= old.maxHeight;
            // 同一条消息可能在多个频道中, 最后一个频道移除它时才释放
            if (--old.ref_count <= 0)
            {
                // For example, with a limit of 100 the 101st view evicts index 0, whose height is
                // subtracted before its reference is dropped.
                old.Free();
            }
        }
    }

    /// <summary>
    /// Builds "[title]" in the channel colour, then the sender part, then the raw message text.
    /// </summary>
    private static string BuildMessageText(ChatMessage msg, ChatMessageChannel channel)
    {
        string title;
        string text = string.Empty;
        if (ChatChannelTitle.TryGetValue(channel, out title))
        {
            text = ViewBlock.ColorText("[" + title + "]", messageChannelColor[channel]);
        }

        // A negative senderID adds no sender part, so only the title and the text remain.
        if (msg.senderID >= 0)
        {
            string senderName = msg.senderName;
            // Your own message arriving with an empty name is given the local player's name; a
            // name that is still empty skips the sender part.
            if (senderName.Length == 0 && msg.senderID == PlayerManager.player.id)
            {
                senderName = PlayerManager.player.strName;
            }
            if (senderName.Length > 0)
            {
                string sender = ChatMessage.PlayerString(msg.senderID, senderName, msg.senderServerID);
                if (channel == ChatMessageChannel.EMSGTYPE_PRIVATE)
                {
                    // Private lines read "你对<receiver>说:" for your own messages and "<sender>对你说:"
                    // for others.
                    if (msg.senderID == PlayerManager.player.id)
                    {
                        text += "你对" + ChatMessage.PlayerString(msg.recverID, msg.recverName) + "说:";
                    }
                    else
                    {
                        text += sender + "对你说:";
                    }
                }
                else
                {
                    // On the cross-server channel a positive senderServerID puts a server string
                    // before the sender.
                    if (channel == ChatMessageChannel.EMSGTYPE_CS && msg.senderServerID > 0)
                    {
                        text += ChatMessage.ServerString(msg.senderServerID);
                    }
                    text += sender + ":";
                }
            }
        }

        return text + msg.messageText;
    }
    #endregion

    #region 排版
    /// <summary>
    /// Layout cursor: x and y give where the next block starts inside the view, and maxWidth is the
    /// wrap limit.
    /// </summary>
    private class Layout
    {
        public MessageView view;
        public float maxWidth;
        public float x;
        public float y;
    }

    /// <summary>
    /// 把消息文本排成显示块: 颜色标签, 带签名的超链接标签, "/"加表情名; 超过maxWidth换行
    /// </summary>
    private static MessageView CreateMessageView(string text, ChatMessageChannel channel, float maxWidth)
    {
        // Scans the text one char at a time: plain chars gather in run, colour tags push onto or
        // pop from the colors stack, and run is flushed in the current colour before each tag,
        // link or face.
        Layout layout = new Layout();
        layout.view = new MessageView();
        layout.maxWidth = maxWidth;
        layout.view.maxWidth = 0f;

        List<string> colors = new List<string>();
        StringBuilder run = new StringBuilder();
        int i = 0;
        while (i < text.Length)
        {
            // "<color=" is 7 chars; the value up to '>' is pushed, so "<color=#ff0000>" pushes
            // "#ff0000", and without a '>' the text is kept literally.
            if (string.CompareOrdinal(text, i, "<color=", 0, 7) == 0)
            {
                int end = text.IndexOf('>', i);
                if (end > 0)
                {
                    AddText(layout, run, colors);
                    colors.Add(text.Substring(i + 7, end - i - 7));
                    i = end + 1;
                    continue;
                }
            }
            // A closing tag pops the innermost colour; an unmatched one is dropped without error.
            if (string.CompareOrdinal(text, i, ViewBlock.colorEnd, 0, ViewBlock.colorEnd.Length) == 0)
            {
                AddText(layout, run, colors);
                if (colors.Count > 0)
                {
                    colors.RemoveAt(colors.Count - 1);
                }
                i += ViewBlock.colorEnd.Length;
                continue;
            }
            // Any other '<' is tried as a hyperlink; if none is recognised it falls through and is
            // kept as a literal char.
            if (text[i] == '<')
            {
                int next = AddHyperlink(layout, run, colors, text, i, channel);
                if (next > i)
                {
                    i = next;
                    continue;
                }
            }
            // "/" followed by a face key becomes an image, so "/05" adds face "05" and moves i on
            // by 3.
            if (text[i] == '/')
            {
                string key = MatchFace(text, i + 1);
                if (key != null)
                {
                    AddText(layout, run, colors);
                    AddFace(layout, key);
                    i += 1 + key.Length;
                    continue;
                }
            }
            run.Append(text[i]);
            i++;
        }
        // Flushes whatever plain text is left after the last tag.
        AddText(layout, run, colors);

        // The height counts the last line too; text that wrapped twice is 3 * lineHeight tall.
        layout.view.maxHeight = layout.y + lineHeight;
        return layout.view;
    }

    /// <summary>
    /// 识别i处的超链接标签, 签名不符的按普通文字处理; 返回标签之后的位置, 不是超链接时返回i
    /// </summary>
    private static int AddHyperlink(Layout layout, StringBuilder run, List<string> colors, string text, int i, ChatMessageChannel channel)
    {
        // The first handler whose TAG_HEAD matches decides; if that tag is incomplete or badly
        // signed, i is returned at once and no other handler is tried.
        foreach (ChatHyperlinkEvent ev in ChatSystemManager.ChatHyperlinkEvents)
        {
            if (string.CompareOrdinal(text, i, ev.TAG_HEAD, 0, ev.TAG_HEAD.Length) != 0)
            {
                continue;
            }
            int end = text.IndexOf(ev.TAG_END, i + ev.TAG_HEAD.Length, System.StringComparison.Ordinal);
            // The end tag must exist and be followed by at least 8 chars of signature.
            if (end < 0 || end + ev.TAG_END.Length + 8 > text.Length)
            {
                return i;
            }
            string source = text.Substring(i, end + ev.TAG_END.Length - i);
            string sign = text.Substring(end + ev.TAG_END.Length, 8);
            // The signature is GenSign over the UTF-8 bytes of the head-to-end-tag source, printed
            // as 8 lowercase hex digits.
            if (sign != ChatMessage.GenSign(Encoding.UTF8.GetBytes(source), ChatMessage.str_sign_seed).ToString("x8"))
            {
                return i;
            }

            // The fields between head and end are comma-separated; field 0 and fields 2-4 are hex,
            // so "1a,Sword,3" gives 26, "Sword", 3, 0, -1, and a field that is not hex makes
            // Convert throw.
            string[] fields = text.Substring(i + ev.TAG_HEAD.Length, end - i - ev.TAG_HEAD.Length).Split(',');
            ChatHyperlink data = new ChatHyperlink(0f, 0f, lineHeight,
                System.Convert.ToInt64(fields[0], 16),
                fields.Length > 1 ? fields[1] : string.Empty,
                fields.Length > 2 ? System.Convert.ToInt32(fields[2], 16) : -1,
                fields.Length > 3 ? System.Convert.ToInt32(fields[3], 16) : 0,
                fields.Length > 4 ? System.Convert.ToInt32(fields[4], 16) : -1,
                ev);

            // Text gathered before the link is flushed in the current stack colour.
            AddText(layout, run, colors);
            bool isColor = ev is ColorHyperlinkEvent;
            // Colour tags show their text bare; every other link shows it in brackets.
            run.Append(isColor ? data.sSecond : "[" + data.sSecond + "]");
            // 颜色标签只着色; 跨服频道里只有可跨服的链接能点击
            bool clickable = !isColor && (channel != ChatMessageChannel.EMSGTYPE_CS || ev.CAN_CROSS_SERVER);
            // The link text takes the handler's colour instead of the stack colour, and AddPiece
            // gives it its real position.
            AddText(layout, run, ev.TextColor(data), clickable ? data : null);
            // Resumes after the 8 signature chars.
            return end + ev.TAG_END.Length + 8;
        }
        return i;
    }

    /// <summary>
    /// Returns the longest face key that matches at start, or null when none does.
    /// </summary>
    private static string MatchFace(string text, int start)
    {
        string found = null;
        foreach (string key in faceTextures.Keys)
        {
            if ((found == null || key.Length > found.Length) && string.CompareOrdinal(text, start, key, 0, key.Length) == 0)
            {
                found = key;
            }
        }
        return found;
    }

    private static void AddFace(Layout layout, string key)
    {
        float size = lineHeight;
        // A face is never wrapped at the start of a line, so it always lands even when it is wider
        // than maxWidth.
        if (layout.x + size > layout.maxWidth && layout.x > 0f)
        {
            NewLine(layout);
        }
        ViewBlock block = new ViewBlock(layout.x, layout.y, lineHeight);
        block.isImage = true;
        block.content = key;
        block.rect.width = size;
        layout.view.viewBlocks.Add(block);
        layout.x += size;
        layout.view.maxWidth = Mathf.Max(layout.view.maxWidth, layout.x);
    }

    private static void AddText(Layout layout, StringBuilder run, List<string> colors)
    {
        // Plain runs take the innermost colour, or none when the stack is empty.
        AddText(layout, run, colors.Count > 0 ? colors[colors.Count - 1] : null, null);
    }

    /// <summary>
    /// Splits the run into pieces that each stay on one line; every '\n' or wrap closes the current
    /// piece, and pieceX remembers where the next one starts.
    /// </summary>
    private static void AddText(Layout layout, StringBuilder run, string colorCode, ChatHyperlink link)
    {
        if (run.Length == 0)
        {
            return;
        }
        string text = run.ToString();
        run.Length = 0;

        StringBuilder piece = new StringBuilder();
        float pieceX = layout.x;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '\n')
            {
                AddPiece(layout, piece, pieceX, colorCode, link);
                NewLine(layout);
                pieceX = 0f;
                continue;
            }
            float w = CharWidth(c);
            // With maxWidth 340, x 330 and an 18 px char, 348 > 340, so the piece closes and the
            // char begins a new line at x 0; the x > 0 test always lets one char fit.
            if (layout.x + w > layout.maxWidth && layout.x > 0f)
            {
                AddPiece(layout, piece, pieceX, colorCode, link);
                NewLine(layout);
                pieceX = 0f;
            }
            piece.Append(c);
            layout.x += w;
        }
        AddPiece(layout, piece, pieceX, colorCode, link);
    }

    /// <summary>
    /// A block's width is the cursor minus its start; each piece gets its own copy of the link, so
    /// a link wrapped over two lines gets two clickable rects.
    /// </summary>
    private static void AddPiece(Layout layout, StringBuilder piece, float pieceX, string colorCode, ChatHyperlink link)
    {
        if (piece.Length == 0)
        {
            return;
        }
        ViewBlock block = new ViewBlock(pieceX, layout.y, lineHeight);
        // Coloured pieces are wrapped in colour markup through ViewBlock.ColorTextSE.
        block.content = colorCode != null ? ViewBlock.ColorTextSE(piece.ToString(), colorCode) : piece.ToString();
        block.rect.width = layout.x - pieceX;
        layout.view.viewBlocks.Add(block);
        if (link != null)
        {
            ChatHyperlink hyperlink = new ChatHyperlink(pieceX, layout.y, lineHeight, link.lFirst, link.sSecond, link.iThird, link.iFourth, link.iFive, link.chat_hyperlink_event);
            hyperlink.rect.width = block.rect.width;
            layout.view.hyperlinks.Add(hyperlink);
        }
        layout.view.maxWidth = Mathf.Max(layout.view.maxWidth, layout.x);
        // Emptied so the caller can keep filling the same builder.
        piece.Length = 0;
    }

    private static void NewLine(Layout layout)
    {
        layout.x = 0f;
        layout.y += lineHeight;
    }

    /// <summary>
    /// Each char is measured once on its own with textStyle and cached, so a line's width is the
    /// sum of its chars' widths.
    /// </summary>
    private static float CharWidth(char c)
    {
        float w;
        if (!charWidths.TryGetValue(c, out w))
        {
            w = textStyle.CalcSize(new GUIContent(c.ToString())).x;
            charWidths.Add(c, w);
        }
        return w;
    }
    #endregion

    #region 发言
    /// <summary>
    /// 把输入内容发到当前发言频道
    /// </summary>
    public static void SendChatMessage()
    {
        string content = InputContent;
        foreach (KeyValuePair<string, string> info in infosToShow)
        {
            // Every short "[name]" key left in the input is expanded into its full link string
            // before sending.
            content = content.Replace(info.Key, info.Value);
        }

        ChatMessageChannel channel = ChatChannelGUI.sendChannel;
        // When a cross-server prop is required, a confirmation dialog carries the expanded
        // content, and the input is not cleared here.
        if (channel == ChatMessageChannel.EMSGTYPE_CS)
        {
            Props prop = ChatSystemManager.CrossServerChatProp;
            if (prop != null)
            {
                string question = "发送跨服消息需要消耗" + ViewBlock.ColorText("[" + prop.strName + "]", CommonText.textColors[prop.iQuality]) + ",是否发送?";
                Control.guiManager.OpenGUI(new QuestionGUI(question, new CSChatEvent(content)));
            }
            else if (ChatSystemManager.SendCSMessage(true, content, null))
            {
                InputContent = string.Empty;
            }
            return;
        }

        // Non-private channels send with target -1 and an empty name.
        long targetID = -1;
        string targetName = string.Empty;
        if (channel == ChatMessageChannel.EMSGTYPE_PRIVATE)
        {
            targetID = lCurrChatPlayerID;
            targetName = sCurrChatPlayerName;
        }
        // The input is cleared only when the manager accepts the message; infosToShow is kept.
        if (ChatSystemManager.SendChatMessage(true, content, channel, targetID, targetName, null))
        {
            InputContent = string.Empty;
        }
    }

    public static void SetTalkChannel(ChatMessageChannel channel)
    {
        // Only talk channels change the send channel; any channel still switches the shown page.
        if (channel_can_talk.Contains(channel))
        {
            ChatChannelGUI.sendChannel = channel;
        }
        ChatMainGUI mainGUI = Control.guiManager.FindGUI(GUIDef.GUI_ChatMainGUI) as ChatMainGUI;
        if (mainGUI == null)
        {
            // When no main window is open, a new ChatMainGUI is given the page but is not opened
            // here.
            mainGUI = new ChatMainGUI();
        }
        mainGUI.SetShowChannel(channel);
    }

    /// <summary>
    /// 与某玩家私聊并打开聊天界面
    /// </summary>
    public static void SetToPrivateChat(long playerID, string playerName)
    {
        lCurrChatPlayerID = playerID;
        sCurrChatPlayerName = playerName;
        // The target is set before the channel switch and the window opens last.
        SetTalkChannel(ChatMessageChannel.EMSGTYPE_PRIVATE);
        ShowMainWindow = true;
    }

    /// <summary>
    /// 频道有新消息时聊天按钮闪烁
    /// </summary>
    public static void SetFlashChannel(ChatMessageChannel channel, bool flash)
    {
        // Only AddMessage raises hasFlashMessage; removing the last watched channel lowers it.
        if (flash)
        {
            if (!flashChannels.Contains(channel))
            {
                flashChannels.Add(channel);
            }
        }
        else
        {
            flashChannels.Remove(channel);
            if (flashChannels.Count == 0)
            {
                hasFlashMessage = false;
            }
        }
    }

    public static void HandleLinkClicked(ChatHyperlink link)
    {
        // EnableHyperlink switches off every link click at once.
        if (!EnableHyperlink || link.chat_hyperlink_event == null)
        {
            return;
        }
        link.chat_hyperlink_event.OnClick(link);
    }

    /// <summary>
    /// 在输入框中加入道具, 发送时换成道具链接
    /// </summary>
    public static void AddPropInfo(Props prop)
    {
        // The prop link carries the local player's id cast to int.
        AddInfo("[" + prop.strName + "]", ChatMessage.PropString(prop.id, prop.strName, prop.iPropsId, prop.iQuality, (int)PlayerManager.player.id));
    }

    /// <summary>
    /// 在输入框中加入宠物, 发送时换成宠物链接
    /// </summary>
    public static void AddPetInfo(string name, int masterID, int petID, int quality)
    {
        AddInfo("[" + name + "]", ChatMessage.PetString(petID, name, masterID, quality));
    }

    private static void AddInfo(string key, string value)
    {
        // The limit is checked against the short "[name]" form, not the longer link that replaces
        // it when sending.
        if (StringLengthEN(InputContent + key) > ChatSystemManager.InputStringLimitEN)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "输入字符数超出限制"));
            return;
        }
        // Adding the same name again overwrites its link, and the key is appended to the input
        // again.
        infosToShow[key] = value;
        InputContent += key;
    }

    /// <summary>
    /// 长度, 单字节字符算1, 其他算2
    /// </summary>
    public static int StringLengthEN(string str)
    {
        int length = 0;
        for (int i = 0; i < str.Length; i++)
        {
            // Chars above 0xff count 2, so "ab中" measures 1 + 1 + 2 = 4.
            length += str[i] > 0xff ? 2 : 1;
        }
        return length;
    }

    public static string CutStringEN(string str, int limitEN)
    {
        return Utils.HandleCutString(str, limitEN);
    }
    #endregion

    #region 小聊天窗
    public static void Draw()
    {
        // Paints only during Repaint; clicks are handled by ChatMainUI.
        if (!showMiniWindow || !EnableMiniWindow || Event.current.type != EventType.Repaint)
        {
            return;
        }

        GUI.DrawTexture(miniWindowRect, windowBG);
        GUI.BeginGroup(miniWindowRect);
        // 最新的消息贴着底边, 超出顶边的部分被裁掉
        float y = miniWindowRect.height;
        // Three 24 px views in a 90 px window start at y = 90 - 72 = 18, so the newest ends on the
        // bottom edge.
        foreach (MessageView view in miniMessages)
        {
            y -= view.maxHeight;
        }
        foreach (MessageView view in miniMessages)
        {
            DrawView(view, 0f, y, textStyle);
            y += view.maxHeight;
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// 聊天按钮和快捷语按钮. 返回1: 打开聊天, 2: 快捷语, 0: 没有点击
    /// </summary>
    public static int ChatMainUI()
    {
        // Each later button that was clicked overwrites result, so the chat button wins over the
        // quick phrase button.
        int result = 0;
        if (showMiniWindow && EnableMiniWindow)
        {
            // An invisible button over the whole mini window opens the chat.
            if (GUI.Button(miniWindowRect, string.Empty, GUIStyle.none))
            {
                result = 1;
            }
            if (GUI.Button(phraseBtnRect, "快捷语", phraseBtnStyle))
            {
                result = 2;
            }
        }
        if (ShowHideButton)
        {
            if (GUI.Button(hideBtnRect, string.Empty, hideButtonStyle))
            {
                result = 1;
            }
            // 关注的频道有新消息时按钮闪烁
            if (hasFlashMessage && ((int)(Time.time * 2f)) % 2 == 0 && hideButtonStyle.active.background != null)
            {
                // Drawn only in even half-seconds: at Time.time 0.3, (int)0.6 = 0 so it shows, and
                // at 0.7, (int)1.4 = 1 so it does not.
                GUI.DrawTexture(hideBtnRect, hideButtonStyle.active.background);
            }
        }
        return result;
    }

    /// <summary>
    /// 聊天占用的屏幕区域, 在这些区域中按下不触发摇杆
    /// </summary>
    public static ArrayList TouchRect()
    {
        // Returns null before Init, so callers must handle a missing list.
        if (!Inited)
        {
            return null;
        }
        ArrayList rects = new ArrayList();
        // Uses the same flags as ChatMainUI, so only rects that are drawn and clickable block the
        // joystick.
        if (showMiniWindow && EnableMiniWindow)
        {
            rects.Add(miniWindowRect);
            rects.Add(phraseBtnRect);
        }
        if (ShowHideButton)
        {
            rects.Add(hideBtnRect);
        }
        return rects;
    }

    /// <summary>
    /// Offsets each block by x and y; image blocks look up their texture by face key in
    /// faceTextures.
    /// </summary>
    private static void DrawView(MessageView view, float x, float y, GUIStyle style)
    {
        foreach (ViewBlock block in view.viewBlocks)
        {
            Rect rect = new Rect(x + block.rect.x, y + block.rect.y, block.rect.width, block.rect.height);
            if (block.isImage)
            {
                GUI.DrawTexture(rect, faceTextures[block.content]);
            }
            else
            {
                GUI.Label(rect, block.content, style);
            }
        }
    }
    #endregion

    #region 公告板
    private static void AddBillBoard(ChatMessage msg, ChatMessageChannel channel)
    {
        BillBoardItem item = new BillBoardItem();
        item.level = msg.billBoardLevel;
        // Newlines become spaces and the width is unbounded, so the bill board is one line; only
        // messageText is used, without title or sender.
        item.view = CreateMessageView(msg.messageText.Replace("\n", " "), channel, float.MaxValue);
        // 级别高的排在前面, 同级按先后
        int index = billBoardQueue.Count;
        // Inserted before the first item of strictly lower level: a new level 2 in [3, 2, 2, 1]
        // goes to index 3, after the earlier 2s.
        for (int i = 0; i < billBoardQueue.Count; i++)
        {
            if (billBoardQueue[i].level < item.level)
            {
                index = i;
                break;
            }
        }
        billBoardQueue.Insert(index, item);
    }

    public static void UpdateBillBoard()
    {
        if (currBillBoard == null)
        {
            if (billBoardQueue.Count == 0)
            {
                return;
            }
            currBillBoard = billBoardQueue[0];
            billBoardQueue.RemoveAt(0);
            // Starts just past the right edge of the board.
            billBoardX = billBoardRect.width;
        }

        // At scale 1 a 400 px line in the 400 px board needs (400 + 400) / 80 = 10 seconds to
        // pass.
        billBoardX -= BillBoardSpeed * Utils.scaleX * Time.deltaTime;
        // 整条滚出左边后换下一条
        if (billBoardX + currBillBoard.view.maxWidth < 0f)
        {
            // Once a line is fully past the left edge its view is freed, and the next one is taken
            // on the following call.
            currBillBoard.view.Free();
            currBillBoard = null;
        }
    }

    public static void DrawBillBoard()
    {
        if (!Inited || currBillBoard == null || Event.current.type != EventType.Repaint)
        {
            return;
        }

        // The level picks the colour: WHITE and YELLOW have their own, and every other level is
        // red.
        switch ((ChatOverTagColor)currBillBoard.level)
        {
            case ChatOverTagColor.WHITE:
                billBoardStyle.normal.textColor = Color.white;
                break;
            case ChatOverTagColor.YELLOW:
                billBoardStyle.normal.textColor = Color.yellow;
                break;
            default:
                billBoardStyle.normal.textColor = Color.red;
                break;
        }

        GUI.DrawTexture(billBoardRect, billBoardBG);
        GUI.BeginGroup(billBoardRect);
        // Centred vertically: (28 * scale - lineHeight) / 2 from the top of the board.
        DrawView(currBillBoard.view, billBoardX, (billBoardRect.height - lineHeight) * 0.5f, billBoardStyle);
        GUI.EndGroup();
    }
    #endregion
}
