/*
 * Draws a Unity IMGUI window where the player recommends through NPCs and collects what they give.
 * The window has a grid of prop slots, two rows of NPC portraits, action buttons, a rising tip
 * text and a timed tutorial hint. Init reads layout rects and images from a GUIResource and
 * precomputes every slot rectangle once. Draw opens a window whose callback reads static
 * RecommendManager state on each repaint and sends every click through GUIEvent. GUIEvent checks
 * the loop flags and focus, then opens dialogs or calls managers. Managers call back into the
 * public completion methods, which clear slots or set the tip, and Action scrolls the tip each
 * frame.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class RecommendGUI : IGUI
{
    /// <summary>
    /// Columns in the prop grid. Init derives each slot's column as i % 9 and its row from the
    /// rest, so slot 11 lands in column 2 of row 1.
    /// </summary>
    private int iLinePropsCount = 9;
    /// <summary>
    /// Slots per NPC row. In the lower row, slot 0 holds recommendNPC[0] and slots 1 and up hold
    /// appearedPTNPC[i] at i + 1, so at most five appeared NPCs fit. The upper row is indexed by an
    /// NPC's iLevel, which must be 0 to 5.
    /// </summary>
    private int iLineNPCCount = 6;
    /// <summary>
    /// Layout source: rects[n] and images[n] share numeric keys, and the whole file addresses its
    /// controls by these keys. Released and nulled in Free.
    /// </summary>
    private GUIResource guiRes;
    /// <summary>
    /// Window id, position, size, visibility and focus. Draw checks it for null, and Free sets it
    /// to null, which stops drawing after Close.
    /// </summary>
    private GuiData gdata;
    
    /// <summary>
    /// Set when automatic recommending starts. While it or isQuickRecommend is true, GUIEvent
    /// ignores every event except close and stop.
    /// </summary>
    private bool isLoopTalking;
    public bool IsLoopTalking
    {
        get { return isLoopTalking; }
        set {  isLoopTalking = value; }
    }
    
    /// <summary>
    /// Quick mode. It also makes IsCanRecommend pick up and sell everything when the slots are
    /// full, and makes PickAllComplete start the one-key swallow.
    /// </summary>
    private bool isQuickRecommend;
    public bool IsQuickRecommend
    {
        get { return isQuickRecommend; }
        set { isQuickRecommend = value; }
    }
    
    /// <summary>
    /// Speech bubble style built in Init; its background texture is unloaded in Free.
    /// </summary>
    private GUIStyle talkBGStyle;
    
    private GUIStyle openChartStyle;
    
    /// <summary>
    /// Three animation frames that DrawTalkSign cycles through.
    /// </summary>
    private Texture2D[] texTalkSign;
    /// <summary>
    /// Index into appearedPTNPC, not into the row of rects, because the row is offset by one. Set
    /// by a lower-row click and read by the summon branch of GUIEvent.
    /// </summary>
    private int selectNPCIndex;
    
    /// <summary>
    /// Upper-row rects, one per column; an NPC's iLevel picks its column.
    /// </summary>
    private Rect[] rectQXNPC;
    private Rect[] rectQXTalk;
    private Rect[] rectQXGoldIcon;
    private Rect[] rectQXGold;
    
    /// <summary>
    /// Lower-row rects: the same columns shifted down by one row height, rects[70].height, plus the
    /// summon button and its two side decorations.
    /// </summary>
    private Rect[]  rectPTNPC;
    private Rect[]  rectPTTalk;
    private Rect[]  rectPTGoldIcon;
    private Rect[]  rectPTGold;
    private Rect[]  rectPTCallLeft;
    private Rect[]  rectPTCall;
    private Rect[]  rectPTCallRight;
    
    /// <summary>
    /// Parallel label and event-code arrays handed to GameMenuGUI. Props of big type
    /// iEnumBigType[7] get the three-entry set, and all others get the two-entry set.
    /// </summary>
    private string[] strGeneralMenus;
    private int[] menuGeneralEvent;
    private string[] strOtherMenus;
    private int[] menuOtherEvent;
    
    /// <summary>
    /// Icon and name rects for each of the maxFence slots, computed once in Init.
    /// </summary>
    private Rect[] rectPropsIcon;
    private Rect[] rectPropsName;
    
    /// <summary>
    /// Highlight around the selected slot; a zero rect shows nothing. ExpandSelectFrameRect holds
    /// one highlight for each locked slot being bought. Both are cleared when the window regains
    /// focus.
    /// </summary>
    private Rect SelectFrameRect;
    private Rect[] ExpandSelectFrameRect;
    
    /// <summary>
    /// Button icon rects. Init squares them so the image does not stretch.
    /// </summary>
    private Rect rectRecommendIcon;
    private Rect rectSellIcon;
    private Rect rectPickIcon;
    private Rect rectGeneralIcon;
    
    /// <summary>
    /// Floating tip. tips_y_store is the resting y; Action moves tips_y up by one tips_height and
    /// then clears the text. tips_contentBlack is the same text with tags removed, used as a
    /// shadow.
    /// </summary>
    private int tips_x;
    private float tips_y;
    private float tips_y_store;
    private int tips_width;
    private int tips_height;
    private string tips_content;
    private string tips_contentBlack;
    
    /// <summary>
    /// Talk-sign animation counters, shared by every talk sign drawn. delay counts DrawTalkSign
    /// calls rather than frames.
    /// </summary>
    private int frame;
    private int delay;
    
    /// <summary>
    /// Tutorial state. Each step shows for fOneStepTime seconds after fStartTime, and both textures
    /// load only when CheckStartGuild decides to show it.
    /// </summary>
    private bool isShowGuild;
    private float fStartTime;
    private float fOneStepTime = 3;
    private Texture2D texGuildHand;
    private Texture2D texGuildWordBG;
    private Rect rectGuidHand;
    private Rect rectGuidWordBG;
    /// <summary>
    /// Tutorial steps, in the order the hint moves through the screen.
    /// </summary>
    public enum EnumRecoGuidStep
    {
        recommendNPC= 1,
        pickUp= 2,
        openGeneralGUI= 3,
        sellAll = 4,
    }
    /// <summary>
    /// Defaults to 0, which matches no member, so neither DrawGuild nor DrawTalkSign places a hint
    /// until a step is assigned.
    /// </summary>
    EnumRecoGuidStep enumGuildStep;
    
    
    /// <summary>
    /// Empty on purpose; all setup is in Init, which must run before Draw.
    /// </summary>
    public RecommendGUI()
    {
    }
    
    /// <summary>
    /// Loads the layout and textures, precomputes all rects, refreshes button states and decides
    /// whether to start the tutorial.
    /// </summary>
    public void Init()
    {
        //创建一个GuiData,然后将该gui的基本信息保存进去
        gdata = new GuiData();
        //设置该gui是否显示
        gdata.isShow = false;
        // The id doubles as the GUI.Window id and the key for CloseGUI.
        gdata.id = GUIDef.GUI_RecommendGUI;
        //读取存储该gui控件位置和大小的配置文件
        guiRes = new GUIResource("RecommendGUI");
        //将该gui的各种数据在GuiData中保存，以便查询
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Each call with true is paired with a call with false in Free.
        CommonTexture2.LoadPropsBGSquare(true);
        CommonTexture2.LoadSelectFrameSquare(true);
        CommonTexture2.LoadPropsBGLockSquare(true);
        CommonTexture2.LoadPropsColorBGSquare(true);
        
        talkBGStyle = new GUIStyle();
        // Left and right borders of 32 and 20 with no top or bottom border, so the bubble
        // stretches sideways while its ends stay unscaled.
        talkBGStyle.border = new RectOffset(32, 20, 0, 0);
        talkBGStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_liaotian_paopaokuang",typeof(Texture2D));
        talkBGStyle.normal.textColor = CommonText.textColors[0];
        talkBGStyle.alignment = TextAnchor.MiddleLeft;
        talkBGStyle.font = CommonFont.commonFont;
        talkBGStyle.fontSize = CommonFont.normalSize;
        
        openChartStyle = new GUIStyle();
        openChartStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_liaotian_001_up",typeof(Texture2D));
        openChartStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_liaotian_001_down",typeof(Texture2D));
        
        texTalkSign = new Texture2D[3];
        texTalkSign[0] = (Texture2D)Resources.Load("UI3/sys1_liaotian_001", typeof(Texture2D));
        texTalkSign[1] = (Texture2D)Resources.Load("UI3/sys1_liaotian_002", typeof(Texture2D));
        texTalkSign[2] = (Texture2D)Resources.Load("UI3/sys1_liaotian_003", typeof(Texture2D));
        
        // Upper row: column i is shifted right by i times the column pitch rects[70].width. For i
        // = 2, the NPC rect starts at rects[51].x + 2 * rects[70].width.
        rectQXNPC = new Rect[iLineNPCCount];
        rectQXTalk = new Rect[iLineNPCCount];
        rectQXGoldIcon = new Rect[iLineNPCCount];
        rectQXGold = new Rect[iLineNPCCount];
        for (int i = 0; i < iLineNPCCount; i++)
        {
            float x = i * guiRes.rects[70].width;
            rectQXNPC[i] = new Rect(guiRes.rects[51].x + x, guiRes.rects[51].y,
                guiRes.rects[51].width, guiRes.rects[51].height);
            rectQXTalk[i] = new Rect(guiRes.rects[54].x + x, guiRes.rects[54].y,
                guiRes.rects[54].width, guiRes.rects[54].height);
            rectQXGoldIcon[i] = new Rect(guiRes.rects[61].x + x, guiRes.rects[61].y,
                guiRes.rects[61].width, guiRes.rects[61].height);
            rectQXGold[i] = new Rect(guiRes.rects[62].x + x, guiRes.rects[62].y,
                guiRes.rects[62].width, guiRes.rects[62].height);
        }
        
        rectPTNPC = new Rect[iLineNPCCount];
        rectPTTalk = new Rect[iLineNPCCount];
        rectPTGoldIcon = new Rect[iLineNPCCount];
        rectPTGold = new Rect[iLineNPCCount];
        rectPTCallLeft = new Rect[iLineNPCCount];
        rectPTCall = new Rect[iLineNPCCount];
        rectPTCallRight = new Rect[iLineNPCCount];
        for (int i = 0; i < iLineNPCCount; i++)
        {
            // Same columns as the upper row, moved down by rects[70].height so the lower row sits
            // one pitch below.
            rectPTNPC[i] = new Rect(guiRes.rects[51].x + i * guiRes.rects[70].width, guiRes.rects[51].y + guiRes.rects[70].height,
                guiRes.rects[51].width, guiRes.rects[51].height);
            rectPTTalk[i] = new Rect(guiRes.rects[54].x + i * guiRes.rects[70].width, guiRes.rects[54].y + guiRes.rects[70].height,
                guiRes.rects[54].width, guiRes.rects[54].height);
            rectPTGoldIcon[i] = new Rect(guiRes.rects[61].x + i * guiRes.rects[70].width, guiRes.rects[61].y + guiRes.rects[70].height,
                guiRes.rects[61].width, guiRes.rects[61].height);
            rectPTGold[i] = new Rect(guiRes.rects[62].x + i * guiRes.rects[70].width, guiRes.rects[62].y + guiRes.rects[70].height,
                guiRes.rects[62].width, guiRes.rects[62].height);
            // Starts at xMax and has a negative width, so images[94] drawn here appears mirrored,
            // matching rectPTCallRight on the other side of the summon button.
            rectPTCallLeft[i] = new Rect(guiRes.rects[95].xMax + i * guiRes.rects[70].width, guiRes.rects[95].y + guiRes.rects[70].height,
                -guiRes.rects[95].width, guiRes.rects[95].height);
            rectPTCall[i] = new Rect(guiRes.rects[108].x + i * guiRes.rects[70].width, guiRes.rects[108].y + guiRes.rects[70].height,
                guiRes.rects[108].width, guiRes.rects[108].height);
            rectPTCallRight[i] = new Rect(guiRes.rects[94].x + i * guiRes.rects[70].width, guiRes.rects[94].y + guiRes.rects[70].height,
                guiRes.rects[94].width, guiRes.rects[94].height);
        }

        // The tip band spans the full window width and is four normal-font lines tall. It rests
        // just above rects[67], the auto-recommend button.
        tips_width = gdata.width;
        tips_height = 4 * CommonFont.normalSize;
        tips_x = 0;
        tips_y = (int)guiRes.rects[67].y - tips_height;
        tips_y_store = tips_y;
        tips_content = string.Empty;
        tips_contentBlack = string.Empty;
        
        rectPropsIcon = new Rect[RecommendManager.maxFence];
        rectPropsName = new Rect[RecommendManager.maxFence];
        for (int i = 0; i < RecommendManager.maxFence; i++)
        {
            // The row is (i - i % 9) / 9, which is integer division by 9. For i = 11 the column is
            // 2 and the row is 1, so x = rects[30].x + 2 * rects[53].width and y = rects[30].y +
            // rects[53].height.
            rectPropsIcon[i] = new Rect(guiRes.rects[30].x + (i % iLinePropsCount) * guiRes.rects[53].width,
                guiRes.rects[30].y + ((i - (i % iLinePropsCount)) / iLinePropsCount) * guiRes.rects[53].height,
                guiRes.rects[30].width, guiRes.rects[30].height);
            rectPropsName[i] = new Rect(guiRes.rects[50].x + (i % iLinePropsCount) * guiRes.rects[53].width,
                guiRes.rects[50].y + ((i - (i % iLinePropsCount)) / iLinePropsCount) * guiRes.rects[53].height,
                guiRes.rects[50].width, guiRes.rects[50].height);
        }
        
        // Each label lines up with the event code at the same index, and the 0 code sits beside
        // the last label.
        strGeneralMenus = new string[]{ "拾取","出售","取消" };
        menuGeneralEvent = new int[] { 401,313,0 };
        strOtherMenus = new string[]{ "出售","取消" };
        menuOtherEvent = new int[] { 313,0};
        
        // Sets the button-enable flags before the first draw and before CheckStartGuild reads
        // them. The general package is requested when missing or stale, because PickAllComplete
        // reads its length.
        Control.recommendManager.CheckIfBtnEnable();
        if (PackageManager.generalPackageProps == null || PackageManager.isNeedUpdateGeneralPackage)
        {
            Control.packageManager.UpdatePackageData(true, PackageManager.iEnumPackage[4], null);
        }
        
        // Squares each icon on the larger side. When scaleX >= scaleY, the width becomes the
        // height and y moves up by the difference to keep the bottom edge: a 40x30 rect at y = 100
        // becomes 40x40 at y = 90. Otherwise the height becomes the width and x moves left to keep
        // the right edge.
        if (Utils.scaleX >= Utils.scaleY)
        {
            rectGeneralIcon = new Rect(guiRes.rects[79].x,
                                       guiRes.rects[79].y - (guiRes.rects[79].width - guiRes.rects[79].height),
                                       guiRes.rects[79].width, guiRes.rects[79].width);
            rectPickIcon = new Rect(guiRes.rects[77].x,
                                       guiRes.rects[77].y - (guiRes.rects[77].width - guiRes.rects[77].height),
                                       guiRes.rects[77].width, guiRes.rects[77].width);

            rectRecommendIcon = new Rect(guiRes.rects[76].x,
                                         guiRes.rects[76].y - (guiRes.rects[76].width - guiRes.rects[76].height),
                                         guiRes.rects[76].width, guiRes.rects[76].width);
            rectSellIcon = new Rect(guiRes.rects[78].x,
                                         guiRes.rects[78].y - (guiRes.rects[78].width - guiRes.rects[78].height),
                                         guiRes.rects[78].width, guiRes.rects[78].width);
        }
        else
        {
            rectGeneralIcon = new Rect(guiRes.rects[79].x - (guiRes.rects[79].height - guiRes.rects[79].width),
                                       guiRes.rects[79].y,
                                       guiRes.rects[79].height, guiRes.rects[79].height);
            rectPickIcon = new Rect(guiRes.rects[77].x - (guiRes.rects[77].height - guiRes.rects[77].width),
                                       guiRes.rects[77].y,
                                       guiRes.rects[77].height, guiRes.rects[77].height);            
            rectRecommendIcon = new Rect(guiRes.rects[76].x - (guiRes.rects[76].height - guiRes.rects[76].width),
                                         guiRes.rects[76].y,
                                         guiRes.rects[76].height, guiRes.rects[76].height);
            rectSellIcon = new Rect(guiRes.rects[78].x - (guiRes.rects[78].height - guiRes.rects[78].width),
                                         guiRes.rects[78].y,
                                         guiRes.rects[78].height, guiRes.rects[78].height);
        }
       
        // Runs last because it reads the enable flags that CheckIfBtnEnable set above.
        CheckStartGuild();
    }
    
    /// <summary>
    /// Reached only through Close. It releases what Init loaded and nulls gdata so Draw stops.
    /// </summary>
    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        
        gdata = null;
        
        strGeneralMenus = null;
        menuGeneralEvent =null;
        strOtherMenus = null;
        menuOtherEvent = null;

        // Passing false undoes the load calls made with true in Init.
        CommonTexture2.LoadPropsBGSquare(false);
        CommonTexture2.LoadSelectFrameSquare(false);
        CommonTexture2.LoadPropsBGLockSquare(false);
        CommonTexture2.LoadPropsColorBGSquare(false);
        
        Resources.UnloadAsset(talkBGStyle.normal.background);
        talkBGStyle = null;
        
        Resources.UnloadAsset(openChartStyle.normal.background);
        Resources.UnloadAsset(openChartStyle.active.background);
        openChartStyle = null;
        
        // Frames are unloaded, but the array is kept, so DrawTalkSign still sees it as non-null.
        for (int i = 0; i < texTalkSign.Length; i++)
        {
            Resources.UnloadAsset(texTalkSign[i]);
        }
        
        // Clears the highlights so a reopened window starts with no selection.
        SelectFrameRect = new Rect(0,0,0,0);
        ExpandSelectFrameRect = null;
        
        Graphics.FreeFlyIconAndString();
        // The guide textures exist only if CheckStartGuild chose to show the tutorial.
        if(texGuildHand != null) Resources.UnloadAsset(texGuildHand);
        if(texGuildWordBG != null) Resources.UnloadAsset(texGuildWordBG);
    }
    
    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        //代替Destroy()
        Free();
    }
    
    /// <summary>
    /// Per-frame tip animation. It rises tips_height pixels per second, so after about one second
    /// it has moved one full height, snaps back and clears. With tips_height 80, y falls by about
    /// 1.3 each frame at 60 fps.
    /// </summary>
    public void Action()
    {
        if (tips_content != string.Empty)
        {
            if (tips_y > tips_y_store - tips_height)
            {
                tips_y -= Time.deltaTime * tips_height;
            }
            else
            {
                tips_y = tips_y_store;
                tips_content = string.Empty;
            }
        }
    }
    
    /// <summary>
    /// The window has no style, so ShowMainWindow draws its own background. It is brought to the
    /// front on every call so it stays above other windows.
    /// </summary>
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowMainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }
    
    /// <summary>
    /// Draws the whole window in layers. It stops early when no prop data has arrived, leaving only
    /// the background and title, and again after the buttons when no NPC data has arrived. The
    /// close, hide and general buttons return right after their event so nothing more is drawn on
    /// that pass.
    /// </summary>
    private void ShowMainWindow(int windowID)
    {
         Graphics.DrawUIGB(0);
            GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
            GUI.Label(guiRes.rects[100], "引荐", CommonText.str22middleStyles[0]);
            
            if(RecommendManager.recommendProps == null)
            {
                return;
            }
            // Slots below curFence are unlocked and show their prop when id is not -1; the rest
            // show the lock background.
            for (int i = 0; i < RecommendManager.maxFence; i++)
            {
                GUI.DrawTexture(rectPropsIcon[i], CommonTexture2.PropsBGSquare);
                
                if (i < RecommendManager.curFence)
                {
                    if (RecommendManager.recommendProps[i].id != -1)
                    {
                        // The icon is fetched lazily and stored on the prop, so it first appears
                        // on the next repaint.
                        if (RecommendManager.recommendProps[i].texPicture == null)
                        {
                            RecommendManager.recommendProps[i].texPicture = Resource.GetIcon(RecommendManager.recommendProps[i].strPictureName, 1, 1);
                        }
                        else
                        {
                            GUI.DrawTexture(rectPropsIcon[i], RecommendManager.recommendProps[i].texPicture); 
                        
                            // Qualities 1 to 7 get a colored frame, and 5 and up flash. The name
                            // label indexes the text styles with the same iQuality.
                            if (RecommendManager.recommendProps[i].iQuality > 0 &&
                                RecommendManager.recommendProps[i].iQuality <= 7)
                            {
                                if (RecommendManager.recommendProps[i].iQuality >= 5)
                                {
                                    Graphics.DrawFlashTexture(rectPropsIcon[i],
                                                              CommonTexture2.PropsColorBGSquare[
                                                        RecommendManager.recommendProps[i].iQuality]);
                                }
                                else
                                {
                                    GUI.DrawTexture(rectPropsIcon[i],
                                                    CommonTexture2.PropsColorBGSquare[
                                                        RecommendManager.recommendProps[i].iQuality]);
                                }
                            }
                         
                            GUI.Label(rectPropsName[i], RecommendManager.recommendProps[i].strName,
                                 CommonText.str18middleStyles[RecommendManager.recommendProps[i].iQuality]);
                        }
                    }
                }
                else
                {
                    GUI.DrawTexture(rectPropsIcon[i], CommonTexture2.PropsBGLockSquare);
                }
                
                // An invisible button covers every slot. curSelectFence is 1-based. A filled
                // unlocked slot opens the menu and a locked slot starts expansion, while an empty
                // unlocked slot only updates curSelectFence.
                if (GUI.Button(rectPropsIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    RecommendManager.curSelectFence = i + 1;
                    if (i < RecommendManager.curFence && RecommendManager.recommendProps[i].id != -1)
                    {
                        GUIEvent((byte)IGUIEnumIndex.recommendGUI_select_props); 
                    }
                    if(i >= RecommendManager.curFence)
                    {
                        GUIEvent((byte)IGUIEnumIndex.recommendGUI_expend_fence);
                    }
                }
            }
            
            // With a zero rect after SetFoucs or Free this draws nothing visible.
            GUI.DrawTexture(SelectFrameRect, CommonTexture2.SelectFrameSquare);
            if(ExpandSelectFrameRect != null)
            {
                for (int i = 0; i < ExpandSelectFrameRect.Length; i++)
                {
                    GUI.DrawTexture(ExpandSelectFrameRect[i], CommonTexture2.SelectFrameSquare);
                }
            }
            
            // When disabled, a gray button is still drawn and its click is discarded, so the
            // layout does not shift.
            if (RecommendManager.isRecommBtnEnable)
            {
                if (GUI.Button(guiRes.rects[67], "自动引荐", CommonStyle.buttonStyle2))
                {
                    GUIEvent((byte)IGUIEnumIndex.recommendGUI_btn_recommend); 
                }
            }
            else
            {
                GUI.Button(guiRes.rects[67], "自动引荐", CommonStyle.buttonGrayStyle2);
            }
            GUI.DrawTexture(rectRecommendIcon, guiRes.images[76]);
          
            if (RecommendManager.isSellBtnEnable)
            {
                if (GUI.Button(guiRes.rects[69], "一键卖出", CommonStyle.buttonStyle2))
                {
                    GUIEvent((byte)IGUIEnumIndex.recommendGUI_sell_props); 
                }
            }
            else
            {
                GUI.Button(guiRes.rects[69], "一键卖出", CommonStyle.buttonGrayStyle2);
            }
            GUI.DrawTexture(rectSellIcon, guiRes.images[78]);
            
            if (RecommendManager.isPickBtnEnable)
            {
                if (GUI.Button(guiRes.rects[72], "一键拾取", CommonStyle.buttonStyle2))
                {
                    GUIEvent((byte)IGUIEnumIndex.recommendGUI_pick_props);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[72], "一键拾取", CommonStyle.buttonGrayStyle2);
            }
            GUI.DrawTexture(rectPickIcon, guiRes.images[77]);

            // One rect serves as a toggle: stop while quick mode runs, start otherwise. The stop
            // event passes GUIEvent's flag gate.
            if (IsQuickRecommend)
            {
                if (GUI.Button(guiRes.rects[91], "停止引荐", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)IGUIEnumIndex.recommendGUI_stop_talk); 
                }
            }
            else
            {
                if (GUI.Button(guiRes.rects[91], "快速引荐", CommonStyle.buttonGreenStyle2))
                {
                    GUIEvent((int)IGUIEnumIndex.recommendGUI_quick_recommend); 
                }
            }
            GUI.DrawTexture(guiRes.rects[93], guiRes.images[76]);
                
            GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
   
            if(RecommendManager.recommendNPC == null)
            {
                return;
            }
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
        
        GUI.DrawTexture(guiRes.rects[80], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[81], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[82], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[83], guiRes.images[55]);
        
        // Lower-row slot 0 always shows recommendNPC[0]. Its click asks for confirmation when
        // another NPC is lit, since recommending again sends the others away; otherwise it talks
        // directly.
        GUI.DrawTexture(rectPTNPC[0], CommonTexture2.PropsBGSquare);
        if (RecommendManager.recommendNPC[0].texLightPicture != null)
        {
            GUI.DrawTexture(rectPTNPC[0], RecommendManager.recommendNPC[0].texLightPicture);
        }
        else
        {
            RecommendManager.recommendNPC[0].texLightPicture = Resource.GetIcon(RecommendManager.recommendNPC[0].strPictureName, 1, 1);
        }
        if (GUI.Button(rectPTNPC[0], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            if (RecommendManager.isLightOtherNPC)
            {
                GUIEvent((byte)IGUIEnumIndex.recommendGUI_recommend); 
            }
            else
            {
                GUIEvent((byte)IGUIEnumIndex.recommendGUI_talk); 
            }
        }
        if (!RecommendManager.isLightOtherNPC)
        {
            DrawTalkSign(rectPTTalk[0]); 
        }
        if(RecommendManager.recommendNPC[0].iGoldCost > 0)
        {
            GUI.DrawTexture(rectPTGoldIcon[0], guiRes.images[61]);
            GUI.Label(rectPTGold[0],RecommendManager.recommendNPC[0].iGoldCost +"", CommonText.str14middleStyles[0]); 
        }
        
        // Appeared NPCs fill slots 1 and up. Lit ones can be talked to and show their gold cost.
        // Unlit ones show a gray portrait and offer summoning.
        if(RecommendManager.appearedPTNPC != null && RecommendManager.appearedPTNPC.Count>0)
        {
            for (int i = 0; i < RecommendManager.appearedPTNPC.Count; i++)
            {
                GUI.DrawTexture(rectPTNPC[i + 1], CommonTexture2.PropsBGSquare);
                if (RecommendManager.appearedPTNPC[i].isLight)
                {
                    if (RecommendManager.appearedPTNPC[i].texLightPicture != null)
                    {
                        GUI.DrawTexture(rectPTNPC[i + 1], RecommendManager.appearedPTNPC[i].texLightPicture);
                    }
                    else
                    {
                        RecommendManager.appearedPTNPC[i].texLightPicture = Resource.GetIcon(RecommendManager.appearedPTNPC[i].strPictureName, 1, 1);
                    }
                    if (GUI.Button(rectPTNPC[i + 1], string.Empty, CommonStyle.rectEmptyButtonStyle))
                    {
                        selectNPCIndex = i;
                        GUIEvent((byte)IGUIEnumIndex.recommendGUI_talk);
                    }
                    
                    DrawTalkSign(rectPTTalk[i + 1]);
                    
                    GUI.DrawTexture(rectPTGoldIcon[i + 1], guiRes.images[61]);
                    GUI.Label(rectPTGold[i + 1], RecommendManager.appearedPTNPC[i].iGoldCost +"", CommonText.str14middleStyles[0]);
                }
                else
                {
                    GUI.DrawTexture(rectPTNPC[i + 1], RecommendManager.appearedPTNPC[i].texGrayPicture);
                    // The summon button appears only when the NPC has a call cost and calls remain
                    // today.
                    if(RecommendManager.appearedPTNPC[i].iCallCost>0 && RecommendManager.iLeftCallTimes>0)
                    {
                        GUI.DrawTexture(rectPTCallLeft[i + 1], guiRes.images[94]);
                        GUI.DrawTexture(rectPTCallRight[i + 1], guiRes.images[94]);
                        if (GUI.Button(rectPTCall[i + 1], "召唤", CommonStyle.buttonStyle2))
                        {
                            selectNPCIndex = i;
                            GUIEvent((byte)IGUIEnumIndex.recommendGUI_call_npc);
                        }
                    }
                }
            }
        }
        else
        {
            // With no appeared NPCs, slots 1 to 5 show a placeholder image.
            for (int i = 1; i < iLineNPCCount; i++)
            {
                GUI.DrawTexture(rectPTNPC[i], CommonTexture2.PropsBGSquare);
                GUI.DrawTexture(rectPTNPC[i], guiRes.images[87]);
            }
        }
        
        // iLevel picks both the column and the talk, gold icon and gold rects in the upper row.
        if (RecommendManager.appearedQXNPC != null)
        {
            GUI.DrawTexture(rectQXNPC[RecommendManager.appearedQXNPC.iLevel], CommonTexture2.PropsBGSquare);
            GUI.DrawTexture(rectQXNPC[RecommendManager.appearedQXNPC.iLevel], RecommendManager.appearedQXNPC.texLightPicture);
            if (GUI.Button(rectQXNPC[RecommendManager.appearedQXNPC.iLevel], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent((byte)IGUIEnumIndex.recommendGUI_talk); 
            }
            DrawTalkSign(rectQXTalk[RecommendManager.appearedQXNPC.iLevel]);

            GUI.DrawTexture(rectQXGoldIcon[RecommendManager.appearedQXNPC.iLevel], guiRes.images[61]);
            GUI.Label(rectQXGold[RecommendManager.appearedQXNPC.iLevel], string.Empty + RecommendManager.appearedQXNPC.iGoldCost, CommonText.str14middleStyles[0]);
        }
        
        // Returns at once so no more controls are drawn after the hide event.
        if (GUI.Button(guiRes.rects[186], string.Empty, ChatSystemGUI.hideButtonStyle))
        {
            GUIEvent((byte)IGUIEnumIndex.recommendGUI_hide); 
            return;
        }
        
        GUI.DrawTexture(guiRes.rects[59], guiRes.images[59]);
        GUI.DrawTexture(guiRes.rects[60], guiRes.images[61]);
        // Player gold, then ingots, then the 将领 balance, each with its icon and a frame.
        GUI.Label(guiRes.rects[66], string.Empty + PlayerManager.player.iGold, CommonText.str18rightStyles[2]);
        GUI.DrawTexture(guiRes.rects[58], guiRes.images[59]);
        GUI.DrawTexture(guiRes.rects[63], guiRes.images[63]);
        GUI.Label(guiRes.rects[64], string.Empty + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
        
        //将领
        GUI.DrawTexture(guiRes.rects[88], guiRes.images[59]);
        GUI.DrawTexture(guiRes.rects[89], guiRes.images[89]);
        GUI.Label(guiRes.rects[90], string.Empty + PlayerManager.player.iJiangLing, CommonText.str18rightStyles[2]);
        
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[4]);
        
        if(GUI.Button(guiRes.rects[74], "武将培养", CommonStyle.buttonStyle2))
        {
            GUIEvent((byte)IGUIEnumIndex.recommendGUI_general); 
            return;
        }
        GUI.DrawTexture(rectGeneralIcon, guiRes.images[79]);
        
        // The tag-free copy is drawn one pixel down and right in a dark style as a shadow, and the
        // colored rich text goes on top.
        if (tips_content != string.Empty)
        {
            GUI.Label(new Rect(tips_x + 1, tips_y + 1, tips_width, tips_height), tips_contentBlack, CommonText.str22middleStyles[11]);
            GUI.Label(new Rect(tips_x, tips_y, tips_width, tips_height), tips_content, CommonText.str22middleStyles[2]);
        }

        Graphics.DrawUIGBElement(0, gdata.width, gdata.height);
        
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((byte)IGUIEnumIndex.recommendGUI_close); 
            return;
        }
        
        // Icons and strings queued by the fly methods below are drawn over the window.
        Graphics.DrawFlyIcon();
        Graphics.DrawFlyString();
        
        // Drawn after everything else so the hint stays on top.
        DrawGuild();
        
        // When another GUI has focus and the manager wants masking, the whole screen is dimmed.
        if (gdata != null && (!gdata.isFocus) && Control.guiManager.maskFlag)
        {
            FadeInOut.DrawAlpha(new Rect(0.0f, 0.0f, Screen.width, Screen.height), -1f);
        }
    }
    
    /// <summary>
    /// Required by IGUI; this window reports no button.
    /// </summary>
    public int CurrentClickButton()
    {
        return 0;
    }
    
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    
    public GuiData GetGUIData()
    {
        return gdata;
    }
    
    /// <summary>
    /// Every click comes here. It records the status type first, so even ignored events are
    /// recorded. Close and stop clear both loop flags, and stop returns at once. Any other event is
    /// dropped while looping. Actions run only when this window has focus and the input manager's
    /// GetState returns true.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (eventType == (int)IGUIEnumIndex.recommendGUI_close)
        {
            isLoopTalking = false;
            isQuickRecommend = false;
        }
        else if (eventType == (int)IGUIEnumIndex.recommendGUI_stop_talk)
        {
            isLoopTalking = false;
            isQuickRecommend = false;
            return;
        }
        else
        {
            if (isLoopTalking ||isQuickRecommend) return;
        }
        
        if (gdata.isFocus && Control.inputManager.GetState())
        {
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
            
            Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
            
            // Closing also frees the recommend data held by the manager.
            if (eventType == (int)IGUIEnumIndex.recommendGUI_close)
            {
                Control.guiManager.CloseGUI(GUIDef.GUI_RecommendGUI);
                Control.recommendManager.FreeRecommendData();
            }
            else if(eventType == (int)IGUIEnumIndex.recommendGUI_recommend)//重新引荐
            {
                RecommendQuestion question = new RecommendQuestion();
                QuestionGUI gui = new QuestionGUI("重新引荐其他NPC将离开！", question, null);
                Control.guiManager.OpenGUI(gui);
            }
            else if(eventType == (int)IGUIEnumIndex.recommendGUI_talk)//聊天
            {
                // Talks to curTalkNPC, not to the clicked slot. IsCanRecommend may open a dialog
                // instead.
                if(IsCanRecommend(RecommendManager.curTalkNPC))
                {
                    Control.recommendManager.RequestRecommend(true, RecommendManager.curTalkNPC.id);
                }
            }
            else if (eventType == (int)IGUIEnumIndex.recommendGUI_call_npc)//召唤NPC
            {
                // Checks the remaining calls first, then the ingot price, and only then builds the
                // confirmation.
                if(RecommendManager.iLeftCallTimes <= 0)
                {
                    TipsInfoGUI info = new TipsInfoGUI(1, 2, "今日召唤次数已用完!", false);
                    Control.guiManager.OpenGUI(info);
                }
                else if (RecommendManager.appearedPTNPC[selectNPCIndex].iCallCost > PlayerManager.player.iIngot)
                {
                    Control.playerManager.HandleIngotNotEnough();
                }
                else
                {
                    RecommendManager.curCallNPC = RecommendManager.appearedPTNPC[selectNPCIndex];
                    // The name color comes from textColors indexed by the NPC's iLevel.
                    string qualityColor = Utils.ColorToHex(CommonText.textColors[RecommendManager.appearedPTNPC[selectNPCIndex].iLevel]);
                    int cost = RecommendManager.appearedPTNPC[selectNPCIndex].iCallCost;
                    string name = RecommendManager.appearedPTNPC[selectNPCIndex].strName;
                    int iLeftCallTimes = RecommendManager.iLeftCallTimes;
                    string str = string.Format("花费<color=green>{0}</color>金元宝，召唤<color={1}>【{2}】</color>？\n(剩余次数：<color=green>{3}</color>)", cost, qualityColor, name, iLeftCallTimes);
                    if(RecommendManager.isLightOtherNPC)
                    {
                        str += "\n\n(召唤后，其他NPC将离开！)";
                    }
                    CallNPCQuestion question = new CallNPCQuestion();
                    QuestionGUI gui = new QuestionGUI(str, question, CommonText.str18middleStyles[2]);
                    Control.guiManager.OpenGUI(gui);
                }
            }
            else if(eventType == (int)IGUIEnumIndex.recommendGUI_select_props)//选中物品
            {
                // curSelectFence is 1-based, so clicking the first slot gives index 0.
                int index = RecommendManager.curSelectFence - 1;
                SelectFrameRect = rectPropsIcon[index];
                Control.packageManager.SelectProps = RecommendManager.recommendProps[index];
                PropsInfoGUI info = new PropsInfoGUI(RecommendManager.recommendProps[index].id,-1);
                GameMenuGUI gui;
                if (RecommendManager.recommendProps[index].iBigType == PackageManager.iEnumBigType[7])
                {
                    gui = new GameMenuGUI(info, 0, 0, strGeneralMenus, menuGeneralEvent);
                }
                else
                {
                    gui = new GameMenuGUI(info, 0, 0, strOtherMenus,menuOtherEvent);
                }
                GameMenuItem.targetProps = RecommendManager.recommendProps[index];
                Control.guiManager.OpenGUI(gui);
            }
            else if(eventType == (int)IGUIEnumIndex.recommendGUI_expend_fence)//扩充栏位
            {
                // Highlights every locked slot from the first locked one up to the clicked one.
                // With curFence 5 and a click on slot 8, indices 7, 6 and 5 are framed and the
                // cost adds expandCost keys 6, 7 and 8, the 1-based slot numbers.
                ExpandSelectFrameRect = new Rect[RecommendManager.curSelectFence - RecommendManager.curFence];
                int index = RecommendManager.curSelectFence - 1;
                for (int i = 0; i < ExpandSelectFrameRect.Length; i++)
                {
                    ExpandSelectFrameRect[i] = rectPropsIcon[index - i];
                }
                int cost = 0;
                if (RecommendManager.expandCost != null)
                {
                    for (int i = 0; i < RecommendManager.curSelectFence - RecommendManager.curFence; i++)
                    {
                        cost += RecommendManager.expandCost[(byte)(1 + i + RecommendManager.curFence)];
                    }
                }
                
                // Affordability counts ingots and 银票 together. The dialog text says the second
                // currency is spent first and ingots make up the rest.
                if (cost > PlayerManager.player.iIngot + PlayerManager.player.iYinPiao)
                {
                    Control.playerManager.HandleIngotNotEnough();
                }
                else
                {
                    string remind = string.Format("花费<color=green>{0}</color>银元宝扩充所有选中物品栏？\n(<color=red>银元宝不足将用金元宝替代</color>)", cost);
                    ExpandFenceQuestion question = new ExpandFenceQuestion();
                    QuestionGUI gui = new QuestionGUI(remind, question, CommonText.str18middleStyles[2]);
                    Control.guiManager.OpenGUI(gui);
                }
            }
            else if (eventType == (int)IGUIEnumIndex.recommendGUI_btn_recommend)//自动引荐
            {
                // Auto recommend needs VIP permission, and a second press while already looping
                // does nothing.
                if (Control.vipManager.CheckPermisssion(EnumPermission.AutoRecommend) == false)
                    return;
                if (IsLoopTalking)
                {
                    return;
                }
                IsLoopTalking = true;
                TalkWithNPC(true);
            }
            else if (eventType == (int)IGUIEnumIndex.recommendGUI_quick_recommend)//快速引荐
            {
                StartQuickRecommend();
            }
            else if (eventType == (int)IGUIEnumIndex.recommendGUI_pick_props)//拾取物品
            {
                Control.recommendManager.GetRecommendPropsOnekey();
            }
            else if (eventType == (int)IGUIEnumIndex.recommendGUI_general)
            {
                // Opens the general screen only once secondary general data exists; otherwise it
                // asks the manager to initialise that data.
                if (Control.generalManager.SecondaryGeneralCard != null)
                {                    
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(new GeneralSystemGUI());
                }
                else
                {
                    Control.generalManager.InitSecondaryGeneral();
                }
            }
            else if (eventType == (int)IGUIEnumIndex.recommendGUI_talk_open)
            {
                ChatSystemGUI.ShowMainWindow = true;
            }
            else if (eventType == (int)IGUIEnumIndex.recommendGUI_sell_props)
            {
                Control.recommendManager.SellRecommendPropsOnekey();
            }
             else if(eventType == (int)IGUIEnumIndex.recommendGUI_hide)
            {
                ChatSystemGUI.ShowMainWindow = true;                
            }
        }
    }
    
    /// <summary>
    /// Regaining focus, for instance after a menu or dialog closes, clears the slot highlights.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        if(ok)
        {
            SelectFrameRect = new Rect(0,0,0,0);
            ExpandSelectFrameRect = null;
        }
    }
    
    /// <summary>
    /// Sets quick mode even if auto recommending is already running; in that case it joins the
    /// running loop instead of starting a second talk.
    /// </summary>
    public void StartQuickRecommend()
    {
        if (Control.vipManager.CheckPermisssion(EnumPermission.QuickRecommend) == false)
            return;
        IsQuickRecommend = true;
        if (IsLoopTalking)
        {
            return;
        }
        IsLoopTalking = true;
        TalkWithNPC(true);
    }
    
    /// <summary>
    /// Draws the current frame and moves to the next one every 60 calls, wrapping after three.
    /// During the recommendNPC tutorial step it also places the hand below this rect and the word
    /// box two widths to the right, so the last talk sign drawn in a pass sets the position.
    /// </summary>
    private void DrawTalkSign(Rect drawRect)
    {
        if (texTalkSign != null)
        {
            GUI.DrawTexture(drawRect, texTalkSign[frame]);
            delay++;
            if(delay>=60)
            {
                delay = 0; 
                frame++;
                if(frame>=texTalkSign.Length)
                {
                    frame = 0;
                }
            }
        }
        
        if (enumGuildStep == EnumRecoGuidStep.recommendNPC)
        {
            rectGuidHand = new Rect(drawRect.x, drawRect.y + drawRect.height, 60 * Utils.scaleX, 60 * Utils.scaleX);
            rectGuidWordBG = new Rect(drawRect.x + 2*drawRect.width,
                                      drawRect.y + drawRect.height, 
                                      135 * Utils.scaleX, 45 * Utils.scaleY);
        }
    }
    
    /// <summary>
    /// Checks whether one talk can go ahead. Too little gold for the NPC's cost stops both loops
    /// and offers the money-tree dialog. When no slot has id -1 the grid counts as full: only
    /// looping stops, and in quick mode everything is picked up and sold so the loop can go on.
    /// </summary>
    private bool IsCanRecommend(RecommendNPC npc)
    {
        if (PlayerManager.player.iGold < npc.iGoldCost)
        {
            IsLoopTalking = false;
            IsQuickRecommend = false;
            
            UseMoneyTreeQuestion question = new UseMoneyTreeQuestion();
            QuestionGUI gui = new QuestionGUI("<color=red>黄金不足！</color>是否使用摇钱树？", question, null);
            Control.guiManager.OpenGUI(gui);
            return false;
        }
        
        
        bool isAllFull = true;
        for (int i = 0; i < RecommendManager.recommendProps.Count; i++)
        {
            if (RecommendManager.recommendProps[i].id == -1)
            {
                isAllFull = false;
                break;
            }
        }
        if (isAllFull)
        {
            IsLoopTalking = false;
            
            TipsInfoGUI info = new TipsInfoGUI(1, 2, "引荐栏已满!", false);
            Control.guiManager.OpenGUI(info);
            if (IsQuickRecommend)
            {
                Control.recommendManager.GetRecommendPropsOnekey();
                Control.recommendManager.SellRecommendPropsOnekey();
            }
            
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// Same request as the talk branch of GUIEvent, but without its focus and flag checks, so it
    /// can continue a loop from outside.
    /// </summary>
    public void TalkWithNPC(bool isClickAgain)
    {
        if(IsCanRecommend(RecommendManager.curTalkNPC))
        {
            Control.recommendManager.RequestRecommend(true, RecommendManager.curTalkNPC.id);
        }
    }
    
    /// <summary>
    /// Builds the tip after a result and restarts its rise from the resting position. An optional
    /// summon line comes first, then an item line when iNum &gt; 0 (adding " x3" when iNum is 3),
    /// then an encounter line when a lit NPC has a nonzero iCountry. Parts are joined with blank
    /// lines.
    /// </summary>
    public void SetFloatData(RecommendNPC talkNPC, RecommendNPC lightNPC, string strName, int iQuality, int iNum, RecommendNPC callNPC = null)
    {
        tips_content = string.Empty;
        tips_contentBlack = string.Empty;
        tips_y = tips_y_store;
        string call = string.Empty;
        if(callNPC != null)
        {
            call = "成功召唤<color="+ Utils.ColorToHex(CommonText.textColors[callNPC.iLevel]) + ">【" + callNPC.strName + "】</color>\n\n";
        }
        if (iNum > 0)//获得物品
        {
            string str1 = "<color=" + Utils.ColorToHex(CommonText.textColors[10]) + ">获得</color>";
            string str2 = "<color=" + Utils.ColorToHex(CommonText.textColors[iQuality]) + ">【" + strName + "】</color>";
            if (iNum == 1)
            {
                tips_content = call + str1 + str2;
            }
            else if (iNum > 1)
            {
                tips_content = call + str1 + str2 + " x" + iNum;
            }
        }
        
        if (talkNPC != null && lightNPC != null && lightNPC.iCountry != 0)
        {
            // Country 4 uses its own encounter wording that names only the lit NPC; any other
            // nonzero country names both the talking NPC and the lit one.
            if (lightNPC.iCountry == 4)
            {
                string str6 = "<color=" + Utils.ColorToHex(CommonText.textColors[10]) + ">机缘巧合！遇到</color>";
                string lightNPCInfo34 = "<color=" + Utils.ColorToHex(CommonText.textColors[(int)lightNPC.iLevel]) + ">【" + lightNPC.strName + "】</color>";
                if (tips_content == string.Empty)
                {
                    tips_content = str6 + lightNPCInfo34;
                }
                else
                {
                    tips_content = tips_content + "\n\n"+ str6 + lightNPCInfo34;
                }
            }
            else
            {
                string talkNPCInfo = "<color=" + Utils.ColorToHex(CommonText.textColors[talkNPC.iLevel]) + ">【" + talkNPC.strName + "】</color>";
                string lightNPCInfo = "<color=" + Utils.ColorToHex(CommonText.textColors[lightNPC.iLevel]) + ">【" + lightNPC.strName + "】</color>";
                if (tips_content == string.Empty)
                {
                    tips_content = string.Format("{0}向{1}引荐了你！", talkNPCInfo, lightNPCInfo);
                }
                else
                {
                    tips_content += string.Format("\n\n{0}向{1}引荐了你！", talkNPCInfo, lightNPCInfo);
                }
            }
        }
        // Strips every angle-bracket tag to make the plain shadow copy drawn under the colored
        // tip.
        tips_contentBlack = Regex.Replace(tips_content, @"<[^>]+>", string.Empty);
    }
    
    /// <summary>
    /// Queues the slot's icon to fly toward the general button rect and puts an empty Props in the
    /// slot, marked as coming from this frame at its 1-based position.
    /// </summary>
    public void AddIconReadyToFly(int index)
    {
        Graphics.AddIconReadyToFly(
                    rectPropsIcon[index],
                    guiRes.rects[79], RecommendManager.recommendProps[index].texPicture,
                    RecommendManager.recommendProps[index].strPictureName);
        RecommendManager.recommendProps[index] = new Props();
        RecommendManager.recommendProps[index].iFromWhere = EnumFromWhere.RecommendFrame;
        RecommendManager.recommendProps[index].iWeiZhi = index + 1;
    }
    
    /// <summary>
    /// Queues a gold message over a rect three slots wide centered on the slot, frees the icon,
    /// then empties the slot as AddIconReadyToFly does.
    /// </summary>
    public void AddStringReadyToFly(int index)
    {
        string content = string.Format("获得{0}黄金", RecommendManager.recommendProps[index].iGold);
        Rect flyRect = new Rect(rectPropsIcon[index].x - rectPropsIcon[index].width, rectPropsIcon[index].y, rectPropsIcon[index].width * 3, rectPropsIcon[index].height);
        Graphics.AddStringReadyToFly(content, gdata, flyRect, 2, 0, CommonText.str18middleStyles[10]);
        
        Resource.FreeIcon(RecommendManager.recommendProps[index].strPictureName);
        
        RecommendManager.recommendProps[index] = new Props();
        RecommendManager.recommendProps[index].iFromWhere = EnumFromWhere.RecommendFrame;
        RecommendManager.recommendProps[index].iWeiZhi = index + 1;
    }
    
    /// <summary>
    /// After sell-all, every filled slot that is not a general prop shows its gold and is emptied,
    /// and the button states are refreshed.
    /// </summary>
    public void SellAllComplete()
    {
        for (int i = 0; i < RecommendManager.recommendProps.Count; i++)
        {
            if (RecommendManager.recommendProps[i].id > 0 && RecommendManager.recommendProps[i].iBigType != PackageManager.iEnumBigType[7])
            {
                AddStringReadyToFly(i);
            }
        }
        Control.recommendManager.CheckIfBtnEnable();
    }
    
    /// <summary>
    /// After pick-all, only the first iEnd slots are checked; general props fly to the general
    /// button. Quick mode then swallows across the whole general package.
    /// </summary>
    public void PickAllComplete(int iEnd)
    {
        for (int i = 0; i < iEnd; i++)
        {
            if (RecommendManager.recommendProps[i].id > 0 & RecommendManager.recommendProps[i].iBigType == PackageManager.iEnumBigType[7])
            {
                AddIconReadyToFly(i);
            }
        }
        Control.recommendManager.CheckIfBtnEnable();
        
        if(IsQuickRecommend)
        {
            Control.generalManager.SecondGeneralSwallowOneKey(true, 1, PackageManager.generalPackageProps.Length);
        }
    }
    
    
    /// <summary>
    /// Shows the tutorial only when player level is at most 22, gold is at least 50000 and fewer
    /// than two secondary general cards have a positive id. The first step is recommend when that
    /// button is enabled, otherwise pick, then sell.
    /// </summary>
    private void CheckStartGuild()
    {
        if(PlayerManager.player.iLevel > 22 || PlayerManager.player.iGold < 50000)
        {
            return;
        }
        
        int iGeneralQuality = 0;
        if(Control.generalManager.SecondaryGeneralCard != null)
        {
            foreach (Props temp in Control.generalManager.SecondaryGeneralCard)
            {
                if(temp.id >0)
                {
                    iGeneralQuality ++;
                }
                if(iGeneralQuality >=2)
                {
                    return;
                }
            }
        }
        texGuildHand = (Texture2D)Resources.Load("UI3/sys1_yindao_shouzhi", typeof(Texture2D));
        texGuildWordBG = (Texture2D)Resources.Load("UI3/sys1_yindao_dikuang", typeof(Texture2D));
        isShowGuild = true;
        fStartTime = Time.time;
        if(RecommendManager.isRecommBtnEnable==false)
        {
            if(RecommendManager.isPickBtnEnable)
            {
                enumGuildStep = EnumRecoGuidStep.pickUp;
            }
            else if(RecommendManager.isSellBtnEnable)
            {
                enumGuildStep = EnumRecoGuidStep.sellAll;
            }
        }
        else
        {
            enumGuildStep = EnumRecoGuidStep.recommendNPC;
        }
    }    

    /// <summary>
    /// When recommend is requested but disabled, it falls back to pick or sell. The three-second
    /// display window restarts each time.
    /// </summary>
    public void NextGuildStep(EnumRecoGuidStep step)
    {
        enumGuildStep = step;
        if(enumGuildStep == EnumRecoGuidStep.recommendNPC && RecommendManager.isRecommBtnEnable==false)
        {
            if(RecommendManager.isPickBtnEnable)
            {
                enumGuildStep = EnumRecoGuidStep.pickUp;
            }
            else if(RecommendManager.isSellBtnEnable)
            {
                enumGuildStep = EnumRecoGuidStep.sellAll;
            }
        }
        fStartTime = Time.time;
    }
    
    /// <summary>
    /// Shows the hint for three seconds after each step starts. The hand jumps 10 scaled pixels
    /// down-right every other half second, and each step after the first places the hand at the
    /// centre of its button with the word box just above.
    /// </summary>
    private void DrawGuild()
    {
        if (isShowGuild == false)
            return;
        
        if (texGuildHand == null || texGuildWordBG == null)
        {
            return;
        }
           
		if (Time.time - fStartTime > fOneStepTime)
            return;
        
        float iChangeX, iChangeY;
        if (Time.time % 1 < 0.5)
        {
            iChangeX= 0;
            iChangeY= 0;
        }
        else
        {
            iChangeX = 10 * Utils.scaleX;
            iChangeY = 10 * Utils.scaleX;
        }
        
         if (enumGuildStep == EnumRecoGuidStep.recommendNPC)
         {
            GUI.DrawTexture(new Rect(rectGuidHand.x + iChangeX, rectGuidHand.y + iChangeY, rectGuidHand.width, rectGuidHand.height), texGuildHand);
            GUI.DrawTexture(rectGuidWordBG, texGuildWordBG);
            GUI.Label(rectGuidWordBG, "点击进行引荐", CommonText.str22middleStyles[2]);
         }
         else if(enumGuildStep == EnumRecoGuidStep.pickUp)
         {
             rectGuidHand = new Rect(guiRes.rects[72].x + guiRes.rects[72].width/2, 
                                      guiRes.rects[72].y + guiRes.rects[72].height/2,
                                      60*Utils.scaleX, 60*Utils.scaleX);
             rectGuidWordBG = new Rect(guiRes.rects[72].x, 
                                      guiRes.rects[72].y - 50 * Utils.scaleX, 
                                      135*Utils.scaleX, 45*Utils.scaleY);
             
             GUI.DrawTexture(new Rect(rectGuidHand.x + iChangeX, rectGuidHand.y + iChangeY, rectGuidHand.width, rectGuidHand.height), texGuildHand);
             GUI.DrawTexture(rectGuidWordBG, texGuildWordBG);
             GUI.Label(rectGuidWordBG, "点击获取武将", CommonText.str22middleStyles[2]);
         }
         else if(enumGuildStep == EnumRecoGuidStep.openGeneralGUI)
         {
             rectGuidHand = new Rect(guiRes.rects[74].x + guiRes.rects[74].width/2, 
                                      guiRes.rects[74].y + guiRes.rects[74].height/2,
                                      60*Utils.scaleX, 60*Utils.scaleX);
             
             rectGuidWordBG = new Rect(guiRes.rects[74].x, 
                                      guiRes.rects[74].y - 50 * Utils.scaleX, 
                                      145*Utils.scaleX, 45*Utils.scaleY);
             GUI.DrawTexture(new Rect(rectGuidHand.x + iChangeX, rectGuidHand.y + iChangeY, rectGuidHand.width, rectGuidHand.height), texGuildHand);
             GUI.DrawTexture(rectGuidWordBG, texGuildWordBG);
             GUI.Label(rectGuidWordBG, "培养和装备武将", CommonText.str22middleStyles[2]);
         }
         else if(enumGuildStep == EnumRecoGuidStep.sellAll)
         {
             rectGuidHand = new Rect(guiRes.rects[69].x + guiRes.rects[69].width/2, 
                                      guiRes.rects[69].y + guiRes.rects[69].height/2,
                                      60*Utils.scaleX, 60*Utils.scaleX);
             rectGuidWordBG = new Rect(guiRes.rects[69].x, 
                                      guiRes.rects[69].y - 50 * Utils.scaleX, 
                                      135*Utils.scaleX, 45*Utils.scaleY);         
             GUI.DrawTexture(new Rect(rectGuidHand.x + iChangeX, rectGuidHand.y + iChangeY, rectGuidHand.width, rectGuidHand.height), texGuildHand);
             GUI.DrawTexture(rectGuidWordBG, texGuildWordBG);
             GUI.Label(rectGuidWordBG, "点击卖出", CommonText.str22middleStyles[2]);
         }      
    }
}
