/*
 * Shows a scrollable two-column list of the flags held by GuildManager, each with its owner,
 * requirements, cost and a grab button that is enabled only when the player's guild meets the
 * requirements. Init builds the layout resource, window data and Slide scroller, and it must run
 * before Open, Action or Draw, because they all use guiRes, guiData or slide. Open loads the flags
 * and shows the window. Action feeds the scroller each frame, and Draw renders through DrawWindow.
 * An enabled grab click stores its row in selectedFlagIndex and goes through GUIEvent, which
 * checks manager rights and opens a confirmation carrying a GrabGuildFlagEvent for that flag's id.
 */
using System;
using UnityEngine;
#region
public class GuildFlagGUI : IGUI
{
    private GuiData guiData;
    private GUIResource guiRes;
    private Slide slide;

    /// <summary>
    /// Row picked by the last accepted grab click. The value -1 means no row is picked, and
    /// GUIEvent sets it back to -1 after it opens the confirmation.
    /// </summary>
    private int selectedFlagIndex = -1;

    public GuildFlagGUI()
    {
    }

    public void Init()
    {
        guiRes = new GUIResource("GuildFlagGUI", true, -1, -1);
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_GuildFlagGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        // The scroller covers rects[1], the list area, moved into screen coordinates by adding the
        // window origin.
        slide = new Slide(new Rect(guiData.x + guiRes.rects[1].x, guiData.y + guiRes.rects[1].y, guiRes.rects[1].width, guiRes.rects[1].height), Control.inputManager, -1, SlideType.UpDown, 1000);
    }

    public void Open()
    {
        GuildManager.GetGuildFlags(true);
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
        // Releases the layout resources and then each loaded flag's resources when the window
        // closes.
        guiRes.Free();
        foreach (GuildFlag gf in GuildManager.GuildFlags)
        {
            gf.Free();
        }
    }

