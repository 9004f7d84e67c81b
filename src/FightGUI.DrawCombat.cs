/*
 * Draws the battle HUD with immediate-mode GUI calls: arena member cards, the guild-war ally and
 * enemy lists, territory-war counters, a boss HP bar, five skill buttons, and the medicine and
 * monster-finding buttons. Each bar is drawn the same way: a GUI group is narrowed to current/max
 * of the bar's full width, and the full-size texture inside it is clipped to that width. Buttons
 * do not act directly; they set SceneManager.isTouchGUIButton and pass a numeric code to GUIEvent.
 * Because every method uses UnityEngine.GUI, each must be called from the OnGUI pass, and all read
 * rects and textures held on this partial class.
 */
using UnityEngine;

public partial class FightGUI : MonoBehaviour
{
    #region 玩家血量UI
    /// <summary>
    /// Fills fixed card slots: up to two non-null members of myTeam take slots 0 and 1, and
    /// non-null members of otherTeam take slots from 2 upward. Null entries are skipped without
    /// using a slot, so for myTeam = [null, A, B, C], A goes in slot 0, B in slot 1, and C is not
    /// drawn.
    /// </summary>
    private void DrawAthleticsMember(Military[] myTeam, Military[] otherTeam)    //竞技场的血条
    {
        if (myTeam != null && myTeam.Length > 0)
        {
            int num = 0;
            for (int i = 0; i < myTeam.Length; i++)
            {
                if (myTeam[i] != null)
                {
                    GUI.DrawTexture(memberBgRects[num], texPlayerBG);

                    // The ratio sets the clip width of the group below. With 30 of 120 MP the
                    // ratio is 0.25, so a 200-pixel bar shows its left 50 pixels. The texture is
                    // drawn at full width at the group's origin, so the right part is cut off
                    // rather than squeezed.
                    float fMpPre = (float)myTeam[i].iCurMP / (float)myTeam[i].iMaxMP;
                    GUI.BeginGroup(new Rect(memberMpRects[num].x, memberMpRects[num].y, memberMpRects[num].width * fMpPre, memberMpRects[num].height));
                    GUI.DrawTexture(new Rect(0, 0, memberMpRects[num].width, memberMpRects[num].height), texMP);
                    GUI.EndGroup();

                    float fHpPre = (float)myTeam[i].iCurHP / (float)myTeam[i].iMaxHP;
                    GUI.BeginGroup(new Rect(memberHpRects[num].x, memberHpRects[num].y, memberHpRects[num].width * fHpPre, memberHpRects[num].height));
                    GUI.DrawTexture(new Rect(0, 0, memberHpRects[num].width, memberHpRects[num].height), texHP);
                    GUI.EndGroup();

                    if (myTeam[i].texPhoto != null)
                    {
                        GUI.DrawTexture(memberHeadRects[num], myTeam[i].texPhoto);
                    }

                    GUI.DrawTexture(memberLevelBgRects[num], texLevelBG);
                    // Concatenating with an empty string turns the integer level into the label
                    // text.
                    GUI.Label(memberLevelRects[num], "" + myTeam[i].iLevel, CommonText.str14middleStyles[2]);
                    GUI.Label(memberNameRects[num], myTeam[i].strName, CommonText.str14middleStyles[2]);
                    // The click target is an invisible button over the card. It exists only when
                    // spectator mode is allowed and isAvatarBody is false, so in other cases the
                    // card cannot be clicked at all.
                    if (isCanIntoSpectatorMode && !isAvatarBody && GUI.Button(memberClickRects[num], "", GUIStyle.none))
                    {
                        // Any menu already open under id 123 is closed first, so at most one of
                        // these menus is open. The new menu sits at the card's right edge and
                        // carries the member id, the name, and a single option with action code
                        // 503.
                        PlayerMenuGUI menuPlayerGui = (PlayerMenuGUI)Control.guiManager.FindGUI(123);
                        if (menuPlayerGui != null)
                        {
                            Control.guiManager.CloseGUI(123);
                        }
                        Control.guiManager.OpenGUI(new PlayerMenuGUI((int)(memberClickRects[num].x + memberClickRects[num].width), (int)(memberClickRects[num].y)
                            , myTeam[i].id, myTeam[i].strName, new string[] { "视角跟随" }, new int[] { 503 }, null));
                    }
                    ++num;
                    // Stops after the second drawn member because slot 2 onward belongs to the
                    // other team; skipped nulls do not count toward this limit.
                    if (num >= 2) break;
                }
            }
        }

        if (otherTeam != null && otherTeam.Length > 0)
        {
            int num = 0;
            for (int i = 0; i < otherTeam.Length; i++)
            {
                if (otherTeam[i] != null)
                {
                    // Enemy cards are placed after the two ally slots, so the first drawn enemy
                    // uses slot 2.
                    int index = num + 2;
                    // There is no fixed cap on this side. The loop ends when the next slot index
                    // reaches the length of memberLevelRects.
                    if (index >= memberLevelRects.Length) break;

                    GUI.DrawTexture(memberBgRects[index], texPlayerBG);

                    float fMpPre = (float)otherTeam[i].iCurMP / (float)otherTeam[i].iMaxMP;
                    GUI.BeginGroup(new Rect(memberMpRects[index].x, memberMpRects[index].y, memberMpRects[index].width * fMpPre, memberMpRects[index].height));
                    GUI.DrawTexture(new Rect(0, 0, memberMpRects[index].width, memberMpRects[index].height), texMP);
                    GUI.EndGroup();

                    float fHpPre = (float)otherTeam[i].iCurHP / (float)otherTeam[i].iMaxHP;
                    GUI.BeginGroup(new Rect(memberHpRects[index].x, memberHpRects[index].y, memberHpRects[index].width * fHpPre, memberHpRects[index].height));
                    GUI.DrawTexture(new Rect(0, 0, memberHpRects[index].width, memberHpRects[index].height), texHP);
                    GUI.EndGroup();

                    if (otherTeam[i].texPhoto != null)
                    {
                        GUI.DrawTexture(memberHeadRects[index], otherTeam[i].texPhoto);
                    }

                    GUI.DrawTexture(memberLevelBgRects[index], texLevelBG);
                    GUI.Label(memberLevelRects[index], "" + otherTeam[i].iLevel, CommonText.str14middleStyles[2]);
                    GUI.Label(memberNameRects[index], otherTeam[i].strName, CommonText.str14middleStyles[2]);
                    ++num;
                }
            }
        }
    }

