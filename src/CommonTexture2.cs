/*
 * Keeps shared UI textures in static fields and loads or unloads them by reference count, so
 * several screens can use one copy. Each texture or group has its own counter: a call with true
 * increments it and loads from the UI3 resource folder only when the counter was zero, and a call
 * with false decrements it and unloads once it falls below one. Single textures go through the
 * private LoadTexture helper, while the arrays and the attribute dictionary are filled and
 * released inline under the same counting rule. Each true call needs a matching false call, or the
 * asset stays loaded or is released while still counted elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonTexture2
{
		
	public static Texture2D PropsBGSquare;
	/// <summary>
	/// Each count field holds the number of outstanding load calls for the texture just above it;
	/// zero means the texture is not currently loaded through this class.
	/// </summary>
	public static int propsBGSquareCount=0;
	public static Texture2D PropsBGRound;
	public static int propsBGRoundCount=0;
	
	public static Texture2D PropsBGLockSquare;
	public static int propsBGLockSquareCount=0;
	public static Texture2D PropsBGLockRound;
	public static int propsBGLockRoundCount=0;
	
	/// <summary>
	/// The arrays are created on the first load and set back to null after the last release.
	/// </summary>
	public static Texture2D[] PropsColorBGSquare;
	public static int propsColorBGSquareCount=0;
	public static Texture2D[] PropsColorBGRound;
	public static int propsColorBGRoundCount=0;
	/// <summary>
	/// Loaded once when the class is first used, with no counter; no method here releases it.
	/// </summary>
	public  static Texture2D BtnClickNotification = (Texture2D)Resources.Load("UI3/sys1_loading_faguang", typeof(Texture2D)) ;
	
	public static Texture2D[] GeneralTypeIcon;
	public static int generalTypeIconCount=0;
	
	
	public static Texture2D SelectFrameSquare;
	public static int selectFrameSquareCount=0;
	public static Texture2D SelectFrameRound;
	public static int selectFrameRoundCount=0;
	
	public static Texture2D MoveToFrameSquare;
	public static int moveToFrameSquareCount=0;
	public static Texture2D MoveToFrameRound;
	public static int moveToFrameRoundCount=0;
	
	public static Texture2D RedCoverSquare;
	public static int redCoverSquareCount=0;
	public static Texture2D RedCoverRound;
	public static int redCoverRoundCount=0;
	
	public static Texture2D GrayCoverSquare;
	public static int grayCoverSquareCount=0;
	public static Texture2D GrayCoverRound;
	public static int grayCoverRoundCount=0;
	
	public static Texture2D GeneralLevelBG;
	public static int generalLevelBGCount=0;
	
	/// <summary>
	/// Null while not loaded; filled by LoadAttrNames.
	/// </summary>
	public static Dictionary<int, Texture2D> AttrNamesIcon;
	public static int attrNamesIconCount=0;
	
	public static Texture2D[] TexWuXingIcon;
	public static int texWuXingIconCount=0;
	public static Texture2D NotificationMark;
	public static int notificationMarkCount=0;
	
	/// <summary>
	/// Shared counting logic for single textures: callers pass a field's current value as tex1 and
	/// count1 and the same field as the out target, so the result is written back. Example: count
	/// 0, load gives 1 and loads the asset; load gives 2 with no reload; unload gives 1 and keeps
	/// it; unload gives 0 and calls UnloadAsset.
	/// </summary>
	private static void LoadTexture(bool load, string file, Texture2D tex1, out Texture2D tex2, int count1, out int count2)
	{
		// The out parameters alias the caller's fields, so these assignments clear the fields at
		// once; the working values survive only in tex1 and count1, which were copied in before
		// the call.
		tex2=null;
		count2=0;
		if (load)
		{
			// Load only on the first reference; later loads reuse the texture already held in
			// tex1.
			if(count1<1)
			{
				tex1=(Texture2D)Resources.Load("UI3/"+file, typeof(Texture2D));
			}
			count1++;
		}
		else
		{
			count1--;
			// A release with the count already at zero drops it to -1 here and is clamped back to
			// 0.
			if(count1<1)
			{
				count1=0;
				Resources.UnloadAsset(tex1);
			}
		}
		// Write the results back to the fields through the out parameters; without these two lines
		// the field would keep the null and 0 set at the top.
		tex2=tex1;
		count2=count1;
	}
	

	public static void LoadPropsBGSquare (bool load)
	{
		LoadTexture(load,"sys1_wupinkuang",PropsBGSquare,out PropsBGSquare,propsBGSquareCount,out propsBGSquareCount);
	}
	
	
	
	public static void LoadPropsBGRound (bool load)
	{
		LoadTexture(load,"sys1_yuan_di",PropsBGRound,out PropsBGRound,propsBGRoundCount,out propsBGRoundCount);
	}
	
	
	
	public static void LoadPropsBGLockSquare (bool load)
	{
		LoadTexture(load,"sys1_wupinkuang_shangsuo",PropsBGLockSquare,out PropsBGLockSquare,propsBGLockSquareCount,out propsBGLockSquareCount);
	}
	
	public static void LoadPropsBGLockRound (bool load)
	{
		LoadTexture(load,"sys1_zhuangbei_suo",PropsBGLockRound,out PropsBGLockRound,propsBGLockRoundCount,out propsBGLockRoundCount);
	}
	
	#region Fab  品阶边栏
	
	/// <summary>
	/// Loads eight textures into one array indexed 0 to 7; the whole array shares one counter, so
	/// it is loaded and released as a unit.
	/// </summary>
	public static void LoadPropsColorBGSquare(bool load = true)
	{
		if (load)
		{
			if(propsColorBGSquareCount==0)
			{
				PropsColorBGSquare=new Texture2D[8];
				PropsColorBGSquare[0]=(Texture2D)Resources.Load("null", typeof(Texture2D));
				PropsColorBGSquare[1]=(Texture2D)Resources.Load("UI3/sys1_tubiao_huise", typeof(Texture2D));
				PropsColorBGSquare[2]=(Texture2D)Resources.Load("UI3/sys1_tubiao_baise", typeof(Texture2D));
				PropsColorBGSquare[3]=(Texture2D)Resources.Load("UI3/sys1_tubiao_lvse", typeof(Texture2D));
				PropsColorBGSquare[4]=(Texture2D)Resources.Load("UI3/sys1_tubiao_lanse", typeof(Texture2D));
				PropsColorBGSquare[5]=(Texture2D)Resources.Load("UI3/sys1_tubiao_zise", typeof(Texture2D));
				PropsColorBGSquare[6]=(Texture2D)Resources.Load("UI3/sys1_tubiao_chengse", typeof(Texture2D));
				PropsColorBGSquare[7]=(Texture2D)Resources.Load("UI3/sys1_tubiao_jinse", typeof(Texture2D));
			}
			propsColorBGSquareCount++;
		}
		else
		{
			propsColorBGSquareCount--;
			if(propsColorBGSquareCount<1)
			{
				propsColorBGSquareCount=0;
				int t;
				// Unloads every slot, then drops the array so the next first load builds a new
				// one.
				for(t=0;t<PropsColorBGSquare.Length;t++)
				{
					Resources.UnloadAsset(PropsColorBGSquare[t]);
				}
				PropsColorBGSquare=null;
			}
		}
	}
	
	/// <summary>
	/// Loads the same eight resource paths as LoadPropsColorBGSquare into a separate array with its
	/// own counter, so the two arrays are loaded and released independently.
	/// </summary>
	public static void LoadPropsColorBGRound(bool load)
	{
		if (load)
		{
			if(propsColorBGRoundCount==0)
			{
				PropsColorBGRound=new Texture2D[8];
				PropsColorBGRound[0]=(Texture2D)Resources.Load("null", typeof(Texture2D));
				PropsColorBGRound[1]=(Texture2D)Resources.Load("UI3/sys1_tubiao_huise", typeof(Texture2D));
				PropsColorBGRound[2]=(Texture2D)Resources.Load("UI3/sys1_tubiao_baise", typeof(Texture2D));
				PropsColorBGRound[3]=(Texture2D)Resources.Load("UI3/sys1_tubiao_lvse", typeof(Texture2D));
				PropsColorBGRound[4]=(Texture2D)Resources.Load("UI3/sys1_tubiao_lanse", typeof(Texture2D));
				PropsColorBGRound[5]=(Texture2D)Resources.Load("UI3/sys1_tubiao_zise", typeof(Texture2D));
				PropsColorBGRound[6]=(Texture2D)Resources.Load("UI3/sys1_tubiao_chengse", typeof(Texture2D));
				PropsColorBGRound[7]=(Texture2D)Resources.Load("UI3/sys1_tubiao_jinse", typeof(Texture2D));
				
			}
			propsColorBGRoundCount++;
		}
		else
		{
			propsColorBGRoundCount--;
			if(propsColorBGRoundCount<1)
			{
				propsColorBGRoundCount=0;
				int t;
				for(t=0;t<PropsColorBGRound.Length;t++)
				{
					Resources.UnloadAsset(PropsColorBGRound[t]);
				}
				PropsColorBGRound=null;
			}
		}
	}
	#endregion
	
	#region 英雄职业图标
	
	/// <summary>
	/// Six-slot array on one counter; slots 3 to 5 are loaded from named UI3 paths, and all six
	/// slots are unloaded together on the last release.
	/// </summary>
	public static void LoadGeneralTypeIcon(bool load)
	{
		if (load)
		{
			if(generalTypeIconCount==0)
			{
				GeneralTypeIcon=new Texture2D[6];
				GeneralTypeIcon[0]=(Texture2D)Resources.Load(string.Empty, typeof(Texture2D));
				GeneralTypeIcon[1]=(Texture2D)Resources.Load(string.Empty, typeof(Texture2D));
				GeneralTypeIcon[2]=(Texture2D)Resources.Load(string.Empty, typeof(Texture2D));
				GeneralTypeIcon[3]=(Texture2D)Resources.Load("UI3/sys1_zhiye_mengjiang", typeof(Texture2D));
				GeneralTypeIcon[4]=(Texture2D)Resources.Load("UI3/sys1_zhiye_moushi", typeof(Texture2D));
				GeneralTypeIcon[5]=(Texture2D)Resources.Load("UI3/sys1_zhiye_wuji", typeof(Texture2D));
				
			}
			generalTypeIconCount++;
		}
		else
		{
			generalTypeIconCount--;
			if(generalTypeIconCount<1)
			{
				generalTypeIconCount=0;
				int t;
				for(t=0;t<GeneralTypeIcon.Length;t++)
				{
					Resources.UnloadAsset(GeneralTypeIcon[t]);
				}
				GeneralTypeIcon=null;
			}
			
		}
	}
	
	#endregion
	
	#region 选择，可否移动，不可使用边框（Texture，非SharedTree）
	/// <summary>
	/// The select and move-to frames load the same files as each other but keep separate fields and
	/// counters, so the calls for one do not change the other's count.
	/// </summary>
	public static void LoadSelectFrameSquare(bool load = true)
	{
		LoadTexture(load,"sys1_wupinkuang_xuanze",SelectFrameSquare,out SelectFrameSquare,selectFrameSquareCount,out selectFrameSquareCount);
	}
	
	public static void LoadSelectFrameRound (bool load)
	{
		LoadTexture(load,"sys1_tubiao_xuanze",SelectFrameRound,out SelectFrameRound,selectFrameRoundCount,out selectFrameRoundCount);
	}
	
	public static void LoadMoveToFrameSquare(bool load)
	{
		LoadTexture(load,"sys1_wupinkuang_xuanze",MoveToFrameSquare,out MoveToFrameSquare,moveToFrameSquareCount,out moveToFrameSquareCount);
	}
	
	
	public static void LoadMoveToFrameRound (bool load)
	{
		LoadTexture(load,"sys1_tubiao_xuanze",MoveToFrameRound,out MoveToFrameRound,moveToFrameRoundCount,out moveToFrameRoundCount);
	}
	
	
	/// <summary>
	/// Square and round cover variants load the same file, each under its own counter.
	/// </summary>
	public static void LoadRedCoverSquare(bool load)
	{
		LoadTexture(load,"sys1_tubiao_bukeshiyong",RedCoverSquare,out RedCoverSquare,redCoverSquareCount,out redCoverSquareCount);
	}
	
	
	public static void LoadRedCoverRound (bool load)
	{
		LoadTexture(load,"sys1_tubiao_bukeshiyong",RedCoverRound,out RedCoverRound,redCoverRoundCount,out redCoverRoundCount);
	}
	
	public static void LoadGrayCoverSquare(bool load)
	{
		LoadTexture(load,"sys1_tubiao_bukeyidong",GrayCoverSquare,out GrayCoverSquare,grayCoverSquareCount,out grayCoverSquareCount);
	}
	
	
	public static void LoadGrayCoverRound (bool load)
	{
		LoadTexture(load,"sys1_tubiao_bukeyidong",GrayCoverRound,out GrayCoverRound,grayCoverRoundCount,out grayCoverRoundCount);
	}
	
	public static void LoadGeneralLevelBG(bool load)
	{
		LoadTexture(load,"sys1_tiao",GeneralLevelBG,out GeneralLevelBG,generalLevelBGCount,out generalLevelBGCount);
	}
	#endregion
	
	/// <summary>
	/// Builds a dictionary keyed by eight values read from PackageManager.iEnumAttr; Dictionary.Add
	/// throws if two of those values are equal, so they must be distinct when the first load runs.
	/// </summary>
	public static void LoadAttrNames(bool load)
	{
		if (load)
		{
			if(attrNamesIconCount==0)
			{
				AttrNamesIcon=new Dictionary<int, Texture2D>();
				AttrNamesIcon.Add(PackageManager.iEnumAttr[7],(Texture2D)Resources.Load("UI3/sys1_wujiang_gong", typeof(Texture2D)));
				AttrNamesIcon.Add(PackageManager.iEnumAttr[8],(Texture2D)Resources.Load("UI3/sys1_wujiang_fang", typeof(Texture2D)));
				AttrNamesIcon.Add(PackageManager.iEnumAttr[3],(Texture2D)Resources.Load("UI3/sys1_wujiang_xue", typeof(Texture2D)));
				AttrNamesIcon.Add(PackageManager.iEnumAttr[4],(Texture2D)Resources.Load("UI3/sys1_wujiang_fa", typeof(Texture2D)));
				
				AttrNamesIcon.Add(PackageManager.iEnumAttr[11],(Texture2D)Resources.Load("UI3/sys1_wujiang_po", typeof(Texture2D)));
				AttrNamesIcon.Add(PackageManager.iEnumAttr[12],(Texture2D)Resources.Load("UI3/sys1_wujiang_ming", typeof(Texture2D)));
				AttrNamesIcon.Add(PackageManager.iEnumAttr[13],(Texture2D)Resources.Load("UI3/sys1_wujiang_shan", typeof(Texture2D)));
				AttrNamesIcon.Add(PackageManager.iEnumAttr[14],(Texture2D)Resources.Load("UI3/sys1_wujiang_bao", typeof(Texture2D)));
			}
			attrNamesIconCount++;
		}
		else
		{
			attrNamesIconCount--;
			if(attrNamesIconCount<1)
			{
				attrNamesIconCount=0;
				
				// Unloads each texture while only reading the dictionary and clears it afterwards,
				// since changing the dictionary inside the foreach would make its enumerator
				// throw.
				foreach(int i in AttrNamesIcon.Keys)
				{
					Resources.UnloadAsset(AttrNamesIcon[i]);
				}
				AttrNamesIcon.Clear();
				AttrNamesIcon=null;
			}
		}
	}
	
	/// <summary>
	/// Six-slot array on one counter, rebuilt on the first load after a full release.
	/// </summary>
	public static void LoadWuXingIcon(bool load)
	{
		if (load)
		{
			if(texWuXingIconCount==0)
			{
				TexWuXingIcon=new Texture2D[6];
				TexWuXingIcon[0]=(Texture2D)Resources.Load("null", typeof(Texture2D));
				TexWuXingIcon[1]=(Texture2D)Resources.Load("UI3/sys1_shengshou_jing", typeof(Texture2D));
				TexWuXingIcon[2]=(Texture2D)Resources.Load("UI3/sys1_shengshou_mu", typeof(Texture2D));
				TexWuXingIcon[3]=(Texture2D)Resources.Load("UI3/sys1_shengshou_shui", typeof(Texture2D));
				TexWuXingIcon[4]=(Texture2D)Resources.Load("UI3/sys1_shengshou_huo", typeof(Texture2D));
				TexWuXingIcon[5]=(Texture2D)Resources.Load("UI3/sys1_shengshou_tu", typeof(Texture2D));
				
			}
			texWuXingIconCount++;
		}
		else
		{
			texWuXingIconCount--;
			if(texWuXingIconCount<1)
			{
				texWuXingIconCount=0;
				int t;
				for(t=0;t<TexWuXingIcon.Length;t++)
				{
					Resources.UnloadAsset(TexWuXingIcon[t]);
				}
				TexWuXingIcon=null;
			}
		}
	}
	
	/// <summary>
	/// Single texture that uses the shared LoadTexture counting path.
	/// </summary>
	public static void LoadNotificationMark(bool load)
	{
		LoadTexture(load,"sys1_renwu_kejie",NotificationMark,out NotificationMark,notificationMarkCount,out notificationMarkCount);
	}
}
