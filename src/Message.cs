/*
 * Builds and parses binary packets for the game's network protocol, using BinaryWriter and
 * BinaryReader over MemoryStream, which store numbers little-endian. For outgoing data, create a
 * Message(short), write body fields with Put*, then call Send, which adds a 22-byte header and
 * queues the bytes. For incoming data, Message(byte[]) reads that header, updating
 * NetManager.session and NetManager.userid, and Get* calls must then read fields in the order the
 * sender wrote them. Send, SendUDP and Clone all close the instance, so each message is used once.
 */
using System.IO;
using System.Text;

public class Message
{
    private BinaryWriter bw; 
    private BinaryReader br;
    private MemoryStream ms;
    /// <summary>
    /// Separate header buffer, created only by Message(short); Send writes the header here first
    /// and then appends the body, so the length field can include the body size.
    /// </summary>
    private MemoryStream ms_h;
    private BinaryWriter bw_h;
    private short type;
    private int sceceID;

    /// <summary>
    /// Writes a 22-byte header straight into the body stream: int 100, short type, short 0, int
    /// session, int 0, int userid, short type (4+2+2+4+4+4+2).
    /// </summary>
    public Message(short type,bool ok)
    {
        this.type = type;
        ms = new MemoryStream();
        bw = new BinaryWriter(ms);
        PutInt(100);
        PutShort(type);
        PutShort(0);
        PutInt(NetManager.session);
        PutInt(0);
        PutInt((int)NetManager.userid);
        PutShort(type);
    }

    public Message(short type)
    {
        this.type = type;
        ms = new MemoryStream();
        bw = new BinaryWriter(ms);
        ms_h = new MemoryStream();
        bw_h = new BinaryWriter(ms_h);
    }

    /// <summary>
    /// Reads the same 22-byte layout and leaves the reader at the start of the body; the session
    /// and user ID it reads replace the values in NetManager that later outgoing headers use.
    /// </summary>
    public Message(byte[] data)
    {
        ms = new MemoryStream(data);
        br = new BinaryReader(ms);
        GetInt();
        type = GetShort();//游戏协议号
        GetShort();//数据长度
        NetManager.session = GetInt();
        GetInt();//服务器一个随机数
        NetManager.userid = GetInt();//当前账号的ID号
        GetShort();//游戏协议号
    }

    public Message()
    {
        ms = new MemoryStream();
        bw = new BinaryWriter(ms);
    }

    /// <summary>
    /// Reads from byte 0 with no header parsing, and the type stays 0.
    /// </summary>
    public Message(byte[] data,bool read)
    {
        ms = new MemoryStream(data);
        br = new BinaryReader(ms);
    }

    public Message(byte[] data,short type)
    {
        this.type = type;
        ms = new MemoryStream(data);
        br = new BinaryReader(ms);
    }

    public void Close()
    {
        if (ms != null)
        {
            ms.Dispose();
            ms = null;
        }
        if (br != null)
        {
            br.Close();
            br = null;
        }
        if (bw != null)
        {
            bw.Close();
            bw = null;
        }
    }

    public byte[] GetData()
    {
        return ms.ToArray();
    }

    public short GetTypes()
    {
        return type;
    }

    public void Send()
    {
        byte[] data = GetData();
        if (data != null && bw_h != null)
        {
            // The length field is the whole packet size, e.g. a 10-byte body gives 22 + 10 = 32.
            bw_h.Write(22 + data.Length);
            bw_h.Write(type);
            bw_h.Write((short)0);
            bw_h.Write(NetManager.session);
            bw_h.Write((int)NetManager.roleid);
            bw_h.Write((int)NetManager.userid);
            bw_h.Write(type);
            bw_h.Write(data);
            MessageQueue.PutToSendQueue(ms_h.ToArray());
            bw_h.Close();
            bw_h = null;
            ms_h.Dispose();
            ms_h = null;
        }
        // Messages not built with Message(short) have no header writer, so for them Send queues
        // nothing and only closes.
        Close();
    }

    public void SendUDP()
    {
        byte[] data = GetData();
        if (data != null)
        {
            // The body goes out as is, without the header that Send adds.
            NetManager.socketManager.SendUDP(data);
        }
        Close();
    }

    public Message Clone()
    {
        // The copy reads from the first byte and has type 0; this instance is closed, so only the
        // copy can be used afterwards.
        Message m = new Message(GetData(), (short)0);
        Close();
        return m;
    }

    public void PutByte(byte data)
    {
        bw.Write(data);
    }

    public void PutBoolean(bool data)
    {
        bw.Write(data);
    }

    public void PutShort(short data)
    {
        bw.Write(data);
    }

    public void PutInt(int data)
    {
        bw.Write(data);
    }

    public void PutLong(long data)
    {
        bw.Write(data);
    }

    public void PutFloat(float data)
    {
        bw.Write(data);
    }

    public void PutString(string data)
    {
        // The prefix is the UTF-8 byte count, not the character count, e.g. "ab中" is 5 bytes, so
        // 05 00 is written and then those bytes; the count is cast to short.
        byte[] _data = System.Text.Encoding.UTF8.GetBytes(data);
        if (_data != null)
        {
            bw.Write((short)_data.Length);
            bw.Write(_data);
        }
    }

    public void PutArray(byte[] data)
    {
        bw.Write((short)data.Length);
        bw.Write(data);
    }

    public void PutDataArray(byte[] data)
    {
        // Uses a 32-bit length prefix; GetDataArray or GetLongString read it back.
        bw.Write((int)data.Length);
        bw.Write(data);
    }

    public byte GetByte()
    {
        return br.ReadByte();
    }

    public bool GetBoolean()
    {
        return br.ReadBoolean();
    }

    public short GetShort()
    {
        return br.ReadInt16();
    }

    public int GetInt()
    {
        return br.ReadInt32();
    }

    public long GetLong()
    {
        return br.ReadInt64();
    }

    public float GetFloat()
    {
        return br.ReadSingle();
    }

    public string GetString()
    {
        // Mirrors PutString: 16-bit byte count, then UTF-8 bytes.
        int length = br.ReadInt16();
        byte[] data = br.ReadBytes(length);
        string des = System.Text.Encoding.GetEncoding("utf-8").GetString(data);
        return des;
    }

    public string GetLongString()
    {
        int length = br.ReadInt32();
        byte[] data = br.ReadBytes(length);
        string des = System.Text.Encoding.GetEncoding("utf-8").GetString(data);
        return des;
    }

    public byte[] GetArray()
    {
        short length = br.ReadInt16();
        // ReadBytes returns a shorter array instead of throwing if the stream ends before length
        // bytes.
        return br.ReadBytes((int)length);
    }

    public byte[] GetDataArray()
    {
        int length = br.ReadInt32();
        return br.ReadBytes(length);
    }

}
