/*
 * Holds the client's global settings as static fields and constants, and persists player
 * preferences through Unity's PlayerPrefs. Most persisted flags follow one pattern: the getter
 * writes a default when the key is absent, reads the stored int back with 1 meaning true, and
 * mirrors it into a static field, while the setter writes both the field and the key. Some setters
 * also notify VisibilityManager or Control.actorManager so the change shows at once. InitSystem
 * runs at start-up to check for a pending client install and to size the GUI area on narrow
 * screens.
 */
using System;
using UnityEngine;

public class Config
{
    public static string VERSION = "1.1.1";
  
    /// <summary>
    /// Numeric channel identifiers. The values have gaps and one of them is 109, so compare against
    /// these names rather than by order or range.
    /// </summary>
    public static int CHANNEL_PP = 1;
	public static int CHANNEL_QQ = 2;
	public static int CHANNEL_91 = 3;
    public static int CHANNEL_UC = 5;
    public static int CHANNEL_APPSTORE = 7;
	public static int CHANNEL_DOWNJOY = 9;
	public static int CHANNEL_XIAOMI = 10;
	public static int CHANNEL_ANZHUOYI = 109;
    public static int CHANNEL_360 = 12;
	public static int CHANNEL_IOS_91 = 13;
	public static int CHANNEL_ANZHUOYI_IOS = 14;
	public static int CHANNEL_MM = 15;
	public static int CHANNEL_KUNLUN = 16;
	public static int CHANNEL_DJ_IOS = 17;
	public static int CHANNEL_TB = 18;
	public static int CHANNEL_BAIDU = 19;
	public static int CHANNEL_OPPO = 20;
	public static int CHANNEL_SAMSUNG = 21;
	public static int CHANNEL_KUNLUN_FT = 22;
	public static int CHANNEL_LENOVO = 23;
	public static int CHANNEL_HUAWEI = 24;
	public static int CHANNEL_KUNLUN_KOREA = 25;
	public static int CHANNEL_MI2 = 26;
	public static int CHANNEL_KUAIYONG = 27;
    public static int CHANNEL_QUWAN = 29;
    /// <summary>
    /// Compared with the stored updateClientVer in InitSystem.
    /// </summary>
    public static string ver;
    public static string resourceVer;	
    
    /// <summary>
    /// The channel as a string, kept separately from the numeric CHANNEL_ constants above.
    /// </summary>
    public static string CHANNEL = "00";
	public static string cpID = "1";
    public static string gameID = "126";
    public static string serverID = "130";
    public static string loginType = "http";
	public static int CHANNEL_LOGIN = 5;
	public static int CHANNEL_PAY = 5;
    
    public static string packageID = "0";
    public static string packageCode = string.Empty;
	public static string AVATAR_PATH = "/Avatar/";

    /// <summary>
    /// This is a string, not a bool.
    /// </summary>
    public static string isDebug;
    public static bool enableUpdate;
    public static bool enableUCLogin;
    public static bool enableInstall;
    public static bool enablePay;
    public static bool enableLoginActive;
    public static bool isDisableShowName;
    
    /// <summary>
    /// Kept in memory only; SavePassword and UnSavePassword set it, but no shown code persists it.
    /// </summary>
    public static bool isRememberPassword = true;//是否需要记住密码
    public static float viewDistance = 40.0f;//宠物视野距离

    public static float moveSyncMaxDistance = 40.0f;//最大v移动同步内距离

    public static float moveSyncMinDistance = 20.0f;//最小移动同步内距离