    #endregion

    #region 势力战敌我成员信息
    /// <summary>
    /// Draws the ally list as a translucent panel with a title and one cell per teammate, read from
    /// GuildManager.OurFightTeammates. The method returns at once when the list is null or empty.
    /// </summary>
    private void DrawMyGuildTeam()  //绘制我们势力战队友
    {
        if (GuildManager.OurFightTeammates == null || GuildManager.OurFightTeammates.Count <= 0) return;

        // Every control below is drawn at alpha 0.3 over the stored color. The color is put back
        // at the end of the method so later GUI code is not left translucent.
        GUI.color = new Color(guiColorStore.r, guiColorStore.g, guiColorStore.b, 0.3f);
        GUI.DrawTexture(rectMyGuildTeam[0], texGuildTeamHpDiTu);
        GUI.Label(rectMyGuildTeam[1], "我军列表", CommonText.str18middleStyles[0]);
        for (int i = 0; i < GuildManager.OurFightTeammates.Count; ++i)
        {
            if (GuildManager.OurFightTeammates[i] == null) continue;
            // Cells are laid out in columns of eight. (i - i % 8) / 8 is the integer column, so i
            // = 10 gives column 1, row 2, that is, one cell width plus 1 pixel across and two cell
            // heights down. A null entry still keeps its cell, because the position comes from i.
            float offsetx = ((i - i % 8) / 8) * rectMyGuildTeam[2].width + 1f;
            float offsety = (i % 8) * rectMyGuildTeam[2].height;
            GUI.DrawTexture(new Rect(rectMyGuildTeam[2].x + offsetx, rectMyGuildTeam[2].y + offsety, rectMyGuildTeam[2].width, rectMyGuildTeam[2].height), texGuildTeamHpBG);
            // The HP fill is drawn only while HP is above zero; at zero the cell shows just its
            // background.
            if (GuildManager.OurFightTeammates[i].iCurHP > 0)
            {
                GUI.BeginGroup(new Rect(rectMyGuildTeam[3].x + offsetx, rectMyGuildTeam[3].y + offsety,
                    ((float)GuildManager.OurFightTeammates[i].iCurHP / (float)GuildManager.OurFightTeammates[i].iMaxHP) * rectMyGuildTeam[3].width,
                    rectMyGuildTeam[3].height));
                GUI.DrawTexture(new Rect(0, 0, rectMyGuildTeam[3].width, rectMyGuildTeam[3].height), texGuildTeamHpBar);
                GUI.EndGroup();
            }
            // Members in state 3 show the fixed 阵亡 label in style 9 in place of their name.
            if (GuildManager.OurFightTeammates[i].state == 3)
            {
                GUI.Label(new Rect(rectMyGuildTeam[2].x + offsetx, rectMyGuildTeam[2].y + offsety, rectMyGuildTeam[2].width, rectMyGuildTeam[2].height),
                    "阵亡", CommonText.str14middleStyles[9]);
            }
            else
            {
                GUI.Label(new Rect(rectMyGuildTeam[2].x + offsetx, rectMyGuildTeam[2].y + offsety, rectMyGuildTeam[2].width, rectMyGuildTeam[2].height),
                GuildManager.OurFightTeammates[i].strName, CommonText.str14middleStyles[2]);
            }

        }
        GUI.color = guiColorStore;
    }

