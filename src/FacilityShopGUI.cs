/// <summary>
/// A singleton IMGUI window for the homeland facility shop. It lays out a 4x4 grid of facility
/// slots paged 16 at a time, previews the selected facility's model, and shows that facility's
/// purchase requirements with a buy button. Init builds every slot rect from the GUIResource
/// layout, then either asks homelandManager to initialise the shop list or calls InitFaciltiyShop
/// directly, which resets paging and selection and loads the first page. Each frame Draw runs
/// ShowWindow, which draws the frame, the grid through DrawAllFacility and the requirements through
/// DrawBuyNeed; every click goes through GUIEvent. Close hides the window and calls Free, which
/// releases resources and clears the singleton.
/// </summary>
public class FacilityShopGUI : IGUI
{
    /// <summary>
    /// Preview of the selected facility's model; its model is swapped on selection and it is ticked
    /// from Action.
    /// </summary>
    ModelView modelView;
	GuiData guiData;
	GUIResource guiRes;
    
    UnityEngine.Rect[] facilityRect;            //设施图片位置
    UnityEngine.Rect[] facilityNameRect;        //设施名称位置
    /// <summary>
    /// Backgrounds behind each slot's name label, one per grid slot, placed with the same offset
    /// from the slot as in the layout.
    /// </summary>
    UnityEngine.Rect[] facilityNameBgRect;
    

    /// <summary>
    /// Index into the full shop list of the first facility on the current page; it starts at 0 and
    /// only moves in steps of 16.
    /// </summary>
    private int iStartFacility;
    /// <summary>
    /// Absolute index in the full shop list, not a slot index, so the highlight in DrawAllFacility
    /// appears only on the page that holds it.
    /// </summary>
    private int iSelectedFacility;
    /// <summary>
    /// Pages are 1-based; iCurrPage ranges from 1 to iMaxPage and gates the page buttons.
    /// </summary>
    private int iMaxPage;
    private int iCurrPage;

    /// <summary>
    /// Cached selection; null until SetCurrFacility or a slot click finds a facility, which
    /// switches the requirement panel to zeros and a grey button.
    /// </summary>
    private Facility selectedFacility;

    /// <summary>
    /// Prop id set when a requirement icon is clicked and read by GUIEvent case 4.
    /// </summary>
    private int iSelectedPropsId;
    /// <summary>
    /// Three prop slots, matching the cap of three props drawn in DrawBuyNeed.
    /// </summary>
    private UnityEngine.Rect[] upPropIconRect;
    private UnityEngine.Rect[] upPropNumberRect;

    #region 单例及构造

    /// <summary>
    /// Cleared in Free, so the next Instance call builds a fresh object that needs Init again.
    /// </summary>
    private static FacilityShopGUI mountGUI;
    private FacilityShopGUI() { }

    /// <summary>
    /// Only constructs the object; Init must run before Draw, since the fields stay null until
    /// then.
    /// </summary>
    public static FacilityShopGUI Instance()
    {
        if (mountGUI == null)
        {
            mountGUI = new FacilityShopGUI();
        }
        return mountGUI;
    }

    #endregion

