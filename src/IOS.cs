/*
 * Wraps native iOS functions, compiled into the app itself, behind static C# methods. Every
 * wrapper except IsJailbroken first checks Application.platform and skips the native call only in
 * the macOS editor, where getters return a fallback value instead. The native side reports several
 * values as integer codes, which the getters turn into display strings; unrecognised codes get the
 * same fallback string as the editor case. The class keeps no state, so the calls are independent
 * and can be made in any order.
 */
using UnityEngine;
using System.Runtime.InteropServices;


/// <summary>
/// iPhone IOS plugin for Unity3D
/// </summary>
public class IOS
{
    /// <summary>
    /// "__Internal" makes the iOS build resolve these entry points from code linked into the app
    /// binary, not from a separately loaded library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CallURL(string url);

    [DllImport("__Internal")]
    private static extern string _GetOS();

    [DllImport("__Internal")]
    private static extern int _GetNetworkType();

    [DllImport("__Internal")]
    private static extern int _Get3GType();

    [DllImport("__Internal")]
    private static extern int _GetProvider();

    [DllImport("__Internal")]
    private static extern int _GetArea();
    
    [DllImport("__Internal")]
    private static extern int _IsJailbroken();

    [DllImport("__Internal")]
    private static extern void _StartLogin(string cpid,string gameid,string serverid,string debug,string extdata);

    [DllImport("__Internal")]
    private static extern void _StartPay(string id,string name,string level,string info,string amount);

    [DllImport("__Internal")]
    private static extern void _StartUserCenter();

    [DllImport("__Internal")]
    private static extern void _ExitSDK();

    [DllImport("__Internal")]
    private static extern void _AppStorePay(string productid,string orderid);
    
    [DllImport("__Internal")]
    private static extern void _SetServer(string data1,string data2);
    
    [DllImport("__Internal")]
    private static extern void _FBPlugins(string serverid,string roleid,string ext);
    
    [DllImport("__Internal")]
    private static extern void _ShowAD(int type,string ext);
    
    [DllImport("__Internal")]
    private static extern void _EventCount(string eventid,string ext);
    
    [DllImport("__Internal")]
    private static extern string _GetDeviceID();
    

    public static void CallURL(string url)
    {
        // Only the macOS editor is excluded; any other platform, including a Windows editor,
        // reaches the native call.
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _CallURL(url);
        }
    }

    /// <summary>
    /// On device the native string is returned unchanged; in the macOS editor a fixed text is
    /// returned instead.
    /// </summary>
    public static string GetOS()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            return _GetOS();
        }
        else
        {
            return "未知";
        }
    }

    public static string GetNetworkType()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            // Each comparison calls the native function again, so the code can be read up to three
            // times; codes outside 0–2 fall through to the fallback below.
            if (_GetNetworkType() == 0)
            {
                return "其他";
            }
            else if (_GetNetworkType() == 1)
            {
                return "WIFI";
            }
            else if (_GetNetworkType() == 2)
            {
                return "3G/GPRS";
            }
        }

        // Shared fallback for the macOS editor and for unrecognised codes; the other getters
        // return the same string.
        return "未知";
    }

    public static string Get3GType()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            // Codes 0–3 map to radio technology names, e.g. native 1 gives "WCDMA"; any other code
            // reaches the fallback.
            if (_Get3GType() == 0)
            {
                return "GPRS";
            }
            else if (_Get3GType() == 1)
            {
                return "WCDMA";
            }
            else if (_Get3GType() == 2)
            {
                return "CDMA2000";
            }
            else if (_Get3GType() == 3)
            {
                return "TD-SCDMA";
            }
        }

        return "未知";
    }

    public static string GetProvider()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            // Code 0 gives the same generic label as network type 0, codes 1–3 give the three
            // carrier names, and anything else gives the fallback.
            if (_GetProvider() == 0)
            {
                return "其他";
            }
            else if (_GetProvider() == 1)
            {
                return "中国移动";
            }
            else if (_GetProvider() == 2)
            {
                return "中国联通";
            }
            else if (_GetProvider() == 3)
            {
                return "中国电信";
            }
        }

        return "未知";
    }

    public static string GetArea()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            // Only code 0 is recognised, giving "cn"; every other code returns the fallback.
            if (_GetArea() == 0)
            {
                return "cn";
            }
        }

        return "未知";
    }
    
    public static string IsJailbroken()
    {
        // No editor check here, so the native function is always called; 1 maps to "1" and every
        // other value to "0".
        if(_IsJailbroken() == 1)
        {
            return "1";
        }
        else
        {
            return "0";
        }
    }

    public static void StartLogin(string cpid,string gameid,string serverid,string debug,string extdata)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            // All five strings pass through unchanged; nothing is checked on the C# side.
            _StartLogin(cpid,gameid,serverid,debug,extdata);
        }
    }
    
    public static void StartPay(string id,string name,string level,string info,string amount)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _StartPay(id,name,level,info,amount);
        }
    }
    
    public static void StartUserCenter()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _StartUserCenter();
        }
    }

    public static void ExitSDK()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _ExitSDK();
        }
    }

    public static void AppStorePay(string productid,string orderid)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _AppStorePay(productid,orderid);
        }
    }
    
    public static void SetServer(string data1,string data2)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _SetServer(data1,data2);
        }
    }
    
    public static void FBPlugins(string serverid,string roleid,string ext)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _FBPlugins(serverid,roleid,ext);
        }
    }
    
    public static void ShowAD(int type,string ext)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _ShowAD(type,ext);
        }
    }
    
    public static void EventCount(string eventid,string ext)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _EventCount(eventid,ext);
        }
    }
    
    public static string GetDeviceID()
    {
        // Starts as an empty string, so the macOS editor gets an empty string rather than null.
        string deviceid = string.Empty;
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            deviceid = _GetDeviceID();
        }
        return deviceid;
    }
    
}