    /// <summary>
    /// Mirrors DrawMyGuildTeam, using GuildManager.EnemyFightTeammates and the rectOtherGuildTeam
    /// layout: the same eight-row columns, HP rule, state-3 label and alpha handling.
    /// </summary>
    private void DrawOtherGuildTeam()  //绘制势力战敌方队员信息
    {
        if (GuildManager.EnemyFightTeammates == null || GuildManager.EnemyFightTeammates.Count <= 0) return;

        GUI.color = new Color(guiColorStore.r, guiColorStore.g, guiColorStore.b, 0.3f);
        GUI.DrawTexture(rectOtherGuildTeam[0], texGuildTeamHpDiTu);
        GUI.Label(rectOtherGuildTeam[1], "敌军列表", CommonText.str18middleStyles[0]);
        for (int i = 0; i < GuildManager.EnemyFightTeammates.Count; ++i)
        {
            if (GuildManager.EnemyFightTeammates[i] == null) continue;
            float offsetx = ((i - i % 8) / 8) * rectOtherGuildTeam[2].width + 1f;
            float offsety = (i % 8) * rectOtherGuildTeam[2].height;
            GUI.DrawTexture(new Rect(rectOtherGuildTeam[2].x + offsetx, rectOtherGuildTeam[2].y + offsety, rectOtherGuildTeam[2].width, rectOtherGuildTeam[2].height), texGuildTeamHpBG);
            if (GuildManager.EnemyFightTeammates[i].iCurHP > 0)
            {
                GUI.BeginGroup(new Rect(rectOtherGuildTeam[3].x + offsetx, rectOtherGuildTeam[3].y + offsety,
                    ((float)GuildManager.EnemyFightTeammates[i].iCurHP / (float)GuildManager.EnemyFightTeammates[i].iMaxHP) * rectOtherGuildTeam[3].width,
                    rectOtherGuildTeam[3].height));
                GUI.DrawTexture(new Rect(0, 0, rectOtherGuildTeam[3].width, rectOtherGuildTeam[3].height), texGuildTeamHpBar);
                GUI.EndGroup();
            }
            if (GuildManager.EnemyFightTeammates[i].state == 3)
            {
                GUI.Label(new Rect(rectOtherGuildTeam[2].x + offsetx, rectOtherGuildTeam[2].y + offsety, rectOtherGuildTeam[2].width, rectOtherGuildTeam[2].height),
                    "阵亡", CommonText.str14middleStyles[9]);
            }
            else
            {
                GUI.Label(new Rect(rectOtherGuildTeam[2].x + offsetx, rectOtherGuildTeam[2].y + offsety, rectOtherGuildTeam[2].width, rectOtherGuildTeam[2].height),
                GuildManager.EnemyFightTeammates[i].strName, CommonText.str14middleStyles[2]);
            }
        }
        GUI.color = guiColorStore;
    }
    #endregion 

