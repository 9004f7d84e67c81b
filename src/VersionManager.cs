/*
 * Keeps local data files in step with the server. CheckDataVersion loads version.dat into
 * clientVersionData and sends the client's overall version. CheckResourceFilesVersion records the
 * server's per-file versions and queues each file that is missing locally or older.
 * ModifyResourcesDataInDat writes a synced file's bytes to its .dat, copies the server version
 * into clientVersionData and rewrites version.dat. When the queue is empty, ModifyClientVersion
 * adopts the server's overall version only if every server file is current.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public class VersionManager
{
	//当前客户端版本号
	private int iClientVersion = 0;
	//服务器端检查的版本号
	private int iServerVersion = 0;
	//客户端版本数据资料(存放在version.dat)
	private Dictionary<string,int> clientVersionData = new Dictionary<string,int>();
	//检查服务器之后，如果版本不一致，则同步过来的数据(key1:文件名,key2:文件版本号)
	private Dictionary<string,int> serverVersionData = new Dictionary<string,int>();
	//如果服务器和客户端文件名字一样，版本又不一致的情况下，与服务器同步数据出列列表
	private Queue dataQueue = new Queue();
	
	/// <summary>
	/// Set false when a sync request is sent and true again once a sync reply has been handled.
	/// </summary>
	private bool isLoadLastOne = true;
	public static bool isFinishVersionCheck = false;
	public bool isCanLoadRole = false;
	
	public VersionManager()
	{
	}
	
	public void Update()
	{
		if(isLoadLastOne)
		{
			return;
		}
	}
	
	/// <summary>
	/// When both role lists are null, role creation is requested directly; otherwise the role
	/// selection window opens. Either way isCanLoadRole is cleared.
	/// </summary>
	void FinishCheckDataVersion()
	{
		//如果未建角、不可建角界面均无内容，则直接请求建角
		if(PlayerManager.AlreadyCreateRoleList == null && PlayerManager.CanCreateRoleList == null)
		{
			//直接请求建角
			Control.sceneManager.HandleCreateRole(0);
		}
		else
		{
			//请求角色界面
			SelectRoleGUI aGUI = new SelectRoleGUI();
			Control.guiManager.OpenGUI(aGUI);
		}
		isCanLoadRole = false;
	}
	
	//请求检查版本号
	public void CheckDataVersion()
	{
		// The file is loaded first so the version sent matches it; without the file iClientVersion
		// stays 0.
		LoadVersionDataFromDat();
		Message msg = new Message(MessageHandler.C2S_CLIENT_DATA_VERSION_CHECK);
		msg.PutInt(iClientVersion);
		msg.Send();
		msg = null;
	}
	
	//请求与服务器同步数据
	void SyncDataVersion(string file)
	{
		Message msgRequest = new Message(MessageHandler.C2S_CLIENT_DATA_VERSION_SYN);
		msgRequest.PutString(file);
		msgRequest.Send();
		msgRequest = null;
		
		// Marks a sync reply as pending until ModifyResourcesDataInDat runs.
		isLoadLastOne = false;
		
		MessageHandler.EnableSendingStatus(MessageHandler.S2C_CLIENT_DATA_VERSION_SYN);
	}
	
	/// <summary>
	/// 加载版本数据
	/// </summary>
	public void LoadVersionDataFromDat()
	{
		// Layout: int overall version, short count, then (string file, int version) pairs; the
		// same layout ModifyVersionDataInDat writes.
		FileIO versionIO = new FileIO("d","version.dat",true);
		if(versionIO.CheckFile())
		{
			try
			{
				iClientVersion = versionIO.GetInt();
				int iTotal = versionIO.GetShort();
				for(int iIndex=0;iIndex<iTotal;iIndex++)
				{
					string strFile = versionIO.GetString();
					int iVersion = versionIO.GetInt();
					// The dictionary is never cleared, so the first value read for a name is kept,
					// including across repeated loads. On an exception, entries read before it
					// remain.
					if(!clientVersionData.ContainsKey(strFile))
					{
						clientVersionData.Add(strFile,iVersion);
					}
				}
			}
			catch(Exception)
			{
				//强行返回
				Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,
				"读取客户端版本数据出错",false));
			}
		}
		versionIO.Close();
	}
	
	/// <summary>
	/// 检查服务器端资源版本
	/// </summary>
	/// <param name="msg">Message.</param>
	public void CheckResourceFilesVersion(Message msg)
	{
		// On success the reply holds an int server version, a short count, and (string name, int
		// version) pairs.
		int result = msg.GetShort();
		switch(result)
		{
		case 0:
		//成功
		iServerVersion = msg.GetInt();
		int iCount = msg.GetShort();
		for(int iIndex=0;iIndex<iCount;iIndex++)
		{
			string strName = msg.GetString();
			int iVersion = msg.GetInt();
			// The version is read before the skip, so empty names do not misalign the reader.
			if(strName == string.Empty)
			{
				continue;
			}
			
			//记录服务器版本，用于同步至version.data
			if(!serverVersionData.ContainsKey(strName))
			{
				serverVersionData.Add(strName,iVersion);
			}
			else
			{
				serverVersionData[strName] = iVersion;
			}
		
			
			//如果本地没有数据或版本不一致,则从服务器端加载
			if(clientVersionData.ContainsKey(strName))
			{
				// Only missing or older local files are queued. For example, local 3 against
				// server 5 is queued, while local 5 against server 5 is skipped.
				if(clientVersionData[strName] >= iVersion)
				{
					continue;
				}
			}
			dataQueue.Enqueue(strName);
		}
		break;
		
		// Neither -1 nor -2 changes any state.
		case -1:
		//服务器已经结束了对该表的解析
		
		
		break;
		
		case -2:
		//强行返回
		
		
		break;
		}
	}
	
	/// <summary>
	/// 将同步所得数据，存放至dat文件中
	/// </summary>
	/// <param name="msg">Message.</param>
	public void ModifyResourcesDataInDat(Message msg)
	{
		int iResult = msg.GetShort();
		if(iResult == 0)
		{
			try
			{
				// Reply layout after the short result: string file name, then its data bytes.
				string strFile = msg.GetString();
				byte[] bytes = msg.GetDataArray();
				// Names with path separators, "." or ".." are rejected, so writes stay as
				// <name>.dat in the "d" location.
				if(strFile == string.Empty || !IsPlainFileName(strFile))
				{
					return;
				}
				
				//更新数据
				FileIO fileIO = new FileIO("d",strFile+".dat",false);
				if(fileIO.CheckFile())
				{
					fileIO.PutLongArray(bytes);
				}
				fileIO.Close();
				
				//同步版本数据
				if(!clientVersionData.ContainsKey(strFile))
				{
					clientVersionData.Add(strFile,0);
				}
				// The file must have been listed by CheckResourceFilesVersion. Otherwise this
				// lookup throws and the catch shows the error tip.
				clientVersionData[strFile] = serverVersionData[strFile];
				
				//将版本号写入dat文件
				ModifyVersionDataInDat();
				
				//如果无需再下载资源，则更新版本号
				if(dataQueue.Count <= 0)
				{
					ModifyClientVersion();
				}
			}
			catch(Exception)
			{
				//强行返回
				Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,
				"更新客户端版本数据出错",false));
			}
		}
		// Runs for failed results and caught errors too, ending the pending state.
		isLoadLastOne = true;
	}
	
	private static bool IsPlainFileName(string name)
	{
		// For example, "../x" and "a\\b" fail here, while "items" passes.
		if(name.IndexOf('/') >= 0 || name.IndexOf('\\') >= 0 || name == "." || name == "..")
		{
			return false;
		}
		// Also rejects any character the platform disallows in file names.
		return name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
	}
	
	void ModifyVersionDataInDat()
	{
		// Rewrites the whole file from clientVersionData; the count is written as a short.
		FileIO fileIO = new FileIO("d","version.dat",false);
		if(fileIO.CheckFile())
		{
			fileIO.PutInt(iClientVersion);
			fileIO.PutShort((short)clientVersionData.Count);
			foreach(string str in clientVersionData.Keys)
			{
				fileIO.PutString(str);
				fileIO.PutInt(clientVersionData[str]);
			}
		}
		fileIO.Close();
	}
	
	/// <summary>
	/// 下载完所需资源数据后，修改客户端的版本号，并存入版本数据dat文件中
	/// </summary>
	void ModifyClientVersion()
	{
		// The first server file still missing or older locally is queued and the method returns
		// without changing the version. Only when none remain does the client adopt iServerVersion
		// and save it.
		foreach(string str in serverVersionData.Keys)
		{
			if(!clientVersionData.ContainsKey(str))
			{
				dataQueue.Enqueue(str);
				return;
			}
			else
			{
				if(serverVersionData[str] > clientVersionData[str])
				{
					dataQueue.Enqueue(str);
					return;
				}
			}
		}
		
		iClientVersion = iServerVersion;
		ModifyVersionDataInDat();
	}
}
