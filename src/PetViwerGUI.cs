/*
 * Shows a read-only window with the details of a pet that arrives in a server message. The class
 * is a singleton, and the order of calls matters: Instance, then Init to build the layout, then
 * InitAttribute to parse a message into a fresh Pet. InitAttribute also loads the skill icons and
 * passes the pet's model data to the actor manager. After that, Draw and ShowWindow render each
 * frame, and GUIEvent turns clicks into closing the window or opening a skill description. Close
 * calls Free, which releases the model view, the icons and the singleton itself, so the next
 * Instance call returns an object that needs Init again.
 */
using System;
using UnityEngine;

public class PetViwerGUI : IGUI
{
	/// <summary>
	/// Built in Init with layout rect 96 shifted into screen space. Its render target is drawn back
	/// at the unshifted rect 96 inside the window.
	/// </summary>
	private ModelView modelView;

	private GuiData guiData;

	private GUIResource guiRes;

	/// <summary>
	/// Slot rectangles for the three skill groups, laid out in two columns. The draw loops run over
	/// these arrays, not over the pet's skill arrays, so any slot with no matching skill gets an
	/// empty frame.
	/// </summary>
	private Rect[] initSkillRect;

	private Rect[] passSkillRect;

	private Rect[] universalSkillRect;

	/// <summary>
	/// The shared instance. Free sets it back to null.
	/// </summary>
	private static PetViwerGUI petViwerGUI;

	private Pet pet;

	/// <summary>
	/// The skill clicked most recently, and its kind (0 for innate and universal, 1 for passive).
	/// Both are set just before GUIEvent(1) reads them to fill the description window.
	/// </summary>
	private PetSkill petSkill;

	private int iSkillType;

	/// <summary>
	/// Positions of the seven quality marks, computed once in Init.
	/// </summary>
	private Rect[] rectQuality;

	/// <summary>
	/// Kept so that Free can destroy the model that SetModel handed over.
	/// </summary>
	private GameObject petModel;

	private PetViwerGUI()
	{
	}

	/// <summary>
	/// Creates the instance lazily. After Free clears the field, this returns a new object whose
	/// guiData and modelView are null until Init runs again.
	/// </summary>
	public static PetViwerGUI Instance()
	{
		if (PetViwerGUI.petViwerGUI == null)
		{
			PetViwerGUI.petViwerGUI = new PetViwerGUI();
		}
		return PetViwerGUI.petViwerGUI;
	}

