// Stand-in for the game's Android activity: the methods the game calls through AndroidJavaObject (see README).
using System.Collections.Generic;
using System.IO;

namespace com.unity3d.player
{
    // A phone on wifi with an SD card whose folder is sdcardDir. Channel login signs nobody in and pay
    // never succeeds: nothing calls the game back. Every call is written to calls as "name(arg, ...)".
    public class GameActivity
    {
        public static string sdcardDir = Path.Combine(Directory.GetCurrentDirectory(), "sdcard");
        public static readonly List<string> calls = new List<string>();

        static void Log(string name, params object[] args)
        {
            calls.Add(name + "(" + string.Join(", ", args) + ")");
        }

        // Storage and device
        public bool checkSDcard() { Log("checkSDcard"); return true; }

        public string getSDcardDir()
        {
            Log("getSDcardDir");
            Directory.CreateDirectory(sdcardDir);
            return sdcardDir;
        }

        public string GetOS() { Log("GetOS"); return "2.3"; }
        public string GetNetworkType() { Log("GetNetworkType"); return "wifi"; }
        public string Get3GType() { Log("Get3GType"); return "wcdma"; }
        public string GetProvider() { Log("GetProvider"); return "cmcc"; }
        public string GetArea() { Log("GetArea"); return "cn"; }
        public bool getWifiConnect() { Log("getWifiConnect"); return true; }
        public bool getAudioEnable() { Log("getAudioEnable"); return true; }

        // Install and update: no install flag is stored, no other app is installed, nothing is
        // unpacked or installed.
        public string getInstallFlag() { Log("getInstallFlag"); return string.Empty; }
        public bool checkClient(string type) { Log("checkClient", type); return false; }
        public void ProcessUnZip() { Log("ProcessUnZip"); }
        public void InstallClient(string path) { Log("InstallClient", path); }
        public void installService(string url, string dataPath, string versionPath, string dir, string buildTime) { Log("installService", url, dataPath, versionPath, dir, buildTime); }
        public void callURL() { Log("callURL"); }
        public void callURL(string type) { Log("callURL", type); }
        public void notiInfo(string info) { Log("notiInfo", info); }

        // Channel SDK: login, user centre, pay
        public void startLogin(string cpid, string gameid, string serverid, string debug, string extdata) { Log("startLogin", cpid, gameid, serverid, debug, extdata); }
        public void startUserCenter() { Log("startUserCenter"); }
        public void exitSDK() { Log("exitSDK"); }
        public void startPay(string id, string name, string level, string info, string amount) { Log("startPay", id, name, level, info, amount); }
        public void startPay(string productid, string orderid) { Log("startPay", productid, orderid); }
        public void pay(int payType, int payAmount, string orderid, string session) { Log("pay", payType, payAmount, orderid, session); }
        public void setServer(string data1, string data2) { Log("setServer", data1, data2); }
        public void transData(string d1, string d2, string d3, string d4, string d5, string d6) { Log("transData", d1, d2, d3, d4, d5, d6); }
        public void fbPlugins(string serverid, string roleid, string ext) { Log("fbPlugins", serverid, roleid, ext); }
        public void showAD(int type, string ext) { Log("showAD", type, ext); }
        public void eventCount(string eventid, string ext) { Log("eventCount", eventid, ext); }
    }
}