    public static bool isMusic = true;
    public static bool isSoundEffect = true;
    /// <summary>
    /// Each read writes the default 0 if the key is missing and refreshes the private field from
    /// storage. Each write persists the value and calls VisibilityManager.SetShowMode so the scene
    /// updates at once.
    /// </summary>
    public static bool IsHideOtherPlayerInScene 
	{
		get
		{
			if(!PlayerPrefs.HasKey("hideotherplayer"))
			{
				PlayerPrefs.SetInt("hideotherplayer", 0);
			}
            isHideOtherPlayerInScene = PlayerPrefs.GetInt("hideotherplayer") == 1 ? true : false;
            return isHideOtherPlayerInScene;
		}
		set
		{
            isHideOtherPlayerInScene = value;
			PlayerPrefs.SetInt("hideotherplayer",isHideOtherPlayerInScene ? 1 : 0);
			VisibilityManager.SetShowMode();
		}
	}
    private static bool isHideOtherPlayerInScene = false;//隐藏所有其他玩家（不显示）
    /// <summary>
    /// Not persisted, so it is false at each launch; the setter pushes the value to the actor
    /// manager.
    /// </summary>
    public static bool IsHideOtherPlayerInSafeZone
    {
        get
        {
            return isHideOtherPlayerInSafeZone;
        }
        set
        {
            isHideOtherPlayerInSafeZone = value;
            Control.actorManager.SetIsHideOtherPlayerInSafeZone(IsHideOtherPlayerInSafeZone);
        }
    }
    private static bool isHideOtherPlayerInSafeZone = false;//安全区域隐藏其他玩家

    /// <summary>
    /// Same pattern as IsHideOtherPlayerInScene, except that a missing key defaults to 1, so the
    /// flag starts true.
    /// </summary>
    public static bool IsShowLessRoleInScene
	{
		get
		{
			if(!PlayerPrefs.HasKey("showlessrole"))
			{
				PlayerPrefs.SetInt("showlessrole", 1);
			}
            isShowLessRoleInScene = PlayerPrefs.GetInt("showlessrole") == 1 ? true : false;
            return isShowLessRoleInScene;
		}
		set
		{
            isShowLessRoleInScene = value;
			PlayerPrefs.SetInt("showlessrole",isShowLessRoleInScene ? 1 : 0);
			VisibilityManager.SetShowMode();
		}
	}
    private static bool isShowLessRoleInScene = true;//屏蔽其他玩家（显示队友）
	public static bool isShowNames = true;
	public static bool isShowOtherPlayerName = true;
    /// <summary>
    /// The public fields isEnableFight and isEnableTeam are overwritten from storage whenever the
    /// matching property is read, so read the property when the stored value matters.
    /// </summary>
    public static bool isEnableFight = true;//拒绝切磋
    public static bool isEnableTeam = true;//开启组队功能
    public static bool IsEnableFight
    {
        get
        {
            if (!PlayerPrefs.HasKey("enablefight"))
            {
                PlayerPrefs.SetInt("enablefight", 1);
            }
            isEnableFight = PlayerPrefs.GetInt("enablefight") == 1 ? true : false;
            return isEnableFight;
        }
        set
        {
            isEnableFight = value;
            PlayerPrefs.SetInt("enablefight", isEnableFight ? 1 : 0);
        }
    }
    public static bool IsEnableTeam
    {
        get
        {
            if (!PlayerPrefs.HasKey("enableteam"))
            {
                PlayerPrefs.SetInt("enableteam", 1);
            }
            isEnableTeam = PlayerPrefs.GetInt("enableteam") == 1 ? true : false;
            return isEnableTeam;
        }
        set
        {
            isEnableTeam = value;
            PlayerPrefs.SetInt("enableteam", isEnableTeam ? 1 : 0);
        }
    }
    /// <summary>
    /// Stored as one int under ChatChannelBannedMask, with the default 0 written on first read; the
    /// setter stores the value unchanged.
    /// </summary>
    public static int ChatMsgBannedMask
    {
        get
        {
            if (!PlayerPrefs.HasKey("ChatChannelBannedMask"))
            {
                PlayerPrefs.SetInt("ChatChannelBannedMask", 0);
            }
            return PlayerPrefs.GetInt("ChatChannelBannedMask");
        }
        set
        {
            PlayerPrefs.SetInt("ChatChannelBannedMask", value);
        }
    }
	
	
    /// <summary>
    /// InitSystem overwrites this with the screen width divided by its height.
    /// </summary>
    public static float screenRatio = 1.6f;
	public static int frameRate = 30;
	public static bool fightGUIEnable = true;
	
