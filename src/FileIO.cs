using UnityEngine;
using System.IO;
using System.Text;

public class FileIO
{

	private FileStream fs;
	private BinaryWriter bw;
	private BinaryReader br;
	private MemoryStream ms;

	private string file;
	private string dir;
	private string name;
	private bool isread;

	public FileIO (string name, bool isread, bool isInResource)
	{
		this.isread = isread;

		if (isInResource) {
			file = name;
		} else {
			file = Resource.S_DIR + "/s/" + name;
		}

		if (!File.Exists (file)) {
			File.Create (file).Close ();
		}
		
		if (isread) {
			ReadData ();
		} else {
			ms = new MemoryStream ();
			bw = new BinaryWriter (ms);
		}
	}

	/// <summary>
	/// 
	/// 存在 true 返回 true
	/// 不存在 true 返回 false
	/// 存在 false 返回 true 清除掉元数据
    /// 不存在 false 返回 true 创建文件数据
	/// </summary>
	/// <param name="dir">Dir.</param>
	/// <param name="name">Name.</param>
	/// <param name="isread">If set to <c>true</c> isread.</param>
	public FileIO (string dir, string name, bool isread)
	{
		this.isread = isread;
		this.dir = dir;
		this.name = name;
	}

	public bool CheckFile ()
	{
		file = Resource.S_DIR + "/" + dir + "/" + name;
		bool ret = File.Exists (file);

		if (isread) {
			//存在true 下链接字典文件
			if (ret) {
				ReadData ();
			}
			return ret;
		} else {
			//不存在false 则创建并执行下面代码
			if (!ret) {
				File.Create (file).Close ();
			} else {
				//文件已存在并清空之前的数据
				FileStream f = File.OpenWrite(file);
				f.SetLength(0);
				f.Close();
			}
			
			ms = new MemoryStream ();
			bw = new BinaryWriter (ms);
			return true;
		}
	}

	public void ReadData ()
	{
		if (isread) {
			fs = File.OpenRead (file);
			byte[] data = new byte[fs.Length];
			fs.Read (data, 0, (int)(fs.Length));
			ms = new MemoryStream (data);
			br = new BinaryReader (ms);
			data = null;
		}
	}

	public void WriteData ()
	{
		if (!isread) {
			fs = File.Create (file);
			byte[] data = ms.ToArray ();
			fs.Write (ms.ToArray (), 0, data.Length);
		}
	}

	public void Close ()
	{
		WriteData ();

		if (ms != null) {
			ms.Close ();
			ms = null;
		}

		if (fs != null) {
#if !UNITY_WEBPLAYER
			fs.Flush();
			fs.Dispose();		
#endif
			fs.Close ();
			fs = null;
		}

		if (br != null) {
			br.Close ();
			br = null;
		}

		if (bw != null) {
			bw.Close ();
			bw = null;
		}
	}
	
	public void PutByte (byte data)
	{
		bw.Write (data); //写入一个Byte值
	}
	
	public void PutBoolean (bool data)
	{
		bw.Write (data); //写入一个Boolean值
	}
	
	public void PutShort (short data)
	{
		bw.Write (data); //写入一个Short值
	}
	
	public void PutInt (int data)
	{
		bw.Write (data); //写入一个Int值
	}
	
	public void PutLong (long data)
	{
		bw.Write (data); //写入一个Long值
	}
	
	public void PutFloat (float data)
	{
		bw.Write (data); //写入一个Float值
	}
	
	public void PutString (string data)
	{
		byte[] temp = Encoding.UTF8.GetBytes (data); //将字符转换成UTF8编码
		if (temp != null) {
			//写入字符数组长度
			bw.Write ((short)temp.Length);
			//写入字符数组
			bw.Write (temp);
		}
	}
	
	public void PutArray (byte[] data)
	{
		bw.Write ((short)data.Length); //写入数组长度
		bw.Write (data); //写入字节数组
	}
	
	public void PutLongArray (byte[] data)
	{
		bw.Write (data);
	}
	
	public byte GetByte ()
	{
		return br.ReadByte (); //读一个Byte值
	}
	
	public bool GetBoolean ()
	{
		return br.ReadBoolean (); //读一个Boolean值
	}
	
	public short GetShort ()
	{
		return br.ReadInt16 (); //读一个Short值
	}
	
	public int GetInt ()
	{
		return br.ReadInt32 (); //读一个Int值
	}
	
	public long GetLong ()
	{
		return br.ReadInt64 (); //读一个Long值
	}
	
	public float GetFloat ()
	{
		return br.ReadSingle (); //读一个Float值
	}
	
	public double GetDouble ()
	{
		return br.ReadDouble (); //读一个Double值
	}
	
	public string GetString ()
	{
		byte[] bytes = GetArray ();
		string temp = Encoding.GetEncoding ("utf-8").GetString (bytes); //将UTF8编码的字符转换成Unicode字符
		return temp;
	}
	
	//读取字节数组
	public byte[] GetArray ()
	{
		//读数组长度
		short length = br.ReadInt16 ();
		//读字节数组
		return br.ReadBytes ((int)length);
	}
}

public class ReadFile
{

	private BinaryReader br;
	private MemoryStream ms;

	public ReadFile (string dir, string filename)
	{
		this.Init (dir + filename);
	}

	public ReadFile (string filename)
	{
		this.Init (filename);
	}

	private void Init (string filename)
	{
		TextAsset binAsset = (TextAsset)Resources.Load (filename, typeof(TextAsset));
		ms = new MemoryStream (binAsset.bytes);
		br = new BinaryReader (ms);
	}

	public void Close ()
	{
		if (ms != null) {
			ms.Close ();
			ms = null;
		}

		if (br != null) {
			br.Close ();
			br = null;
		}
	}
	
	public byte GetByte ()
	{
		return br.ReadByte ();
	}
	
	public bool GetBool ()
	{
		return br.ReadBoolean ();
	}
	
	public short GetShort ()
	{
		return br.ReadInt16 ();
	}
	
	public int GetInt ()
	{
		return br.ReadInt32 ();
	}
	
	public long GetLong ()
	{
		return br.ReadInt64 ();
	}
	
	public float GetFloat ()
	{
		return br.ReadSingle ();
	}
	
	public double GetDouble ()
	{
		return br.ReadDouble ();
	}
	
	public string GetString ()
	{
		byte[] bytes = GetArray ();
		string temp = Encoding.GetEncoding ("utf-8").GetString (bytes);
		return temp;
	}
	
	public byte[] GetArray ()
	{
		short length = br.ReadInt16 ();
		return br.ReadBytes ((int)length);
	}
}
