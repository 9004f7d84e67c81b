/*
 * Unity component that moves network traffic onto the main thread. Socket code pushes raw byte
 * chunks into receiveQueue and outgoing packets into sendQueue. Each FixedUpdate rebuilds the
 * chunks into length-prefixed Messages, sends those to NetManager and then flushes pending sends.
 * The queues are synchronized wrappers created in Start and dropped by Close.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

using System.Net.Sockets;
public class MessageQueue : MonoBehaviour {
	
	private Queue messageQueue;    
    
	private static Queue receiveQueue;
	private static Queue sendQueue;


    private NetManager netManager;

    /// <summary>
    /// Holds an incomplete packet between chunks until enough bytes have arrived.
    /// </summary>
    private MemoryStream packetBuffers;

	void Awake(){
		DontDestroyOnLoad (this);
	}

	void Start () {
		messageQueue = Queue.Synchronized (new Queue());
		sendQueue = Queue.Synchronized (new Queue());
		receiveQueue = Queue.Synchronized (new Queue());
	}

    void FixedUpdate()
    {
		// Nothing is processed while there is no scene manager or a scene is loading; queued data
		// waits until loading ends.
		if(Control.sceneManager == null || Control.sceneManager.isLoadingScene()){
			return;
		}
		while (receiveQueue.Count > 0)
		{
			byte[] buffer = (byte[])receiveQueue.Dequeue();
			ProcessPacket(buffer);
		}
		while(messageQueue.Count > 0)
		{
			Message msg = (Message)messageQueue.Dequeue();
			netManager.HandlerMessage(msg);

		}
		while (sendQueue.Count > 0)
		{
			byte[] buffer = (byte[])sendQueue.Dequeue();
			NetManager.socketManager.Send(buffer);
		}
    }

	public void SetNetManager(NetManager netManager){
		this.netManager = netManager;
	}

	public void PutToMessageQueue(Message msg){
		messageQueue.Enqueue (msg);
	}

	public static void PutToSendQueue(byte[] data){
		sendQueue.Enqueue (data);
	}

	public void PutToReceiveQueue(byte[] data){
		receiveQueue.Enqueue (data);
	}
	public void Close(){
		messageQueue.Clear ();
		messageQueue = null;
		sendQueue.Clear ();
		sendQueue = null;
		receiveQueue.Clear ();
		receiveQueue = null;
	}
	/// <summary>
	/// Each packet begins with a 4-byte length, read by BitConverter in the platform byte order,
	/// and that length counts the prefix itself. Example: a 30-byte chunk starting with 20 gives
	/// one 20-byte Message and recurses on the other 10; if those 10 start with 25, they are
	/// buffered until later chunks complete the packet.
	/// </summary>
	private void ProcessPacket(byte[] data){
		if (packetBuffers != null) {
			packetBuffers.Write (data, 0, data.Length);
			data = packetBuffers.ToArray ();
			packetBuffers.Dispose();
			packetBuffers = null;
		}

		int pdataLen = 0;
		// With fewer than four bytes the length cannot be read yet, so MaxValue forces the
		// buffering branch.
		if(data.Length<4)
		{
			pdataLen = int.MaxValue;
		}else{
			pdataLen = BitConverter.ToInt32(data,0);
			// A length smaller than the prefix cannot be valid, and the chunk is discarded.
			if(pdataLen < 4){
				return;
			}
		}



		if(pdataLen == data.Length)
		{
			Message msg = new Message(data);
			PutToMessageQueue(msg);
		}else if(pdataLen < data.Length){
			byte[] fdata = new byte[pdataLen];
			Array.Copy(data,fdata,pdataLen);
			
			Message msg = new Message(fdata);
			PutToMessageQueue(msg);
			
			int rdataLen = data.Length - pdataLen;
			byte[] rdata = new byte[rdataLen];
			Array.ConstrainedCopy(data,pdataLen,rdata,0,rdataLen);
			ProcessPacket(rdata);
		}else{
			if(packetBuffers == null){
				packetBuffers = new MemoryStream();
			}
			packetBuffers.Write (data, 0, data.Length);

		}
	}
}
