/*
 * Shows the homeland warehouse as a single Unity IMGUI window: a paged 4×4 grid of stored
 * facilities, a 3D preview of the selected one, its description, and buttons to level it up or
 * place it. Init builds the layout, then either asks the homeland manager to fetch the warehouse
 * or calls InitFaciltiyWarehouse at once to set up paging and the first selection. Each Draw opens
 * a GUI.Window whose callback, ShowWindow, draws everything and turns clicks into GUIEvent codes.
 * GUIEvent acts on them only while the window has focus and input is accepted. Close and Free
 * release resources and drop the shared instance, so the next Instance call builds a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacilityWarehouseGUI : IGUI {
    private ModelView modelView;//右上方模型窗口
    private GuiData guiData;
    private GUIResource guiRes;
    /// <summary>
    /// Per-cell rectangles for the 16 grid slots, filled in Init; each is indexed by the slot's
    /// position on the page, not by its index in the facility list.
    /// </summary>
    private Rect[] facilityRect;
    private Rect[] facilityNameRect;
    private Rect[] facilityNameBgRect;

    /// <summary>
    /// List index of the first facility shown on the current page; paging moves it by 16.
    /// </summary>
    private int iStartFacility;
    /// <summary>
    /// Absolute index into the warehouse list, compared in DrawAllFacility with the loop index
    /// rather than with the slot position.
    /// </summary>
    private int iSelectedFacility;
    /// <summary>
    /// Page numbers are 1-based; both stay 0 until InitFaciltiyWarehouse runs, so the page label
    /// reads "0/0" until then.
    /// </summary>
    int iMaxPage;
    int iCurrPage;
    private Facility selectedFacility;
    /// <summary>
    /// Set after a facility is placed; ShowWindow then keeps raising the close event on every pass.
    /// </summary>
    private bool isToClose;

    /// <summary>
    /// Shared instance; Free resets it to null, so the next Instance call creates a new window that
    /// needs Init again.
    /// </summary>
    private static FacilityWarehouseGUI mountGUI;
    private FacilityWarehouseGUI() { }
    public static FacilityWarehouseGUI Instance() {
        if (mountGUI == null) {
            mountGUI = new FacilityWarehouseGUI();
        }
        return mountGUI;
    }

    public void Init() {
        guiRes = new GUIResource("FacilityWarehouseGUI", true );
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_FacilityWarehouseGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

        // The preview area is shifted by the window origin for ModelView, while ShowWindow draws
        // it at the unshifted rects[48], because content inside GUI.Window uses window-local
        // coordinates.
        Rect modelViewRect = guiRes.rects[48];
        modelViewRect.x += guiData.x;
        modelViewRect.y += guiData.y;
        modelView = new ModelView(modelViewRect, null, 8.0f,ViewMode.RenderBufferMode, 0.7f);
        modelView.SetModelHeight(-1.5f);


        facilityRect = new Rect[16];
        facilityNameRect = new Rect[16];
        facilityNameBgRect = new Rect[16];

        // Offsets of the name label and its background from the first cell, so every cell keeps
        // the same layout.
        float offsetX = guiRes.rects[53].x - guiRes.rects[49].x;
        float offsetY = guiRes.rects[53].y - guiRes.rects[49].y;

        float offsetX2 = guiRes.rects[52].x - guiRes.rects[49].x;
        float offsetY2 = guiRes.rects[52].y - guiRes.rects[49].y;

        // Cell i sits at column i % 4 and row i / 4, stepping by the size of rects[51]; for
        // example i = 6 gives column 2, row 1.
        for (int i = 0; i < 16; i++) {
            facilityRect[i] = guiRes.rects[49];
            facilityRect[i].x = guiRes.rects[49].x + (i % 4) * guiRes.rects[51].width;
            facilityRect[i].y = guiRes.rects[49].y + (i / 4) * guiRes.rects[51].height;
            facilityNameRect[i] = guiRes.rects[53]; 
            facilityNameRect[i].x = facilityRect[i].x + offsetX;
            facilityNameRect[i].y = facilityRect[i].y + offsetY;
            facilityNameBgRect[i] = guiRes.rects[52];
            facilityNameBgRect[i].x = facilityRect[i].x + offsetX2;
            facilityNameBgRect[i].y = facilityRect[i].y + offsetY2;
        }

        CommonTexture2.LoadSelectFrameSquare(true);
        // When the warehouse has not been fetched yet, the manager request is made and paging is
        // not set up here.
        if (!Control.homelandManager.HadGetFacilityInWarehouse) {
            Control.homelandManager.HandleInitWarehouse(true);
        }
        else {
            InitFaciltiyWarehouse();
        }
    }

    public void InitFaciltiyWarehouse() {
        // One page holds 16 facilities, and integer division plus one gives the page count: 20
        // facilities give 2 pages, and 0 give 1 page.
        iMaxPage = Control.homelandManager.GetFacilityCount(false) / (4 * 4) + 1;
        iCurrPage = 1;

        iStartFacility = 0;
        iSelectedFacility = 0;

        // Icons and models are loaded only for the 16 entries of the visible page.
        Control.homelandManager.LoadFacilityIcons(iStartFacility, 16, false);
        Control.homelandManager.LoadFacilityModels(iStartFacility, 16, false);
        SetCurrFacility();
    }

    /// <summary>
    /// Releases the preview, the layout resources and the manager's facility resources, then clears
    /// the instance and unloads the shared selection frame loaded in Init.
    /// </summary>
    public void Free() {
        modelView.Free();
        guiRes.Free();
        Control.homelandManager.FreeAllFacilityResources(false);
        mountGUI = null;
        CommonTexture2.LoadSelectFrameSquare(false);
    }

    public void SetEnable(bool ok) {
        guiData.isShow = ok;
    }

    public void Open() {
        guiData.isShow = true;
    }

    /// <summary>
    /// Hides the window and frees everything; the instance must be created and given Init again
    /// before it can be shown.
    /// </summary>
    public void Close() {
        guiData.isShow = false;
        Free();
    }

    public void Draw() {
        if (guiData != null && guiData.isShow) {
            Rect belongingWindow = new Rect(guiData.x, guiData.y, guiData.width, guiData.height);
            // No title and GUIStyle.none, so only what ShowWindow draws is visible.
            GUI.Window(guiData.id, belongingWindow, new GUI.WindowFunction(ShowWindow), string.Empty, GUIStyle.none);
        }
    }

    /// <summary>
    /// Draws the static frame first, then the grid, the selection details, the paging controls, the
    /// preview and the close button, in that order.
    /// </summary>
    private void ShowWindow(int iWindowID) {
        GUI.DrawTexture(guiRes.rects[15],guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[24],guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[129], guiRes.images[129]);
        GUI.Label(guiRes.rects[130], "描述", CommonText.str18middleStyles[14]);
        GUI.DrawTexture(guiRes.rects[131], guiRes.images[131]);
        GUI.DrawTexture(guiRes.rects[132], guiRes.images[131]);
		GUI.DrawTexture(guiRes.rects[133], guiRes.images[133]);
		GUI.DrawTexture(guiRes.rects[14], guiRes.images[133]);
        
		GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41], guiRes.images[133]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        
		GUI.DrawTexture(guiRes.rects[16], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[19], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[133]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[46]);
		
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		GUI.Label(guiRes.rects[100], "家园仓库", CommonText.str18middleStyles[0]);
		GUI.DrawTexture(guiRes.rects[42], guiRes.images[2]);
		GUI.Label(guiRes.rects[47], "实物效果", CommonText.str18middleStyles[0]);
		
        DrawAllFacility(Control.homelandManager.FacilityInWarehouse);
        if (selectedFacility != null) {
            GUI.Label(guiRes.rects[123], selectedFacility.strDes,CommonText.str18middleStyles[2]);
            //升级
            if (selectedFacility.canLevelUp) {
                if (GUI.Button(guiRes.rects[43], "升级", CommonStyle.buttonStyle2)) {
                    GUIEvent(1);
                }
            }
            else {
                GUI.Button(guiRes.rects[43], "升级", CommonStyle.buttonGrayStyle2);
            }
            //放置
            if (GUI.Button(guiRes.rects[75], "放入", CommonStyle.buttonStyle2)) {
                GUIEvent(4);
            }
        }
        else {
            GUI.Button(guiRes.rects[43], "升级", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[75], "放入", CommonStyle.buttonGrayStyle2);   
        }

        if (iCurrPage > 1) {
            if (GUI.Button(guiRes.rects[54],string.Empty, CommonStyle.leftPageButtonStyle2)) {
                GUIEvent(2);
            }
        }
        else {
            // Turning GUI.enabled off only for this button, then back on, keeps the controls drawn
            // after it active.
            GUI.enabled = false;
            GUI.Button(guiRes.rects[54], string.Empty, CommonStyle.leftPageButtonStyle2);
            GUI.enabled = true;
        }
        if (iCurrPage < iMaxPage) {
            if (GUI.Button(guiRes.rects[58], string.Empty, CommonStyle.rightPageButtonStyle2)) {
                GUIEvent(3);
            }
        }
        else {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[58], string.Empty, CommonStyle.rightPageButtonStyle2); 
            GUI.enabled = true;
        }
        GUI.Label(guiRes.rects[59], iCurrPage + "/" + iMaxPage, CommonText.str18middleStyles[2]);

        // The model is rendered through ModelView and shown only once a render target exists.
        modelView.Show();
        if (modelView.RenderTarget) {
            GUI.DrawTexture(guiRes.rects[48], modelView.RenderTarget);
        }

        // isToClose repeats event 0 on every pass, and GUIEvent ignores it while the window lacks
        // focus or input is blocked, so the close is retried until it is accepted.
        if (GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2) || isToClose) {
            GUIEvent(0);
        }
    }

    /// <summary>
    /// The 16 empty slot frames are always drawn, so the grid shows even when the list is empty or
    /// the page has no entries.
    /// </summary>
    private void DrawAllFacility(List<Facility> facilitys) {
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[28], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[9]);

        if (facilitys == null || facilitys.Count <= 0) {
            return;
        }

        if (iStartFacility >= facilitys.Count) {
            return;
        }

        // iCount counts drawn slots; null entries are skipped without using a slot, so later
        // entries move forward and up to 16 non-null facilities fill the page.
        int iCount = 0;
        for (int i = iStartFacility; i < facilitys.Count; i++) {
            if (iCount >= 16) {//显示够了，就退出。
                break;
            }
            if (facilitys[i] == null) {
                continue;
            }
            GUI.DrawTexture(facilityNameBgRect[iCount], guiRes.images[129]);
            // The text style is chosen by the facility's quality, so iQuality is used directly as
            // an index into str14middleStyles.
            GUI.Label(facilityNameRect[iCount], facilitys[i].strName, CommonText.str14middleStyles[facilitys[i].iQuality]);
            if (facilitys[i].tex != null) {
                GUI.DrawTexture(facilityRect[iCount], facilitys[i].tex);
            }
            else {
                // Facilities whose icon is not loaded show a placeholder image.
                GUI.DrawTexture(facilityRect[iCount], guiRes.images[87]);
            }
            if (iSelectedFacility == i) {//表示选中
                GUI.DrawTexture(facilityRect[iCount], CommonTexture2.SelectFrameSquare);
            }
            // An invisible button laid over the cell catches the click; clicking the entry that is
            // already selected does nothing.
            if (GUI.Button(facilityRect[iCount], string.Empty, GUIStyle.none)) {
                if (iSelectedFacility != i) {
                    iSelectedFacility = i;
                    selectedFacility = facilitys[i];
                    // The buy requirement is worked out again on every new selection, before the
                    // preview model is swapped.
                    FacilityNeed.ComputeNeed(ref selectedFacility.buyNeed);
                    modelView.SetModel(selectedFacility.modelShow);
                }
            }
            iCount++;
        }
    }

    /// <summary>
    /// Selects the entry at iSelectedFacility through the manager's lookup and, if it exists,
    /// computes its buy need and shows its model; with an empty warehouse the selection stays null.
    /// </summary>
    public void SetCurrFacility() {
        selectedFacility = Control.homelandManager.GetFacility(iSelectedFacility, false);
        if (selectedFacility != null) {
            FacilityNeed.ComputeNeed(ref selectedFacility.buyNeed);
            modelView.SetModel(selectedFacility.modelShow);
        }
    }

    public GuiData GetGUIData() {
        return guiData;
    }

    public void GUIEvent(int eventType) {
        // The status type is recorded even when the event is then ignored for lack of focus or
        // input.
        Control.guiManager.currentGUIStatusType = eventType;
        if (guiData.isFocus && Control.inputManager.GetState()) {
            switch (eventType) {
                case 0:
                    Control.guiManager.CloseGUI();
                    break;
                case 1:
                    if (selectedFacility != null) {
                        Control.guiManager.OpenGUI(
                            FacilityLevelUpGUI.Instance().InitAttribute(
                                selectedFacility.iGuid,
                                selectedFacility.iTemplate,
                                selectedFacility.strNewModel,
                                selectedFacility.levelUpNeed, true));
                        // The window is only hidden, not freed, so it keeps its state while the
                        // level-up window is open.
                        guiData.isShow = false;
                    }
                    break;
                case 4:
                    if (selectedFacility != null) {
                        // Places a copy of the preview model at the manager's default position,
                        // attaches and registers a FacilityState under the facility's guid, then
                        // hands it to the move window with the facility's footprint.
                        GameObject tempObj = GameObject.Instantiate(selectedFacility.modelShow) as GameObject;//放在默认位置
                        tempObj.transform.position = Control.homelandManager.defaultPos;
                        FacilityState state = tempObj.AddComponent<FacilityState>();
                        state.InitData(selectedFacility);
                        Control.homelandManager.AddFacilityScript(selectedFacility.iGuid, state);
                        Control.guiManager.OpenGUI(FacilityMoveGUI.Instance().InitAttribute(selectedFacility.iGuid, tempObj.transform, selectedFacility.length, selectedFacility.width,true));
                        // The close is left to the next ShowWindow pass instead of closing here.
                        isToClose = true;
                    }
                    break;
                case 2:
                    // Paging moves the start index by a whole page and reloads icons and models
                    // for it; the selection is not changed, so the action buttons still act on the
                    // earlier choice even when it is on another page.
                    iStartFacility -= 16;
                    iCurrPage--;
                    Control.homelandManager.LoadFacilityIcons(iStartFacility, 16, false);
                    Control.homelandManager.LoadFacilityModels(iStartFacility, 16, false);
                    break;
                case 3:
                    iStartFacility += 16;
                    iCurrPage++;
                    Control.homelandManager.LoadFacilityIcons(iStartFacility, 16, false);
                    Control.homelandManager.LoadFacilityModels(iStartFacility, 16, false);
                    break;
                case 5:
                    break;
            }
        }
    }

    public void SetFoucs(bool ok) {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// The preview is updated only while the window has focus.
    /// </summary>
    public void Action() {
        if (guiData == null || !guiData.isFocus) {
            return;
        }
        if (modelView != null) {
            modelView.Update();
        }
    }

    public int CurrentClickButton() {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }
}
