/*
 * Holds the server list received at login, the announcement and the last-used server.
 * MessageHandler fills it through GetServerInfoFromMsg, and NetManager records the IP being
 * connected to. SaveCurLoginServer then maps that IP back to the current server entry.
 */
using System;
using UnityEngine;

public class ServerInfo{
	public int id;
	public string name;
	public string ip;
	public short port;
	public byte status;
	public byte type;//0:tangoMode newServer;1.robot&telMode newServer;2.promotionServer
}

public class ServerList{
	private ServerInfo[] serverInfo;
	private string strAnnouncement;

	private int lastServerID;
	private ServerInfo lastServer;
	private string strCurLoginIP;

	public ServerList()
	{
	}
	

	/// <summary>
	/// Reads a short count and then six fields per server, replacing the whole array. lastServer is
	/// assigned only when lastID is not -1 and some id matches; otherwise it keeps its earlier
	/// value.
	/// </summary>
	public void GetServerInfoFromMsg(Message msg,int lastID){
		if(msg != null){
			lastServerID = lastID;
			int num = msg.GetShort();
			serverInfo = null;
			serverInfo = new ServerInfo[num];
			
			for(int i = 0;i < num;i++){
				serverInfo[i] = new ServerInfo();
				serverInfo[i].id = msg.GetInt();
				serverInfo[i].name = msg.GetString();
				serverInfo[i].ip = msg.GetString();
				serverInfo[i].port = msg.GetShort();
				serverInfo[i].status = msg.GetByte();
				serverInfo[i].type = msg.GetByte();
				if(lastServerID != -1&& lastServerID == serverInfo[i].id){
					lastServer = serverInfo[i];
				}
			}
		}
	}


	public ServerInfo GetServer(int index){
		if(serverInfo != null){
			return serverInfo[index];
		}else{
			return null;
		}
	}
	
	public ServerInfo[] GetAllServer(){
			return serverInfo;
	}
	
	public ServerInfo GetServerByID(int server_id){
		foreach(ServerInfo info in serverInfo){
			if(info.id == server_id)
				return info;
		}
		return null;
	}

	public int LastServerID(){
			return lastServerID;
	}

	public String ServerAnnouncement{
		get{ return strAnnouncement;}
		set{ strAnnouncement = value;}
	}

	public void SetCurLoginIP(string strCurLoginIP){
		this.strCurLoginIP = strCurLoginIP;
	}
	
	public void SaveCurLoginServer(){
		// Matches by exact IP string and takes the first server with that IP; with no match,
		// lastServerID and lastServer stay unchanged.
		if(strCurLoginIP == null || serverInfo == null){
			return;
		}else{
			for(int i=0; i < serverInfo.Length; i++){
				if(serverInfo[i].ip == strCurLoginIP){
					lastServerID = serverInfo[i].id;
					lastServer = serverInfo[i];
					break;
				}
			}
		}
	}

	public ServerInfo GetCurLoginSever(){
		return lastServer;
	}

}
