/*
 * Checks a remote version file and downloads either a new client package or changed data files
 * into Resource.S_DIR, moving the download forward one chunk at a time from Update. ConnectServer
 * creates the data folders and starts CheckVer on a worker thread. That thread reads the version
 * file and the file lists, fills serverFileInfoList with the files to fetch and sets status to
 * STATUS_START. Update then reports the update kind through statusCode. Once a caller sets
 * STATUS_REQ_FILE, through DoUpdate or the question handlers at the end, each file cycles through
 * REQ_FILE, SEND_FILE, WAIT_DATA and SEND_FINISH. Progress is saved in PlayerPrefs so an
 * interrupted download can resume, and Finish stores the new version and, for a client update,
 * starts the installer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using UnityEngine;

public class UpdateManager : MonoBehaviour 
{
	/// <summary>
	/// Prefix of every RequestFile path; HandlerReqSendFile may overwrite it with CHANNEL_URL.
	/// </summary>
	public static string URL = "https://203.0.113.6/downloads/clients/";
	/// <summary>
	/// Replaced by the fourth line of the version file in CheckVer.
	/// </summary>
	public static string CHANNEL_URL = "https://203.0.113.6/downloads/clients/";
	/// <summary>
	/// Opened by DoUpdate instead of downloading when a client update is accepted on iPhone.
	/// </summary>
	public static string IOS_URL = "itms-apps://itunes.apple.com/gb/app/app-name/idAPP_ID?mt=8";
	/// <summary>
	/// Path segment placed between "client/android/" and the version or package file name.
	/// </summary>
	public static string CHANNEL = string.Empty;
	/// <summary>
	/// Size of fileBuffer and the most bytes read from the HTTP stream per call: 65536.
	/// </summary>
	private static int MAX_BYTE = 65536;
	/// <summary>
	/// One-shot result codes; GetStatusCode returns one and resets it to STATUSCODE_NULL. TIPSGUI1
	/// announces a client update, TIPSGUI2 a data package update.
	/// </summary>
	public static int STATUSCODE_NULL = 0;
	public static int STATUSCODE_FILE_ERROR = -2;
	public static int STATUSCODE_ERROR = -1;
	public static int STATUSCODE_OK = 1;
	public static int STATUSCODE_SEND = 2;
	public static int STATUSCODE_FINISH = 4;
	public static int STATUSCODE_TIPSGUI1 = 5;
	public static int STATUSCODE_TIPSGUI2 = 6;
	/// <summary>
	/// States that Update dispatches on each frame.
	/// </summary>
	public static int STATUS_INIT = 1;
	public static int STATUS_START = 2;
	public static int STATUS_REQ_FILE = 3;
	public static int STATUS_SEND_FILE = 4;
	public static int STATUS_WAIT_DATA = 5;
	public static int STATUS_SEND_FINISH = 6;
	public static int STATUS_COMPLETE = 7;
	/// <summary>
	/// Kind of update CheckVer found; Update turns it into a TIPSGUI code and resets it to TYPE_NO.
	/// </summary>
	private static int TYPE_NO = 0;
	private static int TYPE_CLIENT = 1;
	private static int TYPE_PACKAGE = 2;
	/// <summary>
	/// One file-list entry: path relative to Resource.S_DIR, md5 text and size in bytes.
	/// </summary>
	public class FileListInfo
	{
		public string name;
		public string md5;
		public int size;
	}
	
	/// <summary>
	/// Files still to download, in order; currectFileIndex points into it.
	/// </summary>
	private FileListInfo[] serverFileInfoList = null;
	/// <summary>
	/// Full remote list saved before BuildFileListInfo keeps only changed files; SaveFileInfoList
	/// writes it to fl.dat.
	/// </summary>
	private FileListInfo[] serverFileInfoCopyList = null;
	private Dictionary<string, FileListInfo> localFileListDict = new Dictionary<string, FileListInfo>();
	private FileListInfo[] localFileInfoList = null;
	public string clientVer = null;
	public string dataPackageVer = null;
	private string serverClientVer = null;
	private string serverDataPackageVer = null;
	/// <summary>
	/// Names of files to download; HandlerDelFile keeps any local file whose name is a key here.
	/// </summary>
	private Dictionary<string, FileListInfo> serverFileListDict = new Dictionary<string, FileListInfo>();
	/// <summary>
	/// Set when resuming: NewFile keeps the existing partial file and UpdateFile seeks to
	/// lastSendSeek before the first write.
	/// </summary>
	private bool isSendError = false;
	private bool isUpdateClient = false;
	private bool isFullUpdate = false;
	private bool isCheckVersion = false;
	/// <summary>
	/// Written by both the CheckVer thread and Update.
	/// </summary>
	private int status = 0;
	private int statusCode = 0;
	private string clientFileName = null;
	private int clientFileSize = 0;
	private string currentSendFileName = null;
	private string lastSendFileName = null;
	/// <summary>
	/// Byte offset to resume from; above zero it makes HandlerReqSendFile ask for a byte range.
	/// </summary>
	private int lastSendSeek = 0;
	/// <summary>
	/// Total bytes expected for this download; the Copy field keeps the header value of the remote
	/// list for fl.dat.
	/// </summary>
	private double sendMaxSize = 0;
	private double sendMaxSizeCopy = 0;
	private double currentSendSize = 0;
	private int maxFileNumber = 0;
	private int maxFileNumberCopy = 0;
	private int currentFileNumber = 0;
	private int currectFileIndex = 0;
	/// <summary>
	/// Bytes written to the current file so far.
	/// </summary>
	private int currentFileSeek = 0;
	private int updateType = 0;
	/// <summary>
	/// Set by DoCheckVer; the base of the 20 second timeout in Update.
	/// </summary>
	private float startTime = 0f;
	private Stream httpStream = null;
	private FileStream fileStream = null;
	private byte[] fileBuffer = new byte[MAX_BYTE];
	private int clientFlag = 0;
	private int resFlag = 0;
	private bool isNeedRestartSendFile = false;
	/// <summary>
	/// Expected md5 of the client package, read from the version file.
	/// </summary>
	private string filemd5 = string.Empty;
	/// <summary>
	/// Filled by CheckLocalFile, which then sets both to null, so that method relies on running
	/// once per instance.
	/// </summary>
	private List<string> allDirsList = new List<string>();
	private Dictionary<string, string> allFilesDict = new Dictionary<string, string>();
	private Thread processThread = null;
	public bool isLocalFileLost = false;
	
	void Start()
	{
		Init();
	}
	
	/// <summary>
	/// A missing PlayerPrefs key reads as an empty string, which falls back to the Config versions.
	/// Until DoCheckVer sets startTime, the timeout in Update counts from application start.
	/// </summary>
	void Init()
	{
		clientVer = ReadVer("clientVer");
		dataPackageVer = ReadVer("dataPackageVer");
		if (clientVer == null || clientVer == string.Empty)
		{
			clientVer = Config.ver;
		}
		
		if (dataPackageVer == null || dataPackageVer == string.Empty)
		{
			dataPackageVer = Config.resourceVer;
		}
		
		status = STATUS_INIT;
		updateType = TYPE_NO;
	}
	
	/// <summary>
	/// Folders must exist before any file is created. DoCheckVer returns at once, and results
	/// arrive later through status.
	/// </summary>
	public void ConnectServer()
	{
		SetupDir();
		DoCheckVer();
	}
	
	/// <summary>
	/// CreateDirectory also creates missing parents and leaves existing folders alone, so repeated
	/// calls do no harm.
	/// </summary>
	public void SetupDir()
	{
		System.IO.Directory.CreateDirectory(Resource.S_DIR);
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "ef/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "ef/cm");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "ef/sk");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "au/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "au/ui");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "i/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "sc/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "sc/m");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "a/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "d/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "o/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "s/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "client/");
		System.IO.Directory.CreateDirectory(Resource.S_DIR + "bt/");
	}
	
	/// <summary>
	/// Returns true when any of the folders SetupDir creates is absent.
	/// </summary>
	private bool CheckDir()
	{
		bool lack = false;
		if (!System.IO.Directory.Exists(Resource.S_DIR))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "ef/"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "ef/cm"))
		{
			lack = true;
		}

		if (!System.IO.Directory.Exists(Resource.S_DIR + "ef/sk"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "au/"))
		{
			lack = true;
		}

		if (!System.IO.Directory.Exists(Resource.S_DIR + "au/ui"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "i/"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "sc/"))
		{
			lack = true;
		}

		if (!System.IO.Directory.Exists(Resource.S_DIR + "sc/m"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "a/"))
		{
			lack = true;
		}

		if (!System.IO.Directory.Exists(Resource.S_DIR + "d/"))
		{
			lack = true;
		}

		if (!System.IO.Directory.Exists(Resource.S_DIR + "o/"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "s/"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "client/"))
		{
			lack = true;
		}
		
		if (!System.IO.Directory.Exists(Resource.S_DIR + "bt/"))
		{
			lack = true;
		}
		
		return lack;
	}
	
	private string ReadVer(string name)
	{
		return PlayerPrefs.GetString(name);
	}

	private void SaveClientVer(string v)
	{
		PlayerPrefs.SetString("clientVer", v);
		clientVer = v;
	}
	
	private void SavePackageVer(string v)
	{
		PlayerPrefs.SetString("dataPackageVer", v);
		dataPackageVer = v;
	}
	
	/// <summary>
	/// Getters for the resume record written by SaveReveiceFileInfo; a missing key reads as an
	/// empty string or 0.
	/// </summary>
	private string GetRestartFile()
	{
		return PlayerPrefs.GetString("SendFile");
	}
	
	private int GetFileSeek()
	{
		return PlayerPrefs.GetInt("SendFileSeek");
	}
	
	private double GetLastSendSize()
	{
		return PlayerPrefs.GetInt("SendSize");
	}
	
	private int GetLastFileNumber()
	{
		return PlayerPrefs.GetInt("FileNumber");
	}

	/// <summary>
	/// For example, 3 MB of 12 MB gives 25. Overshoot is capped at 100, and with sendMaxSize 0 the
	/// double division yields NaN or infinity.
	/// </summary>
	public float GetCurrentSend100()
	{
		float tmp_percent = (float) ((GetCurrentSendSize() / GetMaxSendSize()) * 100);
		if(tmp_percent > 100f)
		{
			tmp_percent = 100f;
		}
		return tmp_percent;
	}
	
	/// <summary>
	/// Also clamps the stored counter to sendMaxSize. Shows megabytes with two decimals, e.g.
	/// 5,242,880 bytes gives "5.00".
	/// </summary>
	public string GetCurrentSendSizeString()
	{
		if (currentSendSize > sendMaxSize)
		{
			currentSendSize = sendMaxSize;
		}
		
		return (currentSendSize / (1024 * 1024)).ToString("f2");
	}
	
	public double GetCurrentSendSize()
	{
		return currentSendSize;
	}
	
	public string GetMaxSendSizeString()
	{
		return (sendMaxSize / (1024 * 1024)).ToString("f2");
	}
	
	public double GetMaxSendSize()
	{
		return sendMaxSize;
	}
	
	public int GetCurrentFileNum()
	{
		return currentFileNumber;
	}
	
	public int GetMaxFileNum()
	{
		return maxFileNumber;
	}
	
	public string GetCurrentSendFile()
	{
		return currentSendFileName;
	}
	
	/// <summary>
	/// Called before every chunk write, so the record holds the position before that chunk;
	/// all-empty arguments clear it.
	/// </summary>
	private void SaveReveiceFileInfo(string file, int seek, double size, int number)
	{
		PlayerPrefs.SetString("SendFile", file);
		PlayerPrefs.SetInt("SendFileSeek", seek);
		PlayerPrefs.SetInt("SendSize", (int)size);
		PlayerPrefs.SetInt("FileNumber", number);
	}
	
	/// <summary>
	/// All three numbers zero means there is nothing to resume. A data package update restarts the
	/// named file from byte 0 and subtracts its saved bytes from the total, e.g. seek 40000 and
	/// size 140000 give 100000. A name not found in the list restarts from the first file with zero
	/// counters. A client update keeps the saved seek, so the rest is fetched by range.
	/// </summary>
	private void RestoreReveiceFileInfo()
	{
		lastSendFileName = GetRestartFile();
		lastSendSeek = GetFileSeek();
		currentSendSize = GetLastSendSize();
		currentFileNumber = GetLastFileNumber();
		if (lastSendSeek == 0 && currentSendSize == 0 && currentFileNumber == 0)
		{
			return;
		}
		
		isSendError = true;
		
		if (!isUpdateClient)
		{
			currentSendSize = currentSendSize - lastSendSeek;
			lastSendSeek = 0;
			currectFileIndex = -1;
			if (serverFileInfoList != null)
			{
				for (int i = 0; i < serverFileInfoList.Length; i++)
				{
					if (serverFileInfoList[i].name.Equals(lastSendFileName))
					{
						currectFileIndex = i;
						break;
					}
				}
			}
			
			if (currectFileIndex < 0)
			{
				currectFileIndex = 0;
				lastSendSeek = 0;
				currentSendSize = 0;
			}
		}
		else
		{
			currectFileIndex = 0;
		}
		
		currentFileSeek = lastSendSeek;
	}
	
	/// <summary>
	/// Calls the Java method InstallClient on the current Android activity with the package path,
	/// then quits the game.
	/// </summary>
	public void InstallClient()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("InstallClient", Resource.S_DIR + "client/" + clientFileName);
		Control.QuitGame(false);
	}
	
	/// <summary>
	/// Same as InstallClient, but takes the file name Finish saved in PlayerPrefs, so it works in a
	/// later session.
	/// </summary>
	public void InstallAPK()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("InstallClient", Resource.S_DIR + "client/" + PlayerPrefs.GetString("clientFileName"));
		Control.QuitGame(false);
	}
	
	/// <summary>
	/// Drops the lists, the buffer and the HTTP stream; no further chunk can be read after this.
	/// </summary>
	private void Free()
	{
		serverFileListDict.Clear();
		serverFileListDict = null;
		localFileListDict.Clear();
		localFileListDict = null;
		serverFileInfoList = null;
		serverFileInfoCopyList = null;
		localFileInfoList = null;
		fileBuffer = null;
		
		if (httpStream != null)
		{
			httpStream.Close();
			httpStream = null;
		}
		
		processThread = null;
	}
	
	/// <summary>
	/// The resume record is cleared before the version is stored. For a client update, the version
	/// and file name are saved before the installer quits the game.
	/// </summary>
	private void Finish()
	{
		statusCode = STATUSCODE_FINISH;
		Free();
		SaveReveiceFileInfo(string.Empty, 0, 0, 0);
		if (isUpdateClient)
		{
			SaveClientVer(serverClientVer);
			PlayerPrefs.SetString("updateClientVer", serverClientVer);
			PlayerPrefs.SetString("clientFileName", clientFileName);
			InstallClient();
		}
		else
		{
			SavePackageVer(serverDataPackageVer);
		}
	}
	
	/// <summary>
	/// Read-and-clear, so each code is reported only once.
	/// </summary>
	public int GetStatusCode()
	{
		int tmp_code = statusCode;
		statusCode = STATUSCODE_NULL;
		return tmp_code;
	}
	
	public int GetStatus()
	{
		return status;
	}
	
	public void SetStatus(int s)
	{
		status = s;
	}
	
	/// <summary>
	/// Acts only while the game is checking or updating versions. The timeout check runs before the
	/// early return, so it fires even while CheckVer is still running.
	/// </summary>
	void Update()
	{
		if (Control.gameStatus != Control.STATUS_CHECKVER && Control.gameStatus != Control.STATUS_UPDATEVER)
		{
			return;
		}
		
		if (status == STATUS_INIT)
		{
			if (Time.realtimeSinceStartup - startTime > 20f)
			{
				statusCode = STATUSCODE_ERROR;
				status = STATUS_COMPLETE;
			}
		}
		
		// After an error, or while CheckVer runs, nothing else happens.
		if (statusCode == STATUSCODE_ERROR || isCheckVersion)
		{
			return;
		}

		// CheckVer has finished. Resume data is restored only when something needs downloading,
		// and status stays COMPLETE until a caller sets STATUS_REQ_FILE.
		if (status == STATUS_START)
		{
			statusCode = STATUSCODE_NULL;
			if (updateType != TYPE_NO)
			{
				RestoreReveiceFileInfo();
			}
			else
			{
				Free();
			}
			
			// E.g. TYPE_PACKAGE gives TIPSGUI2, and updateType is reset so the prompt is raised
			// once.
			status = STATUS_COMPLETE;
			if (updateType != TYPE_NO)
			{
				if (updateType == TYPE_CLIENT)
				{
					statusCode = STATUSCODE_TIPSGUI1;
				}
				else if (updateType == TYPE_PACKAGE)
				{
					statusCode = STATUSCODE_TIPSGUI2;
				}
				updateType = TYPE_NO;
			}
			else
			{
				statusCode = STATUSCODE_FINISH;
			}
		}
		else if (status == STATUS_REQ_FILE)
		{
			HandlerReqSendFile();
		}
		else if (status == STATUS_SEND_FILE)
		{
             HandlerSendFileData();			
		}
		else if (status == STATUS_WAIT_DATA)
		{
			// One idle frame between chunks, so at most one read happens every two frames.
			status = STATUS_SEND_FILE;
		}
		else if (status == STATUS_SEND_FINISH)
		{
			HandlerEndSendFile();
		}
	}
	
	/// <summary>
	/// A range is requested only when lastSendSeek is above zero. For a client update, while URL
	/// still equals CHANNEL_URL the package is fetched under client/android/CHANNEL. Otherwise URL
	/// takes CHANNEL_URL and the file is fetched at its root, after which later requests use the
	/// first path.
	/// </summary>
	private void HandlerReqSendFile()
	{
		int start = 0;
		int end = 0;
		currentSendFileName = serverFileInfoList[currectFileIndex].name;
		if (lastSendSeek > 0)
		{
			start = lastSendSeek;
			end = serverFileInfoList[currectFileIndex].size;
		}
		
		if (isUpdateClient)
		{
			NewFile("client/" + clientFileName);
			if(URL.Equals(CHANNEL_URL))
			{
				httpStream = RequestFile("client/android/" + CHANNEL + "/" + currentSendFileName, start, end);
			}
			else
			{
				URL = CHANNEL_URL;
				httpStream = RequestFile(currentSendFileName, start, end);
			}
		}
		else
		{
			NewFile(currentSendFileName);
			httpStream = RequestFile("data2/android/v2.0/" + currentSendFileName, start, end);
		}
		
		status = STATUS_SEND_FILE;
	}
	
	/// <summary>
	/// The read blocks the main thread. A read of zero bytes marks the end of the stream, and any
	/// exception closes the file and ends with STATUSCODE_ERROR.
	/// </summary>
	private void HandlerSendFileData()
	{
		int readsize = 0;
        try {
            readsize = httpStream.Read(fileBuffer, 0, MAX_BYTE);
        } catch (Exception) {
			ErrorSendFile(currentSendFileName);
            return;
        }
		bool isend = (readsize > 0 ? false : true);
		UpdateFile(fileBuffer, readsize, isend);
		if (!isend)
		{
		    status = STATUS_WAIT_DATA;
		}
		else
		{
			status = STATUS_SEND_FINISH;
		}
	}
	
	/// <summary>
	/// The restart flag re-requests the same index from byte 0, since lastSendSeek is already 0.
	/// Going past the last entry saves the list and finishes.
	/// </summary>
	private void HandlerEndSendFile()
	{
		if (isNeedRestartSendFile)
		{
			isNeedRestartSendFile = false;
			status = STATUS_REQ_FILE;
			return;
		}
		currectFileIndex++;
		status = STATUS_REQ_FILE;
		if (currectFileIndex >= serverFileInfoList.Length)
		{
			status = STATUS_COMPLETE;
			SaveFileInfoList();
			Finish();
		}
	}
	
	/// <summary>
	/// Deletes every file in the local list whose name is not a key of serverFileListDict; failures
	/// are skipped.
	/// </summary>
	private void HandlerDelFile()
	{
		if (localFileInfoList == null)
		{
			return;
		}
		
		for (int i = 0; i < localFileInfoList.Length; i++)
		{
			string name = localFileInfoList[i].name;
			if (serverFileListDict.ContainsKey(name))
			{
				continue;
			}
			
			try
			{
				string filepath = GetDataFilePath(name);
				File.Delete(filepath);
			}
			catch (Exception)
			{
				continue;
			}
		}
	}
	
	/// <summary>
	/// Resolves both paths and requires the full path to start with the base plus a trailing
	/// separator, so a sibling folder like "datax" does not match "data". With S_DIR "data/" and
	/// name "../x", the path lies outside the base and IOException is thrown. Returns the
	/// unresolved concatenation.
	/// </summary>
	private static string GetDataFilePath(string name)
	{
		string baseDir = Path.GetFullPath(string.IsNullOrEmpty(Resource.S_DIR) ? "." : Resource.S_DIR);
		if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			baseDir += Path.DirectorySeparatorChar;
		}
		
		string fullPath = Path.GetFullPath(Resource.S_DIR + name);
		if (!fullPath.StartsWith(baseDir, StringComparison.Ordinal))
		{
			throw new IOException("File path is outside the data folder: " + name);
		}
		
		return Resource.S_DIR + name;
	}
	
	/// <summary>
	/// Creates an empty file unless resuming. OpenWrite starts at byte 0 without truncating, and
	/// UpdateFile seeks to the resume offset.
	/// </summary>
	private void NewFile(string name)
	{
		string filepath = GetDataFilePath(name);
		if (!File.Exists(filepath))
		{
			File.Create(filepath).Close();
		}
		else if (!isSendError)
		{
			File.Delete(filepath);
			File.Create(filepath).Close();
		}

		fileStream = File.OpenWrite(filepath) ;
	}
	
	/// <summary>
	/// The order is: seek when resuming, save the pre-chunk record, write, check the client size,
	/// then run the end-of-file checks.
	/// </summary>
	private void UpdateFile(byte[] data, int len, bool isend)
	{
		if (isSendError)
		{
			isSendError = false;
			fileStream.Seek(lastSendSeek, SeekOrigin.Begin);
			lastSendSeek = 0;
		}
		
		SaveReveiceFileInfo(currentSendFileName, currentFileSeek, currentSendSize, currentFileNumber);
		if (len > 0)
		{
			try
			{
				fileStream.Write(data, 0, len);
				currentFileSeek = currentFileSeek + len;	
				currentSendSize = currentSendSize + len;
			}
			catch (Exception)
			{
				fileStream.Flush();
				fileStream.Close();
				statusCode = STATUSCODE_FILE_ERROR;
				status = STATUS_COMPLETE;
			}
			
		}
		
		// More client bytes than expected, e.g. 10,065,536 against 10,000,000, discard all
		// progress and force a restart with a tips dialog.
		if (isUpdateClient && currentSendSize > sendMaxSize)
		{
			SaveReveiceFileInfo(string.Empty, 0, 0, 0);
			currentFileSeek = 0;
			currentSendSize = 0;
			currentFileNumber = 0;
			isNeedRestartSendFile = true;
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "网络不稳定导致下载文件损坏，需要重新下载！", false));
			return;
		}
		
		// A size mismatch or a differing client md5 sets the restart flag and removes this file's
		// bytes from the total, e.g. 3000 of 5000 bytes with a total of 13000 leaves 10000. If the
		// md5 call throws or returns null, the md5 check stays false.
		if (isend)
		{
			fileStream.Flush();
			fileStream.Close();
			fileStream = null;
			bool clientMd5Check = false;
			if (isUpdateClient)
			{
				try
				{
				    string filename = Resource.S_DIR + "client/" + clientFileName;
				    string md5str = Utils.GetFileMD5(filename);
					if (md5str != null)
				    	clientMd5Check = (filemd5.Equals(md5str) ? false : true);
				}
				catch (Exception)
				{
				}
			}
			
			if (serverFileInfoList[currectFileIndex].size != currentFileSeek || clientMd5Check)
			{
				isNeedRestartSendFile = true;
				currentSendSize = currentSendSize - currentFileSeek;
				if (isUpdateClient)
				{
					currentSendSize = 0;
					SaveReveiceFileInfo(string.Empty, 0, 0, 0);
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "网络不稳定导致下载文件损坏，需要重新下载！", false));
				}
			}
			else
			{
				currentFileNumber++;
			}
			
			currentFileSeek = 0;
		}
	}
	
	/// <summary>
	/// Closes the partial file and ends the download with STATUSCODE_ERROR.
	/// </summary>
	private void ErrorSendFile(string name)
	{
		if (fileStream != null)
		{
			fileStream.Flush();
			fileStream.Close();
			fileStream = null;
		}
		
		statusCode = STATUSCODE_ERROR;
		status = STATUS_COMPLETE;
	}
	
	/// <summary>
	/// isCheckVersion is set before the thread starts so Update waits until CheckVer clears it.
	/// </summary>
	private void DoCheckVer()
	{
		startTime = Time.realtimeSinceStartup;	
		isCheckVersion = true;
		processThread = new Thread(CheckVer);
		processThread.Start();
	}
	
	/// <summary>
	/// Buffers the whole stream in 4 KB blocks with a 20 ms pause between reads, decodes it as
	/// UTF-8 and returns a line reader; the caller closes sr.
	/// </summary>
	private StringReader GetFileLineInfo(Stream sr)
	{
		MemoryStream mStream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(mStream);
		byte[] buf = new byte[4096];
		int len = sr.Read(buf, 0, buf.Length);
		while (len > 0)
		{
			Thread.Sleep(20);
			bw.Write(buf, 0, len);
			len = sr.Read(buf, 0, buf.Length);
		}
		
		string cont = Encoding.GetEncoding("utf-8").GetString(mStream.ToArray());
		StringReader strReader = new StringReader(cont);
		bw.Close();
		mStream.Close();
		buf = null;
		cont = null;
		return strReader;
	}
	
	/// <summary>
	/// The version file is named after Config.ver. Its lines are an ignored first line, the package
	/// name, its size, the channel URL, the md5, the client version and the data version. A
	/// non-numeric size makes Int32.Parse throw. If the request fails, RequestFile has already set
	/// the error and isCheckVersion stays true.
	/// </summary>
	private void CheckVer()
	{
        string filename = "version(" + Config.ver + ").txt";
		Stream sr = null;
		sr = RequestFile("client/android/" + CHANNEL + "/" + filename, 0, 0);
		if (sr != null)
		{
			StringReader strReader = GetFileLineInfo(sr);
			string content = strReader.ReadLine();
			clientFileName = strReader.ReadLine();
			// Called only for its path check, which throws if the name leaves the data folder.
			GetDataFilePath("client/" + clientFileName);
			clientFileSize = Int32.Parse(strReader.ReadLine());
			CHANNEL_URL = strReader.ReadLine();
			filemd5 = strReader.ReadLine();
			serverClientVer = strReader.ReadLine();
			serverDataPackageVer = strReader.ReadLine();
			strReader.Close();
			strReader = null;
			// A newer client wins over data updates. Channels outside the listed Config ones get a
			// client update, and on iPhone only updateType is set so DoUpdate opens the store.
			if (!clientVer.Equals(serverClientVer))
			{
				if (Config.CHANNEL_PAY != Config.CHANNEL_HUAWEI && Config.CHANNEL_PAY != Config.CHANNEL_IOS_91 && Config.CHANNEL_PAY != Config.CHANNEL_PP && Config.CHANNEL_PAY != Config.CHANNEL_TB && Config.CHANNEL_PAY != Config.CHANNEL_KUAIYONG)
				{
					if (Application.platform != RuntimePlatform.IPhonePlayer)
					{
						isUpdateClient = true;
						sendMaxSize = clientFileSize;
						maxFileNumber = 1;
						serverFileInfoList = new FileListInfo[1];	
						serverFileInfoList[0] = NewFileListInfo(clientFileName, "0", clientFileSize);
					}
					updateType = TYPE_CLIENT;
				}
			}
			else if (!dataPackageVer.Equals(serverDataPackageVer))
			{
				ReadLocalFilelist();
				ReadRemoteFilelist();
			}
			
			// Runs even when both versions match, so files listed in fl.dat but missing on disk
			// are fetched again; true means fl.dat was already read.
			if (!isUpdateClient && !isFullUpdate)
			{
				CheckLocalFile(!(localFileInfoList == null));
			}
			
			status = STATUS_START;
			sr.Close();
			sr = null;
			isCheckVersion = false;
		}
	}
	
	/// <summary>
	/// Copies the full list first. A full update keeps every entry. Otherwise it keeps entries
	/// missing locally or with a different md5, e.g. remote a(x), b(y), c(z) against local a(x),
	/// b(w) keeps b and c. Returns false when nothing changed.
	/// </summary>
	private bool BuildFileListInfo()
	{
		serverFileInfoCopyList = new FileListInfo[serverFileInfoList.Length];
		for (int i = 0; i < serverFileInfoList.Length; i++)
		{
			serverFileInfoCopyList[i] = new FileListInfo();
			serverFileInfoCopyList[i].name = serverFileInfoList[i].name;
			serverFileInfoCopyList[i].md5 = serverFileInfoList[i].md5;
			serverFileInfoCopyList[i].size = serverFileInfoList[i].size;
		}
		
		if (isFullUpdate)
		{
			return true;
		}
		
		List<FileListInfo> tmpList = new List<FileListInfo>();
		for (int i = 0; i < serverFileInfoList.Length; i++)
		{
			string name = serverFileInfoList[i].name;
			if (localFileListDict.ContainsKey(name))
			{
				string md5 = localFileListDict[name].md5;
				if (!(serverFileInfoList[i].md5).Equals(md5))
				{
					tmpList.Add(serverFileInfoList[i]);	
				}
			}
			else
			{
				tmpList.Add(serverFileInfoList[i]);
			}
		}
		
		serverFileListDict.Clear();
		serverFileInfoList = tmpList.ToArray();
		sendMaxSize = 0;
		for (int i = 0; i < serverFileInfoList.Length; i++)
		{
			serverFileListDict.Add(serverFileInfoList[i].name, serverFileInfoList[i]);
			sendMaxSize = sendMaxSize + serverFileInfoList[i].size;
		}
		
		tmpList = null;
		maxFileNumber = serverFileInfoList.Length;
		if (maxFileNumber < 1)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// List layout: a file count, a total size, then name, md5 and size lines for each file.
	/// Dictionary.Add throws on a duplicate name.
	/// </summary>
	private void ReadRemoteFilelist()
	{
		string url = null;
		url = "data2/android/file_list" + serverDataPackageVer + ".txt";
		Stream sr = RequestFile(url, 0, 0);
		if (sr != null)
		{
			StringReader strReader = GetFileLineInfo(sr);
			maxFileNumber = Int32.Parse(strReader.ReadLine());
			sendMaxSize = Int32.Parse(strReader.ReadLine());
			maxFileNumberCopy = maxFileNumber;
			sendMaxSizeCopy = sendMaxSize;
			serverFileInfoList = new FileListInfo[maxFileNumber];
			for (int i = 0; i < maxFileNumber; i++)
			{
				string name = strReader.ReadLine();
				GetDataFilePath(name);
				string md5 = strReader.ReadLine();
				int size = Int32.Parse(strReader.ReadLine());
				serverFileInfoList[i] = NewFileListInfo(name, md5, size);
				serverFileListDict.Add(name, serverFileInfoList[i]);
			}
			
			strReader.Close();
			strReader = null;
		}
		
		if (BuildFileListInfo())
		{
			updateType = TYPE_PACKAGE;
		}
	}
	
	private void ReadLocalFilelist()
	{
		string filename = Resource.S_DIR + "client/fl.dat";
		if (File.Exists(filename))
		{
			string[] datalist = File.ReadAllLines(filename);
			int beginpos = 2;
			int maxFileNum = Int32.Parse(datalist[0]);
			localFileInfoList = new FileListInfo[maxFileNum];
			for (int i = beginpos; i < datalist.Length; i+=3)
			{
				string name = datalist[i];
				string md5 = datalist[i+1];
				int size = Int32.Parse(datalist[i+2]);
				int num = (i-beginpos)/3;
				localFileInfoList[num] = NewFileListInfo(name, md5, size);
				localFileListDict.Add(name, localFileInfoList[num]);
			}			
		}
		else
		{
			isFullUpdate = true;
		}	
	}
	
	/// <summary>
	/// Collects files inside all subfolders of S_DIR as relative names with forward slashes. Any
	/// fl.dat entry not on disk adds its size and one file to the totals and is queued for
	/// download.
	/// </summary>
	private void CheckLocalFile(bool build)
	{
		GetAllDir(Resource.S_DIR);
		isLocalFileLost = false;
		if (!build)
		{
		    ReadLocalFilelist();
		}
		
		// No fl.dat: the whole remote list is fetched.
		if (isFullUpdate)
		{
			ReadRemoteFilelist();
			isLocalFileLost = true;
			return;
		}
		
		if (allDirsList.Count > 0)
		{
			for (int i = 0; i < allDirsList.Count; i++)
			{
				string[] files = Directory.GetFiles(allDirsList[i]);
				for (int j = 0; j < files.Length; j++)
				{
					// E.g. S_DIR "/data/" and "/data/au/ui/x.png" give "au/ui/x.png".
					string name = files[j].Replace(Resource.S_DIR, string.Empty);
					name = name.Replace("\\", "/");
					allFilesDict[name] = name;
				}
			}
		}
		
		List<int> delList = new List<int>();
		for (int i = 0; i < localFileInfoList.Length; i++)
		{
			if (!allFilesDict.ContainsKey(localFileInfoList[i].name))
			{
				sendMaxSize = sendMaxSize + localFileInfoList[i].size;
				maxFileNumber++;
				delList.Add(i);
			}
		}
		
		allDirsList.Clear();
		allDirsList = null;
		allFilesDict.Clear();
		allFilesDict = null;
		if (delList.Count < 1)
		{
			delList.Clear();
		    delList = null;
			return;
		}
		
		// Without build, the missing files form the whole list; with build, they are appended
		// after the changed files.
		int count = 0;
		if (!build)
		{
			serverFileInfoList = new FileListInfo[delList.Count];
			foreach (int i in delList)
			{
				string name = localFileInfoList[i].name;
				string md5 = localFileInfoList[i].md5;
				int size = localFileInfoList[i].size;
				serverFileInfoList[count++] = NewFileListInfo(name, md5, size);
			}
		}
		else
		{
			List<FileListInfo> list;
			list = new List<FileListInfo>();
			for (int i = 0; i < serverFileInfoList.Length; i++)
			{
				list.Add(serverFileInfoList[i]);
			}
			
			serverFileInfoList = new FileListInfo[list.Count + delList.Count];
			foreach (FileListInfo info in list)
			{
				serverFileInfoList[count++] = NewFileListInfo(info.name, info.md5, info.size);
			}
			
			foreach (int i in delList)
			{
				string name = localFileInfoList[i].name;
				string md5 = localFileInfoList[i].md5;
				int size = localFileInfoList[i].size;
				serverFileInfoList[count++] = NewFileListInfo(name, md5, size);
			}
			
			list.Clear();
			list = null;
		}
		
		delList.Clear();
		delList = null;
		updateType = TYPE_PACKAGE;
	}
	
	/// <summary>
	/// Depth-first, so each parent folder is listed before its children.
	/// </summary>
	private void GetAllDir(string dir)
	{
		string[] dirs = Directory.GetDirectories(dir);
		if (dirs != null)
		{
			for (int i = 0; i < dirs.Length; i++)
			{
				allDirsList.Add(dirs[i]);
				GetAllDir(dirs[i]);
			}
		}
	}
	
	private FileListInfo NewFileListInfo(string name, string md5, int size)
	{
		FileListInfo info = new FileListInfo();
		info.name = name;
		info.md5 = md5;
		info.size = size;
		return info;
	}
	
	/// <summary>
	/// Writes the full remote list so the next run compares against it. Skipped for client updates
	/// and when no remote list was read.
	/// </summary>
	private void SaveFileInfoList()
	{
		if (isUpdateClient)
		{
			return;
		}
		
		if (serverFileInfoCopyList == null)
		{
			return;
		}
		
		List<string> caches = new List<string>();
		caches.Add(maxFileNumberCopy.ToString());
		caches.Add(sendMaxSizeCopy.ToString());
		for (int i = 0; i < serverFileInfoCopyList.Length; i++)
		{
			caches.Add(serverFileInfoCopyList[i].name);
			caches.Add(serverFileInfoCopyList[i].md5);
			caches.Add(serverFileInfoCopyList[i].size.ToString());
		}
		
		string filename = Resource.S_DIR + "client/fl.dat";
		if (File.Exists(filename))
		{
			File.Delete(filename);
		}
		
		File.WriteAllLines(filename, caches.ToArray());
		caches.Clear();
		caches = null;
	}

	/// <summary>
	/// Blocking GET. A start above zero asks for the bytes from start to the end of the file. On
	/// failure it returns null with ERROR and COMPLETE set; the caller owns the returned stream.
	/// </summary>
	private Stream RequestFile(string filename, int start, int end)
	{
		Stream sr = null;
		string file = URL + filename;
        HttpWebRequest httpWebRequest = null;
        try {
			httpWebRequest = (HttpWebRequest) WebRequest.Create(file);
			httpWebRequest.Method = "GET";
        	
        	if (start > 0)
        	{
	        	httpWebRequest.AddRange(start);
			}
			
	        HttpWebResponse httpWebResonse =(HttpWebResponse)httpWebRequest.GetResponse();
	        sr = httpWebResonse.GetResponseStream();
        } catch (Exception) {
			statusCode = STATUSCODE_ERROR;
			status = STATUS_COMPLETE;
			if (sr != null)
			{
				sr.Close();
			}
		}
		
        return sr;
	}
	
	/// <summary>
	/// Client updates on iPhone open the store page; every other case starts the download through
	/// the shared instance.
	/// </summary>
	public void DoUpdate(bool isclient)
	{
		if (!isclient)
		{
			Control.updateManager.SetStatus(STATUS_REQ_FILE);
		}
		else
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.OpenURL(IOS_URL);
			}
			else
			{
				Control.updateManager.SetStatus(STATUS_REQ_FILE);
			}
		}
	}
	
	/// <summary>
	/// Without Wi-Fi, shows a question whose handler may continue, and returns false so the caller
	/// waits.
	/// </summary>
	public bool CheckWifi(bool isclient)
	{
		if(!DeviceInterface.GetWifiConnect())
		{
			QuestionGUI temp = new QuestionGUI("检测到您当前Wifi还未打开或连接，推荐使用Wifi下载，是否继续更新？", new UseWifiDownloadQuestion(isclient), null, -1f);
			Control.guiManager.OpenGUI(temp);
		    return false;
		}
		else
		{
		    return true;	
		}
	}
}

/// <summary>
/// Both buttons close the dialog and start the download.
/// </summary>
public class UpdatePackageQuestion : IGUIEvent{
	public UpdatePackageQuestion(){
		
	}
	
	public void ProcessOK() {
		Do();
	}
	
	public void ProcessCancel() {
		Do();
	}
	
	private void Do() {
		Control.guiManager.CloseGUI();
		Control.updateManager.SetStatus(UpdateManager.STATUS_REQ_FILE);
	}
}

/// <summary>
/// Both buttons close the dialog and quit the game.
/// </summary>
public class UpdateReconnectQuestion : IGUIEvent{
	public UpdateReconnectQuestion(){
		
	}
	
	public void ProcessOK() {
		Control.guiManager.CloseGUI();
		Control.QuitGame(false);
	}
	
	public void ProcessCancel() {
		Control.guiManager.CloseGUI();
		Control.QuitGame(false);
	}
}

/// <summary>
/// For client updates, OK quits on some channels and on others calls the Java method callURL before
/// quitting. In every other case it goes through the Wi-Fi check to DoUpdate, and Cancel does
/// nothing.
/// </summary>
public class UpdateResourceQuestion : IGUIEvent{
	private bool isClient = false;
	public UpdateResourceQuestion(bool isclient){
		isClient = isclient;
	}
	
	public void ProcessOK() {
		Control.guiManager.CloseGUI();
		
		if (Config.CHANNEL_PAY == Config.CHANNEL_360 || Config.CHANNEL_PAY == Config.CHANNEL_LENOVO || Config.CHANNEL_PAY == Config.CHANNEL_91)
		{
			if (isClient)
			{			
		        Control.QuitGame(false);
		        return;
			}
		}
				
		if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT || Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA || Config.CHANNEL_PAY == Config.CHANNEL_DJ_IOS || Config.CHANNEL_PAY == Config.CHANNEL_QUWAN)
		{
			if (isClient)
			{
		        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		        AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		        activity.Call("callURL");
		        Control.QuitGame(false);
				return;
			}
		}
		
		if(Control.updateManager.CheckWifi(isClient))
		{
		    Control.updateManager.DoUpdate(isClient);
		}
	}
	
	public void ProcessCancel() {
		
	}
}