	public const string VIP_ICON_NAME="vip_";
	public const int PLAYER_SKILL_EQUIP=5;
	public const int DAEMON_SKILL_EQUIP=3;
	public const int TRY_AROUND_POS=2;
	public const float REQ_ROLE_DATA_INTERVAL = 5f;
	
	public const int FUBEN_RELIVE_COUNT=3;
	public const float BOSS_BLOOD_DIS=25f;
	public const int SLOW_MOTION_TIME=2;
	public const float SLOW_MOTION_VALUE=0.25f;
	public const int SLOW_MOTION_DIS=3;
	public const int UI_HIDE_DIS=15;
    public const float SCENE_SYNC_DIS = 5f;
	
	//自动寻怪距离
	public const float AUTO_FIND_ENEMY=0.33f;
	public const int MAX_PROMPT=5;
	public const int PAY_FOR_RELIVE=10;
	/// <summary>
	/// 战斗相关
	/// </summary>
	public static float TIMING_RECOVERY_TIME = 1f;
	/// <summary>
	/// 组队队员人数上限
	/// </summary>
	public static int GROUP_SIZE = 3;
	/// <summary>
	/// 家族人员数量上限
	/// </summary>
	public static int CLAN_SIZE = 5;
	/// <summary>
	/// 离自己LIST_RADIUS范围内的数据保持最新
	/// </summary>
	public static float ROLE_LIST_RADIUS = 30f;
	/// <summary>
	/// 场景中主角的头顶信息消失半径
	/// </summary>
	public static float ROLE_DES_DISTANCE_SCENE = 50f;
	/// <summary>
	/// 荒野场景中主角的头顶信息消失半径
	/// </summary>
	public static float ROLE_DES_DISTANCE_WILD = 25f;
	public static float COLLECTION_DISTANCE = 4f;
	/// <summary>
	/// 业务系统相关
	/// </summary>
	public static float ACCEPT_VELOCITY = 15f;
    public static float ACCEPT_DISTANCE = 10f;
	public static int REQUEST_BUSINESS_LEVEL = 10;
	public static int REQUEST_BUSINESS_DISTANCE = 15;
	
	public static float REQUEST_ATTACK_ANGLE = 30f;
	public static float CLOSE_ATTACK_CORRECTION_ANGLE = 60f;
	public static float REMOTE_ATTACK_CORRECTION_DIS = 1f;
	/// <summary>
	/// 对于一个自动断开连接的设置
	/// </summary>
	public static float ROLE_DELAY_TIME = 900f;
	public static float NOTIFICATION_DELAY = 15f;
	/// <summary>
	/// 脏尸相关设置
	/// </summary>
	public static float CORPSE_RETENTION_DROP = 90f;
	public static float CORPSE_RETENTION_NOT_DROP = 30f;
	/// <summary>
	/// 场景灯笼的测试数据
	/// </summary>
	public static int RONDOM_LANTERNS_NUM = 10;
	public static int MAX_OWN_LANTERNS_NUM = 5;
	public static int MAX_LANTERN_GOODS = 3;
	/// <summary>
	/// 层级的枚举
	/// </summary>
	public static int LAYER_PLAYER = 8;
	public static int LAYER_OTHERPLAYER = 9;
	public static int LAYER_MONSTER = 10;
	public static int LAYER_NPC = 11;
	public static int LAYER_MECHANISM = 12;
	public static int LAYER_DROP = 13;
	public static int LAYER_RESULTANT = 14;
	public static int LAYER_MOUSERAY = 15;
	public static int LAYER_DAEMON = 16;
	public static int LAYER_TOWER = 17;
	public static int LAYER_FACILITY = 18;
    public static int LAYER_CROP = 19;
	public static int LAYER_MODELUI = 31;

