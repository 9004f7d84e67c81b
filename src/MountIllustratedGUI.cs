/*
 * Shows a paged catalogue of mounts: a 4x4 grid of icons and names, a stats panel for the selected
 * mount, and a 3D preview in which a copy of the player model rides the selected mount. Init
 * builds the layout and the dressed player copy, then InitMountData reads the mount table once
 * into a static list and fills the first page. Turning a page moves iStartMount by 16, keeps icons
 * only for the visible window, and requests preview models for it through the actor manager.
 * SetModel stores the models that come back, and the selected mount gets the player attached to
 * its named bone. Free releases icons, models and the player copy and clears the singleton, so the
 * next Instance() must be followed by Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MountIllustratedGUI : IGUI
{
    /// <summary>
    /// Preview area that renders the selected mount's model; it is given a new model each time the
    /// selection or the loaded model changes.
    /// </summary>
    ModelView modelView;
    GuiData guiData = null;
    GUIResource guiRes;

    /// <summary>
    /// Sixteen icon cells, indexed by slot on the current page (0..15), not by index into the mount
    /// list.
    /// </summary>
    Rect[] mountRect;
    Rect[] mountNameRect;
    Rect[] mountNameBgRect;

    /// <summary>
    /// Index in allIllustrated of the first entry shown on the current page; always a multiple of
    /// 16 (0, 16, 32, ...).
    /// </summary>
    int iStartMount;
    /// <summary>
    /// Absolute index into allIllustrated, so it stays the same across page turns; the selection
    /// frame shows only while that entry is on the visible page.
    /// </summary>
    int iSelectedMount;
    /// <summary>
    /// General id of the player; it picks which PosInfo row sets where the rider sits on each
    /// mount.
    /// </summary>
    int iGeneralId;
    GameObject player;
    AnimationControl animationControl;

    int iMaxPage;
    int iCurrPage;

    /// <summary>
    /// One mount record read from the data file, together with the icon texture and preview model
    /// loaded for it at runtime.
    /// </summary>
    class Illustrated
    {
        public int iReadId;
        public string strName;//名称
        public int iQuality;//品质
        public string strIcon;
        public string strModel;
        public Texture2D tex;
        public GameObject modelShow;//实例化的内容
        public string strSpeed;
        public string strFight;
        public string strSkinTex;
        public MountBlindVisual[] blindVisual;
        public string strHowToGet;
        public string strIllusion;//幻化
        public string strBlindBones;//绑定活动骨骼点
        public Vector3 blindPos;
        public Vector3 dir;
        public PosInfo[] posInfo;

        public Illustrated() { }
        /// <summary>
        /// Copies the seat position and rotation from the first PosInfo whose iGeneral matches; if
        /// none matches, blindPos and dir keep their previous values (zero vectors on a new
        /// record).
        /// </summary>
        public void ComputePos(int general)
        {
            if (posInfo == null)
                return;
            foreach (PosInfo p in posInfo)
            {
                if (p == null)
                    continue;
                if (p.iGeneral == general)
                {
                    blindPos = p.pos;
                    dir = p.dir;
                    break;
                }
            }
        }

        /// <summary>
        /// 将"2,clothesModel1|2,clothesModel2|2,clothesModel3"转换为相应大类，模型
        /// 结构MountBlindVisual, 2代表衣服部位，clothesModel1代表需要捆绑的模型名称
        /// </summary>
        public void ComputeBlindVisual(string visuals)
        {
            // Empty input produces an empty array: Split gives one empty segment, which has no
            // comma and is skipped.
            if (visuals == null)
                return;
            string[] visual = visuals.Split('|');
            if (visual == null)
                return;
            List<MountBlindVisual> allVisual = new List<MountBlindVisual>();
            foreach(string v in visual)
            {
                if (v == null)
                    continue;
                string[] mountVisual = v.Split(',');
                // Segments without a comma are dropped rather than read as a model name with no
                // slot.
                if (mountVisual == null || mountVisual.Length <= 1)
                    continue;
                try
                {
                    MountBlindVisual m = new MountBlindVisual();
                    // byte.Parse throws for a non-numeric or out-of-range slot (for example
                    // "300"), and the catch below then drops only that one segment.
                    m.blindPos = byte.Parse(mountVisual[0]);
                    m.strModel = mountVisual[1];
                    allVisual.Add(m);
                }
                catch (Exception)
                {
                }
            }
            blindVisual = allVisual.ToArray();
        }

        /// <summary>
        /// Seat placement for one general: local position and Euler rotation of the rider relative
        /// to the mount's bind bone.
        /// </summary>
        public class PosInfo
        {
            public int iGeneral;
            public Vector3 pos;
            public Vector3 dir;
            public PosInfo() { }
        };
    };

    /// <summary>
    /// Static, so the table is parsed once and shared by every instance the singleton creates; icon
    /// and model fields on its entries are loaded and freed per page.
    /// </summary>
    private static List<Illustrated> allIllustrated;//记录所有坐骑资料
    Illustrated selectedIllustrated;

    private static MountIllustratedGUI mountGUI;
    /// <summary>
    /// Private constructor; callers obtain the single instance through Instance().
    /// </summary>
    private MountIllustratedGUI() { }

    public static MountIllustratedGUI Instance()
    {
        if (mountGUI == null)
        {
            mountGUI = new MountIllustratedGUI();
        }
        return mountGUI;
    }

    public void Init()
    {
        // Layout rects and images come from this resource; the indices used below refer to its
        // rects and images arrays.
        guiRes = new GUIResource("MountIllustratedGUI", true,-1,-1);
        guiData = new GuiData();
        guiData.isShow = false;

        guiData.id = GUIDef.GUI_MountIllustratedGUI;
        guiData.x = (int)(guiRes.ox);
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

        // Rect 48 is window-relative; adding the window origin gives the screen position handed to
        // ModelView.
        Rect mvrect = guiRes.rects[48];
        mvrect.x += guiData.x;
        mvrect.y += guiData.y;
        modelView = new ModelView(mvrect, null, 2f, ViewMode.ViewPortMode,0.7f);

        mountRect = new Rect[16];
        mountNameRect = new Rect[16];
        mountNameBgRect = new Rect[16];

        // Offsets of the name label (53) and name background (52) from the template cell (49), so
        // that every copied cell keeps the same inner layout.
        float namex = guiRes.rects[53].x - guiRes.rects[49].x;
        float namey = guiRes.rects[53].y - guiRes.rects[49].y;

        float bgx = guiRes.rects[52].x - guiRes.rects[49].x;
        float bgy = guiRes.rects[52].y - guiRes.rects[49].y;

        for (int i = 0; i < 16; i++)
        {
            mountRect[i] = guiRes.rects[49];
            // Cells fill row by row, four per row, spaced by the size of rect 51. Example: i = 6
            // gives column 2, row 1, so x = rects[49].x + 2 * rects[51].width and y = rects[49].y
            // + rects[51].height.
            mountRect[i].x = guiRes.rects[49].x + (i % 4) * guiRes.rects[51].width;
            mountRect[i].y = guiRes.rects[49].y + (i / 4) * guiRes.rects[51].height;

            mountNameRect[i] = guiRes.rects[53];
            mountNameRect[i].x = mountRect[i].x + namex;
            mountNameRect[i].y = mountRect[i].y + namey;

            mountNameBgRect[i] = guiRes.rects[52];
            mountNameBgRect[i].x = mountRect[i].x + bgx;
            mountNameBgRect[i].y = mountRect[i].y + bgy;
        }

        // A separate copy of the player's model sits on the mount in the preview, so the live
        // player object is not moved.
        player = Control.downloader.CopyGameObject(PlayerManager.player.strModel);
        if (player != null)
        {
            if (PlayerManager.player.strFashion != null)
            {
                // Only the clothes entry of the fashion map is applied to the copy; the loop stops
                // at the first match.
                foreach (ExtraVisual key in PlayerManager.player.strFashion.Keys)
                {
                    if (key == ExtraVisual.EChothes)
                    {
                        ResultantManager.ModifyFashionVisual(ExtraVisual.EChothes, string.Empty,
                            PlayerManager.player.strFashion[key], player, 1.0f, null, null);
                        break;
                    }
                }
            }

            // The copy may arrive without an AnimationControl, so one is added before the riding
            // idle animation is set.
            animationControl = player.GetComponent<AnimationControl>();
            if (animationControl == null)
            {
                animationControl = player.AddComponent<AnimationControl>();
            }
            animationControl.InitAnimationData(true);
            animationControl.SetCurrMountAnimation(true);
            animationControl.DisplayIdle(false, 1);
        }


        iGeneralId = PlayerManager.player.iGeneralID;
        // Runs after iGeneralId is set, because InitMountData uses it to choose seat positions.
        InitMountData();
        CommonTexture2.LoadSelectFrameSquare(true);
    }

    private void InitMountData()
    {
        // The file is read only while the static list is missing or empty; later opens reuse the
        // parsed records.
        if (allIllustrated == null || allIllustrated.Count <= 0)
        {
            allIllustrated = new List<Illustrated>();

            FileIO fi = new FileIO("d", "ti_zuoqi_tujian.dat",true);
            if (fi.CheckFile())
            {
                try
                {
                    // Record layout: a short count, then for each mount an int id, a string name,
                    // a byte quality, and then string fields in the order read below.
                    int len = fi.GetShort();
                    // A read or parse error leaves the loop through the outer catch; records added
                    // before the error stay in the list, and the failing record and all later ones
                    // are lost.
                    for (int i = 0; i < len; i++)
                    {
                        Illustrated ill = new Illustrated();
                        ill.iReadId = fi.GetInt();
                        ill.strName = fi.GetString();
                        ill.iQuality = fi.GetByte();
                        ill.strIcon = fi.GetString();
                        ill.strModel = fi.GetString();
                        ill.strSpeed = fi.GetString();
                        ill.strFight = fi.GetString();
                        ill.strHowToGet = fi.GetString();
                        ill.strIllusion = fi.GetString();
                        ill.strSkinTex = fi.GetString();
                        ill.ComputeBlindVisual(fi.GetString());
                        ill.strBlindBones = fi.GetString();

                        // Quality is clamped to 1..textColors.Length before DrawAllMount uses it
                        // as a style index.
                        ill.iQuality = Mathf.Clamp(ill.iQuality, 1, CommonText.textColors.Length);

                        // Seat data has the form "general,x,y,z,dx,dy,dz" with entries separated
                        // by '|'; for example "3,0,1.2,0,0,90,0" puts general 3 at height 1.2
                        // turned 90 degrees about y.
                        string strpos = fi.GetString();
                        string[] pos = strpos.Split('|');
                        if (pos != null && pos.Length > 0)
                        {
                            ill.posInfo = new Illustrated.PosInfo[pos.Length];
                            for (int j = 0; j < pos.Length; j++)
                            {
                                string[] t = pos[j].Split(',');
                                // Entries with fewer than seven fields leave a null slot in
                                // posInfo, which ComputePos skips.
                                if (t.Length < 7)
                                    continue;

                                ill.posInfo[j] = new Illustrated.PosInfo();
                                ill.posInfo[j].iGeneral = int.Parse(t[0]);
                                ill.posInfo[j].pos = new Vector3(float.Parse(t[1]), float.Parse(t[2]), float.Parse(t[3]));
                                ill.posInfo[j].dir = new Vector3(float.Parse(t[4]), float.Parse(t[5]), float.Parse(t[6]));
                            }
                        }

                        allIllustrated.Add(ill);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // Seat positions are worked out again on every Init even when the table is cached, because
        // the player's general may have changed.
        foreach (Illustrated ill in allIllustrated)
        {
            if (ill == null)
                continue;
            ill.ComputePos(iGeneralId);
        }

        // Example: 20 mounts gives 20 / 16 + 1 = 2 pages.
        iMaxPage = allIllustrated.Count / 16 + 1;
        iCurrPage = 1;
        iStartMount = 0;
        iSelectedMount = 0;
        LoadIcons();
        LoadModels();
        SetCurrMount();
    }

    /// <summary>
    /// Keeps icon textures only for the 16 entries from iStartMount and frees the rest. Example
    /// with 40 entries and iStartMount = 16: icons 16..31 are loaded, 0..15 and 32..39 are freed.
    /// </summary>
    private void LoadIcons()
    {
        if (allIllustrated.Count <= 0)
            return;

        int iStartLoadPos = iStartMount;
        for (int i = iStartMount; i < allIllustrated.Count; i++)
        {
            if (i >= iStartMount + 16)
                break;
            // Counts every visited index, nulls included, so after the loop it points one past the
            // last slot on the page and marks where freeing starts.
            iStartLoadPos++;
            if (allIllustrated[i] == null)
                continue;
            if (allIllustrated[i].strIcon != null && allIllustrated[i].strIcon != string.Empty)
            {
                allIllustrated[i].tex = Resource.GetIcon(allIllustrated[i].strIcon, 60, 60, false, false);
            }
        }

        for (int i = 0; i < iStartMount; i++)
        {
            if (allIllustrated[i] == null)
                continue;
            if (allIllustrated[i].tex != null)
            {
                Resource.FreeIcon(allIllustrated[i].strIcon);
                allIllustrated[i].tex = null;
            }
        }

        for (int i = iStartLoadPos; i < allIllustrated.Count; i++)
        {
            if (allIllustrated[i] == null)
                continue;
            if (allIllustrated[i].tex != null)
            {
                Resource.FreeIcon(allIllustrated[i].strIcon);
                allIllustrated[i].tex = null;
            }
        }
    }

    /// <summary>
    /// 坐骑模型处理
    /// </summary>
    void LoadModels()
    {
        if (allIllustrated.Count <= 0)
            return;
        int iStartLoadPos = iStartMount;
        for (int i = iStartMount; i < allIllustrated.Count; i++)
        {
            if (i >= iStartMount + 16)
                break;
            if (allIllustrated[i] == null)
                continue;

            BornSync bornSync = new BornSync();
            bornSync.id = allIllustrated[i].iReadId;
            bornSync.bigType = ActorManager.ACTOR_VIEW_MODEL;
            bornSync.smallType = guiData.id;
            bornSync.modelName = allIllustrated[i].strModel;
            bornSync.strSkinTex = allIllustrated[i].strSkinTex;
            // Gives the request its own copy of the bind-visual array rather than the array stored
            // on the record.
            bornSync.mountVisual = MountVisualize.CloneBlindVisual(allIllustrated[i].blindVisual);

            Control.actorManager.SetActorBornSyncState(bornSync);
        }

        for (int i = 0; i < iStartMount; i++)
        {
            if (allIllustrated[i] == null)
                continue;
            if (allIllustrated[i].modelShow != null)
            {
                // The player copy may be parented under this model's bone; it is detached first,
                // because destroying a GameObject also destroys its children, and the preview
                // drops its reference to the model.
                if (allIllustrated[i] == selectedIllustrated)
                {
                    if (player != null)
                        player.transform.parent = null;
                    modelView.SetModel(null);
                }
                UnityEngine.Object.Destroy(allIllustrated[i].modelShow);
                allIllustrated[i].modelShow = null;
            }
        }
        for (int i = iStartLoadPos; i < allIllustrated.Count; i++)
        {
            if (allIllustrated[i] == null)
                continue;
            if (allIllustrated[i].modelShow != null)
            {
                if (allIllustrated[i] == selectedIllustrated)
                {
                    if (player != null)
                        player.transform.parent = null;
                    modelView.SetModel(null);
                }
                UnityEngine.Object.Destroy(allIllustrated[i].modelShow);
                allIllustrated[i].modelShow = null;
            }
        }
    }

    /// <summary>
    /// Runs on close, releasing every loaded icon and model whatever page they belong to, since the
    /// static list outlives this instance.
    /// </summary>
    private void FreeAllResources()
    {
        if (allIllustrated.Count <= 0)
            return;
        foreach (Illustrated ill in allIllustrated)
        {
            if (ill.modelShow != null)
            {
                UnityEngine.Object.Destroy(ill.modelShow);
                ill.modelShow = null;
            }

            if (ill.tex != null)
            {
                Resource.FreeIcon(ill.strIcon);
                ill.tex = null;
            }
        }
    }

    /// <summary>
    /// Clearing mountGUI means a later Instance() builds a new object, which needs Init again;
    /// allIllustrated stays loaded.
    /// </summary>
    public void Free()
    {
        modelView.Free();
        guiRes.Free();
        mountGUI = null;
        FreeAllResources();
        if (player != null)
        {
            UnityEngine.Object.Destroy(player);
        }
        CommonTexture2.LoadSelectFrameSquare(false);
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
        // Closing also frees everything, so reopening needs a full Init.
        Free();
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow == true)
        {
            // Empty title and GUIStyle.none, so only the textures drawn in ShowWindow are visible,
            // not a default window frame.
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, "", GUIStyle.none);
        }
    }

    /// <summary>
    /// Immediate-mode GUI draws in call order, so the background textures come first and labels and
    /// buttons are drawn over them.
    /// </summary>
    void ShowWindow(int iWindowID)
    {
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15] as Texture); 
        GUI.DrawTexture(guiRes.rects[24], guiRes.images[15] as Texture); 
        GUI.DrawTexture(guiRes.rects[129], guiRes.images[129] as Texture); 
        GUI.DrawTexture(guiRes.rects[133], guiRes.images[133] as Texture);
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[133] as Texture);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3] as Texture);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4] as Texture);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8] as Texture);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39] as Texture);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40] as Texture);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[133] as Texture);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45] as Texture);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46] as Texture);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[3] as Texture);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[4] as Texture);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[8] as Texture);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[39] as Texture);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[40] as Texture);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[133] as Texture);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[45] as Texture);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[46] as Texture);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2] as Texture); 
        GUI.Label(guiRes.rects[100], "坐骑图鉴", CommonText.str18middleStyles[0]);
        GUI.Label(guiRes.rects[123], "获取途径：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[42], guiRes.images[2] as Texture); 
        GUI.Label(guiRes.rects[47], "骑乘效果", CommonText.str18middleStyles[0]);
        GUI.Label(guiRes.rects[30], "速度上限：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[32], "系数加成：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[56], "幻化：", CommonText.str18leftStyles[14]);
        
        DrawAllMount();

        if (selectedIllustrated != null)
        {
            GUI.Label(guiRes.rects[31], selectedIllustrated.strSpeed, CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[33], selectedIllustrated.strFight, CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[43], selectedIllustrated.strHowToGet, CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[57], selectedIllustrated.strIllusion, CommonText.str18leftStyles[2]);
        }

        if (iCurrPage > 1)
        {
            if (GUI.Button(guiRes.rects[54], "", CommonStyle.leftPageButtonStyle2))
            {
                GUIEvent((int)MountIllustratedEvent.LEFT_PAGE);
            }
        }
        else
        {
            // The page button is still drawn at the first or last page, but disabled; GUI.enabled
            // is set back right away so that later controls stay clickable.
            GUI.enabled = false;
            GUI.Button(guiRes.rects[54], "", CommonStyle.leftPageButtonStyle2);
            GUI.enabled = true;
        }

        if (iCurrPage < iMaxPage)
        {
            if (GUI.Button(guiRes.rects[58], "", CommonStyle.rightPageButtonStyle2))
            {
                GUIEvent((int)MountIllustratedEvent.RIGHT_PAGE);
            }
        }
        else
        {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[58], "", CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
        }

        // Shows the page as "current/total", for example "1/2".
        GUI.Label(guiRes.rects[59], iCurrPage.ToString() + "/" + iMaxPage.ToString(), CommonText.str18middleStyles[2]);

        if (GUI.Button(guiRes.rects[29], "", CommonStyle.closeButtonStyle2) == true)
        {
            GUIEvent((int)MountIllustratedEvent.CLOSE);
        }

    }

    /// <summary>
    /// i walks the mount list from iStartMount while j counts filled cells; null entries are
    /// skipped without using a cell, and drawing stops after 16 cells.
    /// </summary>
    void DrawAllMount()
    {
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[28], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[9] as Texture);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[9] as Texture);
        if (allIllustrated == null || allIllustrated.Count <= 0)
            return;

        // Protects against a start index past the end of the list, for example after the list
        // changes size.
        if (iStartMount >= allIllustrated.Count)
            return;

        int j = 0;
        for (int i = iStartMount; i < allIllustrated.Count; i++)
        {
            if (j >= 16)
            {
                break;
            }
            if (allIllustrated[i] == null)
                continue;

            GUI.DrawTexture(mountNameBgRect[j], guiRes.images[129] as Texture);
            GUI.Label(mountNameRect[j], allIllustrated[i].strName, CommonText.str14middleStyles[allIllustrated[i].iQuality]);

            if (allIllustrated[i].tex != null)
            {
                GUI.DrawTexture(mountRect[j], allIllustrated[i].tex as Texture);
            }
            else
            {
                // Entries whose icon is missing or was not loaded show placeholder image 87.
                GUI.DrawTexture(mountRect[j], guiRes.images[87] as Texture);
            }
            if (iSelectedMount == i)
            {
                GUI.DrawTexture(mountRect[j], CommonTexture2.SelectFrameSquare as Texture);
            }

            // The invisible button covers the whole cell; clicking the cell that is already
            // selected does nothing.
            if (GUI.Button(mountRect[j], "", GUIStyle.none))
            {
                if (iSelectedMount != i)
                {
                    iSelectedMount = i;
                    GUIEvent((int)MountIllustratedEvent.SELECT_DIFF_MOUNT);
                }
            }
            j++;
        }
    }

    /// <summary>
    /// Stores a built preview model on the record whose iReadId matches, and, if that record is the
    /// current selection, seats the player on it and shows it.
    /// </summary>
    public void SetModel(int id, GameObject gb)
    {
        if (allIllustrated.Count <= 0)
            return;
        // pos counts every entry, nulls included, so it can be compared with iSelectedMount, which
        // is an absolute list index.
        int pos = -1;
        foreach (Illustrated ill in allIllustrated)
        {
            pos++;
            if (ill == null)
                continue;
            if (ill.iReadId == id)
            {
                ill.modelShow = gb;
                if (iSelectedMount == pos)
                {
                    BlindPlayerToMount();
                    modelView.SetModel(ill.modelShow);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Uses selectedIllustrated, so SetCurrMount must have set it first; it does nothing until the
    /// mount's model exists and contains a child named by strBlindBones.
    /// </summary>
    private void BlindPlayerToMount()
    {
        if (selectedIllustrated.modelShow == null || player == null)
            return;
        GameObject mount = Utils.GetChildrenGameObject(selectedIllustrated.modelShow, selectedIllustrated.strBlindBones);
        if (mount == null)
        {
            return;
        }
        player.transform.parent = mount.transform;
        player.transform.localPosition = selectedIllustrated.blindPos;
        Quaternion q = Quaternion.identity;
        // Unity Euler angles in degrees, taken from the seat row that ComputePos chose for the
        // player's general.
        q.eulerAngles = new Vector3(selectedIllustrated.dir.x, selectedIllustrated.dir.y, selectedIllustrated.dir.z);
        player.transform.localRotation = q;
        // The riding idle is applied again after the player copy is moved under the new mount.
        animationControl.SetCurrMountAnimation(true);
        animationControl.DisplayIdle(false, 1);
    }
    /// <summary>
    /// A selection outside the list is ignored; otherwise the stats panel switches to the new
    /// record and the preview shows its model, or shows none if the model has not been built yet.
    /// </summary>
    private void SetCurrMount()
    {
        if (iSelectedMount >= 0 && iSelectedMount < allIllustrated.Count)
        {
            selectedIllustrated = allIllustrated[iSelectedMount];
            BlindPlayerToMount();
            modelView.SetModel(selectedIllustrated.modelShow);
        }
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    public void GUIEvent(int eventType)
    {
        // The status type is recorded even when the event is then ignored because the window lacks
        // focus or input is off.
        Control.guiManager.currentGUIStatusType = eventType;
        if (guiData.isFocus == false || Control.inputManager.GetState() == false)
        {
            return;
        }

        switch (eventType)
        {
            case ((int)MountIllustratedEvent.CLOSE):
                Control.guiManager.CloseGUI();
                break;
            case ((int)MountIllustratedEvent.SELECT_DIFF_MOUNT):
                SetCurrMount();
                break;
            case ((int)MountIllustratedEvent.LEFT_PAGE):
                // Page buttons are enabled only while 1 < iCurrPage or iCurrPage < iMaxPage, which
                // keeps iStartMount inside the list.
                iStartMount -= 16;
                iCurrPage--;
                LoadIcons();
                LoadModels();
                break;
            case ((int)MountIllustratedEvent.RIGHT_PAGE):
                iStartMount += 16;
                iCurrPage++;
                LoadIcons();
                LoadModels();
                break;
            default:
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// The preview is updated only while this window has focus.
    /// </summary>
    public void Action()
    {
        if (guiData == null || guiData.isFocus == false)
        {
            return;
        }

        if (modelView != null)
        {
            modelView.Update();
        }
    }

    public int CurrentClickButton()
    {
        return -1;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
}
