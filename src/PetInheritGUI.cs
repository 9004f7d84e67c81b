/*
 * Runs a pet inheritance window. The player picks a source pet and a target pet from two scrolling
 * lists, switches between normal and enhanced modes, and sees the cost, stars, experience bars and
 * 3D model previews for both pets. The window is a lazily created singleton: Instance sets the
 * preselected pet id, Init builds the layout and fills the pet list (or asks for pet data first),
 * and Draw runs every frame. Clicks go through GUIEvent by event code, and each selection or mode
 * change calls ModifyInheritInfo to refresh the bars and preview. Confirming opens a question
 * dialog that carries both pet ids and the mode. Free releases everything and clears the
 * singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PetInheritGUI : IGUI
{
	private GuiData guiData;

	private GUIResource guiRes;

	/// <summary>
	/// The single shared instance. Free sets it to null, so the next Instance call builds a fresh
	/// window.
	/// </summary>
	private static PetInheritGUI petViwerGUI;

	private Pet inheritPet;

	private Rect inheritPetExpRect;

	private Rect beInheritPetExpRect;

	private Rect[] inheritPetQualityRect;

	private Rect[] beInheritPetQualityRect;

	private Pet beInheritPet;

	private List<Pet> allHadPet;

	private Slide inheritPetSlide;

	private Slide beInheritPetSlide;

	private ModelView inheritPetView;

	private ModelView beInheritPetView;

	/// <summary>
	/// Real id of the pet to preselect as the source, or -1 for none. It is static and every
	/// Instance call overwrites it, even when the existing instance is reused.
	/// </summary>
	private static int iInheritPet;

	/// <summary>
	/// False means normal mode and true means enhanced mode. It selects which need value is shown
	/// and charged, is passed negated to ComputeInheritInfo, and becomes the mode byte in the
	/// question.
	/// </summary>
	private bool isSpecialInherit;

	/// <summary>
	/// This flag and the next one are kept mutually exclusive by events 4 and 5, so at most one
	/// picker list is open.
	/// </summary>
	private bool showInheritPets;

	private bool showBeinheritPets;

	/// <summary>
	/// Pet whose list row was clicked. It is set just before GUIEvent 6 or 7, which reads it.
	/// </summary>
	private Pet clickPet;

	/// <summary>
	/// These three values are filled by reference in ComputeInheritInfo: the predicted level gain
	/// and the target's predicted experience and threshold.
	/// </summary>
	private int iInheritLevel;

	private int iInheritExp;

	private int iInheritUpExp;

	/// <summary>
	/// Indexed by a reward type cast to int, with the same indexing as strEnumReward. Only five
	/// slots are loaded; the other slots stay null, and the cost icon is skipped for them.
	/// </summary>
	private Texture2D[] playerAttrTexs;

	/// <summary>
	/// Empty placeholder object given to a model view when no pet is selected. Free destroys it.
	/// </summary>
	private GameObject nullOb;

	private PetInheritGUI()
	{
	}

	/// <summary>
	/// Creates the window only on first use. The id is stored every time, so calling with no
	/// argument clears any earlier preselection.
	/// </summary>
	public static PetInheritGUI Instance(int petId = -1)
	{
		if (petViwerGUI == null)
		{
			petViwerGUI = new PetInheritGUI();
		}
		iInheritPet = petId;
		return petViwerGUI;
	}

	public void Init()
	{
		guiRes = new GUIResource("PetInheritGUI", true, -1, -1);
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_PetInheritGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		guiData.isSingleUI = true;
		// Seven star slots per pet. Each slot copies the first star rect and shifts it by i times
		// the gap between the first two star rects. For example, with x positions 100 and 120,
		// slot 3 lands at x=160.
		inheritPetQualityRect = new Rect[7];
		beInheritPetQualityRect = new Rect[7];
		for (int i = 0; i < 7; i++)
		{
			inheritPetQualityRect[i] = guiRes.rects[138];
			inheritPetQualityRect[i].x += (float)i * (guiRes.rects[139].x - guiRes.rects[138].x);
			beInheritPetQualityRect[i] = guiRes.rects[15];
			beInheritPetQualityRect[i].x += (float)i * (guiRes.rects[16].x - guiRes.rects[15].x);
		}
		inheritPetExpRect = guiRes.rects[58];
		beInheritPetExpRect = guiRes.rects[7];
		// The model views receive screen coordinates, so the window origin is added here. Their
		// render textures are later drawn at the window-local rects.
		Rect position = guiRes.rects[3];
		position.x += (float)guiData.x;
		position.y += (float)guiData.y;
		inheritPetView = new ModelView(position, null, 5f, ViewMode.RenderBufferMode);
		Rect position2 = guiRes.rects[10];
		position2.x += (float)guiData.x;
		position2.y += (float)guiData.y;
		beInheritPetView = new ModelView(position2, null, 5f, ViewMode.RenderBufferMode);
		PlayerManager.petManager.LoadPetModels(906);
		// The slide areas are offset by the centred window position, (Screen - window) / 2 in
		// integer division, rather than by guiData.x/y. The row height of rects[43] (and rects[63]
		// for the second slide) is the scroll step.
		inheritPetSlide = new Slide(OffsetRect(guiRes.rects[45], new Vector2((float)((Screen.width - guiData.width) / 2), (float)((Screen.height - guiData.height) / 2))), Control.inputManager, guiRes.rects[43].height, SlideType.UpDown);
		beInheritPetSlide = new Slide(OffsetRect(guiRes.rects[64], new Vector2((float)((Screen.width - guiData.width) / 2), (float)((Screen.height - guiData.height) / 2))), Control.inputManager, guiRes.rects[63].height, SlideType.UpDown);
		allHadPet = new List<Pet>();
		// If pet data has not been fetched yet, it is requested and the list stays empty. In that
		// case the slide lengths and any preselection are not set here.
		if (!PetManager.isHadGetInfo)
		{
			PlayerManager.petManager.HandleGetAllPet();
		}
		else
		{
			InitInheritData();
		}
		playerAttrTexs = new Texture2D[PackageManager.strEnumReward.Length];
		playerAttrTexs[3] = (Resources.Load("UI3/sys1_huobi_jintiao", typeof(Texture2D)) as Texture2D);
		playerAttrTexs[4] = (Resources.Load("UI3/sys1_huobi_lanzuan", typeof(Texture2D)) as Texture2D);
		playerAttrTexs[5] = (Resources.Load("UI3/sys1_huobi_yuanbao", typeof(Texture2D)) as Texture2D);
		playerAttrTexs[11] = (Resources.Load("UI3/sys1_huobi_jiangling", typeof(Texture2D)) as Texture2D);
		playerAttrTexs[12] = (Resources.Load("UI3/sys1_jinnang_baoshi", typeof(Texture2D)) as Texture2D);
		nullOb = new GameObject();
	}

	private Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}

	/// <summary>
	/// Without reset, allHadPet refers to the same list object as PetManager.allPets. The first pet
	/// whose real id matches the preselected id becomes the source. Scroll length is row height
	/// times the full pet count, including pets the lists later skip. With reset, both selections
	/// are cleared and the list is left as is.
	/// </summary>
	public void InitInheritData(bool reset = false)
	{
		if (!reset)
		{
			PlayerManager.petManager.LoadPetModels(906);
			allHadPet = PetManager.allPets;
			if (iInheritPet != -1)
			{
				foreach (Pet pet in allHadPet)
				{
					if (iInheritPet == pet.iRealId)
					{
						inheritPet = pet;
						ModifyInheritInfo();
						break;
					}
				}
			}
			inheritPetSlide.MaxLength = guiRes.rects[43].height * (float)allHadPet.Count;
			beInheritPetSlide.MaxLength = guiRes.rects[63].height * (float)allHadPet.Count;
		}
		else
		{
			inheritPet = null;
			beInheritPet = null;
			ModifyInheritInfo();
		}
	}

	/// <summary>
	/// Routes a loaded model to a view by real id. The source is checked first, and a model for an
	/// id that is neither selection is ignored.
	/// </summary>
	public void SetModel(int readId, GameObject model)
	{
		if (inheritPet != null && inheritPet.iRealId == readId)
		{
			inheritPetView.SetModel(model);
		}
		else if (beInheritPet != null && beInheritPet.iRealId == readId)
		{
			beInheritPetView.SetModel(model);
		}
	}

	/// <summary>
	/// Clearing the static first means a later Instance call creates a new window. Close calls
	/// this, so the views and textures of a closed instance are gone.
	/// </summary>
	public void Free()
	{
		FreeSkillIcon();
		petViwerGUI = null;
		inheritPetView.Free();
		beInheritPetView.Free();
		for (int i = 0; i < playerAttrTexs.Length; i++)
		{
			if (playerAttrTexs[i] != null)
			{
				Resources.UnloadAsset(playerAttrTexs[i]);
			}
		}
		PlayerManager.petManager.FreePetModels();
		UnityEngine.Object.Destroy(nullOb);
	}

	private void FreeSkillIcon()
	{
	}

	public void Open()
	{
		guiData.isShow = true;
	}

	public void Close()
	{
		guiData.isShow = false;
		Free();
	}

	public void Draw()
	{
		if (guiData != null && guiData.isShow)
		{
			// Drawn as an untitled, unstyled window and raised to the front every frame.
			GUI.Window(guiData.id, new Rect((float)guiData.x, (float)guiData.y, (float)guiData.width, (float)guiData.height), ShowWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(guiData.id);
		}
	}

	private void ShowWindow(int iWindowID)
	{
		GUI.DrawTexture(guiRes.rects[124], guiRes.images[124]);
		GUI.DrawTexture(guiRes.rects[25], guiRes.images[25]);
		// Each view is shown before its render target is drawn, and the target is drawn only when
		// it exists.
		inheritPetView.Show();
		beInheritPetView.Show();
		if (inheritPetView.RenderTarget != null)
		{
			GUI.DrawTexture(guiRes.rects[3], inheritPetView.RenderTarget);
		}
		if (beInheritPetView.RenderTarget != null)
		{
			GUI.DrawTexture(guiRes.rects[10], beInheritPetView.RenderTarget);
		}
		GUI.DrawTexture(guiRes.rects[23], guiRes.images[124]);
		GUI.DrawTexture(guiRes.rects[24], guiRes.images[25]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[124]);
		GUI.DrawTexture(guiRes.rects[30], guiRes.images[25]);
		GUI.DrawTexture(guiRes.rects[107], guiRes.images[107]);
		GUI.DrawTexture(guiRes.rects[26], guiRes.images[124]);
		GUI.DrawTexture(guiRes.rects[27], guiRes.images[25]);
		GUI.DrawTexture(guiRes.rects[28], guiRes.images[124]);
		GUI.DrawTexture(guiRes.rects[29], guiRes.images[25]);
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.Label(guiRes.rects[40], "宠物传承", CommonText.str22middleStyles[0]);
		GUI.Label(guiRes.rects[146], "等级:", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[138], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[139], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[140], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[141], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[142], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[143], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[144], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[121], guiRes.images[121]);
		// Either the name area or the arrow button opens or closes the source list.
		if (GUI.Button(guiRes.rects[2], string.Empty, GUIStyle.none) || GUI.Button(guiRes.rects[82], string.Empty, CommonStyle.downButtonStyle2))
		{
			GUIEvent(4);
		}
		if (inheritPet != null)
		{
			GUI.Label(guiRes.rects[2], inheritPet.strName, CommonText.str18middleStyles[inheritPet.iQuality]);
			GUI.Label(guiRes.rects[147], inheritPet.iLevel.ToString(), CommonText.str18leftStyles[2]);
			// Draws one star per quality point, so quality must not exceed the seven slots.
			for (int i = 0; i < inheritPet.iQuality; i++)
			{
				GUI.DrawTexture(inheritPetQualityRect[i], guiRes.images[138]);
			}
			if (!inheritPet.isNormalPet)
			{
				GUI.DrawTexture(guiRes.rects[100], guiRes.images[100]);
			}
			GUI.DrawTexture(inheritPetExpRect, guiRes.images[57]);
			GUI.Label(guiRes.rects[58], string.Format("{0}/{1}", inheritPet.iCurExpe, inheritPet.iUpdateExpe), CommonText.str18middleStyles[2]);
		}
		GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
		GUI.DrawTexture(guiRes.rects[15], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[16], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[17], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[18], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[19], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[20], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[21], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[5], guiRes.images[55]);
		GUI.Label(guiRes.rects[13], "等级:", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[9], guiRes.images[121]);
		if (GUI.Button(guiRes.rects[9], string.Empty, GUIStyle.none) || GUI.Button(guiRes.rects[83], string.Empty, CommonStyle.downButtonStyle2))
		{
			GUIEvent(5);
		}
		if (beInheritPet != null)
		{
			GUI.Label(guiRes.rects[9], beInheritPet.strName, CommonText.str18middleStyles[beInheritPet.iQuality]);
			GUI.Label(guiRes.rects[14], beInheritPet.iLevel.ToString(), CommonText.str18leftStyles[2]);
			// The target shows the predicted level gain and the predicted experience from
			// ModifyInheritInfo, not its own current experience.
			GUI.Label(guiRes.rects[41], $"↑{iInheritLevel}", CommonText.str18leftStyles[3]);
			for (int j = 0; j < beInheritPet.iQuality; j++)
			{
				GUI.DrawTexture(beInheritPetQualityRect[j], guiRes.images[138]);
			}
			if (!beInheritPet.isNormalPet)
			{
				GUI.DrawTexture(guiRes.rects[12], guiRes.images[100]);
			}
			GUI.DrawTexture(beInheritPetExpRect, guiRes.images[57]);
			GUI.Label(guiRes.rects[7], $"{iInheritExp}/{iInheritUpExp}", CommonText.str18middleStyles[2]);
		}
		GUI.Label(guiRes.rects[31], "说明：", CommonText.str14leftStyles[14]);
		GUI.Label(guiRes.rects[60], "1.被传承的宠物必须为1级", CommonText.str14leftStyles[2]);
		GUI.Label(guiRes.rects[47], "2.传承后宠物将被归原", CommonText.str14leftStyles[2]);
		GUI.Label(guiRes.rects[32], "3.星等越高等级越高,被传承的宠物得到经验越多", CommonText.str14leftStyles[2]);
		GUI.DrawTexture(guiRes.rects[97], guiRes.images[97]);
		GUI.Label(guiRes.rects[39], "普通传承", CommonText.str18rightStyles[12]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[97]);
		GUI.Label(guiRes.rects[103], "加强传承", CommonText.str18rightStyles[12]);
		// Only the inactive mode's button is clickable, and images 98 and 101 swap places to mark
		// the active mode.
		if (!isSpecialInherit)
		{
			GUI.DrawTexture(guiRes.rects[98], guiRes.images[98]);
			GUI.DrawTexture(guiRes.rects[101], guiRes.images[101]);
			if (GUI.Button(guiRes.rects[35], string.Empty, GUIStyle.none))
			{
				GUIEvent(1);
			}
		}
		else
		{
			GUI.DrawTexture(guiRes.rects[98], guiRes.images[101]);
			GUI.DrawTexture(guiRes.rects[101], guiRes.images[98]);
			if (GUI.Button(guiRes.rects[97], string.Empty, GUIStyle.none))
			{
				GUIEvent(2);
			}
		}
		// The lists are drawn after the main content so they overlay it.
		DrawInheritNeed();
		if (showBeinheritPets)
		{
			DrawBeinheritList();
		}
		if (showInheritPets)
		{
			DrawInheritList();
		}
		Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
		if (GUI.Button(guiRes.rects[71], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
		}
	}

	private void DrawInheritList()
	{
		if (allHadPet.Count > 0)
		{
			// Row positions are relative to the slide group. The first row rect's offset is
			// subtracted and the current scroll position is added.
			Vector2 pos = new Vector2(0f - guiRes.rects[43].x, inheritPetSlide.CurrSlidePos - guiRes.rects[43].y);
			GUI.BeginGroup(guiRes.rects[45]);
			foreach (Pet pet in allHadPet)
			{
				if (pet != null)
				{
					// Pets already chosen as source or target are skipped and do not take a row.
					if (inheritPet != null && pet.iRealId == inheritPet.iRealId)
					{
						continue;
					}
					if (beInheritPet != null && beInheritPet.iRealId == pet.iRealId)
					{
						continue;
					}
					Rect rect = OffsetRect(guiRes.rects[38], pos);
					GUI.DrawTexture(rect, guiRes.images[121]);
					GUI.Label(rect, $"{pet.strName}({pet.iLevel}级)", CommonText.str18middleStyles[pet.iQuality]);
					if (GUI.Button(rect, string.Empty, GUIStyle.none))
					{
						clickPet = pet;
						GUIEvent(6);
					}
					// Advances only for drawn rows, so the rows stay packed without gaps.
					pos.y += guiRes.rects[43].height;
				}
			}
			GUI.EndGroup();
		}
		else
		{
			// A single placeholder row is shown when there are no pets.
			GUI.DrawTexture(guiRes.rects[38], guiRes.images[121]);
			GUI.Label(guiRes.rects[38], "......", CommonText.str18middleStyles[2]);
		}
	}

	private void DrawBeinheritList()
	{
		if (allHadPet.Count > 0)
		{
			Vector2 pos = new Vector2(0f - guiRes.rects[63].x, beInheritPetSlide.CurrSlidePos - guiRes.rects[63].y);
			GUI.BeginGroup(guiRes.rects[64]);
			foreach (Pet pet in allHadPet)
			{
				if (pet != null)
				{
					if (inheritPet != null && pet.iRealId == inheritPet.iRealId)
					{
						continue;
					}
					if (beInheritPet != null && beInheritPet.iRealId == pet.iRealId)
					{
						continue;
					}
					Rect rect = OffsetRect(guiRes.rects[62], pos);
					GUI.DrawTexture(rect, guiRes.images[121]);
					GUI.Label(rect, $"{pet.strName}({pet.iLevel}级)", CommonText.str18middleStyles[pet.iQuality]);
					if (GUI.Button(rect, string.Empty, GUIStyle.none))
					{
						clickPet = pet;
						GUIEvent(7);
					}
					pos.y += guiRes.rects[63].height;
				}
			}
			GUI.EndGroup();
		}
		else
		{
			GUI.DrawTexture(guiRes.rects[62], guiRes.images[121]);
			GUI.Label(guiRes.rects[62], "......", CommonText.str18middleStyles[2]);
		}
	}

	/// <summary>
	/// Shows the cost for the current mode. The confirm button sends event 3 only when the cost is
	/// affordable and a target is chosen; the grey buttons' click results are ignored.
	/// </summary>
	private void DrawInheritNeed()
	{
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		if (inheritPet == null)
		{
			GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
			GUI.Label(guiRes.rects[42], "0", CommonText.str18leftStyles[9]);
			GUI.Button(guiRes.rects[56], "传承", CommonStyle.buttonGrayStyle2);
		}
		else if (isSpecialInherit)
		{
			// The cost type cast to int picks the icon, and null slots leave the icon area blank.
			if (playerAttrTexs[(int)inheritPet.specialInheritNeedValue.iType] != null)
			{
				GUI.DrawTexture(guiRes.rects[37], playerAttrTexs[(int)inheritPet.specialInheritNeedValue.iType]);
			}
			GUI.Label(guiRes.rects[42], inheritPet.specialInheritNeedValue.iValue.ToString(), CommonText.str18leftStyles[inheritPet.specialInheritNeedValue.iColor]);
			if (inheritPet.specialInheritNeedValue.enoughValue && beInheritPet != null)
			{
				if (GUI.Button(guiRes.rects[56], "传承", CommonStyle.buttonStyle2))
				{
					GUIEvent(3);
				}
			}
			else
			{
				GUI.Button(guiRes.rects[56], "传承", CommonStyle.buttonGrayStyle2);
			}
		}
		else
		{
			if (playerAttrTexs[(int)inheritPet.normalInheritNeedValue.iType] != null)
			{
				GUI.DrawTexture(guiRes.rects[37], playerAttrTexs[(int)inheritPet.normalInheritNeedValue.iType]);
			}
			GUI.Label(guiRes.rects[42], inheritPet.normalInheritNeedValue.iValue.ToString(), CommonText.str18leftStyles[inheritPet.normalInheritNeedValue.iColor]);
			if (inheritPet.normalInheritNeedValue.enoughValue && beInheritPet != null)
			{
				if (GUI.Button(guiRes.rects[56], "传承", CommonStyle.buttonStyle2))
				{
					GUIEvent(3);
				}
			}
			else
			{
				GUI.Button(guiRes.rects[56], "传承", CommonStyle.buttonGrayStyle2);
			}
		}
	}

	/// <summary>
	/// Bar width is the full rect width times current over required experience. For example, a
	/// width of 200 with 30/120 gives 50. The target's bar starts from its own experience and is
	/// replaced by the predicted experience when ComputeInheritInfo returns true.
	/// </summary>
	private void ModifyInheritInfo()
	{
		inheritPetExpRect = guiRes.rects[58];
		if (inheritPet != null)
		{
			inheritPetExpRect.width *= (float)inheritPet.iCurExpe / (float)inheritPet.iUpdateExpe;
			// Refreshes the enoughValue flags that DrawInheritNeed reads to enable the confirm
			// button.
			inheritPet.normalInheritNeedValue.ComputeIsEnough();
			inheritPet.specialInheritNeedValue.ComputeIsEnough();
			inheritPetView.SetModel(inheritPet.modelShow);
		}
		else
		{
			inheritPetExpRect.width = 0f;
			inheritPetView.SetModel(nullOb);
		}
		beInheritPetExpRect = guiRes.rects[6];
		if (beInheritPet != null)
		{
			beInheritPetExpRect.width *= (float)beInheritPet.iCurExpe / (float)beInheritPet.iUpdateExpe;
			beInheritPetView.SetModel(beInheritPet.modelShow);
		}
		else
		{
			beInheritPetExpRect.width = 0f;
			beInheritPetView.SetModel(nullOb);
		}
		// Receives true for normal mode and false for enhanced mode.
		if (PetManager.ComputeInheritInfo(!isSpecialInherit, inheritPet, beInheritPet, ref iInheritLevel, ref iInheritExp, ref iInheritUpExp))
		{
			beInheritPetExpRect = guiRes.rects[6];
			// Guards against a zero threshold, which leaves the bar empty.
			if (iInheritUpExp != 0)
			{
				beInheritPetExpRect.width *= (float)iInheritExp / (float)iInheritUpExp;
			}
			else
			{
				beInheritPetExpRect.width = 0f;
			}
		}
	}

	private void DrawActionTab()
	{
	}

	public GuiData GetGUIData()
	{
		return guiData;
	}

	/// <summary>
	/// The status type is recorded before the focus and input check, so it is set even when the
	/// event is ignored. Codes: 0 close, 1/2 mode change, 3 confirm, 4/5 list toggles, 6/7 picks.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (guiData.isFocus && Control.inputManager.GetState())
		{
			switch (eventType)
			{
			case 0:
				Control.guiManager.CloseGUI(guiData.id);
				break;
			case 1:
				isSpecialInherit = true;
				ModifyInheritInfo();
				break;
			case 2:
				isSpecialInherit = false;
				ModifyInheritInfo();
				break;
			case 3:
				if (inheritPet != null && beInheritPet != null)
				{
					string content = string.Empty;
					if (isSpecialInherit)
					{
						// The message uses the reward name at the cost type's index and the cost
						// amount. A second line is added when the cost type is YinYuanBao.
						content = $"加强传承需要消费<color=yellow>{PackageManager.strEnumReward[(int)inheritPet.specialInheritNeedValue.iType]}X{inheritPet.specialInheritNeedValue.iValue}</color>确定继续?";
						if (inheritPet.specialInheritNeedValue.iType == PlayerManager.EnumPlayerValue.YinYuanBao)
						{
							content = $"{content}\n<color=red>银元宝不足将用金元宝替代</color>";
						}
					}
					else
					{
						content = $"普通传承需要消费<color=yellow>{PackageManager.strEnumReward[(int)inheritPet.normalInheritNeedValue.iType]}X{inheritPet.normalInheritNeedValue.iValue}</color>确定继续?";
						if (inheritPet.normalInheritNeedValue.iType == PlayerManager.EnumPlayerValue.YinYuanBao)
						{
							content = $"{content}\n<color=red>银元宝不足将用金元宝替代</color>";
						}
					}
					// The question carries the source id, the target id, and 1 for enhanced or 0
					// for normal.
					QuestionGUI pGUI = new QuestionGUI(content, new PetInheritQuestion(inheritPet.iRealId, beInheritPet.iRealId, (byte)(isSpecialInherit ? 1 : 0)));
					Control.guiManager.OpenGUI(pGUI);
				}
				break;
			case 4:
				showInheritPets = !showInheritPets;
				showBeinheritPets = false;
				break;
			case 5:
				showInheritPets = false;
				showBeinheritPets = !showBeinheritPets;
				break;
			case 6:
				inheritPet = clickPet;
				showInheritPets = false;
				ModifyInheritInfo();
				break;
			case 7:
				// The target must be level 1. A higher-level pick shows a tip and keeps the
				// previous target and the open list.
				if (clickPet.iLevel > 1)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "被传承者等级必须为1级"));
					break;
				}
				beInheritPet = clickPet;
				beInheritPetView.SetModel(beInheritPet.modelShow);
				showBeinheritPets = false;
				ModifyInheritInfo();
				break;
			}
		}
	}

	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}

	/// <summary>
	/// Model views and slides advance only while the window has focus.
	/// </summary>
	public void Action()
	{
		if (guiData != null && guiData.isFocus)
		{
			if (inheritPetView != null)
			{
				inheritPetView.Update();
			}
			if (beInheritPetView != null)
			{
				beInheritPetView.Update();
			}
			inheritPetSlide.Update();
			beInheritPetSlide.Update();
		}
	}

	/// <summary>
	/// Always returns -1.
	/// </summary>
	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}
}