    #region 领地战信息
    /// <summary>
    /// Draws a text block of battle counters, but only when the current scene's bigType is the
    /// guild territory battle.
    /// </summary>
    public void DrawDemesneWarInfo()
    {

        if (Control.sceneManager.bigType != (int)BigType.GUILD_DEMESNE_BATTLE) return;
        // The counters are refreshed at most once per second. CollectInfo runs only when more than
        // 1 second has passed since last_collect_battle_time, and the time is stored again right
        // after.
        if (Time.time - last_collect_battle_time > 1f)
        {
            GuildDemesne.demesne_battle_info.CollectInfo();
            last_collect_battle_time = Time.time;
        }
        // The layout borrows guild-list geometry: x is 0, the top is the first ally cell's y, the
        // width is the enemy panel's width, and the row height is the ally title's height.
        Rect rect = new Rect(0, rectMyGuildTeam[2].y, rectOtherGuildTeam[0].width, rectMyGuildTeam[1].height);
        GUI.Label(rect, "战场信息", CommonText.str18middleStyles[0]);
        // The title is followed by a gap of two cell heights; each later line moves down by one
        // cell height.
        rect.y += rectOtherGuildTeam[2].height * 2;
        GUI.Label(rect, string.Format("防御塔数量:  {0}", GuildDemesne.demesne_battle_info.tower_count), CommonText.str18leftStyles[7]);
        rect.y += rectOtherGuildTeam[2].height;

        GUI.Label(rect, string.Format("敌方成员:{0}/{1}", GuildDemesne.demesne_battle_info.enemy_alive_count, GuildDemesne.demesne_battle_info.enemy_count), CommonText.str18leftStyles[9]);

        rect.y += rectOtherGuildTeam[2].height;

        GUI.Label(rect, string.Format("我方成员:{0}/{1}", GuildDemesne.demesne_battle_info.member_alive_count, GuildDemesne.demesne_battle_info.member_count), CommonText.str18leftStyles[3]);
    }
    #endregion


    /// <summary>
    /// Draws a boss HP bar only when gdata.isShow is true. The fill width is the bar width times
    /// curHP / totalHP, so 500 of 2000 fills a quarter.
    /// </summary>
    public void DrawBossHP(float curHP,float totalHP)
    {
        if (gdata.isShow == false) return;
        GUI.DrawTexture(bossHPRects[0], bossBG);
        GUI.BeginGroup(new Rect(bossHPRects[1].x, bossHPRects[1].y, bossHPRects[1].width * (float)(curHP / totalHP), bossHPRects[1].height));
        GUI.DrawTexture(new Rect(0, 0, bossHPRects[1].width, bossHPRects[1].height), bossHP);
        GUI.EndGroup();
    }

