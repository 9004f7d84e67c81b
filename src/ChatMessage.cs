/*
 * Holds one chat line's channel, sender, receiver, text and receive time, and builds signed inline
 * tags for chat text. Each tag helper formats its values, mostly as hexadecimal, inside a markup
 * tag. It then hashes the UTF-8 bytes of that string with GenSign, keyed by the shared
 * str_sign_seed, and appends the hash as eight hex digits. _GenSign is the hash itself; GenSign
 * byte-swaps its result.
 */
using System.Text;

public class ChatMessage {
	private short eChannel;
	public byte billBoardLevel;
	public string senderName;
	public long senderID;
	public int senderServerID;
	public string recverName;
	public long recverID;
	public int recverServerID;
	public string messageText;
	public int recvTime;
	/// <summary>
	/// The seed is computed once, when the class is first used, by hashing a fixed byte string with
	/// seed 0 through the unswapped _GenSign.
	/// </summary>
	public static uint str_sign_seed = _GenSign(System.Text.Encoding.UTF8.GetBytes("www.chatsign.example"), 0);

	public ChatMessage() {
		recvTime = -1;
		// New messages default to the world channel, with -1 ids and receive time marking those
		// fields as unset.
		channel = (short) ChatMessageChannel.EMSGTYPE_WORLD;
		senderName = string.Empty;
		senderID = -1;
		senderServerID = -1;
		recverName = string.Empty;
		recverID = -1;
		recverServerID = -1;
		messageText = string.Empty;
	}

	public short channel {
		get { return eChannel; }
		set { eChannel = value; }
	}

	public static string ColorString(uint color, string content) {
		string source = string.Format("<clr>{0:x},{1}</clr>", color, content);
		// The signature covers the whole tag, including the color in hex, so changing any
		// character changes the appended eight digits.
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(source), str_sign_seed).ToString("x8");
		return source + sign;
	}

	public static string PlayerString(long playerID, string name, int append_info = -1) {
		string souce = string.Format("<wanj>{0:x},{1},{2:x}</wanj>", playerID, name, append_info);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}

	public static string NPCString(long guid, string name) {
		string souce = string.Format("<npc>{0:x},{1}</npc>", guid, name);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}
	
	public static string MonsterString(long guid, string name, int id) {
		string souce = string.Format("<gwu>{0:x},{1},{2:x}</gwu>", guid, name, id);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}
	
	public static string PropString(long guid, string name, int id, int quality) {
		string souce = string.Format("<dju>{0:x},{1},{2:x},{3:x}</dju>", guid, name, id, quality);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}
	
	public static string PropString(long guid, string name, int id, int quality, int player_id) {
		string souce = string.Format("<dju>{0:x},{1},{2:x},{3:x},{4:x}</dju>", guid, name, id, quality, player_id);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}

	public static string GuildString(int guildID, string name) {
		string souce = string.Format("<junt>{0:x},{1}</junt>", guildID, name);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}
	
	public static string PetString(int id, string name, int masterID, int quality) {
		string souce = string.Format("<chw>{0:x},{1},{2:x},{3:x}</chw>", id, name, masterID, quality);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}
    
    public static string TeamString(int id, int scene_id, string tip_string) {
        // The tip text is placed second and the scene id third, unlike the parameter order.
        string souce = string.Format("<bfzd>{0:x},{1},{2:x}</bfzd>", id, tip_string, scene_id);
        string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
        return souce + sign;
    }
	
	public static string ServerString(int id) {
		string souce = string.Format("<fwq>{0:x}</fwq>", id);
		string sign = ChatMessage.GenSign(System.Text.Encoding.UTF8.GetBytes(souce), str_sign_seed).ToString("x8");
		return souce + sign;
	}

	public static uint Swap32(uint ui) {
		// Reverses the byte order, so 0x11223344 becomes 0x44332211.
		return ((ui & 0x000000ff) << 24) | ((ui & 0x0000ff00) << 8) | ((ui & 0x00ff0000) >> 8) | ((ui & 0xff000000) >> 24);
	}

	public static uint GenSign(byte[] key, uint seed) {
		uint sign = _GenSign(key, seed);
		return Swap32(sign);
	}
	
	/// <summary>
	/// The start value is the seed XORed with the length, so the same bytes hash differently under
	/// another seed. Four-byte blocks are mixed into h by multiply and shift steps, up to three
	/// trailing bytes are folded in, and a final round of shifts and multiplies spreads the bits. A
	/// null key throws at key.Length.
	/// </summary>
	public static uint _GenSign(byte[] key, uint seed) {
		uint m = 0x5bd1e995;
		uint len = (uint) key.Length;
		uint index = 0;
		uint h = seed ^ len;

		while ((len - index) >= 4) {
			// Bytes are assembled low first, so the bytes 01 02 03 04 form 0x04030201.
			uint k = (((((0x00000000u | key[index]) | ((uint) key[index + 1] << 8)) | ((uint) key[index + 2] << 16)) | ((uint) key[index + 3] << 24)));
			k *= m;
			k ^= k >> 24;
			k *= m;

			h *= m;
			h ^= k;

			index += 4;
		}

		// Handles the bytes left after the blocks. A 7-byte key runs one block and then case 3; a
		// length that is a multiple of four goes to default.
		switch (len - index) {
			case 3:
				h ^= (uint) key[index + 2] << 16;
				h ^= (uint) key[index + 1] << 8;
				h ^= (uint) key[index];
				h *= m;
				break;
			case 2:
				h ^= (uint) key[index + 1] << 8;
				h ^= (uint) key[index];
				h *= m;
				break;
			case 1:
				h ^= (uint) key[index];
				h *= m;
				break;
			default:
				break;
		}

		h ^= h >> 13;
		h *= m;
		h ^= h >> 15;

		return h;
	}
}
