/*
 * Handles the game's network I/O. ConnectSocket opens the TCP link and starts a receive chain in
 * which each callback queues a copy of the read and posts the next receive. ConnectServerUDP or
 * ConnectServerUDP2 create the UDP socket that SendUDP needs. HttpRequest posts to the login
 * server on a worker thread and passes the reply text to NetManager.
 */
using System.Net.Sockets;
using System;
using System.Threading;
using System.Net;

/// <summary>
/// Owns one TCP socket and one UDP socket, each with its own 64 KB receive buffer. TCP data goes to
/// the message queue; UDP data is handled directly in the receive callback.
/// </summary>
public class SocketManager
{

	public const int BUFFERSIZE = 64 * 1024;
	/// <summary>
	/// The TCP receive and the ReceiveData loop both write into this same array, so
	/// each read is copied out before the next receive is started.
	/// </summary>
	private byte[] buffer = new byte[SocketManager.BUFFERSIZE];
	private byte[] udpBuffer = new byte[SocketManager.BUFFERSIZE];
	/// <summary>
	/// Serialises HttpRequest worker threads, which share the http_parm field.
	/// </summary>
	private readonly object httpLock = new object ();
	private Socket socket;
	private NetManager netManager;
	private MessageQueue messageQueue;
	private bool isSocketReady;
	/// <summary>
	/// Makes ConnectServerUDP2 return at once while a socket set up by either UDP connect method is
	/// open; CloseUDP resets it.
	/// </summary>
	private bool isConnectServerUDP = false;

	public SocketManager (NetManager netManager, MessageQueue msgQueue)
	{
		this.netManager = netManager;
		this.messageQueue = msgQueue;
		this.isSocketReady = false;
	}
	
	//连接服务器
	public bool ConnectSocket (string server, int port)
	{
		IPAddress ip = null;
		IPEndPoint ipEndpoint = null;
		
		// A literal address is used as is; otherwise a DNS lookup runs and only the first returned
		// address is tried.
		if (IPAddress.TryParse(server, out ip)) {//ip地址
			ip = IPAddress.Parse(server);
			ipEndpoint = new IPEndPoint(ip, port); //实例化服务器IP及端口

		} else {//域名
			IPAddress[] ips = Dns.GetHostAddresses(server);
			ipEndpoint = new IPEndPoint(ips[0], port); //实例化服务器IP及端口
		}

		if(socket != null){
			socket.Close();
			socket = null;
		}

		// Connect blocks until it succeeds or throws; any exception is swallowed and the method
		// returns false.
		try {
			socket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			if (socket != null) {
				socket.Connect (ipEndpoint); //向服务器请求连接
				if (socket.Connected) {
					//连接成功
					isSocketReady = true;
					Receive ();
					return true;
				}
			}
		} catch (Exception e) {
		}
		return false;
	}
	
	//发送
	public void Send (byte[] data)
	{
		if (socket != null && socket.Connected) {
			if (data != null) {
				socket.BeginSend (data, 0, data.Length, SocketFlags.None, new AsyncCallback (SendCallback), null);
			}
		} else {
			// With no connected socket the data is dropped and the ready flag is cleared; the
			// length check decides which dropped packets raise OnNetworkError.
			this.isSocketReady = false;
			
			// 这些包不进行提示
			if (data != null && data.Length != 857 && data.Length != 678 && data.Length != 878) {
				netManager.messageHandler.OnNetworkError ();
			}
		}
	}
	
	private void SendCallback (IAsyncResult ar)
	{
		socket.EndSend (ar);
	}

	//接收
	private void Receive ()
	{
		// Called once from ConnectSocket and then from each ReceiveCallback, which keeps a single
		// read pending on the shared buffer.
		if(socket.Connected){
			socket.BeginReceive (buffer, 0, BUFFERSIZE, SocketFlags.None, new AsyncCallback (ReceiveCallback), null);
		}
	}
	
	private void ReceiveCallback (IAsyncResult ar)
	{
		
		// A zero-length read means the server closed the connection, so receiving stops and the
		// socket is marked not ready.
		Socket s = socket;
		// The socket is read into a local so a reconnect on another thread cannot swap it during
		// the callback; null means it was already closed.
		if (s == null) {
			return;
		}
		int length = 0;
		try {
			// EndReceive throws when the socket was closed under a pending read; the callback then
			// ends without posting another receive.
			length = s.EndReceive (ar); //结束接收
		} catch (Exception e) {
			return;
		}
		
		if (length > 0) {
			//保存数据
			SaveData (buffer, length);
		} else {
			// A late callback from a replaced socket must not mark the new connection down or
			// restart receiving on it.
			if (s == socket) {
				isSocketReady = false;
			}
			return;
		}
		
		// 递归，持续接收数据
		if (s == socket) {
			try {
				Receive ();
			} catch (Exception e) {
			}
		}
	}