	public const string TAG_EVENT = "Event";
	public const string TAG_MAINCAMERA = "MainCamera";
	// Method names on FadeInOut, sent to the main camera.
	public const string FADE_IN = "FadeIn";
	public const string FADE_OUT = "FadeOut";
	public const string PLAYER_MAIN_NAME = "MainPlayer";

	public static int AUTOFIGHT_PLAYER_HP = 50;
	public static int AUTOFIGHT_PLAYER_MP = 50;
	public static int AUTOFIGHT_PET_HP = 0;

    public static string buildTime;

    //特效显示开关
    private static bool isShowSelfEffect = true;
    private static bool isShowOtherPlayerEffect = true;
    private static bool isShowMonsterEffect = true;

	/// <summary>
	/// Reads and writes only the in-memory flag.
	/// </summary>
	public static bool GetRememberPwdFlag()
	{
		return isRememberPassword;
	}

	public static void SetRememberPwdFlag(bool isRemember)
	{
		isRememberPassword = isRemember;
	}
	
	public static void SaveUsername(string username)
	{
		PlayerPrefs.SetString("username", username);
	}

	/// <summary>
	/// Stores the string as given under "password" and sets the flag to true; UnSavePassword writes
	/// an empty string and clears the flag.
	/// </summary>
	public static void SavePassword(string password)
	{
		PlayerPrefs.SetString("password", password);
        isRememberPassword = true;
	}

    public static void UnSavePassword()
    {
        PlayerPrefs.SetString("password", string.Empty);
        isRememberPassword = false;
    }

	/// <summary>
	/// PlayerPrefs returns an empty string for a missing key, so the first launch yields "".
	/// </summary>
	public static string GetUsernameString()
	{
		return PlayerPrefs.GetString("username");
	}

	public static string GetPasswordString()
	{
		return PlayerPrefs.GetString("password");
	}
	
	public static void SaveLastLoginServer(int server_id)
	{
		PlayerPrefs.SetInt("last_login_server_id", server_id);
	}
	
	/// <summary>
	/// Returns 0 until a server has been saved.
	/// </summary>
	public static int GetLastLoginServer()
	{
		return PlayerPrefs.GetInt("last_login_server_id");
	}

	public static void SavePostVersion(int iPostVersion)
	{
		PlayerPrefs.SetInt("PostVersion", iPostVersion);
	}
	
	public static int GetPostVersion()
	{
		return PlayerPrefs.GetInt("PostVersion");
	}

    public static void SaveFieldOfView(int iFieldOfView)
    {
        // Clamps the value to 30..45 before saving and applying it; for example, 60 becomes 45
        // both in storage and on the main camera.
        if (iFieldOfView < 30)
        {
            iFieldOfView = 30;
        }

        if (iFieldOfView > 45)
        {
            iFieldOfView = 45;
        }

        PlayerPrefs.SetInt("FieldOfView", iFieldOfView);
        // Control.sceneManager.mainCamera must exist when this is called.
        Control.sceneManager.mainCamera.fieldOfView = iFieldOfView;
    }

    /// <summary>
    /// Returns 0 if nothing was ever saved, and the value is not clamped here.
    /// </summary>
    public static int GetFieldOfView()
    {
        return PlayerPrefs.GetInt("FieldOfView");
    }

	public static void SaveTableVersion(int type,int value)
	{
	}
	
	public static int GetTableVersion(int type)
	{
        return 1;
	}
	
	public static void RequestStaticDataTableVersionCheck()
	{
	}
	
	public static void ProcessDataFromServer(Message msg)
	{
	}
	
	/// <summary>
	/// Works in two modes. With issave true it stores ok and returns false; with issave false it
	/// ignores ok and returns the stored flag, or false if it was never set.
	/// </summary>
	public static bool ProcessLight(bool issave,bool ok)
	{
		if(issave)
		{
			PlayerPrefs.SetInt("light", ok?1:0);
		}
		else
		{
			return PlayerPrefs.GetInt("light")==1?true:false;
		}
		return false;
	}
	
