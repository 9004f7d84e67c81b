/*
 * Manages the game-server connection. It creates the SocketManager and connects; on success it
 * sends the first message and an initial time sync. It also runs a three-second timer for
 * automatic reconnects. Incoming binary and HTTP messages pass straight to MessageHandler, and
 * session ids and server time values sit in static fields shared with MessageHandler.
 */
using System;
using UnityEngine;
using System.Timers;
public class NetManager {
	public static SocketManager socketManager;
	public MessageHandler messageHandler;
	private String ip = NetworkConfig.GAME_SERVER_IP;
	private int port = NetworkConfig.GAME_SERVER_PORT;
	
	public static long  userid;
	public static long  roleid;
	public static int session;
	
	public static long serverTime;
	public static long offsetTime;
	
	public static Timer reconnectTimer;
	private static readonly System.Object reconnectLock = new System.Object();
	private int reConnectCount = 0;
	public NetManager(MessageHandler messageHandler,MessageQueue msgQueue){
		this.messageHandler = messageHandler;		
		socketManager = new SocketManager(this,msgQueue);
		InitReconnect ();
	}
	
	public void ConnectServer(String ip,int port){
		MessageHandler.serverList.SetCurLoginIP(ip);
		this.ip = ip;
		this.port = port;
		ConnectServer();
	}
	public bool ConnectServer(){
		// Success requires the socket to be ready right after ConnectSocket. The UDP login channel
		// is then closed, and RTT(false) starts the sync whose reply raises OnConnected.
		socketManager.ConnectSocket(ip, port);
		if(socketManager.IsSocketReady()){
			socketManager.CloseUDP();
			messageHandler.SendFirstMsg(ip, port);
			messageHandler.RTT(false);
			return true;
		}
		messageHandler.OnConnectFailed();
		return false;
	}
	
	private void InitReconnect(){
		// System.Timers.Timer fires on a thread-pool thread every 3000 ms until stopped, which is
		// why timer state is only touched under reconnectLock.
		reconnectTimer = new Timer (3000);
		reconnectTimer.Elapsed += new ElapsedEventHandler (Reconnect);
		reconnectTimer.Stop ();
		reConnectCount = 0;
	}
	public  void  StartReconnect(){
		lock (reconnectLock) {
			if (reconnectTimer == null) {
				InitReconnect();
			}
			reconnectTimer.Start ();
		}
	}
	public void StopReconnect(){
		lock (reconnectLock) {
			if (reconnectTimer != null) {
				reconnectTimer.Stop();
				reconnectTimer = null;
			}
		}
	}
	/// <summary>
	/// Each tick counts one attempt, and the third tick gives up without connecting, so at most two
	/// connection tries run, at about 3 s and 6 s. The source check ignores ticks from a timer that
	/// has since been stopped or replaced.
	/// </summary>
	private void Reconnect(System.Object source, ElapsedEventArgs e){
		bool failed = false;
		lock (reconnectLock) {
			if (reconnectTimer == null || reconnectTimer != source) return;
			reConnectCount ++;
			if (reConnectCount >= 3) {
				reconnectTimer.Stop ();
				reconnectTimer = null;
				failed = true;
			}
		}
		if (failed) {
			messageHandler.OnReconnect(false);
			return;
		}
		// The connect runs outside the lock, so the state is checked again afterwards in case
		// StopReconnect ran meanwhile.
		if (socketManager.ConnectSocket (ip, port)) {
			lock (reconnectLock) {
				if (reconnectTimer == null || reconnectTimer != source) return;
				reconnectTimer.Stop ();
				reconnectTimer = null;
			}
			messageHandler.OnReconnect(true);
		}
	}

	public bool GetConnectStatus(){
		return socketManager.IsSocketConnected ();
	}
	
	public void HandlerMessage(Message msg){
		messageHandler.ProcessMessage(msg);
	}
	public void HandlerHttpMessage(string msg){
		messageHandler.RunHttpMessage (msg);
	}
	
	public void CloseConnect(){
		socketManager.CloseSocket ();
	}
}
