/*
 * A singleton window lists wing entries in pages of 16 laid out as a 4×4 grid, and previews the
 * selected wing on a copy of the player's model inside a ModelView. Init builds the grid layout,
 * copies and dresses the player model, and fills a static entry list from a data file once; that
 * list is reused by later instances. Paging moves a 16-entry window over the list, loads icons and
 * requests models for that window, and frees those outside it. SetModel stores a model handed in
 * for an entry id, and the selected entry's model is parented to a bone of the player copy. Close
 * and Free release every resource and clear the singleton, so Instance and Init must run again
 * before the next use.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 将星之翼的绘制类
/// </summary>
public class WingIllustratedGUI : IGUI
{
	
	/// <summary>
	/// One wing entry. Its text fields come from the data file. tex and modelShow are runtime
	/// resources held while the entry sits on the current page. blindPos and dir are picked for the
	/// current general by ComputePos.
	/// </summary>
	private class Illustrated
	{
		public int iReadId;
		public string strName;// 名称
		public int iQuality;// 品质
		public string strIcon;// 图标
		public string strModel;// 模型
		public Texture2D tex;// 图标
		public GameObject modelShow;// 模型显示
		public string strSpeed;// 速度
		public string strHowToGet;// 获取描述
		public string strIllusion;// 描述
		public string strBlindBones;// 绑定骨骼
		public Vector3 blindPos;// 绑定位置
		public Vector3 dir;// 旋转角度

		public PosInfo[] posInfo;// 位置

		public bool canFry; // 是否能飞
		public float fSize;// 大小

		public Illustrated()
		{

		}

		/// <summary>
		/// Copies pos and dir from the first PosInfo whose iGeneral equals general, skipping null
		/// slots. If nothing matches, blindPos and dir keep their previous values, which are zero
		/// vectors on a fresh entry.
		/// </summary>
		public void ComputePos(int general)
		{
			if (posInfo == null) 
			{
				return;
			}

			foreach(PosInfo pos in posInfo)
			{
				if(pos == null)
				{
					continue;
				}
				if(pos.iGeneral == general)
				{
					blindPos = pos.pos;
					dir = pos.dir;
					break;
				}
			}
		}

		/// <summary>
		/// One record parsed from seven comma-separated fields: general, position x,y,z and
		/// rotation x,y,z. BlindWingToPlayer applies dir as Euler angles.
		/// </summary>
		public class PosInfo
		{
			public int iGeneral;// 角色类
			public Vector3 pos;// 位置
			public Vector3 dir;// 方向

			public PosInfo()
			{
				
			}
		}
	}
	
	#region 字段
	
	private ModelView modelView;
	
	private GuiData guiData;
	
	private GUIResource guiRes;
	
	/// <summary>
	/// Sixteen grid slots in window-local coordinates, built in Init. The same index is used across
	/// icon, name and name background.
	/// </summary>
	private Rect[] wingIconRect;
	
	private Rect[] wingNameRect;
	
	private Rect[] wingNameBgRect;
	
	/// <summary>
	/// Index in allIllustrated of the first entry on the current page. It is set to 0 or moved by
	/// ±16, so it stays a multiple of 16.
	/// </summary>
	private int iStartWing;
	
	/// <summary>
	/// Absolute index into allIllustrated, not a slot index on the page.
	/// </summary>
	private int iSelectedWing;
	
	private int iGeneralId;

	private GameObject player;

	private AnimationControl animationControl;
	
	private int iMaxPage;
	
	private int iCurrPage;
	
	/// <summary>
	/// Static, so loaded data outlives Free and later instances; Free releases only each entry's
	/// textures and models.
	/// </summary>
	private static List<Illustrated> allIllustrated;
	
	private Illustrated selectedIllustrated;
	
	/// <summary>
	/// Free sets this to null, so the next Instance call builds a new object that needs Init again.
	/// </summary>
	private static WingIllustratedGUI wingGUI;
	
	#endregion
	
	#region 构造
	
	private WingIllustratedGUI()
	{
	}
	
	public static WingIllustratedGUI Instance()
	{
		if (wingGUI == null)
		{
			wingGUI = new WingIllustratedGUI();
		}
		return wingGUI;
	}
	
	#endregion
	
	#region IGUI成员
	
	public void Init()
	{
        guiRes = new GUIResource("WingIllustratedGUI");
		
		guiData = new GuiData();

        guiData.isShow = false;
        guiData.id = GUIDef.GUI_WingIllustratedGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;
		
		// Shifted by the window origin because it is handed to ModelView. The grid rects stay
		// window-local because they are drawn inside GUI.Window.
		Rect rect = guiRes.rects[48];
		rect.x += guiData.x;
		rect.y += guiData.y;
		
		modelView = new ModelView(rect, null, 2f, ViewMode.ViewPortMode, 0.7f);
		
		wingIconRect = new Rect[16];
		
		wingNameRect = new Rect[16];
		
		wingNameBgRect = new Rect[16];
		
		// Name and name-background offsets relative to icon template rect 52, so every slot keeps
		// the template's layout.
		float wNameOffX = guiRes.rects[55].x - guiRes.rects[52].x;
		
		float wNameOffY = guiRes.rects[55].y - guiRes.rects[52].y;
		
		float wNameBgOffX = guiRes.rects[54].x - guiRes.rects[52].x;
		
		float wNameBgOffY = guiRes.rects[54].y - guiRes.rects[52].y;
		
		// Slot i goes to column i%4 and row i/4, stepping by rect 51's size; for i=6 that is x =
		// rect52.x + 2·w51, y = rect52.y + 1·h51.
		for (int i = 0; i < 16; i++)
		{
			wingIconRect[i] = guiRes.rects[52];
			wingIconRect[i].x = guiRes.rects[52].x + (i % 4) * guiRes.rects[51].width;
			wingIconRect[i].y = guiRes.rects[52].y + (i / 4) * guiRes.rects[51].height;
			
			wingNameRect[i] = guiRes.rects[55];
			wingNameRect[i].x = wingIconRect[i].x + wNameOffX;
			wingNameRect[i].y = wingIconRect[i].y + wNameOffY;
			
			wingNameBgRect[i] = guiRes.rects[54];
			wingNameBgRect[i].x = wingIconRect[i].x + wNameBgOffX;
			wingNameBgRect[i].y = wingIconRect[i].y + wNameBgOffY;
		}

		// The preview uses its own copy of the player model; of the fashion entries, only clothes
		// are applied to it.
		player = Control.downloader.CopyGameObject(PlayerManager.player.strModel);

		if(player != null)
		{
			// 换装
			if(PlayerManager.player.strFashion != null)
			{
				foreach (ExtraVisual part in PlayerManager.player.strFashion.Keys)
				{
					if (part == ExtraVisual.EChothes)
					{
						ResultantManager.ModifyFashionVisual(ExtraVisual.EChothes, string.Empty, PlayerManager.player.strFashion[part],
						                                       player);
						break;
					}
				}
			}
			
			// 动画播放
			animationControl = player.GetComponent<AnimationControl>();
			if(animationControl == null)
			{
				animationControl = player.AddComponent<AnimationControl>();
			}

			// The copy is set to idle here, and BlindWingToPlayer replays idle after switching the
			// wing animation.
			animationControl.InitAnimationData(true);
			animationControl.DisplayIdle(false,1);
		}
		
		// Called even when the copy is null.
		modelView.SetModel(player);
		
		// Must be set before InitWingData, because ComputePos chooses positions by this general
		// id.
		iGeneralId = PlayerManager.player.iGeneralID;
		
		InitWingData();

        CommonTexture2.LoadSelectFrameSquare(true);
	}
	
	private void InitWingData()
	{
		// The file is read only while the static list is empty, so a failed or empty load is
		// retried on the next Init.
		if (allIllustrated == null || allIllustrated.Count <= 0)
		{
			allIllustrated = new List<Illustrated>();
			
			FileIO tFile = new FileIO("d", "ti_chibang_tujian.dat", true);
			if (tFile.CheckFile())
			{
				// Any read or parse error is swallowed: entries added before it stay in the list
				// and the rest are dropped.
				try
				{
					// Record layout, in read order: count as short, then per entry id, name,
					// quality byte, icon, model, fly byte, size, speed, how-to-get, description,
					// bone name, position string.
					short iCount = tFile.GetShort();
					for(int i = 0; i < iCount; i++)
					{
						Illustrated wing = new Illustrated();
						wing.iReadId = tFile.GetInt();
						wing.strName = tFile.GetString();
						wing.iQuality = tFile.GetByte();
                        wing.strIcon = tFile.GetString();
                        wing.strModel = tFile.GetString();
                        wing.canFry = tFile.GetByte() == 1 ? true : false;
                        wing.fSize = tFile.GetFloat();
                        wing.strSpeed = tFile.GetString();
                        wing.strHowToGet = tFile.GetString();
                        wing.strIllusion = tFile.GetString();
                        wing.strBlindBones = tFile.GetString();
						// Quality later indexes str14middleStyles in DrawAllWing, so it is clamped
						// to 1..textColors.Length; a stored 0 becomes 1.
						wing.iQuality = Mathf.Clamp(wing.iQuality, 1, CommonText.textColors.Length);

                        string strPos = tFile.GetString();

                        // Records are separated by '|' and fields by ','; a record with fewer than
                        // seven fields leaves its posInfo slot null, which ComputePos skips.
                        string[] posInfos = strPos.Split('|');
                        if(posInfos != null && posInfos.Length > 0)
                        {
                            wing.posInfo = new Illustrated.PosInfo[posInfos.Length];
                            for(int j = 0; j < posInfos.Length; ++j)
                            {
                                string[] posInfo = posInfos[j].Split(',');

                                if(posInfo.Length < 7)
                                {
                                    continue;
                                }

                                wing.posInfo[j] = new Illustrated.PosInfo();

                                // A field that does not parse throws here and ends the whole load
                                // through the outer catch.
                                wing.posInfo[j].iGeneral = int.Parse(posInfo[0]);
                                wing.posInfo[j].pos = new Vector3(float.Parse(posInfo[1]),
                                                                   float.Parse(posInfo[2]),
                                                                   float.Parse(posInfo[3]));
                                wing.posInfo[j].dir = new Vector3(float.Parse(posInfo[4]),
                                                                               float.Parse(posInfo[5]),
                                                                               float.Parse(posInfo[6]));
                            }
                        }

						allIllustrated.Add(wing);
					}
				}
				catch(System.Exception)
				{
				}
			}
		}

        // 计算数据
        foreach (Illustrated illustrate in allIllustrated)
        {
            if (illustrate == null)
                continue;

            // Runs on every Init, even when the list is reused, since the player's general can
            // differ between openings.
            illustrate.ComputePos(iGeneralId);
        }

        // Integer division plus one: 20 entries give 2 pages, 15 give 1, 16 give 2, 0 give 1.
        iMaxPage = allIllustrated.Count / 16 + 1;

        iCurrPage = 1;

		iStartWing = 0;
		
		iSelectedWing = 0;
		
		// Order matters: icons and model requests first, then SetCurrMount selects index 0. If its
		// model has not arrived yet, the attach happens later in SetModel.
		LoadIcons();
		
		LoadModels();

        SetCurrMount();
	}
	
	/// <summary>
	/// Loads icons for the window [iStartWing, iStartWing+16) and frees icons outside it; start
	/// ends at min(iStartWing+16, Count). With 40 entries and iStartWing 16, it loads 16..31 and
	/// frees 0..15 and 32..39.
	/// </summary>
	private void LoadIcons()
	{
		if (allIllustrated.Count <= 0)
		{
			return;
		}
		int start = iStartWing;
		
		for (int i = iStartWing; i < allIllustrated.Count; ++i)
		{
			if (i >= iStartWing + 16) 
			{
				break;
			}
			
			start ++;
			
			if (allIllustrated[i] == null)
			{
				continue;
			}
			
			if (allIllustrated[i].strIcon != null && !allIllustrated[i].strIcon.Equals(string.Empty))
			{
				allIllustrated[i].tex = Resource.GetIcon(allIllustrated[i].strIcon);
			}
		}
		
		for (int i = 0; i < iStartWing; i++)
		{
			if (allIllustrated[i] == null)
			{
				continue;
			}
			
			if (allIllustrated[i].tex != null)
			{
				Resource.FreeIcon(allIllustrated[i].strIcon);
				allIllustrated[i].tex = null;

			}
		}
		
		for (int i = start; i < allIllustrated.Count; i++)
		{
			if (allIllustrated[i] == null)
			{
				continue;
			}
			
			if (allIllustrated[i].tex != null)
			{
				Resource.FreeIcon(allIllustrated[i].strIcon);
				allIllustrated[i].tex = null;
			}
		}
	}
	
	/// <summary>
	/// Models are not loaded directly: one BornSync request is posted per entry in the current
	/// window, and earlier entries' models are destroyed.
	/// </summary>
	private void LoadModels()
	{
		if (allIllustrated.Count <= 0) 
		{
			return;
		}
		
		int start = iStartWing;
		
		for (int i = iStartWing; i < allIllustrated.Count; i++)
		{
			if (i >= iStartWing + 16)
			{
				break;
			}
			
			if (allIllustrated[i] == null)
			{
				continue;
			}
			
			// The request carries iReadId as id, which SetModel later matches, and this GUI's id
			// as smallType.
			BornSync bornSync = new BornSync();
			bornSync.id = allIllustrated[i].iReadId;
			bornSync.bigType = ActorManager.ACTOR_VIEW_MODEL;
			bornSync.smallType = guiData.id;			
			bornSync.modelName = allIllustrated[i].strModel;
            bornSync.isFly = allIllustrated[i].canFry;
            bornSync.size = allIllustrated[i].fSize;
			
			Control.actorManager.SetActorBornSyncState(bornSync);
		}
		
		for (int i = 0; i < iStartWing; i ++)
		{
			if (allIllustrated[i] == null)
			{
				continue;
			}
			
			if (allIllustrated[i].modelShow != null)
			{
				GameObject.Destroy(allIllustrated[i].modelShow);
				allIllustrated[i].modelShow = null;
			}
		}
		
		for (int i = start; i < allIllustrated.Count; i ++)
		{
			if (allIllustrated[i] == null)
			{
				continue;
			}
			
			if (allIllustrated[i].modelShow != null)
			{
				GameObject.Destroy(allIllustrated[i].modelShow);
				allIllustrated[i].modelShow = null;
			}
		}
	}
	
	/// <summary>
	/// Destroys every entry's model and frees every icon, whatever page it is on.
	/// </summary>
	private void FreeAllResources()
	{
		if (allIllustrated.Count <= 0)
		{
			return;
		}
		
		foreach (Illustrated illustrated in allIllustrated)
		{
			if (illustrated.modelShow != null)
			{
				GameObject.Destroy(illustrated.modelShow);
				illustrated.modelShow = null;
			}
			if (illustrated.tex != null)
			{
				Resource.FreeIcon(illustrated.strIcon);
				illustrated.tex = null;
			}
		}
	}
	
	/// <summary>
	/// Disposes the view and layout resources, clears the singleton, then the per-entry resources
	/// and the player copy. Entry data in the static list is kept.
	/// </summary>
	public void Free()
	{
		modelView.Free();
		
		
		guiRes.Free();
		wingGUI = null;
		
		FreeAllResources();
		
		if(player != null)
		{
			GameObject.Destroy(player);
		}

        CommonTexture2.LoadSelectFrameSquare(false);
	}
	
	public void Open()
	{
		guiData.isShow = true;
	}
	
	/// <summary>
	/// Closing also frees, so reopening needs a new Instance and Init.
	/// </summary>
	public void Close()
	{
		guiData.isShow = false;

		Free();
	}

	/// <summary>
	/// The window is drawn borderless through ShowWindow and brought to front on each call while
	/// shown.
	/// </summary>
	public void Draw()
	{
		if (guiData != null && guiData.isShow)
		{			
			GUI.Window(guiData.id, new Rect((float)guiData.x, (float)guiData.y, (float)guiData.width, (float)guiData.height),
						this.ShowWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(guiData.id);
		}
	}
	
	
	#region 绘制相关方法
	
	/// <summary>
	/// Draws static backgrounds, the grid, the selected entry's details or placeholders, the paging
	/// controls and close. Every button goes through GUIEvent, which acts only while focused and
	/// while the input manager's state is true.
	/// </summary>
	private void ShowWindow(int iWindowID)
	{
		// 第0. 绘制基础背景
		GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
		GUI.DrawTexture(guiRes.rects[14], guiRes.images[15]);
		GUI.DrawTexture(guiRes.rects[24], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[62], guiRes.images[62]);
        GUI.DrawTexture(guiRes.rects[133], guiRes.images[62]);

        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[62]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);

        GUI.DrawTexture(guiRes.rects[16], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[62]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[46]);

        GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);
        GUI.Label(guiRes.rects[47], "将星之翼", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(guiRes.rects[32], guiRes.images[42]);
        GUI.Label(guiRes.rects[33], "形象", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        GUI.Label(guiRes.rects[2], "移动速度：", CommonText.str18leftStyles[13]);

        GUI.DrawTexture(guiRes.rects[6], guiRes.images[5]);
        GUI.Label(guiRes.rects[31], "获取途径：", CommonText.str18leftStyles[13]);

        GUI.DrawTexture(guiRes.rects[59], guiRes.images[5]);
        GUI.Label(guiRes.rects[61], "描       述：", CommonText.str18leftStyles[13]);

		DrawAllWing();
		
		if (selectedIllustrated != null)
		{
			GUI.Label(guiRes.rects[1], selectedIllustrated.strSpeed, CommonText.str18leftStyles[(int)CommonColor.CommonWhite]);
			
			GUI.Label(guiRes.rects[30], selectedIllustrated.strHowToGet, CommonText.str18leftStyles[(int)CommonColor.CommonWhite]);
			
			GUI.Label(guiRes.rects[60], selectedIllustrated.strIllusion, CommonText.str18leftStyles[(int)CommonColor.CommonWhite]);

            if (GUI.Button(guiRes.rects[34], "战斗属性", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)WingAttrGUIStatus.ShowAttr);
            }

        }
		else
		{
			GUI.Label(guiRes.rects[1], "0", CommonText.str18leftStyles[(int)CommonColor.CommonWhite]);
			
			GUI.Label(guiRes.rects[30], "未知", CommonText.str18leftStyles[(int)CommonColor.CommonWhite]);
			
			GUI.Label(guiRes.rects[60], "??", CommonText.str18leftStyles[(int)CommonColor.CommonWhite]);

            GUI.Button(guiRes.rects[34], "战斗属性",CommonStyle.buttonGrayStyle2 );
		}

        //  翻页
        if (iCurrPage > 1)
        {
            if (GUI.Button(guiRes.rects[56], string.Empty, CommonStyle.leftPageButtonStyle2))
            {
                GUIEvent((int)WingAttrGUIStatus.LeftPageButtonClick);
            }
        }
        else
        {
            // A greyed, inert copy keeps the button visible on the first page; GUI.enabled is
            // restored so later controls stay active.
            GUI.enabled = false;
            GUI.Button(guiRes.rects[56], string.Empty, CommonStyle.leftPageButtonStyle2);
            GUI.enabled = true;
        }

        if (iCurrPage < iMaxPage)
        {
            if (GUI.Button(guiRes.rects[58], string.Empty, CommonStyle.rightPageButtonStyle2))
            {
                GUIEvent((int)WingAttrGUIStatus.RightPageButtonClick);
            }
        }
        else
        {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[58], string.Empty, CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
           
        }

        // Shows the page as current/max, for example "2/3".
        GUI.Label(guiRes.rects[57],
                    (iCurrPage) + "/" + (iMaxPage),
                    CommonText.str18middleStyles[(int)CommonColor.CommonWhite]);

        if(GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)WingAttrGUIStatus.CloseButtonCLick);
        }
	}
	
	/// <summary>
	/// Draws 16 slot backgrounds, then up to 16 entries starting at iStartWing. newindex is the
	/// slot and i the absolute index; a null entry is skipped without using a slot, so later
	/// entries move up. images[87] stands in for a missing icon.
	/// </summary>
	private void DrawAllWing()
	{
		GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[10], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[11], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[13], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[7], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[27], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[28], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[43], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[44], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[50], guiRes.images[9]);
		
		if (allIllustrated == null || allIllustrated.Count <= 0)
		{
			return;
		}

        if(iStartWing >= allIllustrated.Count)
        {
            return;
        }

        int newindex = 0;

        for (int i = iStartWing; i < allIllustrated.Count; i++ )
		{
            if (newindex >= 16)
            {
                break;
            }


            if (allIllustrated[i] == null)
			{
				continue;
			}
			
			if (allIllustrated[i].tex != null)
			{
                GUI.DrawTexture(wingIconRect[newindex], allIllustrated[i].tex);
			}
			else
			{
                GUI.DrawTexture(wingIconRect[newindex], guiRes.images[87]);
			}

            if (iSelectedWing == i)
            {
                GUI.DrawTexture(wingIconRect[newindex], CommonTexture2.SelectFrameSquare);
            }
			// Clicking the entry that is already selected does nothing. Otherwise iSelectedWing is
			// set first, because SetCurrMount reads it.
			if (GUI.Button(wingIconRect[newindex], string.Empty, GUIStyle.none)
			    && iSelectedWing != i)
			{
				iSelectedWing = i;
                GUIEvent((int)WingAttrGUIStatus.CenterButton0Click);
            }
			
			GUI.DrawTexture(wingNameBgRect[newindex], guiRes.images[5]);
            // The clamped quality picks the name's text style.
            GUI.Label(wingNameRect[newindex], allIllustrated[i].strName, CommonText.str14middleStyles[allIllustrated[i].iQuality]);

            newindex++;
		}
	}
	
	#endregion
	
	#region 公用方法

	/// <summary>
	/// Stores a delivered model on the first entry with a matching id. index also counts null
	/// entries, so it stays absolute and comparable to iSelectedWing. The model is attached at once
	/// only if that entry is selected.
	/// </summary>
	public void SetModel(int id,GameObject gb)
	{
		if (allIllustrated.Count <= 0)
		{
			return;
		}
		
		int index = -1;
	
		foreach(Illustrated illustrated in allIllustrated)
		{
			index ++;
			
			if(illustrated == null)
			{
				continue;
			}
			else
			{
				if (illustrated.iReadId == id)
				{
                    illustrated.modelShow = gb;
					
					if (iSelectedWing == index)
                    {
                        BlindWingToPlayer();
					}
					
					return;
				}
			}
		}
	}

    /// <summary>
    /// Parents the selected model to the bone named strBlindBones on the player copy, then applies
    /// the offset and rotation from ComputePos. It refreshes the view, switches the wing animation
    /// by canFry and replays idle. It returns quietly when there is no model or no such bone.
    /// </summary>
    private void BlindWingToPlayer()
    {
        if(selectedIllustrated == null || selectedIllustrated.modelShow == null)
        {
            return;
        }

        GameObject parent = Utils.GetChildrenGameObject(player, selectedIllustrated.strBlindBones);

        if(parent == null)
        {
            return;
        }

        selectedIllustrated.modelShow.transform.parent = parent.transform;
        selectedIllustrated.modelShow.transform.localPosition = selectedIllustrated.blindPos;
        Quaternion q = Quaternion.identity;
        // dir is read as Euler angles in degrees; (0,90,0) turns the wing 90° about the bone's
        // local y axis.
        q.eulerAngles = new Vector3(selectedIllustrated.dir.x, selectedIllustrated.dir.y,
                            selectedIllustrated.dir.z);
        
        selectedIllustrated.modelShow.transform.localRotation = q;

        modelView.UpdateToView();

        animationControl.SetCurrWingAnimation(selectedIllustrated.canFry);

        animationControl.DisplayIdle(false,1);
    }

    /// <summary>
    /// Detaches the previous selection's model to the scene root without destroying it, then
    /// selects the entry at iSelectedWing and attaches it. An empty list or an out-of-range index
    /// changes nothing.
    /// </summary>
    private void SetCurrMount()
    {
        if (iSelectedWing >= 0 && iSelectedWing < allIllustrated.Count)
        {
            if (selectedIllustrated != null)
            {
                if (selectedIllustrated.modelShow != null)
                {
                    selectedIllustrated.modelShow.transform.parent = null;
                }
            }

            selectedIllustrated = allIllustrated[iSelectedWing];

            BlindWingToPlayer();
        }
    }

    /// <summary>
    /// Static lookup by id that needs no instance but depends on the list having been loaded. It
    /// returns an empty string when the list is not loaded or the id is missing.
    /// </summary>
    public static string GetIllustratedName(int templete)
    {
        if(allIllustrated != null)
        {
            foreach (Illustrated illustrate in allIllustrated)
            {
                if (illustrate.iReadId == templete)
                {
                    return illustrate.strName;
                }
            }
        }

        return string.Empty;
    }
	
	#endregion 公用方法
		
	public GuiData GetGUIData() 
	{
		return this.guiData;
	}
	
	public void GUIEvent(int eventType)
	{
		// The status type is recorded before the focus check, so it is set even when the event is
		// then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		
		if (!guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		
		switch (eventType)
		{
        case (int)WingAttrGUIStatus.CloseButtonCLick:
			{
				Control.guiManager.CloseGUI();
			}
			break;
		case (int)WingAttrGUIStatus.CenterButton0Click:
			{
				SetCurrMount();
			}
			break;
		case (int)WingAttrGUIStatus.LeftPageButtonClick:
			{
				// No range check here: the page buttons are clickable only when a previous or next
				// page exists.
				iStartWing -= 16;
				iCurrPage--;

				LoadIcons();
				
				LoadModels();
			}
			break;
		case (int)WingAttrGUIStatus.RightPageButtonClick:
			{
				iStartWing += 16;
				iCurrPage++;

                LoadIcons();
				
                LoadModels();
			}
			break;
		case (int)WingAttrGUIStatus.ShowAttr:
			{
				if(selectedIllustrated != null)
				{
                    // Asks the wing manager to show attributes for the selected entry's id.
                    PlayerManager.wingManager.HandleViewWingAttrs(true, selectedIllustrated.iReadId, null);
				}
			}
			break;

		}
	}
	
	/// <summary>
	/// Focus gates both GUIEvent and Action.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
	
	/// <summary>
	/// The model preview is advanced only while the window has focus.
	/// </summary>
	public void Action()
	{
		if (guiData == null || !guiData.isFocus)
		{
			return;
		}

        if(modelView != null)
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
	#endregion
}
