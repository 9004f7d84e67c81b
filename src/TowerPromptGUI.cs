/*
 * Shows a tower status or wave warning that closes itself after a cool-down. The constructor
 * creates the window data and both layout resources, then calls Reset. Reset chooses the layout: a
 * positive status is a wave number shown with the prompt layout, and zero or below shows a status
 * picture with a message. It then sizes and centres the window. Init only builds the text styles.
 * Action counts the cool-down down and closes the window when it runs out.
 */
using System;
using UnityEngine;

    public class TowerPromptGUI : IGUI
    {
        private GuiData gdata = null;
        private GUIResource statusRes;
        private GUIResource promptRes;
        private GUIStyle titleStyle;
        private GUIStyle monsterNumberStyle;

        /// <summary>
        /// Positive values are wave numbers; zero and below select a status picture.
        /// </summary>
        private int iStatus = 0;
        private string strInfo = null;
        string strStatusInfo;

        /// <summary>
        /// Seconds left before Action closes the window. A value of 0 or less at the start never
        /// triggers the close.
        /// </summary>
        private float fColdTime = 0;

        // Status-layout codes (see Reset): guard the crystal, crystal destroyed, enemy base destroyed.
        public enum Type
        {
            GUID = 0,
            FAIL = -1,
            VICTORY = -3,
        }

        //巅峰塔状态提示界面
        public TowerPromptGUI(int status, string str_info = null, float fColdTime = 3)
            : base()
        {
            // Created here rather than in Init because Reset writes the size and position into it.
            this.gdata = new GuiData();
            this.gdata.isShow = false;
            this.gdata.id = GUIDef.GUI_TowerPromptGUI;
            statusRes = new GUIResource("TowerStatusGUI", true, 0, 0);

            promptRes = new GUIResource("TowerPromptGUI", true, 0, 0);
            Reset(status, str_info, fColdTime);
        }

        /// <summary>
        /// Can be called again on an existing window to change its content. The window is resized
        /// and recentred each time.
        /// </summary>
        public void Reset(int status, string str_info = null, float fColdTime = 3)
        {
            iStatus = status;
            this.fColdTime = fColdTime;
            if (iStatus <= 0)
            {
                if (str_info == null)
                {
                    // The guard message is the default; -1, -2 and -3 replace it, and any other
                    // negative status keeps it.
                    strInfo = "请守护好能量水晶";
                    if (iStatus == -1)
                    {
                        strInfo = "能量水晶已被破坏";
                    }
                    else if (iStatus == -2)
                    {
                        strInfo = string.Empty;
                    }
                    else if (iStatus == -3)
                    {
                        strInfo = "成功击破敌方主基地";
                    }
                }
                else
                {
                    strInfo = str_info;
                }
                // Status layouts use the status resource's size, wave prompts the prompt
                // resource's.
                gdata.width = statusRes.width;
                gdata.height = statusRes.height;
            }
            else
            {
                gdata.width = promptRes.width;
                gdata.height = promptRes.height;
            }
            gdata.x = (Screen.width - gdata.width) / 2;
            gdata.y = (Screen.height - gdata.height) / 2;

            // Built for every status but shown only when the status is positive. For example,
            // status 4 fills 4 into the wave line.
            strStatusInfo = string.Format("<color={0}>第<color={1}>{2}</color>波怪即将来临</color>",
                                             CommonText.strTextColors[0],
                                              CommonText.strTextColors[3],
                                              iStatus);
        }

        public void Init()
        {
            titleStyle = new GUIStyle();
            titleStyle.font = CommonFont.commonFont;
            titleStyle.fontSize = CommonFont.normalSize;
            titleStyle.normal.textColor = Color.white;
            titleStyle.alignment = TextAnchor.MiddleCenter;
            monsterNumberStyle = new GUIStyle();
            monsterNumberStyle.font = CommonFont.commonFont;
            monsterNumberStyle.fontSize = CommonFont.bigSize;
            monsterNumberStyle.normal.textColor = new Color(0.9411765f, 0.9098039f, 0.56078434f);
            monsterNumberStyle.alignment = TextAnchor.MiddleCenter;
        }



        private void Free()
        {
            monsterNumberStyle = null;
            statusRes.Free();
            promptRes.Free();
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
        public void Action()
        {
            if (fColdTime > 0)
            {
                // Counts frame time down. With 3 seconds at 60 frames per second the close fires
                // after about 180 frames, once.
                fColdTime -= Time.deltaTime;
                if (fColdTime <= 0)
                {
                    Control.guiManager.CloseGUI(this.gdata.id);
                    return;
                }
            }
        }

        public void Draw()
        {
            // No null check on gdata, so Draw depends on Close not having run.
            if (this.gdata.isShow)
            {
                gdata.OnStatus();
                GUI.Window(this.gdata.id, new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height),
                    this.QuestionWindow, string.Empty, GUIStyle.none);
                GUI.BringWindowToFront(this.gdata.id);
            }
        }

        private void QuestionWindow(int windowId)
        {
            if (iStatus > 0)
            {
                GUI.DrawTexture(this.promptRes.rects[1], (Texture)this.promptRes.images[1]);

                GUI.Label(promptRes.rects[46], strStatusInfo,
                    CommonText.str22middleStyles[2]);
            }
            else
            {
                // This background is drawn for every non-positive status. Picture 1, 2 or 3 is
                // then chosen by status, with -2 and -3 sharing picture 3; other negatives show
                // only the background and text.
                GUI.DrawTexture(statusRes.rects[31], (Texture)this.statusRes.images[31]);
                if (iStatus == 0)
                {
                    GUI.DrawTexture(statusRes.rects[1], (Texture)this.statusRes.images[1]);
                }
                else if (iStatus == -1)
                {
                    GUI.DrawTexture(statusRes.rects[2], (Texture)this.statusRes.images[2]);
                }
                else if (iStatus == -2 || iStatus == -3)
                {
                    GUI.DrawTexture(statusRes.rects[3], (Texture)this.statusRes.images[3]);
                }
                GUI.Label(statusRes.rects[134], strInfo, titleStyle);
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

            // Without focus only the status type is recorded.
            if (!gdata.isFocus) return;

            if (eventType == 0)
            {
                Control.guiManager.CloseGUI();
            }
        }

        public void SetFoucs(bool ok)
        {
            this.gdata.isFocus = ok;
        }
    }