	//保存数据
	private void SaveData (byte[] data, int length)
	{
		// A fresh array of exactly length bytes is queued; for example, a 300-byte read queues a
		// 300-byte copy.
		byte[] tempData = new byte[length];
		Array.Copy (data, tempData, length);
		messageQueue.PutToReceiveQueue (tempData);
	}
	
	//isReady
	public bool IsSocketReady ()
	{
		return isSocketReady;
	}

	public bool IsSocketConnected ()
	{
		// This reads the live socket state. IsSocketReady instead returns a flag that only
		// ConnectSocket, Send, CloseSocket and a receive that finds the connection closed change.
		return (null != socket && socket.Connected);
	}

	//关闭socket
	public void CloseSocket ()
	{
		isSocketReady = false;
		if(socket != null){
			socket.Close ();
			socket = null;
		}
	}

	private Thread receiveThread;

	private void ReceiveThread ()
	{
		if (receiveThread != null) {
			if (receiveThread.ThreadState != ThreadState.Running) {
				try {
					receiveThread.Resume ();
				} catch (ThreadStateException e) {
					receiveThread = new Thread (new ThreadStart (ReceiveData));
					receiveThread.Start ();
				}
			}
		} else {
			receiveThread = new Thread (new ThreadStart (ReceiveData));
			receiveThread.Start ();
		}
	}
	
	private void ReceiveData ()
	{
		while (true) {
			int length = socket.Receive (buffer);
			if (length > 0) {
				SaveData (buffer, length);
			}
			Thread.Sleep (50);
		}
	}

	private Socket udp;
	private IPEndPoint ipEndpoint;
	public EndPoint epServer;

	/// <summary>
	/// Sets up an unbound UDP socket for the single LOGIN_SERVER_IP; any failure reports
	/// OnSocketError(2).
	/// </summary>
	public void ConnectServerUDP2 ()
	{
		if (isConnectServerUDP) {
			return;
		}
		try {
			string[] ss = NetworkConfig.LOGIN_SERVER_IP.Split ('.');
			// If the first dotted part contains "172" or "211", the string is parsed as an
			// address; otherwise it is resolved through DNS.
			if(ss[0].Contains("172") || ss[0].Contains("211")){
				IPAddress ip = IPAddress.Parse (NetworkConfig.LOGIN_SERVER_IP);
				ipEndpoint = new IPEndPoint (ip, NetworkConfig.LOGIN_SERVER_PORT);
			}else{
				IPAddress[] ips = Dns.GetHostAddresses(NetworkConfig.LOGIN_SERVER_IP);
				ipEndpoint = new IPEndPoint(ips[0], NetworkConfig.LOGIN_SERVER_PORT); //实例化服务器IP及端口
			}

			ss = null;

			// epServer is both the send target and the only sender whose datagrams
			// ReceiveCallbackUDP accepts.
			epServer = (EndPoint)ipEndpoint;
			udp = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			if (udp != null) {
				isConnectServerUDP = true;
				ReceiveUDP ();
			}
		} catch (Exception e) {
			this.netManager.messageHandler.OnSocketError (2);
		}
	}

	/// <summary>
	/// Always closes any existing UDP socket, then walks LOGIN_SERVER_LIST with the matching
	/// PORT_LIST entry until one setup succeeds, binding the socket to a system-chosen local port.
	/// </summary>
	public void ConnectServerUDP ()
	{
		if(udp != null){
			udp.Close();
			udp = null;
		}

		int l = NetworkConfig.LOGIN_SERVER_LIST.Length;
		int iSelectIndex = 0;
		bool isRetry = true;

		while (isRetry) {
			isRetry = false;
			try {
				string[] ss = NetworkConfig.LOGIN_SERVER_LIST [iSelectIndex].Split ('.');
				if(ss[0].Contains("172") || ss[0].Contains("211")){
					IPAddress ip = IPAddress.Parse (NetworkConfig.LOGIN_SERVER_LIST [iSelectIndex]);
					ipEndpoint = new IPEndPoint (ip, NetworkConfig.PORT_LIST [iSelectIndex]);
				}else{
					IPAddress[] ips = Dns.GetHostAddresses(NetworkConfig.LOGIN_SERVER_LIST [iSelectIndex]);
					ipEndpoint = new IPEndPoint(ips[0], NetworkConfig.PORT_LIST [iSelectIndex]); //实例化服务器IP及端口
				}

				ss = null;
				epServer = (EndPoint)ipEndpoint;

				udp = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				if (udp != null) {
					isConnectServerUDP = true;
					udp.Bind (new IPEndPoint (IPAddress.Any, 0));
					ReceiveUDP ();
				}
			} catch (Exception e) {
				// With 2 entries, failures at indexes 0 and 1 retry with index 2. Reading index 2
				// throws, and since 2 >= 2 the error is reported and the loop ends.
				if(iSelectIndex >= l){
					this.netManager.messageHandler.OnSocketError (2);
				}else{
					iSelectIndex++;
					isRetry = true;
				}
			}
		}
	}
	
