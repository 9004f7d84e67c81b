/*
 * Static defaults for the login and game server endpoints and the request timeout; NetManager uses
 * the game server values until ConnectServer(ip, port) replaces them.
 */
using UnityEngine;

public class NetworkConfig {
	/// <summary>
	/// In seconds, compared with whole seconds in MessageHandler.isReqDelay.
	/// </summary>
	public static int MSG_DELAY_TIME = 20;

	public static string LOGIN_SERVER_IP = "172.16.1.70";
	public static int LOGIN_SERVER_PORT = 8888;

	public static string LOGIN_SERVER_HTTP;
	public static string GAME_SERVER_IP = "172.16.1.70";
	public static int GAME_SERVER_PORT = 8004;
	
	public static string[] LOGIN_SERVER_LIST;
	public static int[] PORT_LIST;
}
