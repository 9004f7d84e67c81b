/*
 * Shows a window comparing another player's attributes with the local player's, side by side. Init
 * reads the layout from a GUIResource, loads the general-type icons and recomputes equipment score
 * and combat power for both players. It then precomputes one style index per local stat through
 * ComparerTwoPlayer. Draw renders only while gdata exists and isShow is set, and Close releases
 * everything through Free. Open dereferences gdata, so after Close, Init must run again before
 * Open.
 */
using UnityEngine;

public class OtherPlayerAttributeGUI : IGUI
{
    /// <summary>
    /// Numbered layout rects and images that showWindow indexes directly; created in Init and
    /// released and nulled in Free.
    /// </summary>
    GUIResource guiRes;
    /// <summary>
    /// Window state shared with the GUI manager; null before Init and after Free, which is why Draw
    /// checks it.
    /// </summary>
    GuiData gdata;

    /// <summary>
    /// Requested origin from the constructor; Init overwrites both fields with the origin resolved
    /// by GUIResource.
    /// </summary>
    int startpositionX;
    int startpositionY;

    /// <summary>
    /// Twelve indices into CommonText.str18rightStyles for the local player's values, in the order
    /// HP, MP, attack, defense, hit, dodge, crit, PoFang, HP recovery, MP recovery, equipment score
    /// and ZhanLi; filled in Init and read by showWindow.
    /// </summary>
    int[] aColorIndex;
    //构造函数
    public OtherPlayerAttributeGUI(int x, int y)
    {
        // Only stores the position; no resources are created until Init.
        startpositionX = x;
        startpositionY = y;
    }


    public void Open()
    {
        // Only flips visibility and relies on gdata having been created by Init.
        gdata.isShow = true;
    }
    public void Close()
    {
        // Closing frees all resources instead of just hiding the window.
        Free();
    }

    public void Init()
    {
        gdata = new GuiData();
        // The window starts hidden until Open is called.
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_OtherPlayerAttributeGUI;

        // GUIResource takes the layout name and requested position; its ox and oy become the
        // window origin used below.
        guiRes = new GUIResource("OtherPlayerAttributeGUI", true, startpositionX, startpositionY);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Writes the resolved origin back so later reads match what is drawn.
        startpositionX = gdata.x;
        startpositionY = gdata.y;

        // Paired with LoadGeneralTypeIcon(false) in Free; showWindow indexes GeneralTypeIcon by
        // each player's iGeneralType, so the icons must be loaded first.
        CommonTexture2.LoadGeneralTypeIcon(true);
        // Scores are recomputed before ComparerTwoPlayer runs, because it compares
        // iEuqipTotalScore and iPlayerTotalZhanLi; swapping the order would color the local values
        // from old numbers.
        Control.equipmentManager.CalCulateEquipTotalScore();
        PlayerManager.otherPlayerAttr.iPlayerTotalZhanLi = Control.equipmentManager.CalCulatePlayerZhanLi(PlayerManager.otherPlayerAttr);
        PlayerManager.player.iPlayerTotalZhanLi = Control.equipmentManager.CalCulatePlayerZhanLi(PlayerManager.player);
        ComparerTwoPlayer(PlayerManager.player, PlayerManager.otherPlayerAttr);
    }

    public void Action()
    {
        
    }

    public void Draw()
    {
        // The null check keeps Draw harmless after Free has cleared gdata.
        if ((gdata != null) && (gdata.isShow))
        {
            showWindow(gdata.id);
        }
    }



    /// <summary>
    /// Draws the background, title and close button, then the other player's column with fixed
    /// value style 2, then the local player's column colored through aColorIndex.
    /// </summary>
    void showWindow(int windowID)
    {
        //背景
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[5]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        GUI.Label(guiRes.rects[100], "属性对比", CommonText.str22middleStyles[0]);
        if (GUI.Button(guiRes.rects[7], "", CommonStyle.closeButtonStyle2))
        {
            // Returning right after the close event skips the remaining drawing in this pass once
            // closing has been requested.
            GUIEvent(0);
            return;
        }
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);