    public void Init()
    {
        guiRes = new GUIResource("FacilityShopGUI");

		guiData = new GuiData();
        guiData.isShow		= false;
		guiData.id			= GUIDef.GUI_FacilityShopGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
		guiData.width		= guiRes.width;	
		guiData.height		= guiRes.height;
        guiData.isSingleUI = true;

        // Rect 48 is offset by the window origin to get screen coordinates for the model viewport,
        // while other rects are drawn relative to the window.
        UnityEngine.Rect rect = guiRes.rects[48];
        rect.x += guiData.x;
        rect.y += guiData.y;
        modelView = new ModelView(rect, null, 8, ViewMode.ViewPortMode, 0.7f);
        modelView.SetModelHeight(-1.5f);

        
		//设施
		facilityRect		= new UnityEngine.Rect[16];
        facilityNameRect	= new UnityEngine.Rect[16];
        facilityNameBgRect = new UnityEngine.Rect[16];

        // Offsets of the name and name-background rects from the template slot rect 49, reused so
        // every slot keeps the same internal layout.
        float fNameXoff = guiRes.rects[53].x - guiRes.rects[49].x;
        float fNameYoff = guiRes.rects[53].y - guiRes.rects[49].y;

        float fBgXoff = guiRes.rects[52].x - guiRes.rects[49].x;
        float fBgYoff = guiRes.rects[52].y - guiRes.rects[49].y;

		// Column is iIndex % 4, row is iIndex / 4, stepped by rect 51's size; e.g. iIndex 6 gives
		// column 2, row 1, so x = rect49.x + 2 * width and y = rect49.y + 1 * height.
		for(int iIndex=0;iIndex<16;++iIndex)
		{
			facilityRect[iIndex]		= guiRes.rects[49];
            facilityRect[iIndex].x		= guiRes.rects[49].x + iIndex % 4 * guiRes.rects[51].width;
			facilityRect[iIndex].y		= guiRes.rects[49].y + iIndex / 4 * guiRes.rects[51].height;
			

			facilityNameRect[iIndex]	= guiRes.rects[53];
            facilityNameRect[iIndex].x  = facilityRect[iIndex].x + fNameXoff;
            facilityNameRect[iIndex].y  = facilityRect[iIndex].y + fNameYoff;

            facilityNameBgRect[iIndex] = guiRes.rects[52];
            facilityNameBgRect[iIndex].x = facilityRect[iIndex].x + fBgXoff;
            facilityNameBgRect[iIndex].y = facilityRect[iIndex].y + fBgYoff;
		}

        upPropIconRect = new UnityEngine.Rect[3];
        upPropNumberRect = new UnityEngine.Rect[3];

        // Each requirement prop uses one icon rect and one count rect from the layout, paired by
        // position.
        upPropIconRect[0] = guiRes.rects[61];
        upPropIconRect[1] = guiRes.rects[64];
        upPropIconRect[2] = guiRes.rects[67];

        upPropNumberRect[0] = guiRes.rects[63];
        upPropNumberRect[1] = guiRes.rects[66];
        upPropNumberRect[2] = guiRes.rects[69];

        // Paired with LoadSelectFrameSquare(false) in Free; the frame texture is used to highlight
        // the selected slot.
        CommonTexture2.LoadSelectFrameSquare(true);

        // 如果尚未初始化家园商店,则进行初始化
        if (!Control.homelandManager.HadGetFacilityInShop)
            Control.homelandManager.HandleInitShop(true, null);
        else
            InitFaciltiyShop();
    }

    public void InitFaciltiyShop()
    {
        // Integer division rounds up to whole pages: 16 facilities give 15/16 + 1 = 1 page, 17
        // give 16/16 + 1 = 2, and 0 give -1/16 + 1 = 1, since C# truncates toward zero.
        iMaxPage = (Control.homelandManager.GetFacilityCount(true) - 1) / 16 + 1;
        iCurrPage = 1;

        iStartFacility = 0;
        iSelectedFacility = 0;

        // Loads icons and models only for the 16 entries of the visible page, starting at the
        // first.
        Control.homelandManager.LoadFacilityIcons(iStartFacility, 16, true);
        Control.homelandManager.LoadFacilityModels(iStartFacility, 16, true);

        // Selects list index 0 and computes its needs and model.
        SetCurrFacility();
    }

    public void Free()
	{
		//释放所有缓冲的资源
        modelView.Free();
        guiRes.Free();
        // Releases the facility resources the page loads requested, then clears the singleton so a
        // reopen starts from Init.
        Control.homelandManager.FreeAllFacilityResources(true);
        mountGUI = null;

        CommonTexture2.LoadSelectFrameSquare(false);
	}
	
	/// <summary>
	/// 开启接口
	/// </summary>
	public void Open()
	{
		guiData.isShow = true;	
	}

	/// <summary>
	/// 关闭接口
	/// </summary>
	public void Close()
	{
		guiData.isShow = false;
        // Closing frees everything, so reopening needs Instance followed by Init.
        Free();
	}
	
	/// <summary>
	/// 绘制接口
	/// </summary>
	public void Draw()
	{
		// The null check keeps Draw harmless if it is called before Init.
		if(null!=guiData && guiData.isShow)
		{
			// An untitled window with no style; all content comes from ShowWindow.
			UnityEngine.GUI.Window(guiData.id, new UnityEngine.Rect(guiData.x, guiData.y, guiData.width,guiData.height), ShowWindow, string.Empty, UnityEngine.GUIStyle.none);
		}
	}
	
	/// <summary>
	/// 窗口回调
	/// </summary>
	private void ShowWindow(int iWindowID)
	{
        UnityEngine.GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[24], guiRes.images[15]);

        // 界面左侧
        UnityEngine.GUI.DrawTexture(guiRes.rects[129], guiRes.images[129]);
        UnityEngine.GUI.Label(guiRes.rects[130], "购买需求", CommonText.str18middleStyles[14]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[131], guiRes.images[131]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[132], guiRes.images[131]);