	public void Init()
	{
		this.guiRes = new GUIResource("PetViwerGUI", true, -1, -1);
		this.guiData = new GuiData();
		this.guiData.isShow = false;
		this.guiData.id = GUIDef.GUI_PetViwerGUI;
		this.guiData.x = (int)this.guiRes.ox;
		this.guiData.y = (int)this.guiRes.oy;
		this.guiData.width = this.guiRes.width;
		this.guiData.height = this.guiRes.height;
		this.guiData.isSingleUI = true;
		// Rect is a value type, so shifting this copy by the window origin leaves guiRes.rects[96]
		// unchanged. The window-relative original is still used to draw the render target inside
		// GUI.Window.
		Rect rect = this.guiRes.rects[96];
		rect.x += this.guiData.x;
		rect.y += this.guiData.y;
		this.modelView = new ModelView(rect, null, 2f, ViewMode.RenderBufferMode, 0.7f);
		this.initSkillRect = new Rect[2];
		this.passSkillRect = new Rect[2];
		this.universalSkillRect = new Rect[4];
		// Each slot's column is i % 2 and its row is i / 2. The column step is the x distance from
		// layout rect 45 to rect 101, and the row step is the y distance from rect 45 to rect 119.
		// For example, index 3 is column 1, row 1, so it gets both steps. With only two slots
		// here, every slot stays in row 0.
		for (int i = 0; i < this.initSkillRect.Length; i++)
		{
			float num;
			if (i % 2 == 0)
			{
				num = 0f;
			}
			else
			{
				num = this.guiRes.rects[101].x - this.guiRes.rects[45].x;
			}
			float num2;
			if (i / 2 > 0)
			{
				num2 = this.guiRes.rects[119].y - this.guiRes.rects[45].y;
			}
			else
			{
				num2 = 0f;
			}
			this.initSkillRect[i] = new Rect(this.guiRes.rects[45].x + num, this.guiRes.rects[45].y + num2, this.guiRes.rects[45].width, this.guiRes.rects[45].height);
		}
		for (int j = 0; j < this.passSkillRect.Length; j++)
		{
			float num3;
			if (j % 2 == 0)
			{
				num3 = 0f;
			}
			else
			{
				num3 = this.guiRes.rects[101].x - this.guiRes.rects[45].x;
			}
			float num4;
			if (j / 2 > 0)
			{
				num4 = this.guiRes.rects[119].y - this.guiRes.rects[45].y;
			}
			else
			{
				num4 = 0f;
			}
			// Passive slots use the same spacing as innate slots, taken from rects 45, 101 and
			// 119, but their origin and size come from rect 120.
			this.passSkillRect[j] = new Rect(this.guiRes.rects[120].x + num3, this.guiRes.rects[120].y + num4, this.guiRes.rects[120].width, this.guiRes.rects[120].height);
		}
		for (int k = 0; k < this.universalSkillRect.Length; k++)
		{
			float num5;
			if (k % 2 == 0)
			{
				num5 = 0f;
			}
			else
			{
				num5 = this.guiRes.rects[101].x - this.guiRes.rects[45].x;
			}
			float num6;
			if (k / 2 > 0)
			{
				num6 = this.guiRes.rects[119].y - this.guiRes.rects[45].y;
			}
			else
			{
				num6 = 0f;
			}
			// Universal slots start at rect 90. With four slots they form a 2×2 grid.
			this.universalSkillRect[k] = new Rect(this.guiRes.rects[90].x + num5, this.guiRes.rects[90].y + num6, this.guiRes.rects[90].width, this.guiRes.rects[90].height);
		}
		this.rectQuality = new Rect[7];
		// Each mark is a copy of rect 138, moved right by l times the x distance between rects 138
		// and 139. For example, l = 3 gives rects[138].x + 3 × (rects[139].x − rects[138].x).
		// Modifying an array element of a struct type changes the stored copy in place.
		for (int l = 0; l < 7; l++)
		{
			this.rectQuality[l] = this.guiRes.rects[138];
			this.rectQuality[l].x += (float)l * (this.guiRes.rects[139].x - this.guiRes.rects[138].x);
		}
	}

