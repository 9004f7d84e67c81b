/*
 * Shows a scrollable row of pet dungeons in a window, with the centered entry's description, a
 * toolbar marker and action buttons. The static list of dungeons is filled by InitPetFubenInfo
 * from a message. InitPetFuben then marks each entry open or locked against the player's level and
 * loads icons around the centered entry. Action turns horizontal drags inside touchRect into a
 * pixel offset (fStartX) that DrawCrossings uses to slide the row; on release it snaps to a new
 * centered index. Icons load and free lazily, so only a window of entries near the center keeps
 * textures in memory.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class PetFubenGUI : IGUI {
    private GuiData guiData;
	private GUIResource guiRes;
	private GUIStyle toolbarStyle;
	private GUIStyle selectedStyle;
	/// <summary>
	/// Screen rectangle for the toolbar; InitPetFuben sizes it to the number of dungeons, so it is
	/// unset until that runs.
	/// </summary>
	private Rect toolbarRect;
	/// <summary>
	/// One entry per dungeon; only its length matters for sizing toolbarRect.
	/// </summary>
	private string[] toolbarLabel;
	/// <summary>
	/// Touch position at the last accepted move step, used as the base for the next horizontal
	/// delta.
	/// </summary>
	private Vector2 lastTouchPos = Vector2.zero;
	/// <summary>
	/// True only when the current touch began inside touchRect; moves that start elsewhere are
	/// ignored.
	/// </summary>
	private bool isTouchRightRect = false;
	/// <summary>
	/// Set once a move passes the distance threshold; only then does the end of the touch snap the
	/// row.
	/// </summary>
	private bool isTouchMove = false;
	/// <summary>
	/// iLoadedFirstIcon and iLoadedLastIcon bound the inclusive index range of dungeons whose icon
	/// textures are loaded.
	/// </summary>
	private int iLoadedLastIcon = 0;
	private int iLoadedFirstIcon = 0;
	/// <summary>
	/// Horizontal drag offset in pixels for the current gesture; DrawCrossings adds it to every
	/// entry's x, and it is reset to zero when the touch ends.
	/// </summary>
	private float fStartX = 0;
	/// <summary>
	/// Width of one slot in the row, taken from rect 33; drag distances are converted to index
	/// steps with it.
	/// </summary>
	private float fSingleWidth = 0;
	/// <summary>
	/// Index of the centered dungeon in allFubens; clamped to the list range after each drag.
	/// </summary>
	private int iMiddle = 0;
	/// <summary>
	/// Drag area in screen coordinates: rect 32 moved by the window origin in Init.
	/// </summary>
	private Rect touchRect;
	
    /// <summary>
    /// Singleton instance; Close clears it so the next Instance() call builds a fresh object, while
    /// allFubens stays cached.
    /// </summary>
    private static PetFubenGUI petFubenGUI = null;
    /// <summary>
    /// Shared across instances, so data received once survives closing and reopening the window.
    /// </summary>
    private static List<PetFuben> allFubens;
	
	/// <summary>
	/// Drag distance not yet spent on preloading; each time it passes three quarters of a slot, one
	/// more icon at the edge of the loaded range is loaded and that amount is taken off.
	/// </summary>
	private float fTouchMove = 0;
	
    private PetFubenGUI() {
    }

    public static PetFubenGUI Instance() {
        if (petFubenGUI == null) {
            petFubenGUI = new PetFubenGUI();
        }
        return petFubenGUI;
    }
	
	/// <summary>
	/// Must run before Open: it builds the resources and styles every other method reads.
	/// </summary>
	public void Init() {
		guiData = new GuiData ();
		guiData.isShow = false;  
		guiData.id = GUIDef.GUI_PetFubenGUI;
		guiData.isSingleUI = true;
		
		guiRes = new GUIResource ("PetFubenGUI", true, -1, -1);
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = (int)guiRes.width;
        guiData.height = (int)guiRes.height;
		
		toolbarStyle = new GUIStyle ();
		toolbarStyle.normal.textColor = new Color(0.8745098f, 0.7411765f, 0.35686275f, 1f);
		toolbarStyle.onNormal.textColor = Color.white;
		toolbarStyle.font = CommonFont.commonFont;
        toolbarStyle.fontSize = CommonFont.bigSize;
		toolbarStyle.alignment = TextAnchor.MiddleCenter;
		toolbarStyle.normal.background = guiRes.images[4];
		toolbarStyle.onNormal.background = guiRes.images[6];
		
		selectedStyle = new GUIStyle ();
		selectedStyle.alignment = TextAnchor.MiddleCenter;
		selectedStyle.active.background = guiRes.images[40];
		
		// Slot width and touch area both come from the layout resource; touchRect is shifted by
		// the window origin because touch positions are in screen space while layout rects are
		// window-relative.
		fSingleWidth = guiRes.rects[33].width;
		touchRect = guiRes.rects[32];
		touchRect.x += guiData.x;
		touchRect.y += guiData.y;
		// With no cached list, a request goes out through the pet manager and the toolbar and icon
		// window stay unset here; with a cached list, setup runs at once.
		if(allFubens == null) {
			PlayerManager.petManager.HandleGetPetFubenInfo(true, null);
		}else {
			InitPetFuben();
		}
	}
	
    public void Open() {
        guiData.isShow = true;
    }

    /// <summary>
    /// Frees all icon textures and drops the singleton; allFubens is kept, so reopening skips the
    /// request in Init.
    /// </summary>
    public void Close() {
		FreeIcons();
        guiData.isShow = false;
		petFubenGUI = null;
		guiData = null;
		toolbarStyle = null;
		selectedStyle = null;
		
        guiRes.Free();
    }
	
    /// <summary>
    /// Works only while this window is shown, is the GUI manager's current GUI, and has at least
    /// one dungeon.
    /// </summary>
    public void Action() {
        if (guiData == null || !guiData.isShow) {
            return;
        }
		if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id) {
            return;
        }
		if(allFubens == null || allFubens.Count < 1) {
			return;
		}
		if (Control.inputManager.GetTouchCount() > 0) {
            Vector2 touchPos = Control.inputManager.GetTouchPos(0);
            // Flips y so the touch point matches GUI coordinates, where y grows downward, before
            // testing it against touchRect.
            touchPos.y = Screen.height - touchPos.y;
			switch(Control.inputManager.GetTouch(0).phase) {
			case TouchPhase.Began:
				if(touchRect.Contains(touchPos)) {
					isTouchRightRect = true;
					lastTouchPos = touchPos;
				}else {
					isTouchRightRect = false;
				}
				break;
			case TouchPhase.Moved:
				// Small jitters are ignored: a step counts only once the finger has moved more
				// than 20 pixels (straight-line, including vertical) from the last accepted point,
				// and only its horizontal part is applied.
				if(isTouchRightRect && Vector2.Distance(lastTouchPos, touchPos) > 20) {
					isTouchMove = true;
					fStartX += touchPos.x - lastTouchPos.x;
					fTouchMove += touchPos.x - lastTouchPos.x;
					// Dragging right reveals lower indices, so the icon just before the loaded
					// range is loaded; dragging left loads the one after it. Example with a slot
					// width of 100: the threshold is 75, a 90-pixel drag loads one icon and leaves
					// 15 carried over.
					if(fTouchMove >= (fSingleWidth * 0.75f)) {
						int iFirstIcon = iLoadedFirstIcon - 1;
						if(iFirstIcon >= 0) {
							LoadCrossingIcon(allFubens[iFirstIcon]);
							iLoadedFirstIcon = iFirstIcon;
						}
						fTouchMove -= (fSingleWidth * 0.75f);
					}else if(fTouchMove <= (-fSingleWidth * 0.75f)) {
						int iLastIcon = iLoadedLastIcon + 1;
						if (iLastIcon < allFubens.Count) {
							LoadCrossingIcon(allFubens[iLastIcon]);
							iLoadedLastIcon = iLastIcon;
						}
						fTouchMove += (fSingleWidth * 0.75f);
					}
					lastTouchPos = touchPos;
				}
				break;
			case TouchPhase.Ended:
				if(isTouchMove) {
					// Converts the drag offset into whole slots, rounding at half a slot. Example
					// with a width of 100: fStartX 170 gives 1 plus 1 for the 0.7 remainder, so 2;
					// fStartX -230 gives -2, and the -0.3 remainder adds nothing. C# % keeps the
					// sign of fStartX, which is why the negative branch checks below -0.5.
					int iChange = (int)(fStartX / fSingleWidth);
					bool bIsMoveLeft = false;
					float fLeft = (fStartX % fSingleWidth) / fSingleWidth;
					if(fLeft >= 0) {
						iChange += (fLeft > 0.5) ? 1 : 0;
					}else {
						bIsMoveLeft = true;
						iChange += (fLeft < -0.5) ? -1 : 0;
					}
					
					// A positive drag (right) lowers the centered index. In the examples, 170
					// moves iMiddle from 5 to 3 and -230 moves it from 2 to 4; Clamp keeps it
					// inside the list.
					iMiddle -= iChange;
					iMiddle = Mathf.Clamp(iMiddle, 0, allFubens.Count - 1);
					// Makes sure the centered entry and up to two neighbours on each side have
					// icons, then widens the loaded range to cover them.
					for (int i = Mathf.Max(0, iMiddle - 2); i <= Mathf.Min(allFubens.Count - 1, iMiddle + 2); i++) {
						LoadCrossingIcon(allFubens[i]);
					}
					iLoadedFirstIcon = Mathf.Min(iLoadedFirstIcon, Mathf.Max(0, iMiddle - 2));
					iLoadedLastIcon = Mathf.Max(iLoadedLastIcon, Mathf.Min(allFubens.Count - 1, iMiddle + 2));
					
					fStartX = 0;
					
					isTouchRightRect = false; //应对TouchPhase.Began未释放isTouchRightRect的情况
					isTouchMove = false;
					
					//清理两边远处的图标
					int iTemp = iMiddle;
					// After a left drag, icons more than two places below the center are
					// destroyed. After any other drag, icons more than two places above it are
					// destroyed. Example: iMiddle 5 with loaded range 0..7 after a left drag frees
					// 0..2 and sets the first loaded index to 3.
					if (bIsMoveLeft) {
						int iFirstIcon = iTemp >= 2 ? iTemp - 2 : 0;
						if (iFirstIcon > iLoadedFirstIcon) {
							for (int i = iLoadedFirstIcon; i < iFirstIcon; i++) {
								FreeCrossingIcon(allFubens[i]);
							}
							iLoadedFirstIcon = iFirstIcon;
						}
					}else {
						int iLastIcon = iTemp + 2;
						if (iLastIcon < iLoadedLastIcon) {
							for (int i = iLastIcon + 1; i <= iLoadedLastIcon; i++) {
								FreeCrossingIcon(allFubens[i]);
							}
							iLoadedLastIcon = iLastIcon;
						}
					}
				}
				break;
			}
		}
    }

    public void Draw() {
        if (guiData != null && guiData.isShow) {
            guiData.OnStatus();
            // Window is the callback that draws the contents; the window has no title and no frame
            // style.
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y,
                    guiData.width, guiData.height),
                    Window, string.Empty, GUIStyle.none);
        }
    }

    /// <summary>
    /// Draws the background, the dungeon row, the description frame, the window decoration and
    /// finally the close button, in that order.
    /// </summary>
    private void Window(int windowId) {
		Graphics.DrawUIGB(0);
		
		DrawCrossings();
		
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
		GUI.Label(guiRes.rects[43], "描述：", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[45], guiRes.images[8]);
		
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
		
		if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2))
			GUIEvent((int)CloseButton.Close);
    }
	
	private void DrawCrossings() {
		if(allFubens == null || allFubens.Count < 1) {
			return;
		}
		// fTemp is the x of the centered slot moved by the current drag. Each element's rect is
		// placed at fTemp plus its layout offset from the slot anchor, so the whole group slides
		// together.
		float fTemp = fStartX + guiRes.rects[PetFubenTexR.TT_NOWICON].x;

		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.Label(guiRes.rects[PetFubenTexR.TT_TITLE], "宠物副本", CommonText.str22middleStyles[6]);
		
		// Locked entries show the lock image, a title background and the name in style 9; open
		// entries show their icon only if it is loaded, with the name in style 2. Entries outside
		// the loaded window simply draw without an icon.
		if (!allFubens[iMiddle].isOpen) {
			GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                    guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].y,
                                    guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].width,
                                    guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].height),
                            guiRes.images[PetFubenTexR.TT_UPPER_LOCK]);
            GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_TITLE_BJ_OPEN].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                    guiRes.rects[PetFubenTexR.TT_TITLE_BJ_OPEN].y,
                                    guiRes.rects[PetFubenTexR.TT_TITLE_BJ_OPEN].width,
                                    guiRes.rects[PetFubenTexR.TT_TITLE_BJ_OPEN].height),
                            guiRes.images[PetFubenTexR.TT_TITLE_BJ_OPEN]);
			GUI.Label(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_NOWTITLE].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                    guiRes.rects[PetFubenTexR.TT_NOWTITLE].y,
                                    guiRes.rects[PetFubenTexR.TT_NOWTITLE].width,
                                    guiRes.rects[PetFubenTexR.TT_NOWTITLE].height),
                            allFubens[iMiddle].strName, CommonText.str18middleStyles[9]);
		}else {
			if (allFubens[iMiddle].icon != null) {
				GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                        guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].y,
                                        guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].width,
                                        guiRes.rects[PetFubenTexR.TT_UPPER_LOCK].height),
                                allFubens[iMiddle].icon);
			}
			
			GUI.Label(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_NOWTITLE].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                        guiRes.rects[PetFubenTexR.TT_NOWTITLE].y,
                                        guiRes.rects[PetFubenTexR.TT_NOWTITLE].width,
                                        guiRes.rects[PetFubenTexR.TT_NOWTITLE].height),
                            allFubens[iMiddle].strName, CommonText.str18middleStyles[2]);
		}
		GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_BJ].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                guiRes.rects[PetFubenTexR.TT_BJ].y,
                                guiRes.rects[PetFubenTexR.TT_BJ].width,
                                guiRes.rects[PetFubenTexR.TT_BJ].height),
                            guiRes.images[PetFubenTexR.TT_BJ]);
        GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_PURPLE].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                guiRes.rects[PetFubenTexR.TT_PURPLE].y,
                                guiRes.rects[PetFubenTexR.TT_PURPLE].width,
                                guiRes.rects[PetFubenTexR.TT_PURPLE].height),
                            guiRes.images[PetFubenTexR.TT_PURPLE]);
		GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_DOWN_LOCK].x - guiRes.rects[PetFubenTexR.TT_NOWICON].x,
                                guiRes.rects[PetFubenTexR.TT_DOWN_LOCK].y,
                                guiRes.rects[PetFubenTexR.TT_DOWN_LOCK].width,
                                guiRes.rects[PetFubenTexR.TT_DOWN_LOCK].height),
                            guiRes.images[PetFubenTexR.TT_DOWN_LOCK]);
		
		// Entries left of center are drawn from iMiddle-1 down to 0, each one slot width further
		// left, using the smaller side layout.
		fTemp -= guiRes.rects[PetFubenTexR.TT_NORMALICON].width;
		for (int i = iMiddle - 1; i >= 0; i--) {
			if (!allFubens[i].isOpen) {		
				GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                        guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].y,
                                        guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].width,
                                        guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].height),
                                guiRes.images[PetFubenTexR.TT_UPPER_LOCK]);
				GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_LEFT_TITLE_BJ_OPEN].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                        guiRes.rects[PetFubenTexR.TT_LEFT_TITLE_BJ_OPEN].y,
                                        guiRes.rects[PetFubenTexR.TT_LEFT_TITLE_BJ_OPEN].width,
                                        guiRes.rects[PetFubenTexR.TT_LEFT_TITLE_BJ_OPEN].height),
                                guiRes.images[PetFubenTexR.TT_TITLE_BJ_OPEN]);
				GUI.Label(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_NORMALTITLE].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                        guiRes.rects[PetFubenTexR.TT_NORMALTITLE].y,
                                        guiRes.rects[PetFubenTexR.TT_NORMALTITLE].width,
                                        guiRes.rects[PetFubenTexR.TT_NORMALTITLE].height),
                                allFubens[i].strName, CommonText.str18middleStyles[9]);
			}else {
				if (allFubens[i].icon != null) {
					GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                        guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].y,
                                        guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].width,
                                        guiRes.rects[PetFubenTexR.TT_UPPERICON_LOCK].height),
                                    allFubens[i].icon);
				}
				
				GUI.Label(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_NORMALTITLE].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                        guiRes.rects[PetFubenTexR.TT_NORMALTITLE].y,
                                        guiRes.rects[PetFubenTexR.TT_NORMALTITLE].width,
                                        guiRes.rects[PetFubenTexR.TT_NORMALTITLE].height),
                                allFubens[i].strName, CommonText.str18middleStyles[2]);
			}
			
			GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_BJ_TWO].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                    guiRes.rects[PetFubenTexR.TT_BJ_TWO].y,
                                    guiRes.rects[PetFubenTexR.TT_BJ_TWO].width,
                                    guiRes.rects[PetFubenTexR.TT_BJ_TWO].height),
                                guiRes.images[PetFubenTexR.TT_BJ]);
            GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_PURPLE_TWO].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                    guiRes.rects[PetFubenTexR.TT_PURPLE_TWO].y,
                                    guiRes.rects[PetFubenTexR.TT_PURPLE_TWO].width,
                                    guiRes.rects[PetFubenTexR.TT_PURPLE_TWO].height),
                                guiRes.images[PetFubenTexR.TT_PURPLE]);
			GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_TWO].x - guiRes.rects[PetFubenTexR.TT_NORMALICON].x,
                                    guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_TWO].y,
                                    guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_TWO].width,
                                    guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_TWO].height),
                                guiRes.images[PetFubenTexR.TT_DOWN_LOCK]);
				
			fTemp -= guiRes.rects[PetFubenTexR.TT_NORMALICON].width;
		}
		
		// Entries right of center start at the TT_TWICEICON anchor and step right by the same slot
		// width.
		fTemp = fStartX + guiRes.rects[PetFubenTexR.TT_TWICEICON].x;
		for (int i = iMiddle + 1; i < allFubens.Count; i++) {
			if (!allFubens[i].isOpen) {		
				GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                        guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].y,
                                        guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].width,
                                        guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].height),
                                guiRes.images[PetFubenTexR.TT_UPPER_LOCK]);
				GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_TWICETITLE_UPPER_LOCK].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE_UPPER_LOCK].y,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE_UPPER_LOCK].width,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE_UPPER_LOCK].height),
                                guiRes.images[PetFubenTexR.TT_TITLE_BJ_OPEN]);
				GUI.Label(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_TWICETITLE].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE].y,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE].width,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE].height),
                                allFubens[i].strName, CommonText.str18middleStyles[9]);
			}else {
				if (allFubens[i].icon != null) {
					GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                        guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].y,
                                        guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].width,
                                        guiRes.rects[PetFubenTexR.TT_TWICEICON_LOCK].height),
                                    allFubens[i].icon);
				}
				
				GUI.Label(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_TWICETITLE].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE].y,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE].width,
                                        guiRes.rects[PetFubenTexR.TT_TWICETITLE].height),
                                allFubens[i].strName, CommonText.str18middleStyles[2]);
			}
			
			GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_BJ_THREE].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                    guiRes.rects[PetFubenTexR.TT_BJ_THREE].y,
                                    guiRes.rects[PetFubenTexR.TT_BJ_THREE].width,
                                    guiRes.rects[PetFubenTexR.TT_BJ_THREE].height),
                            guiRes.images[PetFubenTexR.TT_BJ]);
            GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_PURPLE_THREE].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                    guiRes.rects[PetFubenTexR.TT_PURPLE_THREE].y,
                                    guiRes.rects[PetFubenTexR.TT_PURPLE_THREE].width,
                                    guiRes.rects[PetFubenTexR.TT_PURPLE_THREE].height),
                            guiRes.images[PetFubenTexR.TT_PURPLE]);
			GUI.DrawTexture(new Rect(fTemp + guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_THREE].x - guiRes.rects[PetFubenTexR.TT_TWICEICON].x,
                                    guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_THREE].y,
                                    guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_THREE].width,
                                    guiRes.rects[PetFubenTexR.TT_DOWN_LOCK_THREE].height),
                            guiRes.images[PetFubenTexR.TT_DOWN_LOCK]);
				
			fTemp += guiRes.rects[PetFubenTexR.TT_NORMALICON].width;
		}
		
		GUI.Label(guiRes.rects[PetFubenTexR.TT_DES], allFubens[iMiddle].strDes, CommonText.str18upperleftStyles[2]);
		// The return value of Toolbar is not stored, so it only marks the centered entry and taps
		// on it leave iMiddle unchanged.
		GUI.Toolbar(toolbarRect, iMiddle, toolbarLabel, toolbarStyle);
		
		// The quick and team buttons act only for open dungeons; for locked ones they are drawn
		// grey and their clicks are ignored.
		if (allFubens[iMiddle].isOpen) {
			if (GUI.Button(guiRes.rects[PetFubenTexR.TT_QUICK], "快速", CommonStyle.buttonGreenStyle2))
				GUIEvent((int)PetFubenButton.Quick);
			if (GUI.Button(guiRes.rects[PetFubenTexR.TT_TEAM], "组队", CommonStyle.buttonStyle2))
				GUIEvent((int)PetFubenButton.Team);
		}else {
			GUI.Button(guiRes.rects[PetFubenTexR.TT_QUICK], "快速", CommonStyle.buttonGrayStyle2);
			GUI.Button(guiRes.rects[PetFubenTexR.TT_TEAM], "组队", CommonStyle.buttonGrayStyle2);
		}
	}

    public int CurrentClickButton() {
        return (int)GUIEnum.NO;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
    }

    public GuiData GetGUIData() {
        return guiData;
    }

    /// <summary>
    /// The status type is recorded before the focus and input checks, so it is set even when the
    /// event is then dropped.
    /// </summary>
    public void GUIEvent(int eventType) {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState()) {
            return;
        }
        switch (eventType) {
        case (int)CloseButton.Close:
            Control.guiManager.CloseGUI();
            break;
		case (int)PetFubenButton.Team:
			if(iMiddle >= 0) {
				// Hands the centered dungeon's name, id and icon path to the team window and opens
				// it.
				Control.guiManager.OpenGUI(TeamGUI.Instance().InitAttribute(allFubens[iMiddle].strName, allFubens[iMiddle].iCroID, allFubens[iMiddle].strIcon));
			}
			break;
		case (int)PetFubenButton.Quick:
			// Quick entry goes straight to the scene manager with the centered dungeon's id.
			Control.sceneManager.HandleLoginFuben(true, allFubens[iMiddle].iCroID, null);
			break;
        default:
            break;
        }
    }
	
	public void SetFoucs(bool ok) {
        guiData.isFocus = ok;
    }
	
	/// <summary>
	/// Reads a short count followed by that many records of name, id, icon path, level byte and
	/// description, in exactly that order. Records are appended, so the list keeps entries from
	/// earlier messages.
	/// </summary>
	public static void InitPetFubenInfo(Message reMsg) {
		int iCount = reMsg.GetShort();
		
		if(allFubens == null) {
            allFubens = new List<PetFuben>();
		}
		
		for(int i = 0; i < iCount; ++i) {
			PetFuben myPetFuben = new PetFuben();
			myPetFuben.strName = reMsg.GetString();
			myPetFuben.iCroID = reMsg.GetInt();
			myPetFuben.strIcon = reMsg.GetString();
            myPetFuben.iLevel = reMsg.GetByte();
            myPetFuben.strDes = reMsg.GetString();
			allFubens.Add(myPetFuben);
		}
	}
	
	private void FirstLoadCrossingsIcons() {
		// Sets the loaded range to empty (first past the end, last at -1) before loading, so the
		// assignments below define it from scratch.
		iLoadedFirstIcon = allFubens.Count;
        iLoadedLastIcon = -1;
		
		//加载显示的图层的
		int iCenter = iMiddle;
		// Loads from two before the center up to two after it, or indices 0 to 2 when the center
		// is below 2. Example: center 4 loads 2..6; center 0 loads 0..2. iLastIcon is an exclusive
		// bound.
		int iFirstIcon = iCenter >= 2 ? iCenter - 2 : 0;
		int iLastIcon = iFirstIcon + (iCenter >= 2 ? 5 : 3);
		if (iFirstIcon > iLoadedFirstIcon && iLastIcon < iLoadedLastIcon) return;
		
        // An index past the end of a short list loads nothing and leaves the range empty; the loop
        // also stops at the end of the list.
        if (allFubens.Count > iFirstIcon) {
            LoadCrossingIcon(allFubens[iFirstIcon]);
            iLoadedFirstIcon = iFirstIcon;
            if (iLoadedLastIcon == (-1)) {
                iLoadedLastIcon = iFirstIcon;
            }
			
			for (int i = iFirstIcon + 1; i < allFubens.Count; i++) {
				if (i >= iLastIcon) break;
				
				LoadCrossingIcon(allFubens[i]);
				iLoadedLastIcon = i;
			}
        }
	}
	
	/// <summary>
	/// Loads only when no texture is held yet, so repeated calls for an entry already in the window
	/// cost nothing.
	/// </summary>
	private void LoadCrossingIcon(PetFuben cro) {
		if (cro != null && cro.icon == null) {
            cro.icon = Resource.ImageFile(cro.strIcon, 60, 60, false, false);
        }
	}
	
	/// <summary>
	/// Destroys the texture and clears the reference so LoadCrossingIcon can load it again when the
	/// entry returns to the window.
	/// </summary>
	private void FreeCrossingIcon(PetFuben cro) {
		if (cro == null) return;
		
		if (cro.icon != null) {
			Object.Destroy(cro.icon);
			cro.icon = null;
		}
	}
	
	/// <summary>
	/// Releases every loaded texture regardless of the tracked range; Close uses it before dropping
	/// the instance.
	/// </summary>
	private void FreeIcons() {
		if (allFubens == null || allFubens.Count < 1) {
            return;
        }
		foreach (PetFuben cro in allFubens) {
			if (cro.icon != null) {
				Object.Destroy(cro.icon);
				cro.icon = null;
			}
		}
	}
	
	public void InitPetFuben() {
		if(allFubens != null) {	
			foreach(PetFuben petFuben in allFubens) {
                // A dungeon is open when its level is at or below the player's. Example: a level
                // 30 dungeon with a level 29 player stays locked.
                if (petFuben.iLevel <= PlayerManager.player.iLevel) {
                    petFuben.isOpen = true;
                }else {
                    petFuben.isOpen = false;
                }
			}
			toolbarLabel = new string[allFubens.Count];
			// Centers the toolbar horizontally: it spans one rect 4 width per dungeon. Example:
			// screen width 960, slot width 80 and 5 dungeons give a width of 400 and x of 280.
			toolbarRect = new Rect(Screen.width/2 - guiRes.rects[4].width * toolbarLabel.Length/2f, guiRes.rects[4].y,
                guiRes.rects[4].width * toolbarLabel.Length, guiRes.rects[4].height);
			// Must follow the toolbar setup, and relies on iMiddle being set, to load the first
			// icon window around the centered entry.
			FirstLoadCrossingsIcons();
		}
	}
}
