/*
 * Static hub for the client's assets and startup configuration. Paired Load…(bool) methods load
 * fixed sets of UI textures from Resources into static fields when passed true, and clear or
 * unload them when passed false. GetIcon and GetPrefab share the allResource cache: icons are
 * decoded from files under S_DIR, prefabs come from Resources, and the Free methods release
 * entries. ReadConfig parses a JSON config into Config, NetworkConfig and UpdateManager, then
 * appends the configured sub-directory to R_DIR and S_DIR. Because CheckDir resets those paths and
 * ReadConfig appends to them, CheckDir has to run first, and file lookups that depend on the final
 * S_DIR come after ReadConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Resource
{
	/// <summary>
	/// Same directory as S_DIR, but with a "file:" prefix so it can be used as a URL. Both values
	/// are replaced by CheckDir and then extended by ReadConfig.
	/// </summary>
	public static string R_DIR = "file:/mnt/sdcard/talralia/sanguo/";
	public static string S_DIR = "/mnt/sdcard/talralia/sanguo/";
	/// <summary>
	/// Assigned only by CheckDir; stays null until CheckDir runs.
	/// </summary>
	public static string I_DIR;
	
	/// <summary>
	/// One cache shared by icons and prefabs, keyed by icon id or prefab name, so an icon and a
	/// prefab with the same key share one entry.
	/// </summary>
	public static Dictionary<string, GameResource> allResource = new Dictionary<string, GameResource>();
	public static Dictionary<string, LayoutData> layoutDataDict = new Dictionary<string, LayoutData>();
	public static Texture2D[] loadingTexture;
	public static Material logoEffectMat;
	public static Texture2D loadDataTexturn;
	public static Dictionary<string, Texture2D> uibaseTextureDict = new Dictionary<string, Texture2D>();
	public static Texture2D userLoginTexture;
	public static Texture2D logoTexture ;
	public static Texture2D loadingBg;
	public static Texture2D loadingBar;
	public static Texture2D loadingSign;
	public static Texture2D delayAniTexture;
	public static Texture2D moveHandTexture;
	public static Texture2D[] uibgTexture;
	public static Texture2D[] taskFlagTexture;
	public static Texture2D[] handTexture;
	public static Texture2D[] whiteNumberTexture;
	/// <summary>
	/// The battle and special glyph sizes are set by LoadNumberTexture from white digit 0 and the
	/// last white glyph, scaled by Utils.imageScaleX/Y.
	/// </summary>
	public static float battleNumberTexWidth;
	public static float battleNumberTexHeight;
	public static float specialNumberTexWidth;
	public static float specialNumberTexHeight;
	public static Texture2D[] yellowNumberTexture;
	public static Texture2D[] redNumberTexture;
	public static Texture2D[] greenNumberTexture;
	public static Texture2D[] naturalsNumberTexture;
	public static Texture2D[] blueNumberTexture;
	public static Texture2D[] guideTexture;
	public static Texture2D[] selectedHalo;
	public static Texture2D[] militaryHpTexture;
	public static Texture2D[] bigWhiteNumberTexture;
	public static bool isLoadCompent = false;
	public static WWW prefabWWW;
	public static GameObject prefabGameObject;
	public static AssetBundle prefabAssetBundle;
	public static List<string> aLoadingTips;
	public static string curLoadingTips = "游戏中经常用颜色来区分好坏，从低到高依次为：<color=#646464>灰、</color><color=#ffffff >白、</color><color=#a0ff00>绿、</color><color=#289cff>蓝、</color><color=#e646ff>紫、</color><color=#ff6400>橙、</color><color=#ffff00>金。</color>";
	
	public static string EFFECT_ROLE_LEVEL_UP = "ztx_shengji";
	public static Texture2D loadingFubenTexture = null;
	public static Texture2D gameLevelTexture = null;

	private static string GetDocumentsPath()
	{     
		// Drops the last five characters of persistentDataPath, cuts at the last '/' and appends
		// "/Library/Caches". For example, "/a/b/Documents" becomes "/a/b/Docu", then "/a/b",
		// giving "/a/b/Library/Caches".
		string pathStr = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length-5);
		pathStr = pathStr.Substring(0, pathStr.LastIndexOf('/'));
		string path = pathStr+"/Library/Caches"; 
		return path;
	}
	
	//设置SD卡上的资源目录
	public static void CheckDir() {
		// Rebuilds all three directories from the device root and discards any directory
		// ReadConfig appended earlier, so ReadConfig must run again after this call.
		string dir = DeviceInterface.GetSDDir();
		R_DIR = "file:"+dir+"/talralia/sanguo/";
		S_DIR = dir+"/talralia/sanguo/";
		I_DIR = dir+"/talralia/PrintScreen/";
	}
	
	//加载加载界面loadingTexture
	public static void LoadLoadDataTexture(bool load) {
		if (load) {
			loadDataTexturn = (Texture2D)Resources.Load("UI3/sys1_loading_loading", typeof(Texture2D));
		} else {
			Resources.UnloadAsset( loadDataTexturn );
			loadDataTexturn = null;
		}
	}
	
	//加载登录界面背景图
	public static void LoadUserLoginTexture(bool load) {
		if (load) {
			// Picks the background by aspect ratio. 4:3 (about 1.33) takes the 1024x768 image, 1.5
			// takes 960x640, and 16:9 (about 1.78) takes 1280x720.
			if(Config.screenRatio<1.5f){
				userLoginTexture = (Texture2D)Resources.Load("UI3/sys1_bg_1024_768", typeof(Texture2D));
			}
			else if(Config.screenRatio>=1.5f && Config.screenRatio<1.6f){
				userLoginTexture = (Texture2D)Resources.Load("UI3/sys1_bg_960_640", typeof(Texture2D));
			}
			else{
				userLoginTexture = (Texture2D)Resources.Load("UI3/sys1_bg_1280_720", typeof(Texture2D));
			}
			
		} else {
			Resources.UnloadAsset( userLoginTexture );
			userLoginTexture = null;
		}
	}
	//加载logoo图
	public static void LoadLogoTexture(bool load) {
		if (load) {
			logoTexture = (Texture2D)Resources.Load("UI3/sanguo_logo", typeof(Texture2D));
		} else {
			Resources.UnloadAsset( logoTexture );
			logoTexture = null;
		}
	}
	public static void LoadTaskFlagTexture(bool load){
		// The unload branch indexes the array directly, so calling it before a load, or twice,
		// throws NullReferenceException.
		if(!load){
			taskFlagTexture[0] = null;
			taskFlagTexture[1] = null;
			taskFlagTexture[2] = null;
			taskFlagTexture = null;
			return;
		}
		// The slot order is fixed: 0, 1 and 2 each map to one task-state image, and callers index
		// by that position.
		taskFlagTexture = new Texture2D[3];
		taskFlagTexture[0] = (Texture2D)Resources.Load("UI3/sys1_renwu_yiwancheng", typeof(Texture2D));
		taskFlagTexture[1] = (Texture2D)Resources.Load("UI3/sys1_renwu_kejie", typeof(Texture2D));
		taskFlagTexture[2] = (Texture2D)Resources.Load("UI3/sys1_renwu_weiwancheng", typeof(Texture2D));
	}
	public static void LoadHandTexture(bool load){
		// Same precondition as the task flags: the array must already hold four entries from a
		// prior load.
		if(!load){
			handTexture[0] = null;
			handTexture[1] = null;
			handTexture[2] = null;
			handTexture[3] = null;
			handTexture = null;
			return;
		}
		handTexture = new Texture2D[4];
		handTexture[0] = (Texture2D)Resources.Load("UI3/sys1_caiji_1", typeof(Texture2D));
		handTexture[1] = (Texture2D)Resources.Load("UI3/sys1_caiji_2", typeof(Texture2D));
		handTexture[2] = (Texture2D)Resources.Load("UI3/sys1_caiji_3", typeof(Texture2D));
		handTexture[3] = (Texture2D)Resources.Load("UI3/sys1_caiji_4", typeof(Texture2D));
	}
	public static void LoadNumberTexture(bool load){
		if(load){
			// White has 11 glyphs and the other colours have 10. Each file name is "00" plus the
			// index, so white 3 is "sys1_shuzi_baise_003" and white 10 is "sys1_shuzi_baise_0010".
			whiteNumberTexture = new Texture2D[11];
			greenNumberTexture = new Texture2D[10];
			yellowNumberTexture = new Texture2D[10];
			redNumberTexture = new Texture2D[10];
			naturalsNumberTexture = new Texture2D[10];
			blueNumberTexture = new Texture2D[10];
			bigWhiteNumberTexture = new Texture2D[10];
			for(int i=0; i<10; ++i){
				greenNumberTexture[i] = (Texture2D)Resources.Load("UI3/number/sys1_shuzi_lvse_00"+i,typeof(Texture2D));
				yellowNumberTexture[i] = (Texture2D)Resources.Load("UI3/number/sys1_shuzi_huangse_00"+i, typeof(Texture2D));
				redNumberTexture[i] = (Texture2D)Resources.Load("UI3/number/sys1_shuzi_hongse_00"+i, typeof(Texture2D));
				naturalsNumberTexture[i] = (Texture2D)Resources.Load("UI3/number/sys1_shuzi_tuhuangse_00"+i, typeof(Texture2D));
				blueNumberTexture[i] = (Texture2D)Resources.Load("UI3/number/sys1_shuzi_lanse_00"+i, typeof(Texture2D));
				bigWhiteNumberTexture[i] = (Texture2D)Resources.Load("UI3/number/sys1_num_00"+i, typeof(Texture2D));
			}
			for(int i=0; i<11; ++i){
				whiteNumberTexture[i] = (Texture2D)Resources.Load("UI3/number/sys1_shuzi_baise_00"+i, typeof(Texture2D));
			}
			// The last white glyph (index 10) gives the special size, and digit 0 gives the battle
			// size. Both are scaled by Utils.imageScaleX/Y, so those scales must be set before
			// this load.
			specialNumberTexWidth = whiteNumberTexture[whiteNumberTexture.Length-1].width * Utils.imageScaleX;
			specialNumberTexHeight = whiteNumberTexture[whiteNumberTexture.Length-1].height * Utils.imageScaleY;
			battleNumberTexWidth = whiteNumberTexture[0].width * Utils.imageScaleX;
			battleNumberTexHeight = whiteNumberTexture[0].height * Utils.imageScaleY;
		}else{
			for(int i=0; i<10; ++i){
				greenNumberTexture[i] = null;
				yellowNumberTexture[i] = null;
				redNumberTexture[i] = null;
			}
			for(int i=0; i<11; ++i){
				whiteNumberTexture[i] = null;
			}
			greenNumberTexture = null;
			yellowNumberTexture = null;
			whiteNumberTexture = null;
		}
	}
	
	public static void LoadDelayAniTexturn(bool load) {
		if (load) {
			delayAniTexture = (Texture2D)Resources.Load("UI3/na1",typeof(Texture2D));
			loadingBg = (Texture2D)Resources.Load("UI3/sys1_loading_di",typeof(Texture2D));
			loadingBar = (Texture2D)Resources.Load("UI3/sys1_loading_tiao",typeof(Texture2D));
			loadingSign = (Texture2D)Resources.Load("UI3/sys1_loading_faguang",typeof(Texture2D));
		} else {
			// Unloading clears only delayAniTexture. loadingBg, loadingBar and loadingSign stay
			// assigned.
			delayAniTexture = null;
		}
	}
	
	//加载引导图片
	public static void LoadGuideImage(bool load = true) {
		if (load) {
			// Slot 0 is the guide frame, and slots 1–4 are arrow images whose file suffixes are 6,
			// 4, 8 and 2. Callers index by slot.
			guideTexture = new Texture2D[5];
			guideTexture[0] = (Texture2D)Resources.Load("UI3/sys1_yindao_dikuang", typeof(Texture2D));
			guideTexture[1] = (Texture2D)Resources.Load("UI3/sys1_yindao_jiantou_6", typeof(Texture2D));
			guideTexture[2] = (Texture2D)Resources.Load("UI3/sys1_yindao_jiantou_4", typeof(Texture2D));
			guideTexture[3] = (Texture2D)Resources.Load("UI3/sys1_yindao_jiantou_8", typeof(Texture2D));
			guideTexture[4] = (Texture2D)Resources.Load("UI3/sys1_yindao_jiantou_2", typeof(Texture2D));
			
			moveHandTexture = (Texture2D)Resources.Load("UI3/sys1_yindao_shouzhi", typeof(Texture2D));
		} else {
			// Unloading assumes all five slots were filled by a prior load, since it walks indices
			// 0–4 of the existing array.
			for (int i=0; i<5; ++i) {
				Resources.UnloadAsset( guideTexture[i] );
			}
			Resources.UnloadAsset( moveHandTexture );
			guideTexture = null;
			moveHandTexture = null;
		}
	}
	/// <summary>
	/// Unloading requires a prior load; it indexes the three slots of the existing array.
	/// </summary>
	public static void LoadSelectedHalo(bool load){
		if(load){
			selectedHalo = new Texture2D[3];
			selectedHalo[0] = (Texture2D)Resources.Load("UI3/sys1_zhujiemian_juesheguangquan", typeof(Texture2D));
			selectedHalo[1] = (Texture2D)Resources.Load("UI3/sys1_zhujiemian_duiyouguangqun", typeof(Texture2D));
			selectedHalo[2] = (Texture2D)Resources.Load("UI3/sys1_zhujiemian_guangwuguangquan", typeof(Texture2D));
		}else{
			for(int i=0; i<3; ++i){
				selectedHalo[i] = null;
			}
			selectedHalo = null;
		}
	}
	//加载军团战血条的图片
	public static void LoadMilitaryTexture(bool load){
		if(load){
			militaryHpTexture = new Texture2D[2];
			militaryHpTexture[0] = (Texture2D)Resources.Load("UI3/sys1_xuetiao_beijing", typeof(Texture2D));
			militaryHpTexture[1] = (Texture2D)Resources.Load("UI3/sys1_xuetiao_guaiwu", typeof(Texture2D));
			
		}else{
			// Unloading requires a prior load; it indexes the two slots of the existing array.
			for(int i=0; i<2; ++i){
				militaryHpTexture[i] = null;
			}
			militaryHpTexture = null;
		}
	}
	
	
	// 加载关卡图片
	public static void LoadGameLevelTexture(bool load) {
		if (load) {
			gameLevelTexture = (Texture2D)Resources.Load( "UI3/grade_All", typeof( Texture2D ) );
		} else {
			Resources.UnloadAsset( gameLevelTexture );
		}
	}
	
	//加载UI的基础图片
	public static void LoadUIBaseTexture(bool load) {
		
		if (load) {
			// The ten uibgTexture slots are addressed by position, so changing their order changes
			// what callers draw.
			uibgTexture = new Texture2D[10];
			uibgTexture[0] = (Texture2D)Resources.Load("UI3/sys1_beijing_001", typeof(Texture2D));
			uibgTexture[1] = (Texture2D)Resources.Load("UI3/sys1_bianjiao7", typeof(Texture2D));
			uibgTexture[2] = (Texture2D)Resources.Load("UI3/sys1_bianjiao9", typeof(Texture2D));
			uibgTexture[3] = (Texture2D)Resources.Load("UI3/sys1_bianjiao1", typeof(Texture2D));
			uibgTexture[4] = (Texture2D)Resources.Load("UI3/sys1_bianjiao3", typeof(Texture2D));
			uibgTexture[5] = (Texture2D)Resources.Load("UI3/sys1_beijing_002", typeof(Texture2D));
			uibgTexture[6] = (Texture2D)Resources.Load("UI3/sys1_biankuang_18", typeof(Texture2D));
			uibgTexture[7] = (Texture2D)Resources.Load("UI3/sys1_biankuang_14", typeof(Texture2D));
			uibgTexture[8] = (Texture2D)Resources.Load("UI3/sys1_biankuang_16", typeof(Texture2D));
			uibgTexture[9] = (Texture2D)Resources.Load("UI3/sys1_biankuang_12", typeof(Texture2D));
			
			//新背景结构添加的背景框
			uibaseTextureDict = new Dictionary<string, Texture2D>();
			uibaseTextureDict["sys1_biankuang_1"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_1", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_2"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_2", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_3"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_3", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_4"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_4", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_5"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_5", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_6"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_6", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_7"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_7", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_8"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_8", typeof(Texture2D));
			uibaseTextureDict["sys1_biankuang_9"] = (Texture2D)Resources.Load("UI3/sys1_biankuang_9", typeof(Texture2D));
			

			uibaseTextureDict["sys1_neibiankuang_1"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_1", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_2"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_2", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_3"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_3", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_4"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_4", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_5"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_5", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_6"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_6", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_7"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_7", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_8"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_8", typeof(Texture2D));
			uibaseTextureDict["sys1_neibiankuang_9"] = (Texture2D)Resources.Load("UI3/sys1_neibiankuang_9", typeof(Texture2D));
		
			} else {
			
			Resources.UnloadAsset( uibgTexture[0] );
			Resources.UnloadAsset( uibgTexture[1] );
			Resources.UnloadAsset( uibgTexture[2] );
			Resources.UnloadAsset( uibgTexture[3] );
			uibgTexture = null;
		}
	}
	
	//删除所有的图片
	public static void FreeIcon()
	{
		// Afterwards allResource is null, so GetIcon, GetPrefab and the single-entry Free methods
		// throw until the dictionary is reassigned.
		allResource.Clear();
		allResource = null;
	}
	
	//根据图片的名称，图片的尺寸，得到图片
	public static Texture2D GetIcon(string id, int w = 1, int h = 1, bool minmip = false, bool istexture = false)
	{

		// A null or empty id is treated as a request for the fallback icon "_icon".
		if(id == null||id == string.Empty) id = "_icon";
		
		if(allResource.ContainsKey(id))
		{
			
			GameResource resource = allResource[id];
			// On a cache hit the entry's Process(true) is called before its texture is returned.
			// FreeIcon(id) calls Process(false) and removes the entry only when that returns true.
			resource.Process(true);
			
			return resource.tex;
		}
		
		// On a miss the texture is read from S_DIR/i/<id>.i with the requested size and mip
		// settings.
		Texture2D tex = ImageFile(id, w, h, minmip, istexture);
		
		// A missing or too-short file falls back to "_icon". The requested id itself is not
		// cached, so each later request for it retries the disk read.
		if(tex == null)
		{
			string defaultIcon = "_icon";
			if(allResource.ContainsKey(defaultIcon))
			{
				GameResource resource = allResource[defaultIcon];
				resource.Process(true);
				
				if(resource.tex == null)
				{
					// Even a cached fallback entry can hold a null texture; a blank 1x1 texture is
					// returned instead so callers never get null on this path.
					return new Texture2D(1,1);
				}
				
				return resource.tex;
			}else
			{
				// The fallback is loaded from disk once, and a 1x1 texture stands in if it is also
				// missing. It is cached under "_icon", and that texture is what this call returns.
				tex = ImageFile(defaultIcon, w, h, minmip, istexture); 
				
				if(tex == null)
				{
					tex = new Texture2D(1,1);
				}
				GameResource newres = new GameResource(tex, GameResource.RES_TEXTURE, false);
				
				allResource.Add(defaultIcon, newres);
			}
		}
		else
		{
			GameResource res = new GameResource(tex, GameResource.RES_TEXTURE, false);
			
			allResource.Add(id, res);
		}
		
		return tex;
	}
	
	//删除指定的图片
	public static void FreeIcon( string id ) 
	{
		if(allResource.ContainsKey(id))
		{
			
			GameResource resource = allResource[id];
			
			if(resource.Process(false))
			{
				allResource.Remove(id);
			}
		}
	}
	
	//随机取一条加载提示
	public static string GetLoadingTips()
	{
		// Random.Range with int bounds excludes the upper bound, so index runs from 0 to Count-1.
		// With no tips loaded, the fixed curLoadingTips text is returned.
		if(aLoadingTips != null && aLoadingTips.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, aLoadingTips.Count);
			return aLoadingTips[index];
		}
		return curLoadingTips;
	}
	
	//根据名称得到预设
	public static GameObject GetPrefab( string name )
	{
		// Prefabs share allResource with icons and follow the same Process(true) / Process(false)
		// protocol as GetIcon and FreeIcon.
		if(allResource.ContainsKey(name))
		{
			GameResource resource = allResource[name];
			resource.Process(true);
			
			return resource.go;
		}
		
		// Resources.Load returns null for an unknown path, and that null is still cached under the
		// name, so later calls return it without reloading.
		GameObject go = (GameObject)Resources.Load("Prefab/"+name, typeof(GameObject));
		GameResource res = new GameResource(go, GameResource.RES_PREFAB, false);
		
		allResource.Add(name, res);
		
		return go;
	}
	
	//删除指定的预设
	public static void FreePrefab( string name )
	{
		if(allResource.ContainsKey(name))
		{
			GameResource resource = allResource[name];
			
			// The entry is removed only when Process(false) reports true; otherwise it stays
			// cached.
			if(resource.Process(false))
			{
				allResource.Remove(name);
			}
		}
	}
	
	//从本地的图片相应的目录中获取最终的图片
	public static Texture2D ImageFile(string name, int w, int h, bool minmip = false, bool istexture = false)
	{
		FileStream fs = null;
		string fullName = null;
		
		// Icons live in an "i" sub-folder of S_DIR with the extension ".i". S_DIR only includes
		// the configured sub-directory after ReadConfig.
		fullName = S_DIR+"i/"+name+".i";
		
		if(!File.Exists(fullName)) return null;
		
		fs = File.OpenRead(fullName);
		byte[] data = new byte[fs.Length];
		
		// Files shorter than eight bytes are rejected, because the next step overwrites exactly
		// the first eight bytes.
		if( data.Length < 8 )
		{
			fs.Close();
			return null;
		}
		fs.Read(data, 0, (int)fs.Length);
		
		// The first eight bytes are replaced with the PNG file signature, so LoadImage decodes the
		// data as PNG whatever those bytes held on disk.
		data[0] = 137;//0X89;
		data[1] = 80;//'P'; 
		data[2] = 78;//'N'; 
		data[3] = 71;//'G'; 
		data[4] = 13;//0x0D;//'\r';; 
		data[5] = 10;//0x0A;//'\n';; 
		data[6] = 26;//0x1A; 
		data[7] = 10;//0x0A;//'\n';; 
		
		// LoadImage resizes the texture to the decoded image, so w and h only size the texture
		// created before decoding.
		Texture2D tex = new Texture2D(w,h,TextureFormat.Alpha8,minmip,istexture);
		tex.LoadImage(data);
		
		data = null;
		
		if(fs != null)
		{
			fs.Flush();
			fs.Dispose();
			fs.Close();
			fs = null;
		}
		
		return tex;
	}
	
	//加载服务器的配置文件
	public static void ReadConfig()
	{
		bool isExit = false;
		
		try
		{
			// Opening the file only tests whether it exists and is readable. Any exception selects
			// the bundled "config" TextAsset instead.
			StreamReader sr = null;
			sr = new StreamReader(S_DIR+"config.txt");
			sr.Close();
		}catch( Exception )
		{
			isExit = true;
		}
		
		string szData = null;
		
		if(isExit)
		{
			TextAsset ta = (TextAsset)Resources.Load("config",typeof(TextAsset));
			szData = ta.text;
			
			Resources.UnloadAsset(ta);
			ta = null;
		}
		else
		{
			string szFilePath = S_DIR+"config.txt";
			
			StreamReader sr = new StreamReader(szFilePath);
			if(sr != null)
			{
				szData = sr.ReadToEnd();
				sr.Close();
				sr = null;
			}
		}
		
		// Every value is read as a string and cast directly. A missing key throws
		// KeyNotFoundException, and a non-numeric port or flag makes int.Parse throw.
		Dictionary<string,object> configData = MicroJSON.Deserialize(szData) as Dictionary<string,object>;
		
		Config.ver = (string)configData["client_ver"];
		Config.resourceVer = (string)configData["res_ver"];
		UpdateManager.CHANNEL = (string)configData["channel_id"];
		Config.buildTime = (string)configData["build_time"];
		Config.VERSION = (string)configData["version"];

		NetworkConfig.LOGIN_SERVER_HTTP = (string)configData["login_server_http"];

		string ls = (string)configData["login_server"];
		NetworkConfig.LOGIN_SERVER_IP = ls;
		
		string lsPort = (string)configData["login_server_port"];
		NetworkConfig.LOGIN_SERVER_PORT = int.Parse(lsPort);
		
		string gs = (string)configData["game_server"];
		NetworkConfig.GAME_SERVER_IP = gs;
		
		string gsPort = (string)configData["game_server_port"];
		NetworkConfig.GAME_SERVER_PORT = int.Parse(gsPort);
		
		string dir = (string)configData["dir"];
		UpdateManager.URL = (string)configData["update_url"];

		UpdateManager.CHANNEL_URL = (string)configData["channel_update_url"];
		Config.CHANNEL = (string)configData["channel_name"];
		UpdateManager.IOS_URL =(string) configData["ios_url"];

		Config.cpID = (string)configData["cp_id"];
		Config.gameID = (string)configData["game_id"];
		Config.serverID = (string)configData["server_id"];
		Config.isDebug =(string) configData["sdk_debug"];
		Config.CHANNEL_LOGIN = int.Parse( (string)configData["channel_login"] );
		Config.CHANNEL_PAY = int.Parse( (string)configData["channel_pay"] );
		// Flags are "1" for true; any other integer gives false, so "0" and "2" both disable.
		Config.enableUpdate = int.Parse( (string)configData["enable_update"] )==1?true:false;
		
		
		Config.enableUCLogin = int.Parse( (string)configData["enable_login"] )==1?true:false;
		Config.enableInstall = int.Parse( (string)configData["enable_install"] )==1?true:false;
		Config.enablePay = int.Parse( (string)configData["enable_pay"] )==1?true:false;
		Config.enableLoginActive = int.Parse( (string)configData["enable_active"] )==1?true:false;
		Config.packageID = (string)configData["package_id"];
		Config.packageCode = (string)configData["package_code"];
		configData = null;
		// The configured sub-directory is appended to the current paths. For example, dir "res"
		// turns ".../sanguo/" into ".../sanguo/res/". Calling ReadConfig twice without CheckDir
		// appends it twice.
		R_DIR = R_DIR+dir+"/";
		S_DIR = S_DIR+dir+"/";
		szData = null;
		// Runs last because it parses LOGIN_SERVER_IP and uses LOGIN_SERVER_PORT, both of which
		// were just set above.
		ReadLoginServerList();
	}
	
	// 分析登陆服务器列表的数据
	public static void ReadLoginServerList(){
		// login_server holds entries of the form "ip:port" joined by '|'; for example "a:1|b:2"
		// gives the list {a, b} and the ports {1, 2}. An entry without ':' takes LOGIN_SERVER_PORT.
		string[] loginServerList = NetworkConfig.LOGIN_SERVER_IP.Split('|');
		if(loginServerList!=null && loginServerList.Length>0){
			NetworkConfig.LOGIN_SERVER_LIST = new string[loginServerList.Length];
			NetworkConfig.PORT_LIST = new int[loginServerList.Length];
			string[] ip_port;
			for(int i=0;i<loginServerList.Length;++i){
				 ip_port = loginServerList[i].Split(':');
				if(ip_port!=null && ip_port.Length>0){
					NetworkConfig.LOGIN_SERVER_LIST[i] = ip_port[0];
					// A port after ':' must be numeric, otherwise int.Parse throws. Anything after
					// a second ':' is ignored.
					NetworkConfig.PORT_LIST[i] = ip_port.Length>1 ? int.Parse(ip_port[1]) : NetworkConfig.LOGIN_SERVER_PORT;
				}
			}
			ip_port = null;
		}
		loginServerList = null;
	}
	
	//读取其他的配置
	public static void ReadOtherConfig()
	{
		string szData = null;
		
		try
		{	
			// This file sits under the S_DIR that ReadConfig extended, so this method depends on
			// ReadConfig having run.
			string szFilePath = S_DIR+"client/config.dat";
			StreamReader sr = new StreamReader(szFilePath);
			if(sr != null)
			{
				szData = sr.ReadToEnd();
				sr.Close();
				sr = null;
			}
			
		}catch( Exception )
		{
			
		}
		
		if(szData == null) 
			return;
		
		Dictionary<string,object> configData = MicroJSON.Deserialize(szData) as Dictionary<string,object>;
		Config.loginType = (string)configData["login_type"];
		
		configData = null;
	}
	
	//删除所占的资源
	public static void FreeAll()
	{
		FreeIcon();
	}
	
	//加载布局数据
	public static void LoadLayoutData() {
		// Each call replaces the dictionary, so layouts from an earlier load are dropped.
		layoutDataDict = new Dictionary<string, LayoutData>();
		TextAsset layoutMap = (TextAsset)Resources.Load( "layout", typeof( TextAsset ) );
		String[] aLayout = layoutMap.text.Split( '\n' );
		for ( int i=0; i<aLayout.Length; ++i ) {
			// Trim removes the '\r' of CRLF line endings. A blank line, such as the one after a
			// trailing newline, still adds an entry under the empty key, and a repeated name
			// overwrites the earlier entry.
			String layoutName = aLayout[i].Trim();
			layoutDataDict[layoutName] = new LayoutData( layoutName );
		}
		layoutMap = null;
	}
}