	//发送
	public void SendUDP (byte[] data)
	{
		if (data != null) {
			udp.BeginSendTo (data, 0, data.Length, SocketFlags.None, epServer, new AsyncCallback (SendCallbackUDP), null);
		}
	}

	private void SendCallbackUDP (IAsyncResult ar)
	{
		udp.EndSendTo (ar);
	}
	
	private void ReceiveUDP ()
	{
		//解决断网时服务器关机问题
		if (epServer == null) {
			return;
		}

		// The sender's address of each datagram is received into a local endpoint.
		EndPoint epSender = new IPEndPoint (IPAddress.Any, 0);
		udp.BeginReceiveFrom (udpBuffer, 0, BUFFERSIZE, SocketFlags.None, ref epSender, new AsyncCallback (ReceiveCallbackUDP), null);
	}
	
	private void ReceiveCallbackUDP (IAsyncResult ar)
	{
		// A null udp or epServer, as CloseUDP leaves them, ends the receive chain here because no
		// new receive is posted.
		if (udp == null) {
			return;
		}

		if (ar == null) {
			return;
		}
		
		if (epServer == null) {
			return;
		}

		int length = 0;
		EndPoint epSender = new IPEndPoint (IPAddress.Any, 0);
		try{
			// An exception leaves length at 0, so the datagram is dropped but the next receive is
			// still posted.
			length = udp.EndReceiveFrom (ar, ref epSender); //结束接收
		}catch(Exception e){
		}

		// Unlike TCP data, each accepted datagram is wrapped in a Message and handled at once on
		// the callback thread.
		if (length > 0 && epSender.Equals (epServer)) {
			//保存数据
			byte[] tempData = new byte[length];
			Array.Copy (udpBuffer, tempData, length);
			Message message = new Message (tempData);
			if (message != null) {
				netManager.HandlerMessage (message);
			}
		}
		
		// 递归，持续接收数据
		ReceiveUDP ();
	}

	// 关闭socket
	public void CloseUDP ()
	{
		isConnectServerUDP = false;

		if(udp != null){
			udp.Close ();
			udp = null;
			ipEndpoint = null;
			epServer = null;
		}
	}

	private string http_parm;
	
	/// <summary>
	/// Each call starts its own thread; the lock lets one request at a time set http_parm and run,
	/// so concurrent calls proceed one by one in no set order.
	/// </summary>
	public void HttpRequest (string parm)
	{
		new Thread(() => {
			lock (httpLock) {
				http_parm = parm;
				this.HttpRequest ();
			}
		}).Start();
	}
	
	private void HttpRequest ()
	{
		try {
			System.Net.HttpWebRequest request = (HttpWebRequest)WebRequest.Create (NetworkConfig.LOGIN_SERVER_HTTP);
			request.Method = "POST";
			// ContentLength is the UTF-8 byte count; for example, two CJK characters give 6.
			request.ContentLength = System.Text.UTF8Encoding.UTF8.GetByteCount (http_parm);
			
			System.IO.Stream newStream = request.GetRequestStream ();
			
			byte[] param = System.Text.UTF8Encoding.UTF8.GetBytes (http_parm);
			newStream.Write (param, 0, param.Length);
			newStream.Close ();
			newStream = null;
			param = null;
			
			HttpWebResponse response = (HttpWebResponse)request.GetResponse ();
			System.IO.Stream stream = response.GetResponseStream ();
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream ();
			System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter (memoryStream);
			
			// The body is read in 4 KB chunks until Read returns 0, then decoded as UTF-8.
			byte[] buffer = new byte[4096];
			int length = stream.Read (buffer, 0, buffer.Length);
			while (length > 0) {
				binaryWriter.Write (buffer, 0, length);
				length = stream.Read (buffer, 0, buffer.Length);
			}
			
			string str = System.Text.Encoding.GetEncoding ("utf-8").GetString (memoryStream.ToArray ());
			binaryWriter.Close ();
			memoryStream.Close ();
			stream.Close ();
			stream = null;
			buffer = null;
			
			netManager.HandlerHttpMessage (str);
		} catch (Exception e) {
			// A failure in the request or inside HandlerHttpMessage is reported as
			// OnSocketError(2).
			this.netManager.messageHandler.OnSocketError (2);
		}
	}
}