        // 红色按钮
        UnityEngine.GUI.DrawTexture(guiRes.rects[133], guiRes.images[133]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[14], guiRes.images[133]);

		//设施背景
		UnityEngine.GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[4],guiRes.images[4]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[8],guiRes.images[8]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[41], guiRes.images[133]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);

        // 界面右侧
        UnityEngine.GUI.DrawTexture(guiRes.rects[16], guiRes.images[3]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[17], guiRes.images[4]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[18], guiRes.images[8]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[19], guiRes.images[39]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[20], guiRes.images[40]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[21], guiRes.images[133]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[22], guiRes.images[45]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[23], guiRes.images[46]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);

        UnityEngine.GUI.Label(guiRes.rects[100], "家园商城", CommonText.str18middleStyles[0]);
        
        UnityEngine.GUI.DrawTexture(guiRes.rects[42], guiRes.images[2]);
        UnityEngine.GUI.Label(guiRes.rects[47], "实物效果", CommonText.str18middleStyles[0]);

        DrawAllFacility(Control.homelandManager.FacilityInShop);

        UnityEngine.GUI.DrawTexture(guiRes.rects[43], guiRes.images[129]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[44], guiRes.images[44]);

        //label
        UnityEngine.GUI.DrawTexture(guiRes.rects[56], guiRes.images[129]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);

        UnityEngine.GUI.DrawTexture(guiRes.rects[61], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[64], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[67], guiRes.images[9]);

        UnityEngine.GUI.Label(guiRes.rects[70], "道具：", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[30], "已有数量：", CommonText.str18leftStyles[14]);
        UnityEngine.GUI.Label(guiRes.rects[32], "最大数量：", CommonText.str18leftStyles[14]);

        // 需求
        if (null != selectedFacility)
        {
            UnityEngine.GUI.Label(guiRes.rects[31], "" + selectedFacility.HadCount, CommonText.str18rightStyles[2]);
            // The max-count label takes its colour style from the facility's iHadColor.
            UnityEngine.GUI.Label(guiRes.rects[33], "" + selectedFacility.iMaxCount, CommonText.str18rightStyles[selectedFacility.iHadColor]);

            // isFull is true once HadCount reaches iMaxCount, and it keeps the buy button grey.
            DrawBuyNeed(selectedFacility.buyNeed, selectedFacility.iMaxCount <= selectedFacility.HadCount);
        }
        else
        {
            // With no selection the panel shows zeros and a grey buy button whose click result is
            // ignored.
            UnityEngine.GUI.Label(guiRes.rects[31], "0", CommonText.str18rightStyles[2]);
            UnityEngine.GUI.Label(guiRes.rects[33], "0", CommonText.str18rightStyles[2]);

            UnityEngine.GUI.Label(guiRes.rects[55], "0", CommonText.str18rightStyles[2]);
            UnityEngine.GUI.Label(guiRes.rects[60], "0", CommonText.str18rightStyles[2]);

            UnityEngine.GUI.Button(guiRes.rects[75], "购买", CommonStyle.buttonGrayStyle2);
        }

        // 左翻页
        if (iCurrPage > 1)
        {
            if (UnityEngine.GUI.Button(guiRes.rects[54], string.Empty, CommonStyle.leftPageButtonStyle2))
            {
                GUIEvent(2);
            }
        }
        else
        {
            // GUI.enabled is switched off only around the grey page button and restored at once,
            // so later controls stay clickable.
            UnityEngine.GUI.enabled = false;
            UnityEngine.GUI.Button(guiRes.rects[54], string.Empty, CommonStyle.leftPageButtonStyle2);
            UnityEngine.GUI.enabled = true;
        }

        // 右翻页
        if (iCurrPage < iMaxPage)
        {
            if (UnityEngine.GUI.Button(guiRes.rects[58], string.Empty, CommonStyle.rightPageButtonStyle2))
            {
                GUIEvent(3);
            }
        }
        else
        {
            UnityEngine.GUI.enabled = false;
            UnityEngine.GUI.Button(guiRes.rects[58], string.Empty, CommonStyle.rightPageButtonStyle2);
            UnityEngine.GUI.enabled = true;
        }
        
		// Page label, e.g. "2/3".
		UnityEngine.GUI.Label(guiRes.rects[59], iCurrPage + "/" + iMaxPage, CommonText.str18middleStyles[2]);
		
		//x
		if(UnityEngine.GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2))
		{
            // Event 0 closes the window through the GUI manager.
            GUIEvent(0);
		}
		
	}

    /// <summary>
    /// Fills the requirement panel: money and ingot amounts, up to three prop icons with counts,
    /// and a buy button. The button is live only when need.isSatisfy is true and the facility is
    /// not full; otherwise a grey button is drawn and its click is ignored.
    /// </summary>
    private void DrawBuyNeed(FacilityNeed need, bool isFull)
    {
        if (need == null)
        {
            UnityEngine.GUI.Label(guiRes.rects[55], "0", CommonText.str18rightStyles[2]);
            UnityEngine.GUI.Label(guiRes.rects[60], "0", CommonText.str18rightStyles[2]);
            UnityEngine.GUI.Button(guiRes.rects[75], "购买", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            //非元宝时需要显示“或者”
            if (!need.IsGoldenIngot)
                UnityEngine.GUI.DrawTexture(guiRes.rects[71], guiRes.images[71]);

            // Each amount's label style is chosen by the colour index the need carries.
            UnityEngine.GUI.Label(guiRes.rects[55], "" + need.iMoney, CommonText.str18rightStyles[need.iMoneyColor]);
            UnityEngine.GUI.Label(guiRes.rects[60], "" + need.Ingot, CommonText.str18rightStyles[need.iIngotColor]);


            if (null != need.props)
            {
                for (int i = 0; i < need.props.Length; ++i)
                {
                    // Only three prop rects exist, so extra props are not drawn.
                    if (i >= 3)  //最大数量为3
                        break;
                    if (null == need.props[i])
                        continue;

                    if (null != need.props[i].icon)
                        UnityEngine.GUI.DrawTexture(upPropIconRect[i], need.props[i].icon);
                    UnityEngine.GUI.Label(upPropNumberRect[i], "" + need.props[i].iNeedCount, CommonText.str14rightStyles[need.props[i].iColor]);

                    // An invisible button over the icon makes the prop clickable to open its
                    // details.
                    if (UnityEngine.GUI.Button(upPropIconRect[i], string.Empty, UnityEngine.GUIStyle.none))
                    {
                        iSelectedPropsId = need.props[i].iProp;
                        GUIEvent(4);
                    }
                }
            }

            if (need.isSatisfy && !isFull)
            {
                if (UnityEngine.GUI.Button(guiRes.rects[75], "购买", CommonStyle.buttonStyle2))
                {
                    GUIEvent(1);
                }
            }
            else
            {
                UnityEngine.GUI.Button(guiRes.rects[75], "购买", CommonStyle.buttonGrayStyle2);
            }
        }
    }

    /// <summary>
    /// Always draws the 16 slot backgrounds, then fills slots from iStartFacility onward. Null list
    /// entries are skipped without using a slot, so later entries move forward and more than 16
    /// list positions may be walked for one page.
    /// </summary>
    private void DrawAllFacility(System.Collections.Generic.List<Facility> facilitys)
    {
        UnityEngine.GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[10], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[11], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[12], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[13], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[1], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[5], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[6], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[7], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[27], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[28], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[34], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[35], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[36], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[37], guiRes.images[9]);
        UnityEngine.GUI.DrawTexture(guiRes.rects[38], guiRes.images[9]);

        if (null == facilitys || facilitys.Count <= 0)
            return;

        // A start past the end of the list leaves an empty page of backgrounds.
        if (iStartFacility >= facilitys.Count)
            return;

        int iIndex = 0;
        for (int i = iStartFacility; i < facilitys.Count; ++i)
        {
            if (iIndex >= 16)
                break;
            if (null == facilitys[i])
                continue;

            // Name style is picked by the facility's quality index.
            UnityEngine.GUI.DrawTexture(facilityNameBgRect[iIndex], guiRes.images[129]);
            UnityEngine.GUI.Label(facilityNameRect[iIndex], facilitys[i].strName, CommonText.str14middleStyles[facilitys[i].iQuality]);

            if (null != facilitys[i].tex)
            {
                UnityEngine.GUI.DrawTexture(facilityRect[iIndex], facilitys[i].tex);
            }
            else
            {
                // Fallback image while the facility texture is not loaded.
                UnityEngine.GUI.DrawTexture(facilityRect[iIndex], guiRes.images[87]);
            }

            if (iSelectedFacility == i)
            {
                UnityEngine.GUI.DrawTexture(facilityRect[iIndex], CommonTexture2.SelectFrameSquare);
            }

            if (UnityEngine.GUI.Button(facilityRect[iIndex], string.Empty, UnityEngine.GUIStyle.none))
            {
                // Re-clicking the selected slot does nothing; a new selection recomputes the buy
                // needs and swaps the preview model.
                if (iSelectedFacility != i)
                {
                    iSelectedFacility = i;
                    selectedFacility = facilitys[i];

                    FacilityNeed.ComputeNeed(ref selectedFacility.buyNeed);
                    modelView.SetModel(selectedFacility.modelShow);
                }
            }

            ++iIndex;
        }
    }

    /// <summary>
    /// Looks the facility up through homelandManager by the absolute index; on null,
    /// selectedFacility becomes null and the previous model stays in the view.
    /// </summary>
    public void SetCurrFacility()
    {
        selectedFacility = Control.homelandManager.GetFacility(iSelectedFacility, true);
        if (null != selectedFacility)
        {
            FacilityNeed.ComputeNeed(ref selectedFacility.buyNeed);
            modelView.SetModel(selectedFacility.modelShow);
        } 
    }

    /// <summary>
    /// 获取界面数据接口
    /// </summary>
    public GuiData GetGUIData()
    {
        return guiData;
    }

    public void GUIEvent(int eventType)
    {
        // The status type is recorded even when the event is then ignored for lack of focus or
        // input.
        Control.guiManager.currentGUIStatusType = eventType;

        if (!guiData.isFocus || !Control.inputManager.GetState())
            return;

        switch (eventType)
        {
            case 0:	//关闭	
                Control.guiManager.CloseGUI();
                break;
            case 1: //购买
                if (null != selectedFacility)
                {
                    // Ingot purchases first open a confirmation dialog carrying the template id;
                    // other purchases go straight to HandleBuyFacility.
                    if (null != selectedFacility.buyNeed && selectedFacility.buyNeed.IsGoldenIngot)
                    {
                        object[] data = new object[] { selectedFacility.iTemplate };
                        ConsumeIngotInHomelandQuestion isQuestion = new ConsumeIngotInHomelandQuestion(EIngotConsInHomeland.EBuyFacility, data);
                        // Wraps the name in a rich-text colour tag matching its quality colour.
                        string strName = string.Format("<color={0}>{1}</color>",
                            Utils.ColorToHex(CommonText.textColors[selectedFacility.iQuality]),
                            selectedFacility.strName);
                        QuestionGUI isQuestionGUI = new QuestionGUI(
                            string.Format("确认消耗<color=yellow>金元宝X{0}</color>购买{1}", selectedFacility.buyNeed.Ingot, strName),
                            isQuestion);
                        Control.guiManager.OpenGUI(isQuestionGUI);
                    }
                    else
                    {
                        Control.homelandManager.HandleBuyFacility(true, selectedFacility.iTemplate);
                    }
                }
                break;
            case 2: //上一页
                // Paging moves the start by one page and reloads that page's icons and models; the
                // selection is kept, so it may sit on another page.
                iStartFacility -= 16;
                --iCurrPage;
                Control.homelandManager.LoadFacilityIcons(iStartFacility, 16, true);
                Control.homelandManager.LoadFacilityModels(iStartFacility, 16, true);
                break;
            case 3:	//下一页 
                iStartFacility += 16;
                ++iCurrPage;
                Control.homelandManager.LoadFacilityIcons(iStartFacility, 16, true);
                Control.homelandManager.LoadFacilityModels(iStartFacility, 16, true);
                break;
            case 4: //打开道具详细信息界面
                // Only a positive prop id opens the info window.
                if (iSelectedPropsId > 0)
                {
                    Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectedPropsId));
                }
                break;
            // Event 5 has no action.
            case 5:
                break;  
            default: break;
        }
    }
    
    /// <summary>
    /// 设置焦点的UI
    /// </summary>
    public void SetFoucs(bool ok)
    {
        // Focus gates both GUIEvent and the per-frame model update in Action.
        guiData.isFocus = ok;
    }


    /// <summary>
    /// 界面单帧回调刷新接口
    /// </summary>
    public void Action()
    {
        // The model preview only updates while this window has focus.
        if (null == guiData || !guiData.isFocus)
            return;
        
        //显示模型
        if (null != modelView)
            modelView.Update();
    }

    /// <summary>
    /// 提示框
    /// </summary>
    public int CurrentClickButton() { return -1; }

    /// <summary>
    /// Draws nothing.
    /// </summary>
    public void DrawHintBox(UnityEngine.Rect targetposition, bool showme, HintType type) { }
}