	/// <summary>
	/// Reads fields strictly in the order the sender wrote them. Skipping, adding or reordering a
	/// single read shifts every later value. Icons from the previous pet are released first,
	/// because this method replaces the pet object.
	/// </summary>
	public PetViwerGUI InitAttribute(Message reMsg)
	{
		if (this.pet != null)
		{
			this.FreeSkillIcon();
		}
		this.pet = new Pet();
		// This leading int is read and discarded only to keep the stream position aligned.
		reMsg.GetInt();
		this.pet.iRealId = reMsg.GetShort();
		this.pet.strName = reMsg.GetString();
		this.pet.strIcon = reMsg.GetString();
		this.pet.strModel = reMsg.GetString();
		this.pet.fScale = reMsg.GetFloat();
		this.pet.iLevel = (int)reMsg.GetShort();
		this.pet.iQuality = (int)reMsg.GetByte();
		this.pet.iFighting = reMsg.GetInt();
		// A byte of exactly 1 marks a special pet; every other value counts as normal.
		this.pet.isNormalPet = (reMsg.GetByte() != 1);
		this.pet.iBaseHP = reMsg.GetInt();
		this.pet.iBaseHpRecovery = reMsg.GetInt();
		this.pet.iBaseAttack = reMsg.GetInt();
		this.pet.iBaseDefense = reMsg.GetInt();
		this.pet.iBasePoFang = reMsg.GetInt();
		this.pet.iBaseHit = reMsg.GetInt();
		this.pet.iBaseDodge = reMsg.GetInt();
		this.pet.iBaseCrit = reMsg.GetInt();
		this.pet.iPhysiqueAptitude = reMsg.GetInt();
		this.pet.iPowerAptitude = reMsg.GetInt();
		this.pet.iStaminaAptitude = reMsg.GetInt();
		this.pet.iAgilityAptitude = reMsg.GetInt();
		this.pet.iMaxHP = reMsg.GetInt();
		this.pet.iRecoveryHP = reMsg.GetInt();
		this.pet.iAttack = reMsg.GetInt();
		this.pet.iDefense = reMsg.GetInt();
		this.pet.iPoFang = reMsg.GetInt();
		this.pet.iHit = reMsg.GetInt();
		this.pet.iDodge = reMsg.GetInt();
		this.pet.iCrit = reMsg.GetInt();
		// C# evaluates arguments left to right, so the reads come in red, green, blue order.
		// Dividing by 255 maps them to the 0–1 range; for example, 255, 128, 0 becomes (1, about
		// 0.502, 0).
		this.pet.skinColor = new Color(reMsg.GetFloat() / 255f, reMsg.GetFloat() / 255f, reMsg.GetFloat() / 255f);
		this.pet.iOrder = reMsg.GetInt();
		// Fixed capacities are 2 innate, 2 universal and 4 passive skills. Any slot the message
		// does not fill stays null and is drawn as empty.
		this.pet.inBornSkill = new PetSkill[2];
		this.pet.universalSkill = new PetSkill[2];
		this.pet.passivitySkill = new PetSkill[4];
		// Each skill list starts with a short count. Every record is read in full even past the
		// array's capacity, so the stream stays aligned, and extra entries are simply dropped. A
		// 60×60 icon is loaded only when the icon name is not null.
		int num = (int)reMsg.GetShort();
		for (int i = 0; i < num; i++)
		{
			int skillId = reMsg.GetInt();
			string skillName = reMsg.GetString();
			string skillIconName = reMsg.GetString();
			string des = reMsg.GetString();
			if (i < this.pet.inBornSkill.Length)
			{
				this.pet.inBornSkill[i] = new PetSkill(skillId, skillName, skillIconName, des);
				if (skillIconName != null)
				{
					this.pet.inBornSkill[i].icon = Resource.GetIcon(skillIconName, 60, 60, false, false);
				}
			}
		}
		int num2 = (int)reMsg.GetShort();
		for (int j = 0; j < num2; j++)
		{
			int skillId2 = reMsg.GetInt();
			string skillName2 = reMsg.GetString();
			string skillIconName2 = reMsg.GetString();
			string des2 = reMsg.GetString();
			if (j < this.pet.universalSkill.Length)
			{
				this.pet.universalSkill[j] = new PetSkill(skillId2, skillName2, skillIconName2, des2);
				if (skillIconName2 != null)
				{
					this.pet.universalSkill[j].icon = Resource.GetIcon(skillIconName2, 60, 60, false, false);
				}
			}
		}
		int num3 = (int)reMsg.GetShort();
		for (int k = 0; k < num3; k++)
		{
			int skillId3 = reMsg.GetInt();
			string skillName3 = reMsg.GetString();
			string skillIconName3 = reMsg.GetString();
			string des3 = reMsg.GetString();
			if (k < this.pet.passivitySkill.Length)
			{
				this.pet.passivitySkill[k] = new PetSkill(skillId3, skillName3, skillIconName3, des3);
				if (skillIconName3 != null)
				{
					this.pet.passivitySkill[k].icon = Resource.GetIcon(skillIconName3, 60, 60, false, false);
				}
			}
		}
		// Packs the pet's id, name, model, scale and skin colour, with fixed type codes, and hands
		// them to the actor manager.
		BornSync bornSync = new BornSync();
		bornSync.bigType = 11;
		bornSync.smallType = 904;
		bornSync.id = this.pet.iRealId;
		bornSync.name = this.pet.strName;
		bornSync.modelName = this.pet.strModel;
		bornSync.size = this.pet.fScale;
		bornSync.skinColor = this.pet.skinColor;
		Control.actorManager.SetActorBornSyncState(bornSync);
		// Before the viewer is returned, the chat main window is hidden and the pet GUI is closed.
		if (ChatSystemGUI.ShowMainWindow)
		{
			ChatSystemGUI.ShowMainWindow = false;
		}
		Control.guiManager.CloseGUI(GUIDef.GUI_PetGUI);
		return PetViwerGUI.petViwerGUI;
	}

	/// <summary>
	/// Requires Init to have run, because modelView is used without a null check. Clearing the
	/// singleton means later Instance calls build a new object.
	/// </summary>
	public void Free()
	{
		this.modelView.Free();
		this.FreeSkillIcon();
		PetViwerGUI.petViwerGUI = null;
		if (this.petModel != null)
		{
			UnityEngine.Object.DestroyImmediate(this.petModel);
		}
	}