	public static bool ProcessFog(bool issave,bool ok)
	{
		if(issave)
		{
			PlayerPrefs.SetInt("fog", ok?1:0);
		}
		else
		{
			return PlayerPrefs.GetInt("fog")==1?true:false;
		}
		return false;
	}
	
	/// <summary>
	/// The caller chooses the guide keys; GetGuideValue returns 0 for a key that is missing or
	/// deleted.
	/// </summary>
	public static void SetGuideValue(string key , int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public static int GetGuideValue(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	
	public static void DeleteGuideValue(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
	
	/// <summary>
	/// A missing key returns true without touching isMusic; otherwise the stored value is mirrored
	/// into isMusic. SetIsMusic writes only to storage.
	/// </summary>
	public static bool GetIsMusic()
	{
		if(PlayerPrefs.HasKey("music"))
		{
			if(PlayerPrefs.GetInt("music")==1)
			{
				return isMusic=true;
			}
			else
			{
				return isMusic=false;
			}
		}
		else
		{
			return true;
		}
	}
	public static void SetIsMusic(bool ok)
	{
		PlayerPrefs.SetInt("music", ok ? 1 : 0);
	}
	
	public static bool GetIsSoundEffect()
	{
		if(PlayerPrefs.HasKey("soundeffect"))
		{
			if(PlayerPrefs.GetInt("soundeffect")==1)
			{
				return isSoundEffect=true;
			}
			else
			{
				return isSoundEffect=false;
			}
		}
		else
		{
			return true;
		}
	}
	public static void SetIsSoundEffect(bool ok)
	{
		PlayerPrefs.SetInt("soundeffect", ok ? 1 : 0);
	}


    /// <summary>
    /// Unlike music and names, a missing key here means false.
    /// </summary>
    public static bool GetIsLockedVisualAngle()
    {
        if (PlayerPrefs.HasKey("lockedVisualAngle"))
        {
            if (PlayerPrefs.GetInt("lockedVisualAngle") == 1)
            {
                return isVisualAngle = true;
            }
            else
            {
                return isVisualAngle = false;
            }
        }
        else
        {
            return false;
        }
    }
    public static void SetIsLockedVisualAngle(bool ok)
    {
        PlayerPrefs.SetInt("lockedVisualAngle", ok ? 1 : 0);
    }
    public static bool isVisualAngle = false; 
    /// <summary>
    /// Applies CameraFollow.lockAngle when the angle is locked and 0 otherwise, skipping the camera
    /// if its script is missing. It then resets the ambient light in both cases.
    /// </summary>
    public static void setVisualAngle()
    {
        bool ok = GetIsLockedVisualAngle();
        if (ok)
        {
            if (Control.sceneManager.mainCameraScript)
            {
                Control.sceneManager.mainCameraScript.SetAngle(CameraFollow.lockAngle);
            }
        }
        else
        {
            if (Control.sceneManager.mainCameraScript)
            {
                Control.sceneManager.mainCameraScript.SetAngle(0);
            }
        }
        SetAmbientLight();
    }

    /// <summary>
    /// A missing key means names are shown.
    /// </summary>
    public static bool GetIsShowNames()
    {
        if (PlayerPrefs.HasKey("shownames"))
        {
            if (PlayerPrefs.GetInt("shownames") == 1)
            {
                return isShowNames = true;
            }
            else
            {
                return isShowNames = false;
            }
        }
        else
        {
            return true;
        }
    }
    public static void SetIsShowNames(bool ok)
    {
        PlayerPrefs.SetInt("shownames", ok ? 1 : 0);
    }
    
	/// <summary>
	/// Saves only when splitting on '|' gives at least two parts: "a" is ignored, while "a|b" and
	/// even "|" are stored. Null or empty input leaves the saved value as it was.
	/// </summary>
	public static void SetSellBuyOneKeyConfig(string strConfig)
	{
		if(strConfig==null
		   ||strConfig==string.Empty)
		   return;
		string[] sa = strConfig.Split(new char[]{'|'});
		if(sa==null||sa.Length<=1)
			return;
		PlayerPrefs.SetString("sellBuyOneKey",strConfig);
	}
	
	public static string GetSellBuyOneKeyConfig()
	{
		return PlayerPrefs.GetString("sellBuyOneKey");
	}
	
	public static void SetAmbientLight()
	{
		RenderSettings.ambientLight = Color.white;
	}
	public static void InitSystem()
	{
		// A non-empty value means an update was downloaded for that client version.
		string updatevar = PlayerPrefs.GetString("updateClientVer");
		if(updatevar!=null && updatevar!=string.Empty)
		{
            if (!updatevar.Equals(Config.ver)) //下载新版本，没安装强制重新安装
			{
				// A stored version that differs from the running one means the install is still
				// pending, so the game switches to install status and opens a prompt carrying a
				// RestartClientInstall event.
				Control.gameStatus = Control.STATUS_INSTALL_APK;

                ShowInfoGUI installInfo = new ShowInfoGUI(true, "新版本客户端没有安装，需要触发安装！", string.Empty, null);
                installInfo.SetGUIEvent(new RestartClientInstall());
                Control.guiManager.OpenGUI(installInfo);	
			}
			else
			{
				// The running version already matches, so the marker is cleared and the check
				// passes quietly on the next launch.
				PlayerPrefs.SetString("updateClientVer", string.Empty);
			}
		}
		float w = (float)Screen.width;
		float h = (float)Screen.height;
        screenRatio = w / h;

		//超过4.5：3的屏幕是16：10的
		if(screenRatio <= 1.5f)
        {
			GUIManager.is43Screen = true;
            // Worked example for 1024 by 768: the ratio 1.33 is at most 1.5. Screen.width*5/100 is
            // integer maths giving 51, so guiWidth is 973 and guiHeight is 973/15*9 = 583.8, with
            // offsets 25.5 and about 92.1 centring the area. Wider screens leave these GUIManager
            // fields unchanged.
            GUIManager.guiWidth = Screen.width - Screen.width * 5 / 100;
			GUIManager.guiHeight = GUIManager.guiWidth/15f*9f;
            GUIManager.ox = (Screen.width - GUIManager.guiWidth) / 2f;
            GUIManager.oy = (Screen.height - GUIManager.guiHeight) / 2f;
		}
	}
	/// <summary>
	/// Each of these setters asks the actor manager to reapply effect visibility, so a toggle takes
	/// effect immediately.
	/// </summary>
	public static bool ShowSelfSkillEffect
	{
		get{
			return isShowSelfEffect;
		}
		set{
			isShowSelfEffect = value;
			Control.actorManager.ResetShowSkillEffect();
		}
	}
	public static bool ShowOtherPlayerSkillEffect
	{
		get{
			return isShowOtherPlayerEffect;
		}
		set{
			isShowOtherPlayerEffect = value;
			Control.actorManager.ResetShowSkillEffect();
		}
	}
	
	public static bool ShowMonsterSkillEffect
	{
		get{
			return isShowMonsterEffect;
		}
		set{
			isShowMonsterEffect = value;
			Control.actorManager.ResetShowSkillEffect();
		}
	}


    public static float fps = 4.0f;
    public static int frameCount = 4;

    /// <summary>
    /// Stored under the key "IsYunyinzhence", which is spelled differently from the property. No
    /// default is written, so a missing key reads as false.
    /// </summary>
    public static bool IsYunyingzhengce
    {
        get
        {
            return PlayerPrefs.GetInt("IsYunyinzhence") == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt("IsYunyinzhence", value ? 1 : 0);
        }
    }
}