    #region 技能相关
    /// <summary>
    /// Handles five skill slots. For each slot the button is drawn first, which handles clicks,
    /// then the skill icon is drawn over it. An equip value of -1 marks an empty slot.
    /// </summary>
    private void DrawSkillAndOperateButton()
    {
        int index0 = PlayerManager.skillEquip[0];
        int index1 = PlayerManager.skillEquip[1];
        int index2 = PlayerManager.skillEquip[2];
        int index3 = PlayerManager.skillEquip[3];
        int index4 = PlayerManager.skillEquip[4];

        // A press always sets isTouchGUIButton. A skill is fired only if the slot is filled and
        // its cooldown mark is absent or not cooling down; clickSkillID is set before
        // GUIEvent(101) so the handler knows which skill was chosen.
        if (normalAttackBtn.Draw(buttonRects[0], ""))         // 普通攻击
        {
            SceneManager.isTouchGUIButton = true;
            if (index0 != -1)
            {
                if (skillMarks[0] == null || !skillMarks[0].isColdDown)
                {
                    clickSkillID = index0;
                    GUIEvent(101);
                }
            }
        }
        // Slot 0 draws its icon only when the slot is filled. Unlike slots 1 to 4, it has no
        // unlock hint when it is empty.
        if (index0 != -1 && PlayerManager.initiativeSkillData[index0].icon != null)
        {
            if (skillMarks[0] != null && skillMarks[0].isColdDown)
            {
                // While cooling down, the icon is drawn through the mark's material so the
                // cooldown overlay shows; otherwise it is drawn plainly with GUI.DrawTexture.
                Graphics.DrawTexture(buttonRects[0], PlayerManager.initiativeSkillData[index0].icon, skillMarks[0].markMaterial);
            }
            else
            {
                GUI.DrawTexture(buttonRects[0], PlayerManager.initiativeSkillData[index0].icon);
            }
        }

        if (skillButton_1.Draw(buttonRects[1], ""))
        {
            SceneManager.isTouchGUIButton = true;
            if (index1 != -1)
            {
                if (skillMarks[1] == null || !skillMarks[1].isColdDown)
                {
                    clickSkillID = index1;
                    GUIEvent(101);
                }
            }
        }

        if (index1 != -1)
        {
            if (PlayerManager.initiativeSkillData[index1].icon != null)
            {
                if (skillMarks[1] != null && skillMarks[1].isColdDown)
                {
                    Graphics.DrawTexture(buttonRects[1], PlayerManager.initiativeSkillData[index1].icon, skillMarks[1].markMaterial);
                }
                else
                {
                    GUI.DrawTexture(buttonRects[1], PlayerManager.initiativeSkillData[index1].icon);
                }
            }
        }
        else
        {
            // For an empty slot, IsSkillUnLock(1) gives either null or a hint string. Only when a
            // string comes back is the lock texture drawn with that string on top; the call is
            // made again to get the label text.
            if (Control.tipsGuildManager.IsSkillUnLock(1) != null)
            {
                GUI.DrawTexture(buttonRects[1], texSkillUnLock);
                GUI.Label(buttonRects[1], Control.tipsGuildManager.IsSkillUnLock(1), CommonText.str14middleStyles[14]);
            }
        }

        if (skillButton_2.Draw(buttonRects[2], ""))
        {
            SceneManager.isTouchGUIButton = true;
            if (index2 != -1)
            {
                if (skillMarks[2] == null || !skillMarks[2].isColdDown)
                {
                    clickSkillID = index2;
                    GUIEvent(101);
                }
            }
        }

        if (index2 != -1)
        {
            if (PlayerManager.initiativeSkillData[index2].icon != null)
            {
                if (skillMarks[2] != null && skillMarks[2].isColdDown)
                {
                    Graphics.DrawTexture(buttonRects[2], PlayerManager.initiativeSkillData[index2].icon, skillMarks[2].markMaterial);
                }
                else
                {
                    GUI.DrawTexture(buttonRects[2], PlayerManager.initiativeSkillData[index2].icon);
                }
            }
        }
        else
        {
            // Same unlock hint as slot 1, for slot 2.
            if (Control.tipsGuildManager.IsSkillUnLock(2) != null)
            {
                GUI.DrawTexture(buttonRects[2], texSkillUnLock);
                GUI.Label(buttonRects[2], Control.tipsGuildManager.IsSkillUnLock(2), CommonText.str14middleStyles[14]);
            }
        }

        if (skillButton_3.Draw(buttonRects[3], ""))
        {
            SceneManager.isTouchGUIButton = true;
            if (index3 != -1)
            {
                if (skillMarks[3] == null || !skillMarks[3].isColdDown)
                {
                    clickSkillID = index3;
                    GUIEvent(101);
                }
            }
        }

        if (index3 != -1)
        {
            if (PlayerManager.initiativeSkillData[index3].icon != null)
            {
                if (skillMarks[3] != null && skillMarks[3].isColdDown)
                {
                    Graphics.DrawTexture(buttonRects[3], PlayerManager.initiativeSkillData[index3].icon, skillMarks[3].markMaterial);
                }
                else
                {
                    GUI.DrawTexture(buttonRects[3], PlayerManager.initiativeSkillData[index3].icon);
                }
            }
        }
        else
        {
            // Same unlock hint, for slot 3.
            if (Control.tipsGuildManager.IsSkillUnLock(3) != null)
            {
                GUI.DrawTexture(buttonRects[3], texSkillUnLock);
                GUI.Label(buttonRects[3], Control.tipsGuildManager.IsSkillUnLock(3), CommonText.str14middleStyles[14]);
            }
        }

        if (skillButton_4.Draw(buttonRects[4], ""))
        {
            SceneManager.isTouchGUIButton = true;
            if (index4 != -1)
            {
                if (skillMarks[4] == null || !skillMarks[4].isColdDown)
                {
                    clickSkillID = index4;
                    GUIEvent(101);
                }
            }
        }

        if (index4 != -1)
        {
            if (PlayerManager.initiativeSkillData[index4].icon != null)
            {
                if (skillMarks[4] != null && skillMarks[4].isColdDown)
                {
                    Graphics.DrawTexture(buttonRects[4], PlayerManager.initiativeSkillData[index4].icon, skillMarks[4].markMaterial);
                }
                else
                {
                    GUI.DrawTexture(buttonRects[4], PlayerManager.initiativeSkillData[index4].icon);
                }
            }
        }
        else
        {
            // Same unlock hint, for slot 4.
            if (Control.tipsGuildManager.IsSkillUnLock(4) != null)
            {
                GUI.DrawTexture(buttonRects[4], texSkillUnLock);
                GUI.Label(buttonRects[4], Control.tipsGuildManager.IsSkillUnLock(4), CommonText.str14middleStyles[14]);
            }
        }
    }
    #endregion

