/*
 * Runs the client side of the login and server-selection protocol. Requests go out as binary
 * Message packets or as JSON over HTTP, depending on Config.loginType. Replies come back through
 * ProcessMessage (binary) or RunHttpMessage (JSON) and are passed to the IMessageEvent callbacks.
 * One static pending-request slot (isSending, with reqMessageProtocol or currentHttpReq) is set
 * when a request leaves and cleared when a reply with the matching type or method arrives;
 * isHaveReq lets callers poll it with a timeout. Login replies fill the static serverList shared
 * with NetManager, and RTT pairs with the S2C_TIME_SYN reply to estimate the server clock.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;


public class MessageHandler {
	public static byte CLIENT_VERSION = 0x01;
	/// <summary>
	/// Protocol type codes. In every pair shown, the server reply code is the request code plus
	/// 10000, e.g. C2S_LOGIN 0x0065 = 101 and S2C_LOGIN 0x2775 = 10101. ProcessMessage routes
	/// replies by these codes.
	/// </summary>
	public static short C2S_HEARD_PACKET = 0x0001;
	public static short C2S_LOGOUT	= 0x0004;

	public static short C2S_REGISTER = 0x0064;
	public static short C2S_LOGIN = 0x0065;
	public static short C2S_FIND_PASSWORD = 0x0066;
	public static short C2S_MODIFY_PASSWORD = 0x0067;
	public static short C2S_CHANNEL_LOGIN = 0x006c;
	public static short C2S_ACTIVE_CODE = 0x006d;
	public static short C2S_CHANNEL_LOGIN_EX = 0x006e;

	public static short C2S_SELECT_SERVER = 0x01F4;
	public static short C2S_TIME_SYN = 0x01F5;
	public static short C2S_DATA_FILE_CHECK = 0x01F6;
	public static short C2S_DATA_FILE_SYN = 0x01F7;
	public static short C2S_CLIENT_DATA_VERSION_CHECK = 0x01F8;
	public static short C2S_CLIENT_DATA_VERSION_SYN = 0x01F9;
	public static short C2S_ERROR_REPORT = 0x01FA;
	public static short C2S_CHANNEL_SERVER = 0x01FC;
	
	public static short C2S_INIT_SYN = 0x025d;

	public static short S2C_LOGOUT = 0x2714;
	public static short S2C_REGISTER = 0x2774;
	public static short S2C_LOGIN = 0x2775;
	public static short S2C_FIND_PASSWORD = 0x2776;
	public static short S2C_MODIFY_PASSWORD = 0x2777;
	
	public static short S2C_SELECT_SERVER = 0x2904;
	public static short S2C_TIME_SYN = 0x2905;
	public static short S2C_DATA_FILE_CHECK = 0x2906;
	public static short S2C_DATA_FILE_SYN = 0x2907;
	public static short S2C_CLIENT_DATA_VERSION_CHECK = 0x2908;
	public static short S2C_CLIENT_DATA_VERSION_SYN = 0x2909;
	public static short S2C_CHANNEL_SERVER = 0x290C;

	/// <summary>
	/// This is 10605, which is at or above the 10600 cutoff in ProcessMessage, so this reply goes
	/// to messageEvent.OnMessage and not to RunMessage.
	/// </summary>
	public static short S2C_INIT_SYN = 0x296D;

	
	/// <summary>
	/// Static, so every MessageHandler and NetManager.ConnectServer share one list; each new
	/// handler replaces it in its constructor.
	/// </summary>
	public static  ServerList serverList;
	private IMessageEvent messageEvent;
	private NetManager netManager;
	
	//hear delay time control
	private static float startTime;
	/// <summary>
	/// Only one request is tracked at a time, and each EnableSendingStatus call overwrites the
	/// previous one.
	/// </summary>
	private static bool isSending = false;
	private static int reqMessageProtocol = 0;

	/// <summary>
	/// Set by RTT(true) so that the next time-sync reply is consumed without raising OnConnected.
	/// </summary>
	private static bool isFixedSynTime = false;
	
	/// <summary>
	/// Local send and receive times of the last time-sync exchange, in milliseconds of
	/// Time.realtimeSinceStartup.
	/// </summary>
	private long stime;
	private long etime;
	
	/// <summary>
	/// Server time minus local realtime at the sync, in ms; adding the current realtime ms to it
	/// estimates server time.
	/// </summary>
	public static long clientTime;
	/// <summary>
	/// Taken from the last int of the login reply.
	/// </summary>
	public static int iLimitLoginTime;
	public MessageHandler(IMessageEvent messageEvent){
		this.messageEvent = messageEvent;
		serverList = new ServerList();
	}
	public void SetNetManager(NetManager netManager){
		this.netManager = netManager;
	}
	/// <summary>
	/// protocol should be the reply type expected back, because ProcessMessage clears the flag by
	/// comparing it with incoming message types.
	/// </summary>
	public static void EnableSendingStatus(int protocol){
		reqMessageProtocol  = protocol;
		isSending = true;
		startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// HTTP variant: protocol is the JSON method name, later matched against the reply's "method"
	/// field in RunHttpMessage; reqMessageProtocol keeps its old value.
	/// </summary>
	public static void EnableSendingStatus(string protocol){
		currentHttpReq  = protocol;
		isSending = true;
		startTime = Time.realtimeSinceStartup;
	}
	static bool isReqDelay(){
		// Whole seconds since the last request went out, truncated by the int cast; with
		// MSG_DELAY_TIME 20, a request counts as late from 20.0 s on.
		int time = (int)(Time.realtimeSinceStartup - startTime);
		if(time >= NetworkConfig.MSG_DELAY_TIME){
			return true;
		}
		return false;
	}
	
	public static int GetReqProtocol(){
		return reqMessageProtocol;
	}
	
	/// <summary>
	/// Returns 1 while a request is pending and within the timeout, and 0 when nothing is pending.
	/// Returns -1 once the request has timed out and clears the flag, so only the first poll after
	/// the timeout sees -1.
	/// </summary>
	public static int isHaveReq(){
		if(isSending){
			if(isReqDelay()){
				isSending = false;
				return -1;
			}
			return 1;
		}else{
			return 0;
		}
	}
	
	public ServerList GetServerList(){
		return serverList;
	}
	public void SetRoleID(long id){
		NetManager.roleid = id;
	}
	public void OnConnected(){
		messageEvent.OnConnected(true);
	}
	public void OnConnectFailed(){
		messageEvent.OnConnected(false);
	}
	public void OnSocketError(int type){
		messageEvent.OnSocketError(type);
	}
	public void OnNetworkError(){
		// The event handler returns true when it handles the error itself; otherwise NetManager
		// starts its timed reconnect attempts.
		if(!messageEvent.OnNetworkError()){
			netManager.StartReconnect();
		}
	}
	public void OnReconnect(bool ok){
		messageEvent.OnReconnect(ok);
	}

	//home message handler 
	public void ProcessMessage(Message msg){
		if(msg != null){
			short type = msg.GetTypes();
			// The pending flag is cleared before dispatch so that callbacks can start a new
			// request; only a reply whose type equals the awaited code counts.
			if (isSending && reqMessageProtocol == type) {
				isSending = false;
			}
			
			// Types below 10600 are the login and system replies handled here; all others go to
			// the game-level handler.
			if(type < 10600){
				RunMessage (type, msg);
			}else{
				messageEvent.OnMessage(type,msg);
			}
		}
	}
	
	/// <summary>
	/// Each branch reads the payload in the exact order the server wrote it; reading more or fewer
	/// fields than are present would throw off later reads of the same message.
	/// </summary>
	private void RunMessage(int type,Message msg){
		if(type == S2C_REGISTER){
			messageEvent.OnRegister(msg);
		}else if(type == S2C_LOGIN){
			short result = msg.GetShort();
			// OnLoginActive sees the result first; when it returns true, the rest of the payload
			// is left unread and OnLogin is not raised.
			bool bShow = messageEvent.OnLoginActive(result); //when login active,just show dialog box
			if(!bShow){
				int last_server = msg.GetInt();
				// Server list layout: a short count, then id, name, ip, port, status and type for
				// each server, parsed by ServerList.GetServerInfoFromMsg.
				serverList.GetServerInfoFromMsg(msg,last_server);
				serverList.ServerAnnouncement = msg.GetString();
				String user = msg.GetString();
				String mail = msg.GetString();
				iLimitLoginTime = msg.GetInt ();
				messageEvent.OnLogin(result);
				// OnLogin is raised for any result, but the server list is offered only for a
				// non-negative one.
				if(result >= 0){
					messageEvent.OnServerList(serverList.GetAllServer(),last_server,user,mail);
				}
			}
		}else if(type == S2C_LOGOUT){
			short result = msg.GetShort();
			if(result == 2){//error key
				// Stopping reconnect here means a rejected key triggers no further automatic
				// connection attempts.
				netManager.StopReconnect();
			}
			messageEvent.OnLoginOut(result);
		}else if(type == S2C_SELECT_SERVER){
			
			messageEvent.OnSelectServer(msg);
		}else if(type == S2C_TIME_SYN){
			int status = msg.GetShort();
			NetManager.serverTime = msg.GetLong();
			etime =  (long)(Time.realtimeSinceStartup * 1000); // ms
			// Half the round trip is taken as the one-way delay. Example: stime 1000 and etime
			// 1200 give offsetTime 100; with serverTime 50000, the server stamp is taken to match
			// local 1100 ms, so clientTime is 48900.
			NetManager.offsetTime = (etime - stime)/2;
			clientTime = NetManager.serverTime - (stime + NetManager.offsetTime);
			// Only an unforced sync (RTT(false), as sent from NetManager.ConnectServer) reports
			// the connection as up; a forced one just resets the flag.
			if(!isFixedSynTime)
				messageEvent.OnConnected(true);
			else
				isFixedSynTime = false;
			
		}else if(type == S2C_CHANNEL_SERVER){
			// The leading status short is read and discarded to reach the string.
			msg.GetShort();
			string logs_server = msg.GetString();
			messageEvent.OnChannelServer(logs_server);
		}else if(type == S2C_DATA_FILE_CHECK){
			msg.GetShort();
		}else if(type == S2C_DATA_FILE_SYN){
			msg.GetShort();
		}else if(type == S2C_CLIENT_DATA_VERSION_CHECK){
			Control.versionManager.CheckResourceFilesVersion(msg);
		}else if(type == S2C_CLIENT_DATA_VERSION_SYN){
			Control.versionManager.ModifyResourcesDataInDat(msg);
		}else if (type == 10507) {
			Control.playerManager.HandleCheckNetwrok(false, msg);
		}else if (type == 10510) {
			Control.playerManager.BindingAccount(false,string.Empty, string.Empty, msg);
		}else if (type == 10511) {
			Control.playerManager.UnBindingAccount(false,string.Empty, msg);
		}
	}
	private static string currentHttpReq;
	/// <summary>
	/// Decodes a JSON reply from the HTTP login service. The login variants rebuild a Message in
	/// the S2C_LOGIN layout and read it back, so HTTP and UDP logins share the same parsing and
	/// callbacks.
	/// </summary>
	public void RunHttpMessage(string json){
		// A null reply returns without touching the pending flag.
		if(json == null)
			return;
		JsonData list = JsonMapper.ToObject(json);
		string method = (string)list["method"];
		// A reply without a method name is dropped and leaves any pending request in place.
		if(method == null){
			list = null;
			return;
		}
		// An HTTP reply clears the pending flag only when its method equals the one recorded by
		// EnableSendingStatus(string).
		if (isSending && currentHttpReq != null && currentHttpReq.Equals(method)) {
			isSending = false;
		}
		if(method.Equals("register")){
			Message _msg = new Message ();
			_msg.PutShort((short)(int)list["result"]);
			Message msg = _msg.Clone ();
			messageEvent.OnRegister(msg);
		}else if(method.Equals("login")){
			// user_id and session are stored in NetManager's static fields.
			NetManager.userid = (int)list["user_id"];
			NetManager.session = (int)list["session"];
			Message _msg2 = new Message ();
			_msg2.PutShort((short)(int)list["result"]);
			_msg2.PutInt((int)list["last_server"]);
			// Each servers entry is a JSON array [id, name, ip, port, status, type], written in
			// the order GetServerInfoFromMsg reads it; the entry count goes out as a short.
			short count = (short)list["servers"].Count;
			_msg2.PutShort(count);
			for(int i=0;i<count;i++){
				_msg2.PutInt((int)list["servers"][i][0]);
				_msg2.PutString((string)list["servers"][i][1]);
				_msg2.PutString((string)list["servers"][i][2]);
				_msg2.PutShort((short)(int)list["servers"][i][3]);
				_msg2.PutByte((byte)(int)list["servers"][i][4]);
				_msg2.PutByte((byte)(int)list["servers"][i][5]);
			}
			// gong_gao, binding_phone, binding_email and dongjie_shijian fill the announcement,
			// user, mail and iLimitLoginTime slots that are read back below.
			_msg2.PutString((string)list["gong_gao"]);
			_msg2.PutString((string)list["binding_phone"]);
			_msg2.PutString((string)list["binding_email"]);
			_msg2.PutInt((int)list["dongjie_shijian"]);
			Message msg2 = _msg2.Clone ();
			// From here the reads match the S2C_LOGIN branch of RunMessage field for field.
			short result = msg2.GetShort();
			bool bShow = messageEvent.OnLoginActive(result); //when login active,just show dialog box
			if(!bShow){
				int last_server = msg2.GetInt();
				serverList.GetServerInfoFromMsg(msg2,last_server);
				serverList.ServerAnnouncement = msg2.GetString();
				String user = msg2.GetString();
				String mail = msg2.GetString();
				iLimitLoginTime = msg2.GetInt ();
				messageEvent.OnLogin(result);
				if(result >= 0){
					messageEvent.OnServerList(serverList.GetAllServer(),last_server,user,mail);
				}
			}
		}else if(method.Equals("login_channel")){
			// Same conversion as the login branch; both must stay in step with each other and with
			// the S2C_LOGIN layout.
			NetManager.userid = (int)list["user_id"];
			NetManager.session = (int)list["session"];
			Message _msg2 = new Message ();
			_msg2.PutShort((short)(int)list["result"]);
			_msg2.PutInt((int)list["last_server"]);
			short count = (short)list["servers"].Count;
			_msg2.PutShort(count);
			for(int i=0;i<count;i++){
				_msg2.PutInt((int)list["servers"][i][0]);
				_msg2.PutString((string)list["servers"][i][1]);
				_msg2.PutString((string)list["servers"][i][2]);
				_msg2.PutShort((short)(int)list["servers"][i][3]);
				_msg2.PutByte((byte)(int)list["servers"][i][4]);
				_msg2.PutByte((byte)(int)list["servers"][i][5]);
			}
			_msg2.PutString((string)list["gong_gao"]);
			_msg2.PutString((string)list["binding_phone"]);
			_msg2.PutString((string)list["binding_email"]);
			_msg2.PutInt((int)list["dongjie_shijian"]);
			Message msg2 = _msg2.Clone ();
			short result = msg2.GetShort();
			bool bShow = messageEvent.OnLoginActive(result); //when login active,just show dialog box
			if(!bShow){
				int last_server = msg2.GetInt();
				serverList.GetServerInfoFromMsg(msg2,last_server);
				serverList.ServerAnnouncement = msg2.GetString();
				String user = msg2.GetString();
				String mail = msg2.GetString();
				iLimitLoginTime = msg2.GetInt ();
				messageEvent.OnLogin(result);
				if(result >= 0){
					messageEvent.OnServerList(serverList.GetAllServer(),last_server,user,mail);
				}
			}
		}else if(method.Equals("find_password")){
			// Only the result code is carried over, so the callback receives a Message holding a
			// single short.
			Message _msg = new Message ();
			_msg.PutShort((short)(int)list["result"]);
			Message msg = _msg.Clone ();
			messageEvent.OnFindPassword(msg);
		}else if(method.Equals("modify_password")){
			Message _msg = new Message ();
			_msg.PutShort((short)(int)list["result"]);
			Message msg = _msg.Clone ();
			messageEvent.OnModifyPassword(msg);
		}
		list = null;
	}

	public void HeardPacket(){
		// A bare C2S_HEARD_PACKET with no payload, sent over the regular socket and not UDP.
		Message msg = new Message(C2S_HEARD_PACKET);
		msg.Send();
	}
	public void Register(string username,string password){
		// A loginType of "udp" opens the UDP connection and sends a binary packet; any other value
		// posts JSON over HTTP.
		if(Config.loginType.Equals("udp")){
			NetManager.socketManager.ConnectServerUDP();
			Message msg = new Message(C2S_REGISTER,true);
			msg.PutString(username);
			msg.PutString(password);
			msg.PutString(Config.CHANNEL_PAY.ToString());
			msg.SendUDP();
			// The awaited reply type is S2C_REGISTER, which ProcessMessage compares against
			// incoming types.
			EnableSendingStatus(S2C_REGISTER);
		}else{
			System. Collections. Generic. Dictionary<string, object> dic = new System. Collections. Generic. Dictionary<string, object>();
			var method = "register";
			// The params order is positional: channel, username, password, version, package id,
			// platform flag.
			var log_content = new List<string>{Config.CHANNEL_PAY.ToString(),username,password,Config.ver,Config.packageID,"0"};//"0":platform:ios or android...
			var options = new Dictionary<string, object>{{"code",Config.packageCode}};
			dic ["method"] = method;
			dic ["params"] =log_content;
			dic ["options"] = options;
			string json = JsonMapper.ToJson(dic);//转成JSON字符串
			// The request is marked pending before HttpRequest, so a reply that arrives straight
			// away is still matched.
			EnableSendingStatus(method);
			NetManager.socketManager.HttpRequest(json);
			dic = null;
			log_content = null;
			json = null;
		}
	}

	public void Login(string username,string password){
		if(Config.loginType.Equals("udp")){
			NetManager.socketManager.ConnectServerUDP();
			Message msg = new Message(C2S_LOGIN,true);
			msg.PutString(username);
			msg.PutString(password);
			msg.PutString(Config.ver);
			msg.PutString(Config.packageID);
			msg.PutString("0");
			msg.SendUDP();
			EnableSendingStatus(S2C_LOGIN);
		}else{
			System. Collections. Generic. Dictionary<string, object> dic = new System. Collections. Generic. Dictionary<string, object>();
			var method = "login";
			var log_content = new List<string>{Config.CHANNEL_PAY.ToString(),username,password,Config.ver,Config.packageID,"0"};//"0":platform:ios or android...
			var options = new Dictionary<string, object>{{"code",Config.packageCode}};

			dic ["method"] = method;
			dic ["params"] =log_content;
			dic ["options"] = options;
			string json = JsonMapper.ToJson(dic);//转成JSON字符串
			EnableSendingStatus(method);
			NetManager.socketManager.HttpRequest(json);
			dic = null;
			log_content = null;
			json = null;
		}
	}
	
	/// <summary>
	/// Channel login always goes over UDP, whatever Config.loginType says; its reply is handled as
	/// S2C_LOGIN, and channel is sent as one byte.
	/// </summary>
	public void ChannelLogin(int channel,string session1,string session2,string session3,bool active){
		NetManager.socketManager.ConnectServerUDP();
		Message msg = new Message(C2S_CHANNEL_LOGIN,true);
		msg.PutByte((byte)channel);
		msg.PutString(session1);
		msg.PutString(session2);
		byte act = active ? (byte)0x01 : (byte)0x00;
		msg.PutByte(act);
		msg.SendUDP();
		EnableSendingStatus(S2C_LOGIN);
	}

	public void ChannelLoginEx(int channel,string session1,string session2,string session3,bool active,string ver,string ex1,string ex2,string ex3){
		if(Config.loginType.Equals("udp")){
			NetManager.socketManager.ConnectServerUDP();
			Message msg = new Message(C2S_CHANNEL_LOGIN_EX,true);
			msg.PutByte((byte)channel);
			msg.PutString(session1);
			msg.PutString(session2);
			byte act = active ? (byte)0x01 : (byte)0x00;
			msg.PutByte(act);
			msg.PutString(ver);
			msg.PutString(ex1);
			msg.PutString(ex2);
			msg.SendUDP();
			EnableSendingStatus(S2C_LOGIN);
		}else{
			System. Collections. Generic. Dictionary<string, object> dic = new System. Collections. Generic. Dictionary<string, object>();
			var method = "login_channel";
			// active is sent as "1" or "0", ex3 goes last in params, and ex2 travels as
			// refresh_token in options together with session3 as timestamp.
			var log_content = new List<string>{channel.ToString(),session1,session2,(active ? (byte)0x01 : (byte)0x00).ToString(),ver,ex1,ex3};//ex3:platform:ios or android...
			var options = new Dictionary<string, object>{{"refresh_token",ex2},{"timestamp",session3}};
			
			dic ["method"] = method;
			dic ["params"] =log_content;
			dic ["options"] = options;
			string json = JsonMapper.ToJson(dic);//转成JSON字符串
			EnableSendingStatus(method);
			NetManager.socketManager.HttpRequest(json);
			dic = null;
			log_content = null;
			json = null;
			options = null;
		}
	}

	/// <summary>
	/// The reply to the activation code is awaited as an S2C_LOGIN, which feeds back into the
	/// OnLoginActive check.
	/// </summary>
	public void LoginActive(string code){
		Message msg = new Message(C2S_ACTIVE_CODE,true);
		msg.PutString(code);
		msg.SendUDP();
		msg = null;
		EnableSendingStatus(S2C_LOGIN);
	}
	
	public void Logout(){
		Message msg = new Message(C2S_LOGOUT);
		msg.Send();
	}
	
	public void VerCherck(){
	}
	
	public void FindPassword(string username,string email){
		System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();
		var method = "find_password";
		var log_content = new List<string>{Config.CHANNEL_PAY.ToString(),username,email,Config.ver,Config.packageID,"0"};//"0":platform:ios or android...
		var options = new Dictionary<string, object>{{"code",Config.packageCode}};
		dic ["method"] = method;
		dic ["params"] =log_content;
		dic ["options"] = options;
		string json = JsonMapper.ToJson(dic);//转成JSON字符串
		EnableSendingStatus(method);
		NetManager.socketManager.HttpRequest(json);
		dic = null;
		log_content = null;
		json = null;
	}
	
	public void ModifyPassword(string username,string curpwd,string newpwd){
		System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();
		var method = "modify_password";
		var log_content = new List<string>{Config.CHANNEL_PAY.ToString(),username,curpwd,newpwd,Config.ver,Config.packageID,"0"};//"0":platform:ios or android...
		var options = new Dictionary<string, object>{{"code",Config.packageCode}};
		dic ["method"] = method;
		dic ["params"] =log_content;
		dic ["options"] = options;
		string json = JsonMapper.ToJson(dic);//转成JSON字符串
		EnableSendingStatus(method);
		NetManager.socketManager.HttpRequest(json);
		dic = null;
		log_content = null;
		json = null;
	}
	
	public void SelectServer(int severID){
		// The chosen server id is sent as a single byte, followed by a fixed int 1 and a block of
		// device details.
		Message msg = new Message(C2S_SELECT_SERVER);
		msg.PutByte((byte)severID);
		msg.PutInt(1);

		// Fallbacks used position by position when DeviceInterface returns a null entry;
		// env_struct must have at least five entries.
		string[] default_struct = new string[]{"2.3","wifi","wcdma","cmcc","cn"};
		string[] env_struct = DeviceInterface.GetDeveiceInfo();
		msg.PutString(SystemInfo.deviceName);
		msg.PutString(SystemInfo.operatingSystem);
		msg.PutString(SystemInfo.deviceType.ToString());
		msg.PutString("android os");
		msg.PutString(SystemInfo.deviceModel);
		msg.PutString(env_struct[0] == null ? default_struct[0]:env_struct[0]);
		msg.PutString(Screen.width+"*"+Screen.height);
		msg.PutString(DeviceInterface.IsJailbroken());
		msg.PutString(env_struct[1] == null ? default_struct[1]:env_struct[1]);
		msg.PutString(env_struct[2] == null ? default_struct[2]:env_struct[2]);
		msg.PutString(env_struct[3] == null ? default_struct[3]:env_struct[3]);
		msg.PutString(env_struct[4] == null ? default_struct[4]:env_struct[4]);
		msg.PutString(Config.CHANNEL);
		env_struct = null;
		default_struct = null;
		msg.Send();
		msg = null;
		EnableSendingStatus(S2C_SELECT_SERVER);
	}
	
	public void RTT(bool isfixed){
		// Records the local send time used by the S2C_TIME_SYN branch; isfixed true stops that
		// reply from raising OnConnected.
		Message msg = new Message(C2S_TIME_SYN);
		msg.Send();
		msg = null;
		isFixedSynTime = isfixed;
		stime = (long)(Time.realtimeSinceStartup * 1000); // ms
	}

	public void GetChannelServer(){
		Message msg = new Message(C2S_CHANNEL_SERVER);
		msg.Send();
		msg = null;
	}
	public void SendFirstMsg(string ip,int port){
		messageEvent.OnSendFirstMsg(ip, port);
	}
}