	/// <summary>
	/// Releases only the slots that exist and still hold an icon, then sets icon to null. A second
	/// call therefore finds nothing left to release. It returns early when no pet has been loaded.
	/// </summary>
	private void FreeSkillIcon()
	{
		if (this.pet == null)
		{
			return;
		}
		if (this.pet.inBornSkill != null && this.pet.inBornSkill.Length > 0)
		{
			for (int i = 0; i < this.pet.inBornSkill.Length; i++)
			{
				if (this.pet.inBornSkill[i] != null)
				{
					if (this.pet.inBornSkill[i].icon != null)
					{
						Resource.FreeIcon(this.pet.inBornSkill[i].strIcon);
						this.pet.inBornSkill[i].icon = null;
					}
				}
			}
		}
		if (this.pet.universalSkill != null && this.pet.universalSkill.Length > 0)
		{
			for (int j = 0; j < this.pet.universalSkill.Length; j++)
			{
				if (this.pet.universalSkill[j] != null)
				{
					if (this.pet.universalSkill[j].icon != null)
					{
						Resource.FreeIcon(this.pet.universalSkill[j].strIcon);
						this.pet.universalSkill[j].icon = null;
					}
				}
			}
		}
		if (this.pet.passivitySkill != null && this.pet.passivitySkill.Length > 0)
		{
			for (int k = 0; k < this.pet.passivitySkill.Length; k++)
			{
				if (this.pet.passivitySkill[k] != null)
				{
					if (this.pet.passivitySkill[k].icon != null)
					{
						Resource.FreeIcon(this.pet.passivitySkill[k].strIcon);
						this.pet.passivitySkill[k].icon = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only makes the window visible. The pet data comes from InitAttribute.
	/// </summary>
	public void Open()
	{
		this.guiData.isShow = true;
	}

	/// <summary>
	/// Closing also frees the window, which ends this instance.
	/// </summary>
	public void Close()
	{
		this.guiData.isShow = false;
		this.Free();
	}

	/// <summary>
	/// Returns early when the window is uninitialised or hidden. It raises the window to the front
	/// on every frame it draws.
	/// </summary>
	public void Draw()
	{
		if (this.guiData == null || !this.guiData.isShow)
		{
			return;
		}
		GUI.Window(this.guiData.id, new Rect((float)this.guiData.x, (float)this.guiData.y, (float)this.guiData.width, (float)this.guiData.height), new GUI.WindowFunction(this.ShowWindow), string.Empty, GUIStyle.none);
		GUI.BringWindowToFront(this.guiData.id);
	}

	/// <summary>
	/// Coordinates here are relative to the window. The static frame and captions are drawn first,
	/// and then either empty slots or the pet's values, model, quality and skills.
	/// </summary>
	private void ShowWindow(int iWindowID)
	{
		GUI.DrawTexture(this.guiRes.rects[103], this.guiRes.images[103]);
		GUI.DrawTexture(this.guiRes.rects[104], this.guiRes.images[103]);
		GUI.DrawTexture(this.guiRes.rects[1], this.guiRes.images[103]);
		GUI.DrawTexture(this.guiRes.rects[124], this.guiRes.images[103]);
		GUI.DrawTexture(this.guiRes.rects[98], this.guiRes.images[98]);
		GUI.DrawTexture(this.guiRes.rects[97], this.guiRes.images[98]);
		GUI.DrawTexture(this.guiRes.rects[31], this.guiRes.images[98]);
		GUI.DrawTexture(this.guiRes.rects[115], this.guiRes.images[115]);
		GUI.DrawTexture(this.guiRes.rects[107], this.guiRes.images[115]);
		GUI.DrawTexture(this.guiRes.rects[105], this.guiRes.images[105]);
		GUI.DrawTexture(this.guiRes.rects[106], this.guiRes.images[105]);
		GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
		GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
		GUI.DrawTexture(this.guiRes.rects[34], this.guiRes.images[34]);
		GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[105]);
		GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[36]);
		GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[115]);
		GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[38]);
		GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[39]);
		GUI.DrawTexture(this.guiRes.rects[116], this.guiRes.images[116]);
		GUI.Label(this.guiRes.rects[145], "宠物查看", CommonText.str22middleStyles[0]);
		GUI.DrawTexture(this.guiRes.rects[3], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[40], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[2], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[6], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[7], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[8], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[9], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[10], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[12], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[13], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[16], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[17], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[29], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[30], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[41], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[94], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[95], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[148], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[149], this.guiRes.images[3]);
		GUI.Label(this.guiRes.rects[59], "名称：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[61], "等级：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[11], "生命：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[19], "基础生命：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[22], "恢复：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[26], "基础恢复：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[23], "攻击：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[28], "基础攻击：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[43], "防御：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[47], "基础防御：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[53], "命中：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[56], "基础命中：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[64], "闪避：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[66], "基础闪避：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[68], "暴击：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[70], "基础暴击：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[72], "破防：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[75], "基础破防：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[14], "培养等阶：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[78], "体质资质：", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(this.guiRes.rects[46], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[57], this.guiRes.images[57]);
		GUI.DrawTexture(this.guiRes.rects[58], this.guiRes.images[57]);
		GUI.DrawTexture(this.guiRes.rects[77], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[80], this.guiRes.images[3]);
		GUI.Label(this.guiRes.rects[81], "力量资质：", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(this.guiRes.rects[83], this.guiRes.images[3]);
		GUI.Label(this.guiRes.rects[84], "耐力资质：", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(this.guiRes.rects[86], this.guiRes.images[3]);
		GUI.Label(this.guiRes.rects[87], "敏捷资质：", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(this.guiRes.rects[102], this.guiRes.images[3]);
		GUI.Label(this.guiRes.rects[108], "天生技能", CommonText.str18middleStyles[2]);
		GUI.DrawTexture(this.guiRes.rects[109], this.guiRes.images[57]);
		GUI.DrawTexture(this.guiRes.rects[110], this.guiRes.images[57]);
		GUI.DrawTexture(this.guiRes.rects[111], this.guiRes.images[3]);
		GUI.Label(this.guiRes.rects[112], "被动技能", CommonText.str18middleStyles[2]);
		GUI.DrawTexture(this.guiRes.rects[113], this.guiRes.images[57]);
		GUI.DrawTexture(this.guiRes.rects[114], this.guiRes.images[57]);
		GUI.Label(this.guiRes.rects[152], "通用技能", CommonText.str18middleStyles[2]);
		GUI.DrawTexture(this.guiRes.rects[153], this.guiRes.images[57]);
		GUI.DrawTexture(this.guiRes.rects[154], this.guiRes.images[57]);
		GUI.Label(this.guiRes.rects[146], "战力：", CommonText.str18leftStyles[14]);
		GUI.Label(this.guiRes.rects[55], "资质", CommonText.str18middleStyles[2]);
		Graphics.DrawUIGBElement(0, this.guiData.width, this.guiData.height);
		// With no pet loaded, every slot is drawn empty and only the close button works. The early
		// return skips the model view and quality marks.
		if (this.pet == null)
		{
			for (int i = 0; i < this.initSkillRect.Length; i++)
			{
				GUI.DrawTexture(this.initSkillRect[i], this.guiRes.images[45]);
				GUI.DrawTexture(this.initSkillRect[i], this.guiRes.images[101]);
			}
			for (int j = 0; j < this.passSkillRect.Length; j++)
			{
				GUI.DrawTexture(this.passSkillRect[j], this.guiRes.images[45]);
				GUI.DrawTexture(this.passSkillRect[j], this.guiRes.images[101]);
			}
			for (int k = 0; k < this.universalSkillRect.Length; k++)
			{
				GUI.DrawTexture(this.universalSkillRect[k], this.guiRes.images[45]);
				GUI.DrawTexture(this.universalSkillRect[k], this.guiRes.images[101]);
			}
			if (GUI.Button(this.guiRes.rects[129], string.Empty, CommonStyle.closeButtonStyle2))
			{
				this.GUIEvent(0);
			}
			return;
		}
		GUI.Label(this.guiRes.rects[60], this.pet.strName, CommonText.str18leftStyles[2]);
		// Concatenating with string.Empty turns each int into its decimal text.
		GUI.Label(this.guiRes.rects[20], string.Empty + this.pet.iLevel, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[18], string.Empty + this.pet.iMaxHP, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[21], string.Empty + this.pet.iBaseHP, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[25], string.Empty + this.pet.iRecoveryHP, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[27], string.Empty + this.pet.iBaseHpRecovery, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[24], string.Empty + this.pet.iAttack, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[42], string.Empty + this.pet.iBaseAttack, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[44], string.Empty + this.pet.iDefense, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[52], string.Empty + this.pet.iBaseDefense, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[54], string.Empty + this.pet.iHit, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[63], string.Empty + this.pet.iBaseHit, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[65], string.Empty + this.pet.iDodge, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[67], string.Empty + this.pet.iBaseDodge, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[69], string.Empty + this.pet.iCrit, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[71], string.Empty + this.pet.iBaseCrit, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[74], string.Empty + this.pet.iPoFang, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[76], string.Empty + this.pet.iBasePoFang, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[15], string.Empty + this.pet.iOrder, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[147], string.Empty + this.pet.iFighting, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[79], string.Empty + this.pet.iPhysiqueAptitude, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[82], string.Empty + this.pet.iPowerAptitude, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[85], string.Empty + this.pet.iStaminaAptitude, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[88], string.Empty + this.pet.iAgilityAptitude, CommonText.str18leftStyles[2]);
		// These flags record which skill groups were drawn above. The loops near the end draw
		// empty frames for any group whose array was null or empty.
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		if (this.pet.inBornSkill != null && this.pet.inBornSkill.Length > 0)
		{
			flag = true;
			for (int l = 0; l < this.initSkillRect.Length; l++)
			{
				GUI.DrawTexture(this.initSkillRect[l], this.guiRes.images[45]);
				// Every slot gets the base frame. An index past the pet's array, a null entry, or
				// id -1 adds the empty overlay. Id 0 or a missing icon leaves just the base frame.
				// Otherwise the icon is drawn under an invisible button. For example, universal
				// slots 2 and 3 always fall past the two-entry universal array.
				if (this.pet.inBornSkill.Length <= l)
				{
					GUI.DrawTexture(this.initSkillRect[l], this.guiRes.images[101]);
				}
				else if (this.pet.inBornSkill[l] == null || this.pet.inBornSkill[l].iSkillId == -1)
				{
					GUI.DrawTexture(this.initSkillRect[l], this.guiRes.images[101]);
				}
				else if (this.pet.inBornSkill[l].iSkillId != 0 && this.pet.inBornSkill[l].icon != null)
				{
					GUI.DrawTexture(this.initSkillRect[l], this.pet.inBornSkill[l].icon);
					if (GUI.Button(this.initSkillRect[l], string.Empty, GUIStyle.none))
					{
						// Universal skills use the same kind value as innate ones here.
						this.iSkillType = 0;
						this.petSkill = this.pet.inBornSkill[l];
						this.GUIEvent(1);
					}
				}
			}
		}
		if (this.pet.universalSkill != null && this.pet.universalSkill.Length > 0)
		{
			flag3 = true;
			for (int m = 0; m < this.universalSkillRect.Length; m++)
			{
				GUI.DrawTexture(this.universalSkillRect[m], this.guiRes.images[45]);
				if (this.pet.universalSkill.Length <= m)
				{
					GUI.DrawTexture(this.universalSkillRect[m], this.guiRes.images[101]);
				}
				else if (this.pet.universalSkill[m] == null || this.pet.universalSkill[m].iSkillId == -1)
				{
					GUI.DrawTexture(this.universalSkillRect[m], this.guiRes.images[101]);
				}
				else if (this.pet.universalSkill[m].iSkillId != 0 && this.pet.universalSkill[m].icon != null)
				{
					GUI.DrawTexture(this.universalSkillRect[m], this.pet.universalSkill[m].icon);
					if (GUI.Button(this.universalSkillRect[m], string.Empty, GUIStyle.none))
					{
						this.iSkillType = 0;
						this.petSkill = this.pet.universalSkill[m];
						this.GUIEvent(1);
					}
				}
			}
		}
		if (this.pet.passivitySkill != null && this.pet.passivitySkill.Length > 0)
		{
			flag2 = true;
			for (int n = 0; n < this.passSkillRect.Length; n++)
			{
				GUI.DrawTexture(this.passSkillRect[n], this.guiRes.images[45]);
				if (this.pet.passivitySkill.Length <= n)
				{
					GUI.DrawTexture(this.passSkillRect[n], this.guiRes.images[101]);
				}
				else if (this.pet.passivitySkill[n] == null || this.pet.passivitySkill[n].iSkillId == -1)
				{
					GUI.DrawTexture(this.passSkillRect[n], this.guiRes.images[101]);
				}
				else if (this.pet.passivitySkill[n].iSkillId != 0 && this.pet.passivitySkill[n].icon != null)
				{
					GUI.DrawTexture(this.passSkillRect[n], this.pet.passivitySkill[n].icon);
					if (GUI.Button(this.passSkillRect[n], string.Empty, GUIStyle.none))
					{
						// Passive skills are reported as kind 1.
						this.iSkillType = 1;
						this.petSkill = this.pet.passivitySkill[n];
						this.GUIEvent(1);
					}
				}
			}
		}
		if (!flag)
		{
			for (int num = 0; num < this.initSkillRect.Length; num++)
			{
				GUI.DrawTexture(this.initSkillRect[num], this.guiRes.images[45]);
				GUI.DrawTexture(this.initSkillRect[num], this.guiRes.images[101]);
			}
		}
		if (!flag2)
		{
			for (int num2 = 0; num2 < this.passSkillRect.Length; num2++)
			{
				GUI.DrawTexture(this.passSkillRect[num2], this.guiRes.images[45]);
				GUI.DrawTexture(this.passSkillRect[num2], this.guiRes.images[101]);
			}
		}
		if (!flag3)
		{
			for (int num3 = 0; num3 < this.universalSkillRect.Length; num3++)
			{
				GUI.DrawTexture(this.universalSkillRect[num3], this.guiRes.images[45]);
				GUI.DrawTexture(this.universalSkillRect[num3], this.guiRes.images[101]);
			}
		}
		// Advances the model view's rendering each frame. The implicit bool conversion of a Unity
		// object skips the draw when there is no render target.
		this.modelView.Show();
		if (this.modelView.RenderTarget)
		{
			GUI.DrawTexture(this.guiRes.rects[96], this.modelView.RenderTarget);
		}
		// Only pets that are not normal get the two extra overlay images.
		if (!this.pet.isNormalPet)
		{
			GUI.DrawTexture(this.guiRes.rects[99], this.guiRes.images[99]);
			GUI.DrawTexture(this.guiRes.rects[100], this.guiRes.images[100]);
		}
		// The first iQuality marks use image 138 and the rest use image 139. For example, quality
		// 3 fills marks 0–2 and leaves 3–6 empty; any value of 7 or more fills all seven, and 0 or
		// less fills none.
		for (int num4 = 0; num4 < 7; num4++)
		{
			if (this.pet.iQuality > num4)
			{
				GUI.DrawTexture(this.rectQuality[num4], this.guiRes.images[138]);
			}
			else
			{
				GUI.DrawTexture(this.rectQuality[num4], this.guiRes.images[139]);
			}
		}
		if (GUI.Button(this.guiRes.rects[129], string.Empty, CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(0);
		}
	}

	private void DrawActionTab()
	{
	}

	public GuiData GetGUIData()
	{
		return this.guiData;
	}

	/// <summary>
	/// The status type is recorded before the focus and input checks, so even an event that is then
	/// ignored updates currentGUIStatusType. Case 0 asks the GUI manager to close this window. Case
	/// 1 opens a description window for the skill stored in petSkill, passing its icon, name, kind
	/// and description.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		switch (eventType)
		{
		case 0:
			Control.guiManager.CloseGUI(this.guiData.id);
			break;
		case 1:
			if (this.petSkill != null)
			{
				ShowDesGUI guiOBJ = new ShowDesGUI(this.petSkill.icon, this.petSkill.strName, this.iSkillType, this.petSkill.strDes);
				Control.guiManager.OpenGUI(guiOBJ);
			}
			break;
		}
	}

	/// <summary>
	/// Stores the focus flag that both GUIEvent and Action check.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		this.guiData.isFocus = ok;
	}

	/// <summary>
	/// Updates the model view only while the window has focus.
	/// </summary>
	public void Action()
	{
		if (this.guiData == null || !this.guiData.isFocus)
		{
			return;
		}
		if (this.modelView != null)
		{
			this.modelView.Update();
		}
	}

	/// <summary>
	/// Always reports that no button is clicked.
	/// </summary>
	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	/// <summary>
	/// Keeps the reference so that Free can destroy the model with DestroyImmediate, and passes it
	/// to the model view for display.
	/// </summary>
	public void SetModel(GameObject model)
	{
		this.petModel = model;
		this.modelView.SetModel(model);
	}
}
