/*
 * A singleton panel for a timed digging activity that shows a grid of the prizes that can be won,
 * a scrolling feed of other players' digs, the player's own dig records, the remaining free and
 * total digs, and the price of one or ten digs. Init lays out the panel and its three scroll
 * slides. InitDiggerData rebuilds all state from a full server message, and ModifyDiggerInfo
 * appends a single dig result and updates the counters. Each frame Action advances the slides and
 * the round countdown, and Draw renders the panel and routes clicks through GUIEvent. Close calls
 * Free, which releases resources and clears the singleton, so the next Instance call builds a
 * fresh panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class RelicDiggerGUI:IGUI
{
    GuiData guiData;
    GUIResource guiRes;
    Slide propSlide;
    /// <summary>
    /// The single shared panel, created on demand by Instance and set back to null by Free.
    /// </summary>
    static RelicDiggerGUI croplandGUI;
    int iClickPropId;
    /// <summary>
    /// Remaining total digs. Ten-dig records subtract 10 from it and other records subtract 1, and
    /// it is never allowed below zero.
    /// </summary>
    int iSurDigTime;
    int iSurFreeDigTime;
    int iOneDigIngot;
    int iTenDigIngot;
    int iCurrRound;
    /// <summary>
    /// Seconds left in the current round. It is read from the message as an integer and counted
    /// down by Time.deltaTime in Action.
    /// </summary>
    float fSurCurrRoundTime;
    Slide otherDigMsgSlide;
    List<DigMsg> otherDigMsg;
    Slide selfDigMsgSlide;
    List<DigMsg> selfDigMsg;
    List<DigProp> digProps;
    float fDigMsgWidth;
    /// <summary>
    /// Holds the last value returned by a message text view's Draw. OPEN_PLAYER_MENU reuses it as
    /// the clicked role id.
    /// </summary>
    int iClickDigMsgEvent;
    int iClickX;
    int iClickY;
    string strSelectedPlayer;
    /// <summary>
    /// Screen offsets of the parent panel, stored by Instance and added to the layout rects in Init
    /// so the slides receive absolute positions.
    /// </summary>
    static int TEMP_X;
    static int TEMP_Y;
    /// <summary>
    /// One feed entry: who dug, which dig type was used, and the parallel arrays of prize ids,
    /// qualities and names that make up its rich-text line.
    /// </summary>
    private class DigMsg
    {
        public DigMsg(){ }
        public int iRoleId;
        public string strRoleName;
        /// <summary>
        /// 2 means a ten-dig, 1 means a single paid dig, and any other value is shown as a free
        /// dig.
        /// </summary>
        public byte iDigType;
        public int[] iPropId;
        public byte[] iPropQuality;
        public string[] strPropName;
        public MyTextView textView;

        /// <summary>
        /// Builds markup in which the role name and each prize are tagged with their own id after
        /// "e". When the drawn text is clicked, that id comes back from Draw and identifies what
        /// was clicked. Colours are looked up in strTextColors by quality, which the parsers clamp
        /// to 1..7. For example, two prizes produce "name, tag A、tag B" with a separator between
        /// items only. The text view is created only when at least one prize id exists.
        /// </summary>
        public void BuildTextView(float fDigMsgWidth)
        {
            string strMsg = string.Empty;
            strMsg = "<Attr e" + iRoleId + "C" + strTextColors[14] + ">[" + strRoleName +"]</Attr>";
            if (iDigType == 2)
            {
                strMsg += string.Format("通过<Attr C{0}>[十次挖宝]</Attr>获得:",strTextColors[13]);
            }
            else if (iDigType == 1)
            {
                strMsg += string.Format("通过<Attr C{0}>[一次挖宝]</Attr>获得:", strTextColors[13]);
            }
            else
            {
                strMsg += string.Format("通过<Attr C{0}>[免费挖宝]</Attr>获得:", strTextColors[13]);
            }
            if (iPropId != null && iPropId.Length > 0)
            {
                try
                {
                    for (int i = 0; i < iPropId.Length; i++)
                    {
                        strMsg += "<Attr e" + iPropId[i] + "C" + strTextColors[iPropQuality[i]] + ">" + strPropName[i] + "</Attr>";
                        if (i != iPropId.Length - 1)
                        {
                            strMsg += "、";
                        }
                    }
                    // If building the view with these arguments throws, the catch block retries
                    // the construction with a slightly narrower width.
                    textView = new MyTextView(strMsg, Color.white, fDigMsgWidth, -1f, CommonFont.smallSize);
                }
                catch (Exception)
                {
                    textView = new MyTextView(strMsg, Color.white, fDigMsgWidth - 1f, CommonFont.smallSize, -1);
                }
            }
        }
    }
    /// <summary>
    /// One cell of the prize pool grid: id, clamped quality, display name (possibly shortened),
    /// icon name, the loaded texture, and a flag that makes the cell's badge blink.
    /// </summary>
    private class DigProp
    {
        public DigProp(){ }
        public int iPropId;
        public byte iPropQuality;
        public string strPropName;
        public string strIcon;
        public Texture2D icon;
        public bool isNonsuch;
    }
    private RelicDiggerGUI()
    { }
    /// <summary>
    /// Returns the shared panel, creating it on first use. A non-null parent only refreshes the
    /// static screen offset, which is the parent's position plus the parent's child-area origin.
    /// Init reads that offset, so Instance must run with the parent before Init for the slides to
    /// line up.
    /// </summary>
    public static RelicDiggerGUI Instance(PayActivityMainGUI pam)
    {
        if (croplandGUI == null)
        {
            croplandGUI = new RelicDiggerGUI();
        }
        if (pam != null)
        {
            TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
            TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;
        }
        return croplandGUI;
    }
    /// <summary>
    /// Builds the layout from the "RelicDiggerGUI" resource, creates the scroll slides for the
    /// prize grid (paged by the height of rects[41]) and for the two message feeds (step -1), and
    /// sets the message wrap width to the feed area width minus 16. It also prepares the shared
    /// colour table and the empty lists, then loads the description overlay resource.
    /// </summary>
    public void Init()
    {
        guiRes = new GUIResource("RelicDiggerGUI");
        guiData = new GuiData();
        guiData.isShow = false;

        guiData.id = GUIDef.GUI_RelicDiggerGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;
        Rect tempPropSlideRect = new Rect(guiRes.rects[40].x + TEMP_X, guiRes.rects[40].y + TEMP_Y, guiRes.rects[40].width, guiRes.rects[40].height);
        Rect tempOtherDigMsgSlideRect = new Rect(guiRes.rects[32].x + TEMP_X, guiRes.rects[32].y + TEMP_Y, guiRes.rects[32].width, guiRes.rects[32].height);
        Rect tempSelfDigMsgSlideRect = new Rect(guiRes.rects[33].x + TEMP_X, guiRes.rects[33].y + TEMP_Y, guiRes.rects[33].width, guiRes.rects[33].height);
        propSlide = new Slide(tempPropSlideRect,  Control.inputManager,guiRes.rects[41].height,SlideType.UpDown,1000);
        otherDigMsgSlide = new Slide(tempOtherDigMsgSlideRect, Control.inputManager, -1f, SlideType.UpDown, 1000);
        selfDigMsgSlide = new Slide(tempSelfDigMsgSlideRect, Control.inputManager, -1f, SlideType.UpDown, 1000);
        fDigMsgWidth = guiRes.rects[32].width - 16;

        // The relic digger manager is called here, before the three lists below are created.
        PlayerManager.relicDiggerManager.HandleGetSelfData(true, false);
        // The colour table is static, so it is built once and kept across panel instances. Each
        // entry drops the first character of the matching CommonText colour string so it can
        // follow the "C" marker in the markup.
        if (strTextColors == null)
        {
            strTextColors = new string[CommonText.strTextColors.Length];
            for (int i = 0; i < CommonText.strTextColors.Length; i++)
            {
                strTextColors[i] = CommonText.strTextColors[i].Substring(1, CommonText.strTextColors[i].Length - 1);
            }
        }
        digProps = new List<DigProp>();
        otherDigMsg = new List<DigMsg>();
        selfDigMsg = new List<DigMsg>();

        desRes = new GUIResource("RelicDiggerDesGUI");
    }
    bool isShowDes = false;

    GUIResource desRes;
    /// <summary>
    /// Draws the rules overlay: frame images, four lines of rule text and a close button. The close
    /// button raises event 101, which GUIEvent still handles while the overlay is open.
    /// </summary>
    void DrawDesGUI()
    {
        GUI.DrawTexture(desRes.rects[61], desRes.images[61]);
        GUI.DrawTexture(desRes.rects[111], desRes.images[111]);
        GUI.DrawTexture(desRes.rects[112], desRes.images[112]);
        GUI.DrawTexture(desRes.rects[113], desRes.images[113]);
        GUI.DrawTexture(desRes.rects[114], desRes.images[114]);
        GUI.DrawTexture(desRes.rects[115], desRes.images[115]);
        GUI.DrawTexture(desRes.rects[62], desRes.images[62]);
        GUI.DrawTexture(desRes.rects[117], desRes.images[117]);
        GUI.DrawTexture(desRes.rects[118], desRes.images[118]);
        GUI.Label(desRes.rects[120], "说明：", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[119], "（1）挖宝活动中根据VIP等级每位玩家每天有一定免费挖宝次数；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[63], "（2）每次挖宝可以获得一个物品奖励，十次挖宝获得十个物品；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[64], "（3）每次挖宝将消耗一定数量的金元宝；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[65], "（4）挖宝前请先确认背包有足够的格子。", CommonText.str18leftStyles[14]);
        if (GUI.Button(desRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(101);
        }
    }
    /// <summary>
    /// Parses a full state message. The fields are read in a fixed order and must match the
    /// sender's layout exactly. The order is: a modify flag, free and total digs left, single and
    /// ten-dig prices, round number, seconds left, other players' records, the player's own
    /// records, and the prize pool. When the flag is not 1, both feeds are cleared first; otherwise
    /// new records are appended. The prize pool is always replaced.
    /// </summary>
    public void InitDiggerData(Message reMsg){
        if (reMsg == null)
        {
            return;
        }
         bool isModify = reMsg.GetByte() == 1;
         iSurFreeDigTime = reMsg.GetShort();
         iSurDigTime = reMsg.GetShort();
         iOneDigIngot = reMsg.GetShort();
         iTenDigIngot = reMsg.GetShort();
         iCurrRound = reMsg.GetInt();
         fSurCurrRoundTime = reMsg.GetInt();

        int count = reMsg.GetShort();
        if (!isModify)
        {
            otherDigMsg.Clear();
        }
        for (int i = 0; i < count; i++)
        {
            DigMsg data = new DigMsg();
            data.iRoleId = reMsg.GetInt();
            data.strRoleName = reMsg.GetString();
            data.iDigType = reMsg.GetByte();
            int propCount = reMsg.GetShort();
            data.iPropId = new int[propCount];
            data.strPropName = new string[propCount];
            data.iPropQuality = new byte[propCount];
            for (int j = 0; j < propCount; j++)
            {
                data.iPropId[j] = reMsg.GetInt();
                data.strPropName[j] = reMsg.GetString();
                data.iPropQuality[j] = reMsg.GetByte();
                // Quality is clamped to 1..7 because it indexes the colour table and the label
                // style arrays. For example, 0 becomes 1 and 9 becomes 7.
                data.iPropQuality[j]=(byte)Mathf.Clamp(data.iPropQuality[j], 1F, 7F);
            }
            // The player's own entries in the public feed are still read in full so the stream
            // stays aligned, and are then dropped here, since own records arrive in the next
            // block.
            if (data.iRoleId == PlayerManager.player.id)
            {
                continue;
            }
            data.BuildTextView(fDigMsgWidth);
            otherDigMsg.Add(data);
        }
        int selfCount = reMsg.GetShort();
        if (!isModify)
        {
            selfDigMsg.Clear();
        }
        for (int i = 0; i < selfCount; i++)
        {
            DigMsg digmsg = new DigMsg();
            // Own records carry no role id or name on the wire, so they are filled in with the
            // current player's id and a fixed label.
            digmsg.iRoleId = (int)PlayerManager.player.id;
            digmsg.strRoleName = "我";
            digmsg.iDigType = reMsg.GetByte();
            int propCount = reMsg.GetShort();
            digmsg.iPropId = new int[propCount];
            digmsg.strPropName = new string[propCount];
            digmsg.iPropQuality = new byte[propCount];
            for (int j = 0; j < propCount; j++)
            {
                digmsg.iPropId[j] = reMsg.GetInt();
                digmsg.strPropName[j] = reMsg.GetString();
                digmsg.iPropQuality[j] = reMsg.GetByte();
                digmsg.iPropQuality[j] = (byte)Mathf.Clamp(digmsg.iPropQuality[j], 1F, 7F);
            }
            digmsg.BuildTextView(fDigMsgWidth);
            selfDigMsg.Add(digmsg);
        }
        int propcount = reMsg.GetShort();
        digProps.Clear();
        for (int i = 0; i < propcount; i++)
	    {
            DigProp dp = new DigProp();
            dp.iPropId = reMsg.GetInt();
            dp.strPropName = reMsg.GetString();
            dp.strIcon = reMsg.GetString();
            dp.iPropQuality = reMsg.GetByte();
            dp.iPropQuality = (byte)Mathf.Clamp(dp.iPropQuality, 1F, 7F);
            dp.isNonsuch = reMsg.GetByte() == 1;
            // Names longer than five characters are cut to four plus "...". For example, a
            // six-character name keeps its first four characters, while a five-character name is
            // shown unchanged.
            if (dp.strPropName.Length > 5)
            {
                dp.strPropName = dp.strPropName.Substring(0, 4);
                dp.strPropName += "...";
            }
            digProps.Add(dp);
        }
        // The feed lengths are recomputed from the built text views, and both feeds jump to their
        // newest, bottom entry.
        otherDigMsgSlide.MaxLength = GetDigMsgSlideLength(otherDigMsg);
        selfDigMsgSlide.MaxLength = GetDigMsgSlideLength(selfDigMsg);
        otherDigMsgSlide.MoveToBottom();
        selfDigMsgSlide.MoveToBottom();
        // Sets the prize grid length in pages of eight items, with at least one page. For example,
        // 0 or 5 items give 1 page, 16 give 2, and 17 give 17/8 = 2 plus 1 for the remainder, so 3
        // pages.
        int page = 0;
        if (digProps.Count < 8)
        {
            page = 1;
        }
        else
        {
            page = digProps.Count / 8;
            if (digProps.Count % 8 != 0)
            {
                page++;
            }
        }
        propSlide.MaxLength = page * guiRes.rects[41].height;
        // Loads a 60x60 icon for each prize that has an icon name.
        LoadPropIcon(false);
    }

    /// <summary>
    /// Handles a single dig broadcast with the same record layout as the public feed. A record for
    /// the current player is added to the own feed, charges the matching price locally, updates the
    /// counters and flies the won prize icons to the backpack button. Any other player's record
    /// goes to the public feed.
    /// </summary>
    public void ModifyDiggerInfo(Message reMsg)
    {
        if (reMsg == null)
        {
            return;
        }
        DigMsg data = new DigMsg();
        data.iRoleId = reMsg.GetInt();
        data.strRoleName = reMsg.GetString();
        data.iDigType = reMsg.GetByte();
        int propCount = reMsg.GetShort();
        data.iPropId = new int[propCount];
        data.strPropName = new string[propCount];
        data.iPropQuality = new byte[propCount];
        for (int j = 0; j < propCount; j++)
        {
            data.iPropId[j] = reMsg.GetInt();
            data.strPropName[j] = reMsg.GetString();
            data.iPropQuality[j] = reMsg.GetByte();
            data.iPropQuality[j] = (byte)Mathf.Clamp(data.iPropQuality[j], 1F, 7F);
        }
        if (data.iRoleId == PlayerManager.player.id)
        {
            data.strRoleName = "我";
            data.BuildTextView(fDigMsgWidth);
            selfDigMsg.Add(data);
            // Type 1 charges the single price and uses one dig. Type 2 charges the ten-dig price
            // and uses ten digs. Any other type uses one free dig and one total dig without
            // charging.
            if (data.iDigType == 1)
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iOneDigIngot, 1);
                iSurDigTime--;
                Statistics.UseCoins("限时挖宝:挖宝一次",1, "金元宝", iOneDigIngot);
            }
            else if (data.iDigType == 2)
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iTenDigIngot, 1);
                iSurDigTime -= 10;
                Statistics.UseCoins("限时挖宝:挖宝十次", 1, "金元宝", iTenDigIngot);
            }
            else
            {
                iSurFreeDigTime--;
                iSurDigTime--;
            }
            if (data.iPropId.Length > 0)
            {
                // For each won prize id, the first grid cell with that id is located. Its screen
                // cell is found from the index: for example, index 10 gives column 10 % 8 = 2 and
                // row 10 / 8 = 1. The icon then flies from that cell toward the backpack button
                // rect.
                foreach (int item in data.iPropId)
                {
                    for (int i = 0; i < digProps.Count; i++)
                    {
                        if (digProps[i] == null)
                        {
                            continue;
                        }
                        if (digProps[i].iPropId == item)
                        {
                            int xPos = i % 8;
                            int yPos = i / 8;
                            Rect tempRect = guiRes.rects[43];
                            tempRect.x += xPos * guiRes.rects[43].width;
                            tempRect.y += yPos * guiRes.rects[43].height;
                            Graphics.AddIconReadyToFly(tempRect, guiRes.rects[20], digProps[i].icon, string.Empty, 1f);
                            break;
                        }
                    }
                }
            }
            // The counters are floored at zero because the local subtraction can go below what
            // remains, for example a ten-dig with fewer than ten left.
            if (iSurDigTime < 0)
            {
                iSurDigTime = 0;
            }
            if (iSurFreeDigTime < 0)
            {
                iSurFreeDigTime = 0;
            }
            if (selfDigMsgSlide != null)
            {
                selfDigMsgSlide.MaxLength += data.textView.RealRect.height;
                selfDigMsgSlide.MoveToBottom();
            }
        }
        else
        {
            data.BuildTextView(fDigMsgWidth);
            otherDigMsg.Add(data);
            if (otherDigMsgSlide != null)
            {
                otherDigMsgSlide.MaxLength += data.textView.RealRect.height;
                otherDigMsgSlide.MoveToBottom();
            }
        }
        // Both feed lengths are recomputed from scratch after any incremental change, and both
        // feeds scroll to the bottom.
        otherDigMsgSlide.MaxLength = GetDigMsgSlideLength(otherDigMsg);
        selfDigMsgSlide.MaxLength = GetDigMsgSlideLength(selfDigMsg);
        otherDigMsgSlide.MoveToBottom();
        selfDigMsgSlide.MoveToBottom();
    }

    /// <summary>
    /// Sums the heights of all non-null messages' text views. An empty or null list gives 0. This
    /// total is the scrollable length of a feed.
    /// </summary>
    private float GetDigMsgSlideLength(List<DigMsg> msgs)
    {
        if (msgs == null || msgs.Count < 1)
        {
            return 0f;
        }
        float length = 0f;
        foreach (DigMsg item in msgs)
        {
            if (item == null)
            { 
                continue; 
            }
            length += item.textView.RealRect.height;
        }
        return length;
    }

    /// <summary>
    /// With true, releases every loaded prize icon by name and clears the texture. With false,
    /// loads a 60x60 icon for each prize that has an icon name.
    /// </summary>
    private void LoadPropIcon(bool isFree)
    {
        if (digProps == null)
        {
            return;
        }
        if (isFree)
        {
            foreach (DigProp dp in digProps)
            {
                if (dp.icon != null)
                {
                    Resource.FreeIcon(dp.strIcon);
                    dp.icon = null;
                }
            }
        }
        else
        {
            foreach (DigProp dp in digProps)
            {
                if (dp.strIcon != null)
                {
                    dp.icon = Resource.GetIcon(dp.strIcon, 60, 60);
                }
            }
        }
    }

    /// <summary>
    /// Returns a copy of the rect shifted by pos, with its size unchanged. It is used to move
    /// panel-space rects into group space plus the scroll offset.
    /// </summary>
    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x,rect.y + pos.y, rect.width, rect.height);
    }

    /// <summary>
    /// Releases both layout resources, the prize icons and any flying icons. It also clears the
    /// singleton, so this object should not be drawn again afterwards.
    /// </summary>
    public void Free()
    {
        guiRes.Free();
        desRes.Free();
        LoadPropIcon(true);
        croplandGUI = null;
        Graphics.FreeFlyIconAndString();
    }
    public void Open()
    {
        guiData.isShow = true;
    }
    /// <summary>
    /// Closing also hides the rules overlay and frees everything, so reopening requires Instance
    /// and Init again.
    /// </summary>
    public void Close()
    {
        isShowDes = false;
        guiData.isShow = false;
        Free();
    }
    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            ShowArea();
        }
    }
    /// <summary>
    /// 描述 格子展示区域
    /// </summary>
    void ShowArea()
    {
        // Draws the static frame, the counters and prices, the player's ingot balance, and the two
        // feed titles, then the grid and both feeds.
        GUI.DrawTexture(guiRes.rects[126], guiRes.images[126]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.Label(guiRes.rects[22], "免费次数:", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[9], string.Empty + iSurFreeDigTime, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[44], "剩余总次数:", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[45], string.Empty + iSurDigTime, CommonText.str18leftStyles[2]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);
        GUI.DrawTexture(guiRes.rects[24], guiRes.images[23]);
        GUI.Label(guiRes.rects[25], string.Empty + iTenDigIngot, CommonText.str18leftStyles[0]);//十次价格
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[23]);
        GUI.Label(guiRes.rects[28], string.Empty + PlayerManager.player.iIngot, CommonText.str18middleStyles[0]);//金元宝值
        GUI.Label(guiRes.rects[29], "倒计时：", CommonText.str18leftStyles[0]);//剩余时间
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[30]);

        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[34]);
        GUI.Label(guiRes.rects[38], "公告", CommonText.str18middleStyles[0]);
        GUI.Label(guiRes.rects[39], "我的挖宝记录", CommonText.str18middleStyles[0]);

        DrawDigProp();
        DrawOtherDigMsg();
        DrawSelfDigMsg();
        // A round of zero or less means the activity is not open: both dig buttons are drawn grey
        // and their clicks are ignored.
        if (iCurrRound <= 0)
        {
            GUI.Label(guiRes.rects[42], "未开放", CommonText.str18leftStyles[2]);

            GUI.Button(guiRes.rects[16], "挖宝一次", CommonStyle.buttonGrayStyle2);
            GUI.Label(guiRes.rects[26], string.Empty + iOneDigIngot, CommonText.str18leftStyles[0]);
            GUI.Button(guiRes.rects[18], "挖宝十次", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            GUI.Label(guiRes.rects[42], Utils.TimeFormate((int)fSurCurrRoundTime, true), CommonText.str18leftStyles[2]);
            // The first button becomes a free dig while both total and free digs remain, with a
            // price of 0. Otherwise it is a paid single dig, and it is grey when no total digs are
            // left.
            if (iSurDigTime > 0)
            {
                if (iSurFreeDigTime > 0)
                {
                    if (GUI.Button(guiRes.rects[16], "免费挖宝", CommonStyle.buttonStyle2))
                    {
                        GUIEvent((int)GUIStatusType.FREE_DIG);
                    }
                    GUI.Label(guiRes.rects[26], "0", CommonText.str18leftStyles[0]);
                }
                else
                {
                    if (GUI.Button(guiRes.rects[16], "挖宝一次", CommonStyle.buttonStyle2))
                    {
                        GUIEvent((int)GUIStatusType.DIG_ONE);
                    }
                    GUI.Label(guiRes.rects[26], string.Empty + iOneDigIngot, CommonText.str18leftStyles[0]);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[16], "挖宝一次", CommonStyle.buttonGrayStyle2);
                GUI.Label(guiRes.rects[26], string.Empty + iOneDigIngot, CommonText.str18leftStyles[0]);
            }

            // The ten-dig button is only active when at least ten total digs remain.
            if (iSurDigTime < 10)
            {
                GUI.Button(guiRes.rects[18], "挖宝十次", CommonStyle.buttonGrayStyle2);
            }
            else if (GUI.Button(guiRes.rects[18], "挖宝十次", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)GUIStatusType.DIG_TEN);
            }
        }

        // Opening the backpack or the rules returns at once, which skips the flying icons and the
        // overlay for that frame.
        if (GUI.Button(guiRes.rects[20], "背包", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GUIStatusType.OPEN_PACKAGE);
            return;
        }
        
        if (GUI.Button(guiRes.rects[59], "说明", CommonStyle.buttonStyle2))
        {
            GUIEvent(100);
            return;
        }
        Graphics.DrawFlyIcon();
         // The overlay is drawn last so it sits above the panel.
         if (isShowDes)
        {
            DrawDesGUI();
        }
    }
    /// <summary>
    /// Draws the prize grid. With no prizes, a fixed set of empty slot backgrounds is drawn.
    /// Otherwise the items are laid out eight per row inside the grid group, shifted by the slide's
    /// scroll position.
    /// </summary>
    void DrawDigProp()
    {
        if (digProps == null || digProps.Count <= 0)
        {
            GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[2], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[3], guiRes.images[52]);

            GUI.DrawTexture(guiRes.rects[5], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[6], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[7], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[8], guiRes.images[52]);

            GUI.DrawTexture(guiRes.rects[10], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[11], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[12], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[13], guiRes.images[52]);

            GUI.DrawTexture(guiRes.rects[15], guiRes.images[52]);

            GUI.DrawTexture(guiRes.rects[46], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[47], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[48], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[49], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[50], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[51], guiRes.images[52]);

            GUI.DrawTexture(guiRes.rects[53], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[54], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[55], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[56], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[57], guiRes.images[52]);
            GUI.DrawTexture(guiRes.rects[58], guiRes.images[52]);
            return;
        }
        // The offset turns panel-space rects into the grid group's coordinates, where the group's
        // origin is rects[41]'s position, and adds the current scroll position.
        Vector2 tempPos = new Vector2(- guiRes.rects[41].x, propSlide.CurrSlidePos - guiRes.rects[41].y);
        GUI.BeginGroup(guiRes.rects[40]);
        int count = 0;
        foreach (DigProp dp in digProps)
        {
            if (dp == null)
            {
                continue;
            }
            Rect iconRect = OffsetRect(guiRes.rects[5], tempPos);
            Rect textRect = OffsetRect(guiRes.rects[64], tempPos);
            Rect nonsuchRect = OffsetRect(guiRes.rects[62], tempPos);
            GUI.DrawTexture(iconRect, guiRes.images[52]);
            if (dp.icon != null)
            {
                GUI.DrawTexture(iconRect, dp.icon);
            }
            // A cell click opens item info only when the prize slide reports IsClick.
            if (GUI.Button(iconRect, string.Empty, GUIStyle.none) && propSlide.IsClick)
            {
                iClickPropId = dp.iPropId;
                GUIEvent((int)GUIStatusType.CLICK_ITEM_INFO);
            }
            FadeInOut.DrawAlpha(textRect,-1);
            GUI.Label(textRect, dp.strPropName, CommonText.str14middleStyles[dp.iPropQuality]);
            if (dp.isNonsuch)
            {
                // Nonsuch items alternate two badge images every 0.25 s: the first image for the
                // first half of each 0.5 s cycle, and the second image for the rest.
                if (Time.time % 0.5f < 0.25f)
                {
                    GUI.DrawTexture(nonsuchRect, guiRes.images[62]);
                }
                else
                {
                    GUI.DrawTexture(nonsuchRect, guiRes.images[61]);
                }
            }
            count++;
            tempPos.x += guiRes.rects[43].width;
            // After every eighth item, x returns to the row start and y moves down by one row
            // height.
            if (count % 8 == 0)
            {
                tempPos.x = -guiRes.rects[41].x;
                tempPos.y += guiRes.rects[41].height;
            }
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the public feed inside its group and turns clicks on the rich text into actions. A
    /// click on the role tag opens the player menu, and a click on any other tag opens item info
    /// for that id.
    /// </summary>
    private void DrawOtherDigMsg()
    {
        if (otherDigMsg == null || otherDigMsg.Count <= 0)
        {
            return;
        }
        Vector2 tempPos = new Vector2(-guiRes.rects[32].x, otherDigMsgSlide.CurrSlidePos - guiRes.rects[32].y);
        GUI.BeginGroup(guiRes.rects[32]);

        for (int i = 0; i < otherDigMsg.Count; i++)
        {
            if (otherDigMsg[i] == null)
            {
                continue;
            }
            Rect tempRect = new Rect();
            // The first message starts at the group's origin plus the scroll position. Each later
            // message starts just below the previous message's RealRect, so the feed stacks by the
            // actual text heights.
            if (i == 0)
            {
                tempRect = OffsetRect(guiRes.rects[32], tempPos);
            }
            if (i > 0)
            {
                tempRect = otherDigMsg[i - 1].textView.RealRect;
                tempRect.y += tempRect.height;
            }
            otherDigMsg[i].textView.SetStartPos(tempRect.x, tempRect.y);
            iClickDigMsgEvent = otherDigMsg[i].textView.Draw();
            // A returned value of -1 or less means nothing in this line was clicked. Clicks also
            // count only when the feed slide reports IsClick.
            if (iClickDigMsgEvent >= 0 && otherDigMsgSlide.IsClick)
            {
                if (iClickDigMsgEvent == otherDigMsg[i].iRoleId)
                {
                    strSelectedPlayer = otherDigMsg[i].strRoleName;
                    // The menu is anchored at the feed area's panel position, not at the clicked
                    // line.
                    iClickX = (int)guiRes.rects[32].x;
                    iClickY = (int)guiRes.rects[32].y;
                    GUIEvent((int)GUIStatusType.OPEN_PLAYER_MENU);
                }
                else
                {
                    iClickPropId = iClickDigMsgEvent;
                    GUIEvent((int)GUIStatusType.CLICK_ITEM_INFO);
                }
            }
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the player's own records with the same stacking as the public feed. Only prize tags
    /// react to clicks: the own role tag is excluded by the role id check, so no player menu opens
    /// here.
    /// </summary>
    private void DrawSelfDigMsg()
    {
        if (selfDigMsg == null || selfDigMsg.Count <= 0)
        {
            return;
        }
        Vector2 tempPos = new Vector2(-guiRes.rects[33].x, selfDigMsgSlide.CurrSlidePos - guiRes.rects[33].y);
        GUI.BeginGroup(guiRes.rects[33]);

        for (int i = 0; i < selfDigMsg.Count; i++)
        {
            if (selfDigMsg[i] == null)
            {
                continue;
            }
            Rect tempRect = new Rect();
            if (i == 0)
            {
                tempRect = OffsetRect(guiRes.rects[33], tempPos);
            }
            if (i > 0)
            {
                tempRect = selfDigMsg[i - 1].textView.RealRect;
                tempRect.y += tempRect.height;
            }
            selfDigMsg[i].textView.SetStartPos(tempRect.x, tempRect.y);
            iClickDigMsgEvent = selfDigMsg[i].textView.Draw();
            if (iClickDigMsgEvent > 0 && selfDigMsgSlide.IsClick && iClickDigMsgEvent != selfDigMsg[i].iRoleId)
            {
                iClickPropId = iClickDigMsgEvent;
                GUIEvent((int)GUIStatusType.CLICK_ITEM_INFO);
            }
        }
        GUI.EndGroup();
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }
    /// <summary>
    /// The status type is recorded before any check, so it is set even when the event is ignored.
    /// Events do nothing unless the panel has focus and the input manager's GetState is true. While
    /// the rules overlay is open, every event up to 100 is ignored, so only 101 closes it.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        if (eventType <= 100)
        {
            if (isShowDes)
            {
                return;
            }
        }
        switch (eventType)
        {
            case (int)GUIStatusType.CLOSE:
                Control.guiManager.CloseGUI();
                break;
            case (int)GUIStatusType.FREE_DIG:
                // A free dig is requested only while at least one free dig remains, passing the
                // current round.
                if (iSurFreeDigTime >= 1)
                {
                    PlayerManager.relicDiggerManager.HandleDig(true, iCurrRound, 0);
                }
                break;
            case (int)GUIStatusType.DIG_ONE:
                // Paid digs are not sent directly. A confirmation dialog shows the price and
                // carries the dig type and round.
                QuestionGUI dig = new QuestionGUI(string.Format("确定消耗<color=yellow>{0}金元宝</color>挖宝一次?", iOneDigIngot), new RelicDigQuestion((int)GUIStatusType.DIG_ONE, iCurrRound),null,-1f);
                Control.guiManager.OpenGUI(dig);
                break;
            case (int)GUIStatusType.DIG_TEN:
                QuestionGUI dig2 = new QuestionGUI(string.Format("确定消耗<color=yellow>{0}金元宝</color>挖宝十次?", iTenDigIngot), new RelicDigQuestion((int)GUIStatusType.DIG_TEN, iCurrRound), null, -1f);
                Control.guiManager.OpenGUI(dig2);
                break;
            case (int)GUIStatusType.OPEN_PACKAGE:
                // Every open GUI is closed before the full-screen equipment and backpack view
                // opens.
                Control.guiManager.CloseAllGUI();
                     PlayerEquipGUI playerInfoGUI = new PlayerEquipGUI(0, 0);
                     PackageGUI packageGUI = new PackageGUI(true);
                     FullScreenGUI fsi = new FullScreenGUI(playerInfoGUI,packageGUI);
                     Control.guiManager.OpenGUI(fsi);
                break;
            case (int)GUIStatusType.CLICK_ITEM_INFO:
                // A prize id of zero or less opens nothing.
                if (iClickPropId > 0)
                {
                    Control.guiManager.OpenGUI(new PropsInfoGUI(iClickPropId, false));
                }
                break;
            case (int)GUIStatusType.OPEN_PLAYER_MENU:
                if (iClickDigMsgEvent > 0)
                {
                    Control.guiManager.OpenGUI(new PlayerMenuGUI(iClickX, iClickY, iClickDigMsgEvent, strSelectedPlayer));
                }
                break;
            case 100:
                isShowDes = true;
                break;
            case 101:
                isShowDes = false;
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Focus also turns all three slides on or off, so the panel cannot scroll while another GUI
    /// has focus.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
        propSlide.Enable = ok;
        otherDigMsgSlide.Enable = ok;
        selfDigMsgSlide.Enable = ok;
    }
    public void CloseDesGUI()
    {
        isShowDes = false;
    }
    /// <summary>
    /// Each frame, updates the three slides and counts the round timer down by the frame time,
    /// stopping at zero. For example, 3 seconds left at 60 frames per second reach 0 after about
    /// 180 frames.
    /// </summary>
    public void Action()
    {
        if (null == guiData)
        {
            return;
        }

        propSlide.Update();
        otherDigMsgSlide.Update();
        selfDigMsgSlide.Update();
        if (fSurCurrRoundTime > 0f)
        {
            fSurCurrRoundTime -= Time.deltaTime;
            if (fSurCurrRoundTime <= 0f)
            {
                fSurCurrRoundTime = 0f;
            }
        }
    }
    //------------------------引导专用------------------------------//
    public int CurrentClickButton()
    {
        return -1;
    }
    /// <summary>
    /// Guide hook required by IGUI; this panel draws nothing.
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    /// <summary>
    /// Shared colour codes indexed by quality, filled once by the first Init and kept after Free.
    /// </summary>
    static string[] strTextColors;
}
