/*
 * Wraps calls from C# into the Android activity that hosts the Unity player. Most methods look up
 * the static currentActivity on com.unity3d.player.UnityPlayer afresh on each call, invoke a Java
 * method on it by name, forward their arguments and return any result. No Java object is cached
 * between calls. Several methods first compare Config.CHANNEL_PAY with channel constants and
 * return without any JNI work when the build's channel is not one they serve. NotiInfo without
 * arguments reads a data file under Resource.S_DIR and sends its lines to the same Java method
 * that NotiInfo(string) calls.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class DeviceInterface
{

    public static void CallURL(string type)
    {

        // Call finds the Java method by name and argument types at run time, so a missing or
        // mismatched method on the activity only shows up when this line executes.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("callURL", type);
    }

    private static void AutoInstall(string filename)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The path is built by plain concatenation, so Resource.S_DIR must end with a separator;
        // for a file name a.apk the result is S_DIR + "client/a.apk".
        jo.Call("InstallClient", Resource.S_DIR + "client/" + filename);
    }

    public static string[] GetDeveiceInfo()
    {

        // Slot order is fixed: 0 from GetOS, 1 from GetNetworkType, 2 from Get3GType, 3 from
        // GetProvider and 4 from GetArea. Callers read the result by these positions.
        string[] info = { "2.3", "wifi", "wcdma", "cmcc", "cn" };
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        info[0] = jo.Call<string>("GetOS");
        info[1] = jo.Call<string>("GetNetworkType");
        info[2] = jo.Call<string>("Get3GType");
        info[3] = jo.Call<string>("GetProvider");
        info[4] = jo.Call<string>("GetArea");
        return info;

    }

    public static string IsJailbroken()
    { //检查是否越狱
        string flag = "0";
        flag = "0";
        return flag;
    }

    /* 检查SD 卡**/

    public static bool CheckSDcard()
    {

        bool r = true;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        r = jo.Call<bool>("checkSDcard");
        return r;
    }

    public static string GetSDDir()
    {

        string r = null;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        r = jo.Call<string>("getSDcardDir");
        return r;
    }

    public static void ProcessUnZip()
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ProcessUnZip");
    }

    public static bool GetWifiConnect()
    {

        bool r = true;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        r = jo.Call<bool>("getWifiConnect");
        return r;
    }

    public static void NotiInfo(string info)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("notiInfo", info);
    }

    public static void ShowLoginActivity(string cpid, string gameid, string serverid, string debug, string extdata)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The five values reach startLogin in this order, all as Java strings, including debug.
        jo.Call("startLogin", cpid, gameid, serverid, debug, extdata);
    }

    public static void ShowPayActivity(string id,string name,string level,string info,string amount)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("startPay", id, name, level, info, amount);
    }

    public static void ShowUseCenterActivity()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("startUserCenter");
    }

    public static void ExitSDK()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("exitSDK");
    }

    public static void AppStorePay(string productid, string orderid)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // This uses the same Java name as ShowPayActivity but passes two strings instead of five,
        // so it resolves to a different startPay overload on the activity.
        jo.Call("startPay", productid, orderid);
    }

    public static void SetServer(string data1, string data2)
    {
        // Only the four listed channels forward the server data; for any other CHANNEL_PAY value
        // the method does nothing.
        if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT || Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA || Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN || Config.CHANNEL_PAY == Config.CHANNEL_QUWAN)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("setServer", data1, data2);
        }
    }

    public static void TransData(string d1, string d2, string d3, string d4, string d5, string d6)
    {
        // TransData reaches Java only when CHANNEL_PAY equals CHANNEL_UC; on every other channel
        // it returns before creating any Java object.
        if (Config.CHANNEL_PAY != Config.CHANNEL_UC)
            return;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("transData", d1, d2, d3, d4, d5, d6);
    }

    public static void NotiInfo()
    {
	
		// If the notice file under d/ is absent, the method returns quietly without calling Java.
		string filename = Resource.S_DIR + "d/noti.dat";
		if(!File.Exists(filename)) 
			return;
		
		StreamReader reader = new StreamReader(filename);
        
		if (reader != null)
        {
            List<string> list = new List<string>();
            string str_line = null;
            while ((str_line = reader.ReadLine()) != null)
            {
                list.Add(str_line);
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                // Each line is followed by #, so the lines "a" and "b" become "a#b#". An empty
                // file gives an empty string, which is still sent.
                sb.Append(list[i]).Append("#");
            }
            str_line = null;
            list = null;
            // The reader is closed after every line is read and before the JNI call, so the file
            // is released before Java runs.
            reader.Close();
			
            string data = sb.ToString();

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("notiInfo", data);
        }
    }

    public static void InstallService()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The five values are the update URL, two fixed relative paths, the local data directory
        // and the build time, passed in that order.
        jo.Call("installService", UpdateManager.URL,"data2/android/","data2/android/v2.0/",Resource.S_DIR,Config.buildTime);
    }

    public static void FBPlugins(string serverid, string roleid,string ext)
    {
        // FBPlugins and ShowAD both run only when CHANNEL_PAY is CHANNEL_KUNLUN_FT; on other
        // channels they return at once.
        if (Config.CHANNEL_PAY != Config.CHANNEL_KUNLUN_FT)
            return;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("fbPlugins", serverid, roleid, ext);
    }

    public static void ShowAD(int type, string ext)
    {
        if (Config.CHANNEL_PAY != Config.CHANNEL_KUNLUN_FT)
            return;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // type is an int, so the Java showAD method is looked up with an int as its first
        // parameter and a string as its second.
        jo.Call("showAD", type, ext);
    }

    public static void EventCount(string eventid, string ext)
    {
        // Event counts are sent only for CHANNEL_KUNLUN_FT and CHANNEL_KUNLUN_KOREA; other
        // channels skip the call.
        if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT || Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("eventCount", eventid, ext);
        }
    }

    public static bool GetAudioEnable()
    {
        bool flag = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        flag = jo.Call<bool>("getAudioEnable");
        return flag;
    }

    public static string GetInstallFlag()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return jo.Call<string>("getInstallFlag");
    }

    public static string GetDeviceID()
    {
        string id = string.Empty;

        return id;
    }

    public static bool CheckClient(string type)
    {
        bool flag = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // type is passed to the Java checkClient method unchanged, and the bool that method
        // returns becomes the result.
        flag = jo.Call<bool>("checkClient", type);
        return flag;
    }
}
