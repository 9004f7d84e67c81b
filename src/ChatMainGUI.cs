/*
 * Draws and drives a chat panel docked to the bottom of the screen, using Unity's immediate-mode
 * GUI. The panel holds a channel toolbar, a scrolling message list and an input row. That row
 * offers text entry, press-to-talk voice recording, or a row of activity-message buttons that cost
 * an item. Init loads textures and styles and calls ResizeWindow, which lays out every rectangle
 * from a scale taken from the screen size. Action runs input, scrolling, voice-setting changes and
 * the on-screen keyboard result, while Draw opens a full-screen window whose callback MainWindow
 * renders everything and handles clicks. Scroll offset, shown channel, recording state and
 * keyboard sit in static fields, and messages, channel lists and send limits are read from
 * ChatSystemGUI and ChatSystemManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatMainGUI : IGUI
{
    private GuiData guiData;
    private Rect mainWindowRect = new Rect();
    /// <summary>
    /// Static, so the shown channel is kept when a new panel instance is created. It must stay
    /// paired with currShowChannelIndex, which is its position in ChatSystemGUI.ShowChannels and
    /// drives the toolbar highlight.
    /// </summary>
    private static ChatMessageChannel currShowChannel = ChatMessageChannel.EMSGTYPE_ALL;
    /// <summary>
    /// Finds the channel's toolbar position by a linear scan with no break, so a duplicate entry
    /// resolves to the last match. If the channel is not in ShowChannels, the index keeps its old
    /// value.
    /// </summary>
    public void SetShowChannel(ChatMessageChannel chn)
    {
        currShowChannel = chn;

        for (int i = 0; i < ChatSystemGUI.ShowChannels.Length; i++)
        {
            if (currShowChannel == ChatSystemGUI.ShowChannels[i])
            {
                currShowChannelIndex = i;
            }
        }
    }
    public ChatMessageChannel CurrShowChannel { get { return currShowChannel; } }

    private Rect modeBtnRect = new Rect();          // 聊天模式选择
    /// <summary>
    /// Toolbar strip at the top of the panel; its height is also taken off the background and sets
    /// where the message area begins.
    /// </summary>
    private Rect chnButtonsRect = new Rect();
    private Rect selectChnRect = new Rect();        // 选择聊天频道矩形
    private Rect sendBtnRect = new Rect();          // 发送消息按钮矩形
    private Rect phraseBtnRect = new Rect();        // 快捷语按钮矩形
    private Rect friendBtnRect = new Rect();        // 好友选择矩形
    private Rect editBoxRect = new Rect();
    /// <summary>
    /// Starts empty and is rebuilt on every MainWindow pass by SetViewRect to fill the space
    /// between the toolbar and the input row; message and hyperlink rects are relative to it.
    /// </summary>
    private Rect msgViewRect = new Rect();  // 消息显示区矩形
    private Rect bgViewRect = new Rect();
    /// <summary>
    /// Keeps its previous value (empty at first) if ChatSystemGUI.windowFrmUp is null when
    /// ResizeWindow runs.
    /// </summary>
    private Rect wndFrameUpRect = new Rect();
    private Rect setBtnRect = new Rect();
    private Rect wndSizeBtnRect = new Rect();   // 最大化/最小化按钮
	private Rect faceBtnRect = new Rect();		// 表情按钮

    private GUIStyle editBoxStyle;
    private GUIStyle maxBtnStyle = new GUIStyle();
    private GUIStyle minBtnStyle = new GUIStyle();
    private GUIStyle setBtnStyle = new GUIStyle();
	private GUIStyle faceBtnStyle = new GUIStyle();
    private GUIStyle voiceBtnStyle;
    private GUIStyle voiceBtnGrayStyle;
    private GUIStyle chatModeBtnStyle = new GUIStyle();

    private Texture2D editBoxBackground;
    private Texture2D speaker_Bg;       // 语音录制背板
    private Texture2D speaker_off;      // 关闭的扬声器
    private Texture2D speaker_on;       // 打开的扬声器

    /// <summary>
    /// Scroll offset written by slide.Update in Action; MainWindow lays the first message at this y
    /// inside the message group and stacks the rest below it.
    /// </summary>
    public static float startRenderY;       // 开始渲染的Y坐标
    /// <summary>
    /// Created by the first ResizeWindow and reused by every later instance; SetViewRect and
    /// SetFoucs dereference it, so Init must run before them.
    /// </summary>
    private static Slide slide;             // 滑动控制
    private static int currShowChannelIndex;    // 当前频道
    private static bool is_voice_chat_mode; // 是否为语音聊天模式
    private static bool isRecording;        // 是否正在录制音频
    private static AudioClip voice_record;  // 当前录制的音频
    private static float record_start_time; // 开始录制时间
    private static Material gray_material;  // 灰色Material
    private static TouchScreenKeyboard keyboard;
   
    private float fScale = 1f;
    private bool isMaxWnd = false;
    /// <summary>
    /// Cached copy of ChatSystemManager.EnableVoiceChat; starting false means Action relays out and
    /// syncs the first time the manager reports true.
    /// </summary>
    private bool voice_chat_enabled;    // 语音聊天启用
    private Vector2 mousePos = Vector2.zero;
    /// <summary>
    /// Set by Open, by channel changes and by restoring from maximised; MainWindow consumes it at
    /// its end to snap the list to the newest message.
    /// </summary>
    private bool need_jump_to_bottom = true;

    /// <summary>
    /// Must run before Draw or Action: it creates guiData, loads the textures and styles MainWindow
    /// draws with, and builds the gray material. It also creates the shared slide through a
    /// half-height ResizeWindow.
    /// </summary>
    public void Init()
    {
        guiData = new GuiData();
        guiData.id = GUIDef.GUI_ChatMainGUI;

        editBoxBackground = Resources.Load("UI3/sys1_shurukuang", typeof(Texture2D)) as Texture2D;
        speaker_Bg = Resources.Load("UI3/sys1_shangcheng_wupindi", typeof(Texture2D)) as Texture2D;
        speaker_off = Resources.Load("UI3/sys1_liaotian_yy1", typeof(Texture2D)) as Texture2D;
        speaker_on = Resources.Load("UI3/sys1_liaotian_yy2", typeof(Texture2D)) as Texture2D;

        maxBtnStyle.normal.background = Resources.Load("UI3/sys1_liaotian_kuozhan_up", typeof(Texture2D)) as Texture2D;
        minBtnStyle.normal.background = Resources.Load("UI3/sys1_liaotian_kuozhan_down", typeof(Texture2D)) as Texture2D;
        setBtnStyle.normal.background = Resources.Load("UI3/sys1_pingbi_up", typeof(Texture2D)) as Texture2D;
        setBtnStyle.active.background = Resources.Load("UI3/sys1_pingbi_down", typeof(Texture2D)) as Texture2D;
		faceBtnStyle.normal.background = Resources.Load("UI3/sys1_liaotian_biaoqing_up", typeof(Texture2D)) as Texture2D;
		faceBtnStyle.active.background = Resources.Load("UI3/sys1_liaotian_biaoqing_down", typeof(Texture2D)) as Texture2D;
        chatModeBtnStyle.normal.background = Resources.Load("UI3/sys1_liaotian_yuyin", typeof(Texture2D)) as Texture2D;
        chatModeBtnStyle.onNormal.background = Resources.Load("UI3/sys1_liaotian_wenzi", typeof(Texture2D)) as Texture2D;

        // Used to draw the mode button grayed out while voice chat is disabled.
        gray_material = new Material(Shader.Find("TalraLia/UI Effect/Gray"));

        // Copies are taken so the border and text colour changes stay out of the shared
        // CommonStyle styles.
        voiceBtnStyle = new GUIStyle(CommonStyle.buttonGreenStyle2);
        voiceBtnStyle.border = new RectOffset(15, 15, 10, 10);
        voiceBtnStyle.normal.textColor = CommonText.textColors[2];
        voiceBtnStyle.active.textColor = CommonText.textColors[2];
        voiceBtnGrayStyle = new GUIStyle(CommonStyle.buttonGrayStyle2);
        voiceBtnGrayStyle.border = new RectOffset(15, 15, 10, 10);

        // Wrapping off and clipping on keep long input on one line inside the field.
        editBoxStyle = new GUIStyle(CommonText.str22leftStyles[2]);
        editBoxStyle.wordWrap = false;
        editBoxStyle.clipping = TextClipping.Clip;

        ResizeWindow(new Vector2(Screen.width, Screen.height * 0.5f));

        ChatSystemManager.GetChatBaseParam(true);
    }

    /// <summary>
    /// Lays out every rect for a panel of size vSize anchored to the bottom of the screen. The
    /// bottom row runs mode, channel, friend from the left and send, phrase, face from the right
    /// edge, and the edit box takes the gap between friend and face. Some nominal sizes are 60 or
    /// 140 wide and 60 tall, all multiplied by fScale.
    /// </summary>
    public void ResizeWindow(Vector2 vSize)
    {
        // Example: a 1200x700 screen gives (1200+700)/1900 = 1, so nominal sizes are used as is; a
        // 1920x1080 screen gives about 1.58.
        fScale = ((float)Screen.width + (float)Screen.height) / 1900.0f;

        // 按钮和编辑框的Height相同
        const float borderHeight = 50f;

        float btn_border = 10 * fScale;

        // Top edge is the panel's top (screen height minus panel height); the width is a fixed
        // 930*fScale rather than the screen width.
        chnButtonsRect = new Rect(0, Screen.height - vSize.y, 930 * fScale, borderHeight * fScale);

        mainWindowRect.height = vSize.y;
        mainWindowRect.width = vSize.x;
        mainWindowRect.x = 0;
        mainWindowRect.y = Screen.height - mainWindowRect.height;

        modeBtnRect.width = 60 * fScale;
        modeBtnRect.height = 60 * fScale;
        modeBtnRect.x = 0;
        // Bottom-row buttons sit btn_border above the screen's bottom edge.
        modeBtnRect.y = Screen.height - modeBtnRect.height - btn_border;

        selectChnRect.width = 140 * fScale;
        selectChnRect.height = 60 * fScale;     //选择聊天频道 矩形
        selectChnRect.x = modeBtnRect.xMax;
        selectChnRect.y = Screen.height - selectChnRect.height - btn_border;

        friendBtnRect.width = 140 * fScale;
        friendBtnRect.height = 60 * fScale;     //好友选择矩形
        friendBtnRect.x = selectChnRect.xMax;
        friendBtnRect.y = Screen.height - friendBtnRect.height - btn_border;

        sendBtnRect.width = 140 * fScale;
        sendBtnRect.height = 60 * fScale;
        sendBtnRect.x = Screen.width - sendBtnRect.width;
        sendBtnRect.y = Screen.height - sendBtnRect.height - btn_border;

        phraseBtnRect.width = 140 * fScale;
        phraseBtnRect.height = 60 * fScale;
        phraseBtnRect.x = sendBtnRect.xMin - phraseBtnRect.width;
        phraseBtnRect.y = Screen.height - phraseBtnRect.height - btn_border;

		faceBtnRect.width = 60 * fScale;
		faceBtnRect.height = 60 * fScale;
		faceBtnRect.x = phraseBtnRect.xMin - faceBtnRect.width;
		faceBtnRect.y = Screen.height - faceBtnRect.height - btn_border;

        // Worked at fScale 1 on a 1200-wide screen: mode 0–60, channel 60–200, friend 200–340,
        // send 1060–1200, phrase 920–1060, face 860–920, so the edit box spans 340–860, 520 wide.
        // MainWindow recomputes this each pass.
        editBoxRect.width = faceBtnRect.xMin - friendBtnRect.xMax;
        editBoxRect.height = 60 * fScale;
        editBoxRect.x = friendBtnRect.xMax;
        editBoxRect.y = Screen.height - editBoxRect.height - btn_border;

        bgViewRect.width = mainWindowRect.width;
        // The background starts under the toolbar and fills the rest of the panel.
        bgViewRect.height = mainWindowRect.height - chnButtonsRect.height;
        bgViewRect.x = 0;
        bgViewRect.y = chnButtonsRect.yMax;

        // A Unity object converts to false when null or destroyed, so this skips the frame rect if
        // the texture is missing.
        if (ChatSystemGUI.windowFrmUp)
        {
            wndFrameUpRect.width = bgViewRect.width;
            wndFrameUpRect.height = ChatSystemGUI.windowFrmUp.height * fScale;
            wndFrameUpRect.x = bgViewRect.x;
            wndFrameUpRect.y = bgViewRect.y;
        }

        wndSizeBtnRect.width = 70 * fScale;
        wndSizeBtnRect.height = 70 * fScale;
        // The size button sits in the panel's top-right corner, aligned with the toolbar's top; at
        // 70*fScale it is taller than the 50*fScale toolbar.
        wndSizeBtnRect.x = mainWindowRect.xMax - wndSizeBtnRect.width;
        wndSizeBtnRect.y = chnButtonsRect.yMin;

        // The settings button copies the size button's dimensions and sits directly to its left.
        setBtnRect = new Rect(wndSizeBtnRect);
        setBtnRect.x = setBtnRect.xMin - setBtnRect.width;

        // msgViewRect here holds whatever the last MainWindow pass set (empty before the first
        // draw); the next pass corrects it through SetViewRect.
        if (slide != null)
        {
            slide.ResizeTouchRect(new Rect(msgViewRect.xMin, msgViewRect.yMin, msgViewRect.width, msgViewRect.height));
        }
        else
        {
            // Vertical sliding over the message area, fed by the shared input manager.
            slide = new Slide(new Rect(msgViewRect.xMin, msgViewRect.yMin, msgViewRect.width, msgViewRect.height),
            Control.inputManager, -1, SlideType.UpDown, 1000);
        }
    }

    /// <summary>
    /// Called every MainWindow pass so the message area follows the current input row. The slide's
    /// touch rect is updated to match, so drags outside the list do not scroll it.
    /// </summary>
    private void SetViewRect(Rect rc)
    {
        msgViewRect = rc;
        slide.ResizeTouchRect(new Rect(msgViewRect.xMin, msgViewRect.yMin, msgViewRect.width, msgViewRect.height));
    }

    /// <summary>
    /// The mini window and hide button are suppressed while the full panel is open, and the next
    /// draw jumps to the newest message.
    /// </summary>
    public void Open()
    {
        ChatSystemGUI.ShowHideButton = false;
        ChatSystemGUI.ShowMiniWindow = false;
        need_jump_to_bottom = true;
    }
    /// <summary>
    /// Releases the textures loaded in Init and the gray material. gray_material is static, so a
    /// later panel needs Init again before drawing the disabled mode button; the mini window and
    /// hide button are shown again.
    /// </summary>
    public void Close()
    {
        Resources.UnloadAsset(editBoxBackground);
        Resources.UnloadAsset(speaker_Bg);
        Resources.UnloadAsset(speaker_off);
        Resources.UnloadAsset(speaker_on);
        Resources.UnloadAsset(maxBtnStyle.normal.background);
        Resources.UnloadAsset(maxBtnStyle.normal.background);
        Resources.UnloadAsset(faceBtnStyle.normal.background);
        Resources.UnloadAsset(faceBtnStyle.active.background);
        Resources.UnloadAsset(chatModeBtnStyle.normal.background);
        Resources.UnloadAsset(chatModeBtnStyle.onNormal.background);

        GameObject.DestroyImmediate(gray_material);

        editBoxBackground = null;
        voiceBtnStyle = null;
        voiceBtnGrayStyle = null;

        ChatSystemGUI.ShowHideButton = true;
        ChatSystemGUI.ShowMiniWindow = true;
    }
    /// <summary>
    /// Auto-scrolls only for messages in the shown channel or when the all-channel view is shown,
    /// and only while the user is not dragging. The height comes from the shown channel because
    /// that is the list on screen.
    /// </summary>
    public void OnNewMessage(ChatMessageChannel chn)
    {
        if (chn == currShowChannel || currShowChannel == ChatMessageChannel.EMSGTYPE_ALL)
        {
            if (slide != null && !slide.IsDraging)
            {
                slide.SlideToBottom(ChatSystemGUI.mainMessageHeights[(short)currShowChannel]);
            }
        }
    }
    /// <summary>
    /// Per-frame logic outside the GUI callback: closing on an outside tap, scrolling, reacting to
    /// the voice setting, and collecting on-screen keyboard text.
    /// </summary>
    public void Action()
    {
        // 有其他窗口
        if (!guiData.isFocus)
            return;

        // Input.mousePosition has its origin at the bottom-left while GUI rects use the top-left,
        // so y is flipped. A press outside the panel closes it and marks the touch as taken by the
        // GUI so the scene does not also react.
        if (Control.inputManager.GetMouseButtonDown(0))
        {
            Vector2 touchPos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (!mainWindowRect.Contains(touchPos))
            {
                ChatSystemGUI.ShowMainWindow = false;
                SceneManager.isTouchGUIButton = true;
                return;
            }
        }

        if (Control.inputManager.GetState())
        {
            // 转化为左上坐标系
            mousePos = Input.mousePosition;
            mousePos.y = Screen.height - mousePos.y;
            // The scroll offset updates only while the input manager is enabled (GetState is not a
            // touch); while a network request or a guide step holds input, startRenderY is kept.
            startRenderY = slide.Update(ChatSystemGUI.mainMessageHeights[(short)currShowChannel]);
        }

        // On a change of the voice setting, the layout is rebuilt at the current max or min size.
        // Voice mode can only be switched off here: it is reassigned only when already on, so
        // enabling voice chat does not turn voice mode on by itself.
        if (voice_chat_enabled != ChatSystemManager.EnableVoiceChat)
        {
            voice_chat_enabled = ChatSystemManager.EnableVoiceChat;

            if (isMaxWnd)
            {
                ResizeWindow(new Vector2(Screen.width, Screen.height));
            }
            else
            {
                ResizeWindow(new Vector2(Screen.width, Screen.height * 0.5f));
            }    

            if (is_voice_chat_mode)
            {
                is_voice_chat_mode = voice_chat_enabled;
            }
        }

        // When the keyboard finishes, its text is cut to the manager's character limit, with a tip
        // shown if anything was dropped. The keyboard is then released so the next tap opens a
        // fresh one.
        if (keyboard != null && keyboard.done)
        {
            ChatSystemGUI.InputContent = keyboard.text;
            string cutStr = ChatSystemGUI.CutStringEN(ChatSystemGUI.InputContent, ChatSystemManager.InputStringLimitEN);
            if (cutStr.Length != ChatSystemGUI.InputContent.Length)
            {
                // 输入字符数超出限制
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, TipsInfo.Info_1, "输入字符数超出限制,截断超出部分"));
            }
            ChatSystemGUI.InputContent = cutStr;
            keyboard.active = false;
            keyboard = null;
        }
    }
    /// <summary>
    /// GUI.enabled follows focus so the panel's controls are inert while another window has focus,
    /// and the previous value is restored afterwards. The empty-styled window covers the whole
    /// screen, so MainWindow's rects are screen coordinates.
    /// </summary>
    public void Draw()
    {
        bool enable = GUI.enabled;
        GUI.enabled = guiData.isFocus;
        GUI.Window((int)guiData.id, new Rect(0, 0, Screen.width, Screen.height), MainWindow, string.Empty, string.Empty);
        GUI.BringWindowToFront((int)guiData.id);
        GUI.enabled = enable;
    }

    #region 界面处理
    /// <summary>
    /// Runs for every IMGUI event: clicks are handled on all events, while textures are drawn only
    /// on Repaint. The toolbar goes first so a channel change shows in the same pass. Next come the
    /// message list, then the header buttons, then the input row, whose top sets the message area
    /// through SetViewRect, and last the pending jump to the bottom.
    /// </summary>
    private void MainWindow(int windowID)
    {
        bool isRepaintEvent = Event.current.type == EventType.Repaint;

        // 聊天频道选择
        int newShowChnIndex = GUI.Toolbar(chnButtonsRect, currShowChannelIndex,
            ChatSystemGUI.showChannelString,
            CommonStyle.selectionGridStyle2);
        // A new toolbar choice also switches the talk channel and requests a jump to the newest
        // message.
        if (newShowChnIndex != currShowChannelIndex)
        {
            ChatSystemGUI.SetTalkChannel(ChatSystemGUI.ShowChannels[newShowChnIndex]);
            currShowChannelIndex = newShowChnIndex;
            currShowChannel = ChatSystemGUI.ShowChannels[currShowChannelIndex];
            need_jump_to_bottom = true;
        }

        if (isRepaintEvent)
        {
            GUI.DrawTexture(bgViewRect, ChatSystemGUI.windowBG);
            GUI.DrawTexture(wndFrameUpRect, ChatSystemGUI.windowFrmUp);
        }

        // Messages stack from the scroll offset; for example, starting at -200 with views of
        // height 40 and 60, the second view starts at -160 and the third at -100.
        float beginy = startRenderY;
        MessageView view = null;
        // 消息窗口
        Rect iteratorRect = new Rect();
        // The group makes message rects relative to msgViewRect and clips anything scrolled
        // outside it.
        GUI.BeginGroup(msgViewRect);
        List<MessageView> views = ChatSystemGUI.mainMessageLists[currShowChannel];
        for (int i = 0; i < views.Count; i++)
        {
            view = views[i];
            if (view == null)
                continue;
            // 超链接
            for (int j = 0; j < view.hyperlinks.Count; j++)
            {
                if (view.hyperlinks[j] == null)
                    continue;
                iteratorRect.x = view.hyperlinks[j].rect.x;
                iteratorRect.y = beginy + view.hyperlinks[j].rect.y;
                iteratorRect.width = view.hyperlinks[j].rect.width;
                iteratorRect.height = view.hyperlinks[j].rect.height;

                // Invisible buttons over each hyperlink are checked on every event because clicks
                // arrive on mouse events; slide.IsClick keeps the end of a drag over a link from
                // opening it.
                if (GUIButton(iteratorRect, string.Empty, GUIStyle.none))
                {
                    if (slide.IsClick)
                        ChatSystemGUI.HandleLinkClicked(view.hyperlinks[j]);
                }
            }

            // 显示块
            if (isRepaintEvent)
            {
                // Image blocks look up their texture in faceTextures with the block's content as
                // the key; other blocks are drawn as text labels.
                for (int j = 0; j < view.viewBlocks.Count; j++)
                {
                    iteratorRect.x = view.viewBlocks[j].rect.x;
                    iteratorRect.y = beginy + view.viewBlocks[j].rect.y;
                    iteratorRect.width = view.viewBlocks[j].rect.width;
                    iteratorRect.height = view.viewBlocks[j].rect.height;

                    if (view.viewBlocks[j].isImage)
                    {
						GUI.DrawTexture(iteratorRect, ChatSystemGUI.faceTextures[view.viewBlocks[j].content]);
                    }
                    else
                    {
                        GUI.Label(iteratorRect, view.viewBlocks[j].content, ChatSystemGUI.textStyle);
                    }
                }
            }

            // Every non-null view advances the cursor by its maxHeight, including views that only
            // hold hyperlinks.
            beginy += view.maxHeight;
        }
        // The scroll bar is 5*scaleX wide at the right edge of the group and spans the message
        // area's height.
        slide.DrawSlideBar(new Rect(mainWindowRect.width - 5 * Utils.scaleX, 0, 5 * Utils.scaleX, msgViewRect.height), null);
        GUI.EndGroup();

        //setBtn
        if (GUIButton(setBtnRect, string.Empty, setBtnStyle))
        {
            Control.guiManager.OpenGUI(new ChatMsgBanGUI());
        }

        // 最大/最小按钮
        if (!isMaxWnd && GUIButton(wndSizeBtnRect, string.Empty, maxBtnStyle))
        {
            // Maximising fills the screen and keeps the current scroll offset; restoring below
            // also sets need_jump_to_bottom.
            ResizeWindow(new Vector2(Screen.width, Screen.height));
            isMaxWnd = true;
        }
        if (isMaxWnd && GUIButton(wndSizeBtnRect, string.Empty, minBtnStyle))
        {
            ResizeWindow(new Vector2(Screen.width, Screen.height * 0.5f));
            need_jump_to_bottom = true;
            isMaxWnd = false;
        }

        // 活动频道特殊处理
        if (currShowChannel != ChatMessageChannel.EMSGTYPE_ACTIVITY)
        {
            // 聊天模式选择
            if (voice_chat_enabled)
            {
                // The toggle is offered only while voice chat is enabled; otherwise the button is
                // painted through the gray material and cannot be clicked.
                is_voice_chat_mode = GUI.Toggle(modeBtnRect, is_voice_chat_mode, string.Empty, chatModeBtnStyle);
            }
            else
            {
                Graphics.DrawTexture(modeBtnRect, chatModeBtnStyle.normal.background, gray_material);
            }

            // 频道选择按钮
            if (GUIButton(selectChnRect, ChatSystemGUI.ChatChannelTitle[ChatChannelGUI.sendChannel], CommonStyle.buttonStyle2))
            {
                // The channel picker opens directly below the channel button, with the same width
                // and height.
                Control.guiManager.OpenGUI(new ChatChannelGUI(selectChnRect.x, selectChnRect.yMax, selectChnRect.width, selectChnRect.height));
            }

            // 面板动态调整处理
            if (ChatMessageChannel.EMSGTYPE_PRIVATE == ChatChannelGUI.sendChannel)
            {
                // PrivateChennel Display
                if (GUIButton(friendBtnRect, "好友", CommonStyle.buttonStyle2))
                {
                    // The friend picker reports its choice through OnSelectChatObj.
                    Control.guiManager.OpenGUI(new FriendsMiniGUI((int)friendBtnRect.x, (int)friendBtnRect.y, OnSelectChatObj));
                }
                // The edit box is sized every pass, starting 1 pixel past the rightmost visible
                // left button. At fScale 1 on a 1200-wide screen, the private channel gives x 341
                // and width 520; other channels give x 201 and width 660.
                editBoxRect.width = faceBtnRect.xMin - friendBtnRect.xMax;
                editBoxRect.x = friendBtnRect.xMax + 1;
            }
            else
            {
                editBoxRect.width = faceBtnRect.xMin - selectChnRect.xMax;
                editBoxRect.x = selectChnRect.xMax + 1;
            }

            if (is_voice_chat_mode)
            {
                // In voice mode the press-to-talk button stretches from the edit box's left edge
                // to the panel's right edge, and send, phrase and face are not drawn.
                editBoxRect.width = mainWindowRect.width - editBoxRect.xMin;
                if (Microphone.devices.Length > 0)
                {
                    // RepeatButton reports true on each pass while it is held. The first true
                    // starts recording; later ones draw the level overlay, and release is caught
                    // on a later Repaint pass.
                    if (GUI.RepeatButton(editBoxRect, "按住    说话", voiceBtnStyle))
                    {
                        if (!isRecording)
                        {
                            // GetDeviceCaps reports 0 and 0 when a device accepts any rate, so
                            // 22050 is used then; otherwise the minimum rate of the last device
                            // listed is used.
                            int minFreq = 22050;
                            int maxFreq = 22050;
                            foreach (string d in Microphone.devices)
                            {
                                Microphone.GetDeviceCaps(d, out minFreq, out maxFreq);
                            }
                            int play_freq = (minFreq == 0 && maxFreq == 0) ? 22050 : minFreq;

                            // A clip left from the previous recording is destroyed before a new
                            // one is started.
                            if (voice_record)
                                GameObject.DestroyImmediate(voice_record);
                            // Non-looping recording of at most 30 seconds from the first device.
                            voice_record = Microphone.Start(Microphone.devices[0], false, 30, play_freq);
                            record_start_time = Time.time;
                            isRecording = true;
                        }
                        else
                        {
                            DrawRecordVoice();

                            float playback_time = Time.time - record_start_time;
                            // Once 30 seconds pass while the button is still held, the device is
                            // stopped.
                            if (playback_time >= 30 && voice_record)
                            {
                                Microphone.End(Microphone.devices[0]);
                                // 录制播放结束
                            }
                        }
                    }
                    else if (isRepaintEvent && isRecording)
                    {
                        // 是否长按
                        float record_time = Time.time - record_start_time;
                        // Reached on a Repaint where the button is not held but a recording is
                        // running, which means it was just released; record_time is how long it
                        // was held.
                        if (voice_record)
                        {
                            Microphone.End(Microphone.devices[0]);

                            // A recording of half a second or less shows a tip, but processing
                            // still continues.
                            if (record_time <= 0.5f)
                            {
                                // 录制时间过短
                                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, TipsInfo.Info_2, "录音时间过短"));
                            }

                            // The clip is compressed at 8000, decoded back into a new clip that
                            // replaces the recording, played once, and written as a WAV file under
                            // the data path.
                            WaveAudio.CompressedAudio uncompressed_audio = WaveAudio.CompressAudio(voice_record, 8000, -1);
                            GameObject.DestroyImmediate(voice_record);
                            voice_record = WaveAudio.UncompressAudio(uncompressed_audio);

                            Control.audioManager.PlaySound(voice_record, 0, 0);

                            WaveAudio.AudioClipToWavFile(Application.dataPath + "/test.wav", voice_record, 11025, record_time + 0.5f);
                        }
                        // Cleared even when the clip is missing, so the next press starts a new
                        // recording.
                        isRecording = false;
                    }
                }
                else
                {
                    // With no microphone, a grayed label takes the place of the press-to-talk
                    // button.
                    GUI.Label(editBoxRect, "未找到音频输入设备", voiceBtnGrayStyle);
                }
            }
            else
            {
                if (isRepaintEvent)
                    GUI.DrawTexture(editBoxRect, editBoxBackground);
                // The label is inset by 8*fScale horizontally and 5*fScale vertically inside the
                // edit box background.
                float boderScaleX = 8 * fScale;
                float boderScaleY = 5 * fScale;
                Rect infoLabelRect = new Rect(editBoxRect.x + boderScaleX, editBoxRect.y + boderScaleY,
                    editBoxRect.width - boderScaleX * 2, editBoxRect.height - boderScaleY * 2);
                string toNames = string.Empty;
                // In private chat with a chosen player, the field shows a coloured "@name:" prefix
                // before the input text.
                if (ChatChannelGUI.sendChannel == ChatMessageChannel.EMSGTYPE_PRIVATE && ChatSystemGUI.sCurrChatPlayerName.Length > 0)
                {
                    toNames = "@" + ChatSystemGUI.sCurrChatPlayerName + ":";
                }
                GUI.Label(infoLabelRect, ViewBlock.ColorText(toNames, CommonText.textColors[1]) + ChatSystemGUI.InputContent, editBoxStyle);
                // An invisible button over the label opens the on-screen keyboard, or reactivates
                // the one already open.
                if (GUIButton(infoLabelRect, string.Empty, GUIStyle.none))
                {
                    if (keyboard == null)
                    {
                        keyboard = TouchScreenKeyboard.Open(ChatSystemGUI.InputContent, TouchScreenKeyboardType.Default,
                            false, false, false, false, toNames);
                    }
                    else
                    {
                        keyboard.active = true;
                    }
                }

                //发送按钮
                int sendLimitCD = 0;
                // The countdown applies only once the channel's send count has reached its limit.
                // Example: a 10 s cooldown 3.2 s after the last send gives (int)(10-3.2+0.5) = 7.
                // The value drops to 0 or below after the cooldown, and the buttons enable again.
                if (ChatSystemManager.LastSentCount[ChatChannelGUI.sendChannel] >= ChatSystemManager.SendCountLimit[ChatChannelGUI.sendChannel])
                {
                    sendLimitCD = (int)(ChatSystemManager.SendMsgCD[ChatChannelGUI.sendChannel] - (Time.time - ChatSystemManager.LastSendTime[ChatChannelGUI.sendChannel]) + 0.5f);
                }
                bool isEnable = GUI.enabled;
                string sendSTR = string.Empty;
                if (sendLimitCD > 0)
                {
                    // The send and phrase buttons are disabled together and show the remaining
                    // seconds; GUI.enabled is restored before the face button.
                    GUI.enabled = false;
                    sendSTR = "(" + sendLimitCD + ")";
                }
                if (GUIButton(sendBtnRect, "发送" + sendSTR, CommonStyle.buttonGreenStyle2))
                {
                    ChatSystemGUI.SendChatMessage();
                }

                //快捷语
                if (GUIButton(phraseBtnRect, "快捷语" + sendSTR, CommonStyle.buttonStyle2))
                {
                    // A second phrases panel is not opened while one is already open.
                    if (Control.guiManager.FindGUI(GUIDef.GUI_PhrasesGUI) == null)
                    {
                        Control.guiManager.OpenGUI(new PhrasesGUI((int)phraseBtnRect.x, (int)phraseBtnRect.y, true));
                    }
                }

                GUI.enabled = isEnable;

                // 表情按钮
                if (GUIButton(faceBtnRect, string.Empty, faceBtnStyle))
                {
                    if (Control.guiManager.FindGUI(GUIDef.GUI_FaceGUI) == null)
                    {
                        Control.guiManager.OpenGUI(new FaceGUI((int)faceBtnRect.x, (int)faceBtnRect.y));
                    }
                }

                Event e = Event.current;
                // Releasing Return while focused drops the keyboard reference; the text was
                // already copied in Action if the keyboard reported done.
                if (guiData.isFocus && e.type == EventType.KeyUp && e.keyCode == KeyCode.Return)
                {
                    if (keyboard != null)
                    {
                        keyboard.active = false;
                        keyboard = null;
                    }
                }
            }

            // The message area runs from 5*fScale below the toolbar down to the top of the input
            // row.
            SetViewRect(new Rect(
                0f,
                chnButtonsRect.yMax + 5f * fScale,
                mainWindowRect.width, editBoxRect.yMin - (chnButtonsRect.yMax + 5f * fScale)));
        }
        else
        {
            // ActOperation Activity
            float buttons_y = 0f;
            // The activity channel replaces the input row with buttons built from the current
            // activity, if there is one.
            OperationActivity activity = ChatSystemManager.ActingOperationActivity;
            if (activity != null)
            {
                // Returns the clicked entry or -1. buttons_y comes back as the top of the highest
                // button row, which bounds the message area.
                int index = DrawOperationActivityButtons(activity, 0, 5f * fScale, out buttons_y);
                if (index != -1)
                {
                    string cost_str = ViewBlock.ColorText(string.Format("[{0}]x{1}", activity.cost_prop_name, activity.cost_prop_count[index]), CommonText.textColors[activity.cost_prop_quality]);
                    // Sending needs at least one of the cost item in the package; otherwise a tip
                    // shows the coloured cost.
                    if (Control.packageManager.GetPropsNumByID(activity.cost_prop_id, 1) < 1)
                    {
                        string tips_content = ViewBlock.ColorText("发送消息需要消耗", CommonText.textColors[9]) + cost_str;
                        Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, TipsInfo.Info_3, tips_content, Color.white));
                    }
                    else
                    {
                        ChatSystemManager.SendActivityMsg(true, activity.msg_content_id[index]);
                    }
                }
            }

            // Without an activity, buttons_y stays 0.
            SetViewRect(new Rect(
                0f,
                chnButtonsRect.yMax + 5f * fScale,
                mainWindowRect.width, buttons_y - (chnButtonsRect.yMax + 5f * fScale)));
        }

        // The jump runs after SetViewRect so the slide works with this pass's message area.
        if (need_jump_to_bottom)
        {
            slide.MoveToBottom(ChatSystemGUI.mainMessageHeights[(short)currShowChannel]);
            need_jump_to_bottom = false;
        }
    }
    #endregion

    /// <summary>
    /// Flows one button per msg_content entry left to right, wrapping to new rows, but recursion
    /// draws the last entry first. Each call fixes its x, recurses for index+1 to learn its row's
    /// y, draws, then moves y up a row if it began a new line. Example with A, B, C where C wraps:
    /// the base gives Screen.height-60*fScale, C draws there and passes up one row higher, and A
    /// and B share that upper row.
    /// </summary>
    private int DrawOperationActivityButtons(OperationActivity operation_activity, int index, float x, out float y)
    {
        // from right to left
        float button_height = 60f * fScale;

        // Stops at the end of the array or at the first null or empty entry, so later entries are
        // not shown. The base case puts the bottom row at the screen's bottom.
        if (operation_activity.msg_content.Length <= index ||
            operation_activity.msg_content[index] == null ||
            operation_activity.msg_content[index].Length == 0)
        {
            y = Screen.height - button_height;
            return -1;
        }

        string display_str = ViewBlock.ColorText(operation_activity.msg_content[index], CommonText.textColors[0]) +
                            ViewBlock.ColorText(string.Format("[{0}]x{1}", operation_activity.cost_prop_name, operation_activity.cost_prop_count[index]), CommonText.textColors[operation_activity.cost_prop_quality]);

        Vector2 display_str_size = voiceBtnStyle.CalcSize(new GUIContent(display_str));

        bool need_wrap = false;
        float button_width = display_str_size.x + 65f * fScale;
        float new_x = x;
        // Example at fScale 1 on a 1200-wide screen: a 300-wide button at x 1000 would end at
        // 1300, so it wraps to x 5. A button already at the left margin never wraps, so an
        // over-wide button still gets its own row.
        if (new_x > 5f * fScale && new_x + button_width > Screen.width)
        {
            need_wrap = true;
            new_x = x = 5f * fScale;
        }
        new_x += button_width;

        // The pre-increment changes index, so this button's own entry is index-1 after the call.
        int local_index = DrawOperationActivityButtons(operation_activity, ++index, new_x, out y);

        // All activity buttons share one channel cooldown; while it runs, each shows as a gray
        // label with the remaining whole seconds.
        float send_cd = ChatSystemManager.SendMsgCD[ChatMessageChannel.EMSGTYPE_ACTIVITY] - (Time.time - ChatSystemManager.LastSendTime[ChatMessageChannel.EMSGTYPE_ACTIVITY]);
        if (send_cd > 0)
        {
            GUI.Label(new Rect(x, y, button_width, button_height), string.Format("{0}({1})", display_str, (int)send_cd), voiceBtnGrayStyle);
        }
        else
        {
            // A click here overrides whatever the deeper calls returned with this button's entry.
            if (GUIButton(new Rect(x, y, button_width, button_height), display_str, voiceBtnStyle))
            {
                // return current index
                local_index = index - 1;
            }
        }

        // The y passed up is this row's; a button that wrapped started a new line, so the buttons
        // before it sit one row higher.
        if (need_wrap)
        {
            y = y - button_height;
        }

        return local_index;
    }
    /// <summary>
    /// Draws a centred level meter while the record button is held. The lit speaker is clipped from
    /// the top by the latest sample: its visible height is (|sample|*0.5+0.5) of the texture, so
    /// silence shows the bottom half and full amplitude the whole icon.
    /// </summary>
    private void DrawRecordVoice()
    {
        GUI.DrawTexture(new Rect((Screen.width - speaker_Bg.width) * 0.5f,
            (Screen.height - speaker_Bg.height) * 0.5f,
            speaker_Bg.width, speaker_Bg.height), speaker_Bg);

        GUI.DrawTexture(new Rect((Screen.width - speaker_off.width) * 0.5f,
            (Screen.height - speaker_off.height) * 0.5f,
            speaker_off.width, speaker_off.height), speaker_off);

        if (voice_record)
        {
            float[] samples = new float[1];
            // Reads the sample just behind the write position, clamped at 0 at the start of the
            // clip.
            int recordPos = Mathf.Max(Microphone.GetPosition(Microphone.devices[0]) - 1, 0);
            voice_record.GetData(samples, recordPos);

            float width_scale = speaker_on.width;
            float height_scale = (Mathf.Abs(samples[0]) * 0.5f + 0.5f) * speaker_on.height;

            float scale_x = (Screen.width - speaker_on.width) * 0.5f;
            float scale_y = (Screen.height - speaker_on.height) * 0.5f + (speaker_on.height - height_scale);

            GUI.BeginGroup(new Rect(scale_x, scale_y, width_scale, height_scale));
            // The texture is shifted up inside the group so that its bottom part is the part left
            // visible.
            GUI.DrawTexture(new Rect(0, -(speaker_on.height - height_scale), speaker_on.width, speaker_on.height), speaker_on);
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Friend-picker callback that makes the chosen player the private chat target.
    /// </summary>
    private void OnSelectChatObj(string strPlayerName, int iPlayerID)
    {
        ChatSystemGUI.SetToPrivateChat(iPlayerID, strPlayerName);
    }
    /// <summary>
    /// The button is drawn whatever the focus, but a click counts only while the panel has focus,
    /// and a counted click plays the UI click sound.
    /// </summary>
    private bool GUIButton(Rect rc, string str, GUIStyle gs)
    {
        if (GUI.Button(rc, str, gs) && guiData.isFocus)
        {
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
            return true;
        }
        return false;
    }

    #region IGUI的交互接口
    /// <summary>
    /// The panel reports no clicked button index, and the hint and event hooks below do nothing.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    public GuiData GetGUIData()
    {
        return guiData;
    }
    public void GUIEvent(int eventType)
    {
    }
    /// <summary>
    /// Focus and scrolling are switched together; slide must already exist, so this needs Init to
    /// have run.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        slide.Enable = guiData.isFocus = ok;
    }
    #endregion
}