    public void Action()
    {
        slide.Enable = guiData.isFocus;
        // The content height is the number of two-flag rows times the row height. For example, 5
        // flags give 5/2 + 5%2 = 3 rows, so 3 × rects[27].height.
        slide.Update((GuildManager.GuildFlags.Count / 2 + GuildManager.GuildFlags.Count % 2) * guiRes.rects[27].height);
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            bool isEnable = GUI.enabled;
            GUI.enabled = guiData.isFocus;
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
            GUI.enabled = isEnable;
            GUI.BringWindowToFront(guiData.id);
        }
    }

    private void DrawWindow(int id)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        GUI.Label(guiRes.rects[100], "军团战旗", CommonText.str22middleStyles[0]);
        
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[31]);

        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);

        // offset maps the layout's window-space rects into the group's local space by subtracting
        // the origin of rects[1], and it adds the current scroll position to y.
        Vector2 offset = new Vector2(-guiRes.rects[1].x, slide.CurrSlidePos - guiRes.rects[1].y);
        GUI.BeginGroup(guiRes.rects[1]);

        // Uses the same row count as Action, so the bar length matches the list that is drawn in
        // this frame.
        slide.MaxLength = (GuildManager.GuildFlags.Count / 2 + GuildManager.GuildFlags.Count % 2) * guiRes.rects[27].height;
        for (int i = 0; i < GuildManager.GuildFlags.Count; i ++ )
        {
            // Each row element is drawn from a shared template rect, shifted by the current
            // offset, which moves on after every flag.
            GUI.DrawTexture(OffsetRect(guiRes.rects[26], offset), guiRes.images[26]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[10], offset), guiRes.images[10]);
            if (GuildManager.GuildFlags[i].Icon)
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[29], offset), GuildManager.GuildFlags[i].Icon);
            }
            
            GUI.Label(OffsetRect(guiRes.rects[5], offset), GuildManager.GuildFlags[i].name, CommonText.str18leftStyles[7]);

            GUI.Label(OffsetRect(guiRes.rects[4], offset), "当前归属：", CommonText.str18leftStyles[14]);
            
            // Only belong_guildID -1 counts as unowned here and shows the placeholder text. Any
            // other id shows belong_guildName.
            string sBelong = GuildManager.GuildFlags[i].belong_guildID != -1 ? GuildManager.GuildFlags[i].belong_guildName : "无";
            GUI.Label(OffsetRect(guiRes.rects[7], offset), sBelong, CommonText.str18leftStyles[3]);

            GUI.Label(OffsetRect(guiRes.rects[9], offset), "掠夺次数：", CommonText.str18leftStyles[14]);
            int textColorIndex = 3;
            // Style 9 marks an unmet robbery count, that is, fewer successful robberies than
            // required. Otherwise style 3 is used.
            if (GuildManager.PlayerGuild.guildrobsucceedCount < GuildManager.GuildFlags[i].guild_lueduo_count) textColorIndex = 9;
            GUI.Label(OffsetRect(guiRes.rects[19], offset), ">=" + GuildManager.GuildFlags[i].guild_lueduo_count, CommonText.str18leftStyles[textColorIndex]);

            GUI.Label(OffsetRect(guiRes.rects[20], offset), "需求胜率：", CommonText.str18leftStyles[14]);
            textColorIndex = 3;
            // The win rate is marked unmet only when the flag sets a positive odds value and the
            // guild's rate is not strictly above it. An odds value of 0.455 is shown as ">45.5%".
            if (GuildManager.GuildFlags[i].guild_war_odds > 0 && GuildManager.PlayerGuild.GuildWarWinRate <= GuildManager.GuildFlags[i].guild_war_odds) textColorIndex = 9;
            GUI.Label(OffsetRect(guiRes.rects[21], offset), ">" + (GuildManager.GuildFlags[i].guild_war_odds*100).ToString("#0.0")+"%", CommonText.str18leftStyles[textColorIndex]);

            // Grabbing is possible only when the guild does not already own the flag and meets the
            // robbery count. After that, an owner id of 0 or below is enough, while an owned flag
            // also needs a win rate strictly above guild_war_odds.
            bool isOwnWithdraw = false;
            if (GuildManager.GuildFlags[i].belong_guildID != GuildManager.PlayerGuild.guildID && GuildManager.PlayerGuild.guildrobsucceedCount >= GuildManager.GuildFlags[i].guild_lueduo_count)
            {
                if (GuildManager.GuildFlags[i].belong_guildID <= 0) isOwnWithdraw = true;
                else if (GuildManager.PlayerGuild.GuildWarWinRate > GuildManager.GuildFlags[i].guild_war_odds) isOwnWithdraw = true;
            }
            if (isOwnWithdraw)
            {
                // A press is acted on only if slide.IsClick is also true. Only then is the row
                // index stored before the event is raised.
                if (GUI.Button(OffsetRect(guiRes.rects[95], offset), "夺旗", CommonStyle.buttonStyle2) && slide.IsClick)
                {
                    selectedFlagIndex = i;
                    GUIEvent(1);
                }
            }
            else
            {
                // Rows that cannot be grabbed still draw the button in the gray style, and its
                // result is ignored.
                GUI.Button(OffsetRect(guiRes.rects[95], offset), "夺旗", CommonStyle.buttonGrayStyle2);
            }
            
            GUI.DrawTexture(OffsetRect(guiRes.rects[22], offset), guiRes.images[22]);
            // money_type chooses one of three currency icons, and any other value draws no icon.
            // The amount label below is drawn in every case.
            if (GuildManager.GuildFlags[i].money_type == 5)
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[28], offset), guiRes.images[28]);
            }
            else if (GuildManager.GuildFlags[i].money_type == 4)
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[25], offset), guiRes.images[25]);
            }
            else if (GuildManager.GuildFlags[i].money_type == 3)
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[23], offset), guiRes.images[23]);
            }
            GUI.Label(OffsetRect(guiRes.rects[24], offset), GuildManager.GuildFlags[i].money_count.ToString(), CommonText.str18rightStyles[2]);
            // Flags fill the grid left to right. An even index draws the divider rects[3] and
            // moves one column width to the right. An odd index goes back to the left column and
            // moves down one row. For example, i=0 is row 0 left, i=1 is row 0 right and i=2 is
            // row 1 left.
            if (i%2 == 1)
            {
                offset.x = -guiRes.rects[1].x;
                offset.y += guiRes.rects[27].height;
            }
            else
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[3], offset), guiRes.images[3]);
                offset.x = guiRes.rects[27].width-guiRes.rects[1].x;
            }
        }

        // Draws the scrollbar inside the group as a strip 10 scaled pixels wide along its right
        // edge.
        slide.DrawSlideBar(new Rect(guiRes.rects[1].width - 10 * Utils.scaleX, 0, 10 * Utils.scaleX, guiRes.rects[1].height), null);

        GUI.EndGroup();

        GUI.Label(guiRes.rects[8], "说明：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[90], "满足领地掠夺次数的军团，荣誉之战胜率高者可以夺旗！", CommonText.str18leftStyles[2]);
        if (GUI.Button(guiRes.rects[42], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
        }
    }

    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    #region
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
        // The status type is recorded before the focus and input check, so it is set even when the
        // event is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        // Event 0 closes this window, and event 1 starts the grab confirmation.
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(guiData.id);
        }
        else
        {
            switch (eventType)
            {
                case 1:
                    {
                        // A player who is not a manager gets a red tip. selectedFlagIndex is left
                        // as it is in that case.
                        if (!GuildManager.IsManager)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的权限不足", Color.red, false));
                            break;
                        }
                        // Ignores an index that no longer points at a flag, for example when the
                        // list shrank after the click.
                        if (selectedFlagIndex < 0 || selectedFlagIndex >= GuildManager.GuildFlags.Count || GuildManager.GuildFlags[selectedFlagIndex] == null) return;
                        GuildFlag target = GuildManager.GuildFlags[selectedFlagIndex];

                        // The text fills in the cost amount, the currency name looked up by
                        // money_type and the bracketed flag name. An owned flag uses the second
                        // format, which puts the owner's name in {3}.
                        string hint = string.Format("您确定要花费{0}{1}夺取{2}作为本团的新战旗?(<color=red>银元宝不足将花费等值的金元宝</color>)", target.money_count, PackageManager.strEnumReward[target.money_type], "[" + target.name + "]");
                        if (target.belong_guildID != -1)
                        {
                            hint = string.Format("您确定要花费{0}{1}夺取{3}的{2}作为本团的新战旗?(<color=red>银元宝不足将花费等值的金元宝</color>)", target.money_count, PackageManager.strEnumReward[target.money_type], "[" + target.name + "]", "[" + target.belong_guildName + "]");
                        }
                        // The event is built from the flag's id, so confirming does not depend on
                        // the list index, which is cleared next.
                        Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText(hint, CommonText.textColors[0]), "夺旗", "确定", "取消", new GrabGuildFlagEvent(GuildManager.GuildFlags[selectedFlagIndex].id)));
                        selectedFlagIndex = -1;
                    }
                    break;
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        // Focus turns on the scroller in Action and GUI.enabled in Draw, and GUIEvent acts on
        // nothing without it.
        guiData.isFocus = ok;
    }
    #endregion
}
#endregion
