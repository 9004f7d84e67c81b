/*
 * Shows the tower reward summary from one server message. Instance returns the shared window, and
 * InitAttribute reads the message, credits the player, and reports the rewards to statistics
 * before the window opens. The window lists the wave result, the experience, gold and prestige,
 * and a row of award icons with counts. Its confirm button sets the fight countdown and closes the
 * window. Free drops the shared instance, so the next Instance call builds a fresh window.
 */
using System;
using UnityEngine;

    public class TowerAwardGUI : IGUI
    {
        private GuiData gdata = null;
        private int iMonsterNumber;
        private int iExp = 0;
        private int iMoney = 0;
        private int iPrestige = 0;

        /// <summary>
        /// One award entry read from the message. Its icon is released by name in Free.
        /// </summary>
        private class Award
        {
            public int ID = 0;
            public string strName = null;
            public string strIcon = null;
            public Texture2D icon = null;
            public int iCount = 0;
        }

        private GUIResource guiRes;
        private GUIStyle titleStyle;
        private GUIStyle labelStyle;
        private Color green;

        private Award[] award = null;

        /// <summary>
        /// The shared window, cleared by Free.
        /// </summary>
        private static TowerAwardGUI towerAward = null;

        string strStatusInfo;

        /// <summary>
        /// Private, so the window is only obtained through Instance.
        /// </summary>
        private TowerAwardGUI()
            : base()
        {
        }

        public static TowerAwardGUI Instance()
        {
            if (null == towerAward)
            {
                towerAward = new TowerAwardGUI();
            }

            return towerAward;
        }

        /// <summary>
        /// Reads in this fixed order: wave count, experience, gold and prestige as ints, a short
        /// award count, then for each award an int ID, the name and icon strings, and an int count.
        /// Reading out of order would shift every later value.
        /// </summary>
        public TowerAwardGUI InitAttribute(Message msg)
        {
            this.iMonsterNumber = msg.GetInt();

            // -1 or 7 marks the tower of the current server scene as passed.
            if (-1 == iMonsterNumber || 7 == iMonsterNumber)       //最后一波
            {
                byte pass = 1;    //已经通关 
                ChooseTowerGUI.ModifyCrossingState(SceneManager.serverSceneID, pass);
            }
            this.iExp = msg.GetInt();
            this.iMoney = msg.GetInt();
            this.iPrestige = msg.GetInt();
            // A count of 0 gives an empty array, and the window then draws no icons.
            this.award = new Award[msg.GetShort()];
            for (int i = 0; i < award.Length; i++)
            {
                this.award[i] = new Award();
                this.award[i].ID = msg.GetInt();
                this.award[i].strName = msg.GetString();
                this.award[i].strIcon = msg.GetString();
                // Loaded at 60 by 60 pixels while reading. Free releases it by name.
                this.award[i].icon = Resource.GetIcon(this.award[i].strIcon, 60, 60, false, false);
                this.award[i].iCount = msg.GetInt();
            }

            // Rewards are applied as soon as the message is read, whether or not the window is
            // shown.
            Control.playerManager.AddOrReducePlayerValue(
                PlayerManager.EnumPlayerValue.JingYan, iExp, 1);
            Control.playerManager.AddOrReducePlayerValue(
                PlayerManager.EnumPlayerValue.ShengWang, iPrestige, 1);
            Control.playerManager.AddOrReducePlayerValue(
                PlayerManager.EnumPlayerValue.Huangjin, iMoney, 1);

            Statistics.OnReward(iPrestige, "塔防>声望");
            Statistics.OnReward(iExp, "塔防>经验");
            Statistics.OnReward(iMoney, "塔防>黄金");

            strStatusInfo = string.Format("<color={0}>成功守住<color={1}>{2}</color>波怪物</color>",
                        CommonText.strTextColors[0],
                        CommonText.strTextColors[3],
                        this.iMonsterNumber);

            // Returns the shared instance, so a call like Instance().InitAttribute(msg) yields the
            // window to open.
            return towerAward;
        }

        public void Init()
        {
            this.gdata = new GuiData();
            this.gdata.isShow = false;
            this.gdata.id = GUIDef.GUI_TowerAwardGUI;
            this.guiRes = new GUIResource("TowerAwardGUI", true, 0, 0);
            this.gdata.width = guiRes.width;
            this.gdata.height = guiRes.height;
            this.gdata.x = (Screen.width - this.gdata.width) / 2;
            this.gdata.y = (Screen.height - this.gdata.height) / 2;
            // Marks this as a single UI for the GUI manager.
            this.gdata.isSingleUI = true;
            titleStyle = new GUIStyle();
            titleStyle.font = CommonFont.commonFont;
            titleStyle.fontSize = CommonFont.bigSize;
            titleStyle.normal.textColor = CommonText.textColors[0];
            titleStyle.alignment = TextAnchor.MiddleCenter;
            labelStyle = new GUIStyle();
            labelStyle.font = CommonFont.commonFont;
            labelStyle.fontSize = CommonFont.normalSize;
            labelStyle.normal.textColor = Color.white;
            labelStyle.alignment = TextAnchor.MiddleLeft;
        }



        private void Free()
        {
            labelStyle = null;
            // No null check here, so Free relies on Init having created the resource.
            guiRes.Free();
            if (award != null && award.Length > 0)
            {
                for (int i = 0; i < award.Length; i++)
                {
                    if (award[i] == null)
                    {
                        continue;
                    }
                    Resource.FreeIcon(award[i].strIcon);
                    award[i].icon = null;
                }
                award = null;
            }
            // Clearing the static field makes the next Instance call build a new window.
            towerAward = null;
            this.gdata = null;
        }

        public void Open()
        {
            this.gdata.isShow = true;
        }

        public void Close()
        {
            Free();
        }

        public void Action(){}

        public void Draw()
        {
            if (this.gdata != null && this.gdata.isShow)
            {
                gdata.OnStatus();
                GUI.Window(this.gdata.id, new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height),
                    this.QuestionWindow, string.Empty, GUIStyle.none);
                GUI.BringWindowToFront(this.gdata.id);
            }
        }

        private void QuestionWindow(int windowId)
        {
            GUI.DrawTexture(this.guiRes.rects[1], (Texture)this.guiRes.images[1]);
            GUI.DrawTexture(this.guiRes.rects[4], (Texture)this.guiRes.images[4]);
            GUI.DrawTexture(guiRes.rects[2], (Texture)this.guiRes.images[2]);
            // -1 replaces the wave count line with the enemy base message.
            if (-1 == iMonsterNumber)
            {
                GUI.Label(guiRes.rects[18], "成功击破敌方主基地", titleStyle);
            }
            else
            {
                GUI.Label(guiRes.rects[46], strStatusInfo,
                    CommonText.str18middleStyles[2]);
            }

            GUI.DrawTexture(guiRes.rects[5], (Texture)this.guiRes.images[4]);
            GUI.DrawTexture(guiRes.rects[6], (Texture)this.guiRes.images[4]);
            GUI.DrawTexture(guiRes.rects[7], (Texture)this.guiRes.images[4]);
            GUI.DrawTexture(guiRes.rects[8], (Texture)this.guiRes.images[4]);
            // One style is shared by every row, so the alignment is switched before each label:
            // left for names, right for values.
            labelStyle.alignment = TextAnchor.MiddleLeft;
            GUI.Label(guiRes.rects[9], PlayerManager.player.strName, labelStyle);
            labelStyle.alignment = TextAnchor.MiddleRight;
            GUI.Label(guiRes.rects[10], string.Format("经验+{0}", this.iExp), labelStyle);
            labelStyle.alignment = TextAnchor.MiddleLeft;
            GUI.Label(guiRes.rects[11], "奖励金币", labelStyle);
            labelStyle.alignment = TextAnchor.MiddleRight;
            GUI.Label(guiRes.rects[12], "" + this.iMoney, labelStyle);
            GUI.DrawTexture(guiRes.rects[20], (Texture)this.guiRes.images[4]);
            labelStyle.alignment = TextAnchor.MiddleLeft;
            GUI.Label(guiRes.rects[21], "声望", labelStyle);
            labelStyle.alignment = TextAnchor.MiddleRight;
            GUI.Label(guiRes.rects[22], "" + iPrestige, labelStyle);

            GUI.DrawTexture(guiRes.rects[17], (Texture)this.guiRes.images[17]);
            GUI.DrawTexture(guiRes.rects[13], (Texture)this.guiRes.images[17]);
            GUI.DrawTexture(guiRes.rects[14], (Texture)this.guiRes.images[17]);
            // The button is handled before the award row. A click returns at once, so no icons are
            // drawn in that frame.
            if (GUI.Button(this.guiRes.rects[15], "确定", CommonStyle.buttonStyle2))
            {
                this.GUIEvent(0);
                return;
            }
            if (this.award == null || this.award.Length < 1)
            {
                return;
            }

            // Counts only non-null awards, so the slots stay next to each other. The third shown
            // award, j = 2, sits at rects[151].x plus twice rects[153].width.
            int j = 0;
            for (int i = 0; i < this.award.Length; i++)
            {
                if (this.award[i] == null)
                {
                    continue;
                }
                float x = guiRes.rects[151].x + j * guiRes.rects[153].width;
                float y = guiRes.rects[151].y;
                if (this.award[i].icon != null)
                {
                    GUI.DrawTexture(new Rect(x, y, guiRes.rects[151].width, guiRes.rects[151].height), (Texture)this.award[i].icon);
                }
                // Each count label shifts by the same slot width as its icon.
                x = guiRes.rects[19].x + j * guiRes.rects[153].width;
                y = guiRes.rects[19].y;
                GUI.Label(new Rect(x, y, guiRes.rects[19].width, guiRes.rects[19].height), "" + this.award[i].iCount, labelStyle);
                j++;
            }
        }

        public int CurrentClickButton()
        {
            return -1;
        }
        public void DrawHintBox(Rect targetposition, bool showme, HintType type)
        {
        }
        public GuiData GetGUIData()
        {
            return this.gdata;
        }

        public void GUIEvent(int eventType)
        {
            Control.guiManager.currentGUIStatusType = eventType;

            if (!gdata.isFocus) return;

            if (eventType == 0)
            {
                // The fight countdown is set to 15 before the window closes.
                Control.fightGUI.fFubenCountDownTime = 15;
                Control.guiManager.CloseGUI();
            }
        }

        public void SetFoucs(bool ok)
        {
            // Guarded because focus may change after Free has cleared gdata.
            if (this.gdata != null)
            {
                this.gdata.isFocus = ok;
            }
        }
    }