        // Values in this column always use style index 2, the same index ComparerTwoAttr gives to
        // equal values.
        GUI.DrawTexture(guiRes.rects[18], CommonTexture2.GeneralTypeIcon[PlayerManager.otherPlayerAttr.iGeneralType]);
        GUI.Label(guiRes.rects[11], PlayerManager.otherPlayerAttr.strName, CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[102], "等级：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[1], "" + PlayerManager.otherPlayerAttr.iLevel, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[9], "生　　命", CommonText.str18leftStyles[14]);
        // Every stat row reuses images[16] as its value background.
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        GUI.Label(guiRes.rects[14], "" + PlayerManager.otherPlayerAttr.iMaxHP, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[12], "魔　　法", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[16]);
        GUI.Label(guiRes.rects[15], "" + PlayerManager.otherPlayerAttr.iMaxMP, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[44], "攻　　击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[48], guiRes.images[16]);
        GUI.Label(guiRes.rects[47], "" + PlayerManager.otherPlayerAttr.iAttack, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[49], "防　　御", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[50], guiRes.images[16]);
        GUI.Label(guiRes.rects[51], "" + PlayerManager.otherPlayerAttr.iDefense, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[52], "命　　中", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[16]);
        GUI.Label(guiRes.rects[54], "" + PlayerManager.otherPlayerAttr.iHit, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[55], "闪　　避", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[56], guiRes.images[16]);
        GUI.Label(guiRes.rects[57], "" + PlayerManager.otherPlayerAttr.iDodge, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[58], "暴　　击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[59], guiRes.images[16]);
        GUI.Label(guiRes.rects[60], "" + PlayerManager.otherPlayerAttr.iCrit, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[61], "破　　防", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[62], guiRes.images[16]);
        GUI.Label(guiRes.rects[63], "" + PlayerManager.otherPlayerAttr.iPoFang, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[64], "生命恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[65], guiRes.images[16]);
        GUI.Label(guiRes.rects[66], "" + PlayerManager.otherPlayerAttr.iRecoveryHP, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[67], "魔法恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[68], guiRes.images[16]);
        GUI.Label(guiRes.rects[69], "" + PlayerManager.otherPlayerAttr.iRecoveryMP, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[6], "装备评分", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[16]);
        GUI.Label(guiRes.rects[10], "" + PlayerManager.otherPlayerAttr.iEuqipTotalScore, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[25], "战　　力", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[16]);
        GUI.Label(guiRes.rects[89], "" + PlayerManager.otherPlayerAttr.iPlayerTotalZhanLi, CommonText.str18rightStyles[2]);
        //主角属性
        GUI.DrawTexture(guiRes.rects[29], CommonTexture2.GeneralTypeIcon[PlayerManager.player.iGeneralType]);
        GUI.Label(guiRes.rects[88], PlayerManager.player.strName, CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[19], "等级：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[20], "" + PlayerManager.player.iLevel, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[21], "生　　命", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[16]);
        // For example, local HP 1200 against other HP 1000 makes aColorIndex[0] 10, so this label
        // uses str18rightStyles[10].
        GUI.Label(guiRes.rects[23], "" + PlayerManager.player.iMaxHP, CommonText.str18rightStyles[aColorIndex[0]]);
        GUI.Label(guiRes.rects[24], "魔　　法", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[16]);
        GUI.Label(guiRes.rects[28], "" + PlayerManager.player.iMaxMP, CommonText.str18rightStyles[aColorIndex[1]]);
        GUI.Label(guiRes.rects[31], "攻　　击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[16]);
        GUI.Label(guiRes.rects[33], "" + PlayerManager.player.iAttack, CommonText.str18rightStyles[aColorIndex[2]]);
        GUI.Label(guiRes.rects[34], "防　　御", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[16]);
        GUI.Label(guiRes.rects[36], "" + PlayerManager.player.iDefense, CommonText.str18rightStyles[aColorIndex[3]]);
        GUI.Label(guiRes.rects[37], "命　　中", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[16]);
        GUI.Label(guiRes.rects[42], "" + PlayerManager.player.iHit, CommonText.str18rightStyles[aColorIndex[4]]);
        GUI.Label(guiRes.rects[70], "闪　　避", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[71], guiRes.images[16]);
        GUI.Label(guiRes.rects[72], "" + PlayerManager.player.iDodge, CommonText.str18rightStyles[aColorIndex[5]]);
        GUI.Label(guiRes.rects[73], "暴　　击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[74], guiRes.images[16]);
        GUI.Label(guiRes.rects[75], "" + PlayerManager.player.iCrit, CommonText.str18rightStyles[aColorIndex[6]]);
        GUI.Label(guiRes.rects[76], "破　　防", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[77], guiRes.images[16]);
        GUI.Label(guiRes.rects[78], "" + PlayerManager.player.iPoFang, CommonText.str18rightStyles[aColorIndex[7]]);
        GUI.Label(guiRes.rects[79], "生命恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[80], guiRes.images[16]);
        GUI.Label(guiRes.rects[81], "" + PlayerManager.player.iRecoveryHP, CommonText.str18rightStyles[aColorIndex[8]]);
        GUI.Label(guiRes.rects[82], "魔法恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[83], guiRes.images[16]);
        GUI.Label(guiRes.rects[84], "" + PlayerManager.player.iRecoveryMP, CommonText.str18rightStyles[aColorIndex[9]]);
        GUI.Label(guiRes.rects[85], "装备评分", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(guiRes.rects[86], guiRes.images[16]);
        GUI.Label(guiRes.rects[87], "" + PlayerManager.player.iEuqipTotalScore, CommonText.str18rightStyles[aColorIndex[10]]);
        // Draws images[30] a second time, at rects[43], before the local ZhanLi row.
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[30]);
        GUI.Label(guiRes.rects[90], "战　　力", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(guiRes.rects[91], guiRes.images[16]);
        GUI.Label(guiRes.rects[92], "" + PlayerManager.player.iPlayerTotalZhanLi, CommonText.str18rightStyles[aColorIndex[11]]);
    }




    /// <summary>
    /// Always reports 0.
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
    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus check, so it is set even when the event is
        // then ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        // Without focus, or when the input manager's state is false, the event stops here with no
        // sound and no action.
        if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        switch (eventType)
        {
            // Event 0 comes from the close button and closes through the GUI manager; other event
            // types only play the click sound.
            case 0:
                {
                    Control.guiManager.CloseGUI();
                    break;
                }
            default:
                break;
        }
    }


    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }    






    void Free()
    {
        // The guard lets Free run when guiRes was never created or was already released.
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;

        // Unloads the icons loaded in Init.
        CommonTexture2.LoadGeneralTypeIcon(false);
    }





    /// <summary>
    /// Allocates a fresh array each time, so a second Init rebuilds it; the order of entries must
    /// match the aColorIndex lookups in showWindow.
    /// </summary>
    private void ComparerTwoPlayer(Player self, Player other)
    {
        aColorIndex = new int[12];
        for (int i = 0; i < aColorIndex.Length;i++ )
        {
            // Style 2 is the default before each entry is overwritten below.
            aColorIndex[i] = 2;
        }
        aColorIndex[0] = ComparerTwoAttr(self.iMaxHP, other.iMaxHP);
        aColorIndex[1] = ComparerTwoAttr(self.iMaxMP, other.iMaxMP);
        aColorIndex[2] = ComparerTwoAttr(self.iAttack, other.iAttack);
        aColorIndex[3] = ComparerTwoAttr(self.iDefense, other.iDefense);
        aColorIndex[4] = ComparerTwoAttr(self.iHit, other.iHit);
        aColorIndex[5] = ComparerTwoAttr(self.iDodge, other.iDodge);
        aColorIndex[6] = ComparerTwoAttr(self.iCrit, other.iCrit);
        aColorIndex[7] = ComparerTwoAttr(self.iPoFang, other.iPoFang);
        aColorIndex[8] = ComparerTwoAttr(self.iRecoveryHP, other.iRecoveryHP);
        aColorIndex[9] = ComparerTwoAttr(self.iRecoveryMP, other.iRecoveryMP);
        aColorIndex[10] = ComparerTwoAttr(self.iEuqipTotalScore, other.iEuqipTotalScore);
        aColorIndex[11] = ComparerTwoAttr(self.iPlayerTotalZhanLi, other.iPlayerTotalZhanLi);

    }


    /// <summary>
    /// Maps a comparison to a style index: 2 when equal, 10 when self is higher, 9 when self is
    /// lower; for example self 50 against other 80 gives 9.
    /// </summary>
    private int ComparerTwoAttr(int self,int other)
    {
        if (self == other) return 2;
        else if (self > other) return 10;

        return 9;
    }
}
