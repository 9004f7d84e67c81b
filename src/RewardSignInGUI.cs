/*
 * Shows the sign-in reward list as a centered window of cells, four per row, inside a scrollable
 * area. Init works out every cell's rectangles once from Control.signInManager.rewards and loads
 * the box textures. Each frame, Action updates the scroll offset from the slider and Draw renders
 * the window through MainWindow. Button clicks go through GUIEvent, which claims a reward, opens a
 * RewardInfoGUI detail popup beside the clicked cell, or closes this window. Close frees the
 * resources and nulls gdata, so Init must run again before a later Open.
 */
using UnityEngine;

public class RewardSignInGUI : IGUI {
	private GUIResource guiRes;
	private GuiData gdata;
	private SliderControl sliderControl;
	private Rect rectSlider;
	private float fSliderY;
	private float fTotalHeight;
	
	public Texture2D texLightBox;
	public Texture2D texGrayBox;
	public Texture2D texFlashing;
	private Rect[] rectBG;
	private Rect[] rectIcon;
	private Rect[] rectName;
	private Rect[] rectTime;
	private Rect[] rectBtn;
	
	/// <summary>
	/// Index of the last clicked reward cell. GUIEvent and FlyGetRewardString both use it to index
	/// the rewards array and the cell rectangles.
	/// </summary>
	private int iSelectIndex;
	private int iPerRow = 4;
	/// <summary>
	/// Highlight frame in scroll-content coordinates. It stays a zero-size rectangle until an icon
	/// is clicked, so before then the frame draws nothing visible.
	/// </summary>
	private Rect rectSelect = new Rect();
	
	public RewardSignInGUI() {}
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_RewardSignInGUI;
		guiRes = new GUIResource("RewardSignInGUI", true, 0, 0);
		
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// Centers the window on screen using the layout size taken from the resource.
		gdata.x = (Screen.width - gdata.width)/2;
		gdata.y = (Screen.height - gdata.height)/2;
		
		int iNumber = 0;
		// With no rewards, the cell arrays stay null and the textures are not loaded. fTotalHeight
		// then comes out as zero.
		if( Control.signInManager.rewards != null && Control.signInManager.rewards.Length > 0 ) {
			iNumber = Control.signInManager.rewards.Length;
			rectBG = new Rect[iNumber];
			rectIcon = new Rect[iNumber];
			rectBtn = new Rect[iNumber];
			rectName = new Rect[iNumber];
			rectTime = new Rect[iNumber];
			
			for( int i = 0; i < iNumber; i++ ) {
				// The column is i mod iPerRow and the row is the integer quotient, each scaled by
				// the cell size in rect 153. Subtracting rect 27's origin makes positions relative
				// to the scroll group drawn at rect 27. For example, i = 5 gives column 1, row 1.
				float fPosX = i%iPerRow*guiRes.rects[153].width - guiRes.rects[27].x;
				float fPosY = (i-i%iPerRow)/iPerRow*guiRes.rects[153].height - guiRes.rects[27].y;
				rectBG[i] = new Rect(guiRes.rects[30].x+fPosX, guiRes.rects[30].y+fPosY, guiRes.rects[30].width, guiRes.rects[30].height);
				rectIcon[i] = new Rect(guiRes.rects[151].x+fPosX, guiRes.rects[151].y+fPosY, guiRes.rects[151].width, guiRes.rects[151].height);
				rectBtn[i] = new Rect(guiRes.rects[95].x+fPosX, guiRes.rects[95].y+fPosY, guiRes.rects[95].width, guiRes.rects[95].height);
				rectName[i] = new Rect(guiRes.rects[14].x+fPosX, guiRes.rects[14].y+fPosY, guiRes.rects[14].width, guiRes.rects[14].height);
				rectTime[i] = new Rect(guiRes.rects[15].x+fPosX, guiRes.rects[15].y+fPosY, guiRes.rects[15].width, guiRes.rects[15].height);
            }
			
			CommonTexture2.LoadSelectFrameSquare(true);
			texLightBox = Resources.Load("UI3/sys1_baoxiang_guan", typeof(Texture2D)) as Texture2D;
			texGrayBox = Resources.Load("UI3/sys1_baoxiang_kai", typeof(Texture2D)) as Texture2D;
			texFlashing = Resources.Load("UI3/sys1_tubiao_jinse", typeof(Texture2D)) as Texture2D;
		}
		