    #region 药品相关
    /// <summary>
    /// Draws two medicine buttons with stack counts and remaining-use counters, then the
    /// monster-finding button. The first button sends event 111, the second 112 and the finder 113.
    /// </summary>
    private void DrawMedicineBtn()
    {
        // 药品
        if (medicineButton_1.Draw(medicineBtnRects[0], ""))
        {
            SceneManager.isTouchGUIButton = true;
            GUIEvent(111);
        }
        // The icon and stack count appear only when there is a buff entry whose iMaxStack is above
        // zero; otherwise the bare button is shown.
        if (PackageManager.HP_BUFF != null && PackageManager.HP_BUFF.iMaxStack > 0)
        {
            if (PackageManager.HP_BUFF.texIcon != null)
            {
                if (coldHPMarks != null && coldHPMarks.isColdDown)
                {
                    Graphics.DrawTexture(medicineBtnRects[0], PackageManager.HP_BUFF.texIcon, coldHPMarks.markMaterial);
                    // The count is drawn twice. The first copy is offset 1 pixel in style 11 as a
                    // shadow, then the main text is drawn on top. The main text uses style 1
                    // during cooldown and style 2 otherwise.
                    GUI.Label(new Rect(medicineBtnRects[0].x + 1f, medicineBtnRects[0].y + 1f, medicineBtnRects[0].width, medicineBtnRects[0].height), "" + PackageManager.HP_BUFF.iMaxStack, CommonText.str18middleStyles[11]);
                    GUI.Label(medicineBtnRects[0], "" + PackageManager.HP_BUFF.iMaxStack, CommonText.str18middleStyles[1]);
                }
                else
                {
                    GUI.DrawTexture(medicineBtnRects[0], PackageManager.HP_BUFF.texIcon);
                    GUI.Label(new Rect(medicineBtnRects[0].x + 1f, medicineBtnRects[0].y + 1f, medicineBtnRects[0].width, medicineBtnRects[0].height), "" + PackageManager.HP_BUFF.iMaxStack, CommonText.str18middleStyles[11]);
                    GUI.Label(medicineBtnRects[0], "" + PackageManager.HP_BUFF.iMaxStack, CommonText.str18middleStyles[2]);
                }
            }
            else
            {
                // When the icon is not loaded yet, it is fetched by name and stored on the entry.
                // Nothing is drawn this pass; the icon appears on a later pass.
                PackageManager.HP_BUFF.texIcon = Resource.GetIcon(PackageManager.HP_BUFF.strIcon, 1, 1, false, false);
            }
        }
        if (PackageManager.HP_Permission != null)
        {
            if (texMedicineNum != null)
            {
                GUI.DrawTexture(medicineNumRects[0], texMedicineNum);
            }
            // The remaining count uses style 10 while it is positive and style 9 once it is zero
            // or below, so a used-up count looks different.
            if (PackageManager.HP_Permission.iLeftCount > 0)
            {
                GUI.Label(medicineNumRects[0], "" + PackageManager.HP_Permission.iLeftCount, CommonText.str18middleStyles[10]);
            }
            else
            {
                GUI.Label(medicineNumRects[0], "" + PackageManager.HP_Permission.iLeftCount, CommonText.str18middleStyles[9]);
            }
        }

        // 药品
        if (medicineButton_2.Draw(medicineBtnRects[1], ""))
        {
            SceneManager.isTouchGUIButton = true;
            GUIEvent(112);
        }
        // Mirrors the first medicine block for the second button, using MP_BUFF, coldMPMarks and
        // slot 1 of the rect arrays.
        if (PackageManager.MP_BUFF != null && PackageManager.MP_BUFF.iMaxStack > 0)
        {
            if (PackageManager.MP_BUFF.texIcon != null)
            {
                if (coldMPMarks != null && coldMPMarks.isColdDown)
                {
                    Graphics.DrawTexture(medicineBtnRects[1], PackageManager.MP_BUFF.texIcon, coldMPMarks.markMaterial);
                    GUI.Label(new Rect(medicineBtnRects[1].x + 1f, medicineBtnRects[1].y + 1f, medicineBtnRects[1].width, medicineBtnRects[1].height), "" + PackageManager.MP_BUFF.iMaxStack, CommonText.str18middleStyles[11]);
                    GUI.Label(medicineBtnRects[1], "" + PackageManager.MP_BUFF.iMaxStack, CommonText.str18middleStyles[1]);
                }
                else
                {
                    GUI.DrawTexture(medicineBtnRects[1], PackageManager.MP_BUFF.texIcon);
                    GUI.Label(new Rect(medicineBtnRects[1].x + 1f, medicineBtnRects[1].y + 1f, medicineBtnRects[1].width, medicineBtnRects[1].height), "" + PackageManager.MP_BUFF.iMaxStack, CommonText.str18middleStyles[11]);
                    GUI.Label(medicineBtnRects[1], "" + PackageManager.MP_BUFF.iMaxStack, CommonText.str18middleStyles[2]);
                }
            }
            else
            {
                // Lazy icon load for the second medicine, as for the first.
                PackageManager.MP_BUFF.texIcon = Resource.GetIcon(PackageManager.MP_BUFF.strIcon, 1, 1, false, false);
            }
        }
        // Remaining-use counter for the second medicine, with the same style switch at zero.
        if (PackageManager.MP_Permission != null)
        {
            if (texMedicineNum != null)
            {
                GUI.DrawTexture(medicineNumRects[1], texMedicineNum);
            }
            if (PackageManager.MP_Permission.iLeftCount > 0)
            {
                GUI.Label(medicineNumRects[1], "" + PackageManager.MP_Permission.iLeftCount, CommonText.str18middleStyles[10]);
            }
            else
            {
                GUI.Label(medicineNumRects[1], "" + PackageManager.MP_Permission.iLeftCount, CommonText.str18middleStyles[9]);
            }
        }

        // 寻怪
        GUI.enabled = !PlayerManager.playerState.isDoingWaypoint;
        // The GUI.enabled assignment just above turns this button off while the player is
        // following waypoints, so it cannot send event 113 during that time.
        if (GUI.Button(medicineBtnRects[2], "", findMonsterButton))
        {
            SceneManager.isTouchGUIButton = true;
            GUIEvent(113);
        }
        // The finder icon is drawn over the button after the click check, so it does not take the
        // click.
        GUI.DrawTexture(medicineBtnRects[2], findMonster);
        // GUI.enabled is global GUI state, so it is set back to true here; otherwise every later
        // control this pass would stay disabled.
        GUI.enabled = true;
    }
    #endregion
}
