/*
 * Copies bundled resource files out of Resources into Resource.S_DIR, one step per frame while the
 * game is in its install state. Install parses the file_list asset: a count line, a total byte
 * size line, then name, md5 and size lines for each file. Update then cycles read, write and next
 * through the shared index, buffer and asset fields. After the last file, Finish writes
 * client/fl.dat and stamps client/build.dat with Config.buildTime, which IsInstalled compares on
 * later runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

public class InstallManager : MonoBehaviour
{
    public class FileInfo
    {
        public string name;
        public string md5;
        public string size;
    }

    /// <summary>
    /// Step codes driven by Update; only STATUS_FINISH is public so callers can compare it with
    /// GetStatus.
    /// </summary>
    private int STATUS_INIT = 0;
    private int STATUS_READ = 1;
    private int STATUS_WRITE = 2;
    private int STATUS_NEXT = 3;
    public static int STATUS_FINISH = 4;

    int status;
    int currentFileIndex;
    /// <summary>
    /// Bytes written so far and the total from the list's second line, read by the progress
    /// getters.
    /// </summary>
    int currentInstallSize;
    int maxInstallSize;
    /// <summary>
    /// Raw count and size lines, kept so Finish can write them back unchanged.
    /// </summary>
    string lengthStr;
    string sizeStr;
    byte[] fileData;

    FileInfo[] fileInfo;

    TextAsset asset;

    void Start ()
    {
        status = STATUS_INIT;
    }

    void Update()
    {
        // Each frame runs at most one step, so a file takes three frames; INIT and FINISH do
        // nothing.
        if (Control.gameStatus != Control.STATUS_INSTALL)
        {
            return;
        }

        if (status == STATUS_INIT)
        {

        }
        else if (status == STATUS_READ)
        {
            HandlerReadFile();
        }
        else if (status == STATUS_WRITE)
        {
            HandlerWriteFile();
        }
        else if (status == STATUS_NEXT)
        {
            HandlerNextFile();
        }
        else if (status == STATUS_FINISH)
        { 
        }
    }

    public bool Install()
    {
        // Returns false when build.dat already matches this build, so nothing is copied twice.
        if (IsInstalled())
        {
            return false;
        }

        Control.updateManager.SetupDir();

        // When CHANNEL_PAY equals this channel, no list is read and status stays STATUS_INIT, yet
        // true is returned.
        if (Config.CHANNEL_KUNLUN_FT != Config.CHANNEL_PAY)
        {
            // read from file
            TextAsset assest = (TextAsset)Resources.Load("AllRes/file_list", typeof(TextAsset));
            string[] lines = assest.text.Split('\n');

            lengthStr = lines[0].Trim();
            sizeStr = lines[1].Trim();

            maxInstallSize = System.Convert.ToInt32(sizeStr);

            fileInfo = new FileInfo[System.Convert.ToInt32(lengthStr)];
            int index = 0;
            //name md5 size
            for (int i = 2; i < lines.Length; i = i + 3)
            {
                fileInfo[index] = new FileInfo();
                fileInfo[index].name = lines[i].Trim();
                fileInfo[index].md5 = lines[i + 1].Trim();
                fileInfo[index].size = lines[i + 2].Trim();
                ++index;
            }


            lines = null;

            Resources.UnloadAsset(assest);
            assest = null;

            currentFileIndex = 0;
            currentInstallSize = 0;
            status = STATUS_READ;
        }

        return true;
    }

    void HandlerReadFile()
    {
        string fileName = "AllRes/";

        // Resources.Load paths omit the extension, so "ui.atlas.bytes" loads "AllRes/ui.atlas" and
        // "map.bytes" loads "AllRes/map".
        string[] split = fileInfo[currentFileIndex].name.Split('.');

        if (split != null && split.Length > 0)
        {
            if (split.Length > 2)
            {
                fileName = fileName + split[0] + "." + split[1];
            }
            else
            {
                fileName += split[0];
            }
        }
        else
        {
            fileName += fileInfo[currentFileIndex].name;
        }
        asset = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
        fileData = asset.bytes;

        split = null;
        fileName = null;
        status = STATUS_WRITE;
    }

    void HandlerWriteFile()
    {
        string outputFile = Resource.S_DIR + fileInfo[currentFileIndex].name;
        try
        {
            // Deleting first makes the new bytes replace the whole file, since OpenWrite does not
            // truncate.
            if (File.Exists(outputFile))
            {
                File.Delete(outputFile);
            }
            FileStream fs = File.OpenWrite(outputFile);
            fs.Write(fileData, 0, fileData.Length);
            fs.Flush();
            fs.Close();
            currentInstallSize += fileData.Length;

            fileData = null;
            Resources.UnloadAsset(asset);
            asset = null;
            status = STATUS_NEXT;
        }
        catch (Exception)
        {
            // Falling back to STATUS_INIT stops Update's stepping until something restarts the
            // install.
            status = STATUS_INIT;
	    InstallErrorQuestion question = new InstallErrorQuestion();
            ShowInfoGUI gui = new ShowInfoGUI(false, "安装失败！手机容量不足或者储存卡错误！", string.Empty, null);
            gui.SetGUIEvent(question);
            Control.guiManager.OpenGUI(gui);
        }
    }

    void HandlerNextFile()
    {
        currentFileIndex++;
        // Finish runs before STATUS_FINISH is set, so fl.dat and the stamp exist once callers see
        // it.
        if (currentFileIndex >= fileInfo.Length)
        {
            Finish();
            status = STATUS_FINISH;
        }
        else
        {
            status = STATUS_READ;
        }
    }

    public int GetStatus()
    {
        return status;
    }

    public string GetCurrentInstallSizeString()
    {
        // Bytes to megabytes with two decimals; 5242880 gives "5.00".
        return ((float)currentInstallSize / (1024 * 1024)).ToString("f2");
    }

    public double GetCurrentInstallSize()
    {
        return (double)currentInstallSize;
    }

    public string GetMaxInstallSizeString()
    {
        return ((float)maxInstallSize / (1024 * 1024)).ToString("f2");
    }

    public double GetMaxInstallSize()
    {
        return (double)maxInstallSize;
    }

    private bool IsInstalled()
    {
        return CheckBuildTime();
    }

    private void SetInstalled()
    {
    }

    void Finish()
    {
        // save file list  
        List<string> fileList = new List<string>();
        fileList.Add(lengthStr);
        fileList.Add(sizeStr);
        for (int i = 0; i < fileInfo.Length; i++)
        {
            fileList.Add(fileInfo[i].name);
            fileList.Add(fileInfo[i].md5);
            fileList.Add(fileInfo[i].size);
        }

        string listFilePath = Resource.S_DIR + "client/fl.dat";
        if (File.Exists(listFilePath))
        {
            File.Delete(listFilePath);
        }
        File.WriteAllLines(listFilePath, fileList.ToArray());
        fileList.Clear();
        fileList = null;
        SaveBuildTime();

        fileInfo = null;
        fileData = null;
    }

    // save build time 
    void SaveBuildTime()
    {
        string buildTimePath = Resource.S_DIR + "client/build.dat";
        if (File.Exists(buildTimePath))
        {
            File.Delete(buildTimePath);
        }

        File.WriteAllLines(buildTimePath, new string[] { Config.buildTime });
    }

    bool CheckBuildTime()
    {
        string buildTimePath = Resource.S_DIR + "client/build.dat";
        // Only an exact match of the trimmed first line counts as installed.
        if (File.Exists(buildTimePath))
        {
            StreamReader reader = new StreamReader(buildTimePath);
            if (reader != null)
            {
                string buildTime = reader.ReadLine().Trim();
                reader.Close();
                reader = null;
                return buildTime.Equals(Config.buildTime);
            }
            return false;
        }
        else
        {
            // 渠道判断是否需要安装
            if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT)
            {
                // Without a stamp, this channel checks the device's install flag and, on a match,
                // writes the stamp for later checks.
                string installBuildTime = DeviceInterface.GetInstallFlag();
                bool flag = installBuildTime.Equals(Config.buildTime);
                if (flag)
                {
                    SaveBuildTime();
                }
                return flag;
            }

            return false;
        }
    }
}