		// Height of the scrollable content is whole rows times the cell height. For example, 5
		// rewards give Ceil(5/4) = 2 rows.
		fTotalHeight = Mathf.Ceil((float)iNumber/iPerRow) * guiRes.rects[153].height;
		// The slider reads input in screen coordinates, so the scroll area is offset by the window
		// position.
		rectSlider = new Rect(gdata.x + guiRes.rects[27].x, gdata.y + guiRes.rects[27].y, guiRes.rects[27].width, guiRes.rects[27].height);
		sliderControl = new SliderControl(rectSlider, Control.inputManager);
	}
	private void Free()
	{
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		sliderControl = null;
		
		CommonTexture2.LoadSelectFrameSquare(false);
		// Releases the textures and the shared select frame that Init loaded.
		Resources.UnloadAsset(texLightBox);
		Resources.UnloadAsset(texGrayBox);
		Resources.UnloadAsset(texFlashing);
		Graphics.FreeFlyIconAndString();
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
    public void Close()
	{
		Free();
	}
	public void Action()
	{
		if (gdata != null && gdata.isShow) {
			if (gdata.isFocus) {
				if (Control.signInManager.rewards != null ) {
					// Scrolling follows input only while this window has focus. The returned
					// offset shifts the content group in MainWindow.
					fSliderY = sliderControl.SliderUpDown(fTotalHeight, 0, false);
				}
			}
		}
	}
	public void Draw()
	{
		if (gdata != null && gdata.isShow) {
			// Drawn with no style, so only the textures drawn in MainWindow are visible. The
			// window is brought to the front every frame.
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}
	private void MainWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33],guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34],guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35],guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36],guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37],guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38],guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
		GUI.Label(guiRes.rects[18], "拜访奖励", CommonText.str22middleStyles[0]);
		
		GUI.DrawTexture(guiRes.rects[46],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[47],guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49],guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[51],guiRes.images[51]);
		GUI.DrawTexture(guiRes.rects[52],guiRes.images[52]);
		GUI.DrawTexture(guiRes.rects[53],guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54],guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[55],guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[57],guiRes.images[57]);
		
		// Returns right after the close event so no more drawing follows the close request.
		if (GUI.Button(guiRes.rects[19], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent(2);
			return;
		}
		
		GUI.BeginGroup(guiRes.rects[27]);
		{
			// The inner group is as tall as all rows and is shifted by fSliderY. The outer group
			// clips it to the visible area of rect 27.
			GUI.BeginGroup(new Rect(0, fSliderY, guiRes.rects[27].width, fTotalHeight));
			{
				// The visible viewport, expressed in the inner group's coordinates; it is passed
				// to the flash effect along with the icon rect shifted by fSliderY.
				Rect rect = new Rect(0, -fSliderY, guiRes.rects[27].width, guiRes.rects[27].height);
				
				if( Control.signInManager.rewards != null ) {
					for( int i = 0; i < Control.signInManager.rewards.Length; i++ ) {
						// A null entry leaves its cell empty.
						if(Control.signInManager.rewards[i] == null) continue;
						GUI.DrawTexture(rectBG[i], guiRes.images[30]);
						if (texLightBox != null) {
							GUI.DrawTexture(rectIcon[i], texLightBox);
						}
						GUI.Label(rectName[i], "拜访次数：", CommonText.str18leftStyles[14]);
						GUI.Label(rectTime[i], string.Empty + Control.signInManager.rewards[i].iSignInQianDaoTimes, CommonText.str18leftStyles[10]);
						
						// Only rewards with isSignInFlag get the flash and a working claim button.
						// Others show a gray button whose result is ignored.
						if (Control.signInManager.rewards[i].isSignInFlag) {
							Graphics.DrawFlashTexture(rect, new Rect(rectIcon[i].x, rectIcon[i].y+fSliderY, rectIcon[i].width, rectIcon[i].height), texFlashing);
							if (GUI.Button(rectBtn[i], "兑换", CommonStyle.buttonStyle2)) {
								// Both buttons act only when sliderControl.IsClick holds, so the
								// slider decides whether a press inside the scroll area counts.
								if (sliderControl.IsClick) {
									iSelectIndex = i;
									GUIEvent(0);
								}
							}
						} else {
							GUI.Button(rectBtn[i], "兑换", CommonStyle.buttonGrayStyle2);
						}
						if (GUI.Button(rectIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
							if (sliderControl.IsClick) {
								iSelectIndex = i;
								GUIEvent(1);
							}
						}
					}
				}
				
				// Drawn after all cells so the highlight sits on top of the chosen cell.
				GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);
				// Draws the tips queued by FlyGetRewardString inside the scrolled content.
				Graphics.DrawFlyString();
			}
			GUI.EndGroup();	
		}
		GUI.EndGroup();
	}
	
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
		// The status type is recorded before the focus and input check, so it is set even when the
		// event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if(!gdata.isFocus || !Control.inputManager.GetState()) {
			return;
		}
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		// Any open detail popup is closed first, so a new popup replaces the old one.
		Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
		if (eventType == 0) {
			// Claims the selected reward, identified by its iSignInQianDaoTimes count rather than
			// by its index.
			Control.signInManager.GetAward(true, Control.signInManager.rewards[iSelectIndex].iSignInQianDaoTimes, null);
		}
		else if (eventType == 1) {
			// Screen x of the popup is the window x plus the scroll-area x plus the cell's right
			// edge, so the popup opens just right of the cell.
			int x = (int)(gdata.x + guiRes.rects[27].x + rectBG[iSelectIndex].x + rectBG[iSelectIndex].width);
			rectSelect = rectBG[iSelectIndex];
			RewardInfoGUI rewardInfoGUI = new RewardInfoGUI(rectBG[iSelectIndex].width, "拜访奖励");
			rewardInfoGUI.SetShowContent(Control.signInManager.rewards[iSelectIndex], x);
			Control.guiManager.OpenGUI(rewardInfoGUI);
		}
		else if (eventType == 2) {
			Control.guiManager.CloseGUI(GUIDef.GUI_RewardSignInGUI);
		}
	}
	
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		sliderControl.SetFoucs(ok);
	}
	public void FlyGetRewardString()
	{
		// The tip area starts at the cell's top-left corner and is twice the cell width and half
		// its height, in the same coordinates as the cells.
		Rect tipPosition = new Rect(rectBG[iSelectIndex].x, rectBG[iSelectIndex].y, 2*rectBG[iSelectIndex].width, rectBG[iSelectIndex].height/2);
		Graphics.AddStringReadyToFly(Control.signInManager.rewards[iSelectIndex].TipsForPerLine(), gdata, tipPosition, 2f, 0, null);
	}
}
