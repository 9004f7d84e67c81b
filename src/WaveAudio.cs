using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 录音文件解压缩 - 16bit精度的PCM音频格式变换
/// </summary>
public class WaveAudio
{
	/// <summary>
	/// wave文件头 44 bytes 
	/// </summary>
	public const int WAV_FILE_HEAD_SIZE = 44;

	/// <summary>
	/// wave文件头 fmt块大小
	/// </summary>
	public const int WAV_FORMAT_SIZE = 16; 

	/// <summary>
	/// 16bit精度的PCM格式音频数据范围 ±32767 内存大小为2个byte（8bit = 1byte）
	/// </summary>
	public const float WAV_16BIT_SCALE_FACTOR = 32767.0f;
   
	/// <summary>
	/// 录音文件AudioClip导出为wav格式音频文件
	/// </summary>
	/// <param name="filePath">录音文件保存路径</param>
	/// <param name="audioClip">录音文件</param>
	/// <param name="target_frequency">目標に変換する周波数。音源の周波数が目標としたい周波数より大きい場合は、周波数を落として音量を減らすことができる。</param>
	/// <param name="target_length">抜き出す音声の長さを秒数で指定。 初期値は音源全体。</param>
	/// <param name="target_channels">ターゲットのオーディオ チャンネル (2=ステレオ)。指定されていない場合、初期値は音源と同じ。</param>
	public static void AudioClipToWavFile(string filePath,AudioClip audioClip,int target_frequency = 22050,float target_length = -1.0f, int target_channels = -1)
	{
		// A null or destroyed clip returns before any file is opened or created.
		if (!audioClip)
			return;
		     
		// オーディオ ファイルを開く FileStream
		FileStream mstream = null;

		// オーディオ ファイルが存在する場合は
		if (File.Exists(filePath))
		{
			// オーディオ ファイルを開く
			mstream = File.OpenWrite(filePath);	
		}
		else
		{
			// オーディオ ファイルを作る
			mstream = File.Create(filePath);	
		}

		// 音声の長さ
		if (target_length == -1)
        {
            // -1 means the whole clip.
            target_length = audioClip.length;
        }

		// ターゲットのオーディオ チャンネル (2=ステレオ)。指定されていない場合、初期値は音源と同じ。
		if (target_channels < 1 || target_channels > audioClip.channels)	
        {
            // Out-of-range channel counts fall back to the clip's own count, so the output never
            // has more channels than the source.
            target_channels = audioClip.channels;
        }

		// UnityEngine.Mathf.Min : ２つの値のうち小さい方の値を返す
		int source_frequency = Mathf.Min(audioClip.frequency,target_frequency);
        // skip is the read step in floats: the rounded frequency ratio times the source channel
        // count. Example: 44100 Hz stereo to 22050 gives (int)(2.0 + 0.5) = 2, times 2 = 4.
        int skip = (int) ((float) Mathf.Max(audioClip.frequency,target_frequency) / (float) target_frequency + 0.5f) * audioClip.channels;
        source_frequency = audioClip.frequency / (skip / audioClip.channels);

		// サンプリング周波数 * 長さ = サンプリング数
		int sample_size = (int) (source_frequency * target_length);	
		// Two bytes per 16-bit sample. Example: mono at 22050 Hz for 2 s gives 44100 samples and
		// 88200 bytes.
		int size = target_channels * sample_size * 2;
        
		// RIFFコード
		mstream.Write(Encoding.UTF8.GetBytes("RIFF"), 0, 4);
		// BlockSize
		mstream.Write(BitConverter.GetBytes(36 + size), 0, 4);
		// Wavファイルであること
        mstream.Write(Encoding.UTF8.GetBytes("WAVE"), 0, 4);
		// fmtチャンク
        mstream.Write(Encoding.UTF8.GetBytes("fmt "), 0, 4);

		// WAVは無圧縮なので16と指定。
        mstream.Write(BitConverter.GetBytes(WAV_FORMAT_SIZE), 0, 4);

		// フォーマットIDはPCMならば1。
        mstream.Write(BitConverter.GetBytes((short) 1), 0, 2);

		// チャンネル
        mstream.Write(BitConverter.GetBytes((short) target_channels), 0, 2);

		// サンプリング周波数
        mstream.Write(BitConverter.GetBytes(source_frequency), 0, 4);

		// byte/sec
        mstream.Write(BitConverter.GetBytes(source_frequency * target_channels * 2), 0, 4);

		// block size
        mstream.Write(BitConverter.GetBytes((short) (target_channels * 2)), 0, 2);

		// bit/sec 
        mstream.Write(BitConverter.GetBytes((short) WAV_FORMAT_SIZE), 0, 2);

		// dataブロック
        mstream.Write(Encoding.UTF8.GetBytes("data"), 0, 4);

		// データサイズ 
        mstream.Write(BitConverter.GetBytes(size), 0, 4);

		// 数て処理する音声データ
		float[] sample_data = new float[(int) (audioClip.frequency * target_length * audioClip.channels)];
		// バイト配列の初期化
		byte[] bytes_data = new byte[size];
    	// マイクから録音したデータを格納する float[]
  		audioClip.GetData(sample_data,0);

		int i = 0;
    	int index=0;
    	
		// Stops at whichever buffer ends first; bytes not reached stay zero and play as silence.
		while (i < sample_data.Length && index < bytes_data.Length)
        {
            // Only the first target_channels values of each interleaved source frame are kept.
            for (int j=0; j<target_channels; j++)
            {
				// ±32767の範囲外にならないように調整
				short val = (short) (sample_data[i+j] * WAV_16BIT_SCALE_FACTOR);

                // 16bit
                bytes_data[index++] = (byte) (val & 0xff);

                // Low byte first, because WAV samples are little-endian.
                bytes_data[index++] = (byte) (val >> 8 & 0xff);
            }
			
			i += skip;
    	}

		mstream.Write(bytes_data,0, size);
		
 		mstream.Close();
	}

	/// <summary>
	/// 録音データを圧縮する
	/// </summary>
	/// <returns>圧縮済みの音声データ</returns>
	/// <param name="audioClip">録音データ</param>
	/// <param name="target_frequency"> 
	/// 把音源变换成指定的频率大小
	/// 如果音源的频率比targetFrequency高
	/// 通过降频频率调整，可以减小音量。
	/// </param> 
	/// <param name="real_length">音频的录音时间</param> 
	public static CompressedAudio CompressAudio(AudioClip audioClip,int target_frequency = 22050,float real_length = -1)
	{
		// 音声的长度
		if (real_length == -1)
			real_length = audioClip.length;
		
		CompressedAudio audio_data = new CompressedAudio();

 		// The output rate starts as the lower of the clip rate and the target; the exact rate is set below.
 		audio_data.frequency = Mathf.Min(audioClip.frequency,target_frequency);

        // Multiplying by the channel count keeps only the first channel, so the result is mono, as
        // UncompressAudio expects.
        int skip = (int) ((float) Mathf.Max(audioClip.frequency,target_frequency) / (float) target_frequency + 0.5f) * audioClip.channels;
        audio_data.frequency = audioClip.frequency / (skip / audioClip.channels);

		//
		// 导入音频道cold
		//
		float[] sample_data = new float[(int) (audioClip.frequency * real_length * audioClip.channels)];
  		audioClip.GetData(sample_data,0);
	
		int sample_size = 0;
 		int offset = 0;

        // Downsamples in place. skip is at least 1, so the write position never passes the read
        // position.
        while (offset < sample_data.Length)
        {
            sample_data[sample_size++] = sample_data[offset];

            offset += skip;
        }

 		// Floor division. Example: 88200 floats with skip 4 gives 22050 samples.
 		audio_data.samples = sample_data.Length / skip;
        // Two 4-bit codes fit in each byte; with an odd sample count the last sample is dropped.
        audio_data.data = new byte[audio_data.samples / 2];
		
		//
		//  ADPCM format
        //
		IMAADPCM.ADPCMState state;      
        // Encoder and decoder both start from a fresh state (valprev 0, index 0), so data decodes
        // correctly only from its first byte.
        state = new IMAADPCM.ADPCMState();

 		int i = 0;
    	int index = 0;

		// Stopping at samples-1 keeps both reads of a pair within the counted samples.
		while (i < audio_data.samples-1 && index < audio_data.data.Length)
        {
			// For PCM 16bit depth to ADPCM 4bit
            byte low = IMAADPCM.encodeADPCM((short) (sample_data[i++] * WAV_16BIT_SCALE_FACTOR),ref state);
            byte high = IMAADPCM.encodeADPCM((short) (sample_data[i++] * WAV_16BIT_SCALE_FACTOR),ref state);

            // The first sample goes in the low nibble and the second in the high nibble;
            // UncompressAudio reads them in this order.
            audio_data.data[index++] = (byte) (high << 4 | low);
        }

		sample_data = null;

		return audio_data;
	}

	/// <summary>
	/// 压缩后的语音数据进行解压
	/// </summary>
	/// <returns>The compress.</returns>
	/// <param name="audio_data">語音格式變更済みの音声データ</param>
	public static AudioClip UncompressAudio(CompressedAudio audio_data)
	{
		// Empty or missing data gives null instead of a clip.
		if (audio_data == null || audio_data.samples == 0 || audio_data.data == null)
			return null;

		float[] sample_data = new float[audio_data.samples];

		// 16bit depth ADPCM format to PCM
		
		IMAADPCM.ADPCMState state; 
		state = new IMAADPCM.ADPCMState();

		// CompressAudio stores samples/2 bytes, so two writes per byte stay inside sample_data.
		for (int i = 0, index = 0; i < audio_data.data.Length && index < sample_data.Length; i++)
		{
			// For compress audio
            short low = IMAADPCM.decodeADPCM((byte) (audio_data.data[i] & 0xf),ref state);
            short high = IMAADPCM.decodeADPCM((byte) ((audio_data.data[i] >> 4) & 0xf),ref state);

            // -32767 ~ 32767 to -1.0f ~ 1.0f
			sample_data[index++] = low / WAV_16BIT_SCALE_FACTOR;
			sample_data[index++] = high / WAV_16BIT_SCALE_FACTOR;
		}
		
		// One channel, not 3D, not streamed, at the stored rate.
		AudioClip audio_clip = AudioClip.Create("voice",
		                                        audio_data.samples,
		                                        1,
		                                        audio_data.frequency,
		                                        false,false);
 		audio_clip.SetData(sample_data,0);
 		sample_data = null;

		return audio_clip;
	}
	
	/// <summary>
	/// 圧縮オーディオ データ
	/// </summary>
	public class CompressedAudio
	{
		/// <summary>
		///  オーディオ サンプリング レート
		/// </summary>
		public int frequency;

		/// <summary>
		/// サンプル数量
		/// </summary>
		public int samples;

		/// <summary>
		/// 音声データ
		/// </summary>
		public byte[] data;

		public CompressedAudio()
		{
		}

		/// <summary>
		/// 音声データのサイズを取得
		/// </summary>
		public int buffer_size
		{
			get
			{
				// The 8 matches the size of the two int fields. This throws if data is null.
				return 8 + this.data.Length;
			}
		}
	} // class CompressAudioData

} // class WaveAudio


/// <summary>
/// IMA ADPCM 圧縮エンコード法
/// 16ビットのサンプルを4ビット幅で圧縮している。
/// </summary>
public class IMAADPCM
{
 	/// <summary>
 	/// ステップ テーブル インデックスを調整する配列
 	/// </summary>
	static readonly int[] indexTable = new int[] 
	{
            -1, -1, -1, -1, 2, 4, 6, 8,         // 3 bit
            -1, -1, -1, -1, 2, 4, 6, 8          // 3 bit + sign (4bit)
    };
	
	/// <summary>
    ///  ステップ サイズ テーブル
	/// </summary>
	static readonly int[] stepsizeTable = new int[] 
	{
            7, 8, 9, 10, 11, 12, 13, 14, 16, 17,
            19, 21, 23, 25, 28, 31, 34, 37, 41, 45,
            50, 55, 60, 66, 73, 80, 88, 97, 107, 118,
            130, 143, 157, 173, 190, 209, 230, 253, 279, 307,
            337, 371, 408, 449, 494, 544, 598, 658, 724, 796,
            876, 963, 1060, 1166, 1282, 1411, 1552, 1707, 1878, 2066,
            2272, 2499, 2749, 3024, 3327, 3660, 4026, 4428, 4871, 5358,
            5894, 6484, 7132, 7845, 8630, 9493, 10442, 11487, 12635, 13899,
            15289, 16818, 18500, 20350, 22385, 24623, 27086, 29794, 32767 
	};
	
    /// <summary>
    /// Must be carried unchanged between calls. Encoder and decoder must see the same sequence of
    /// codes for their states to stay identical.
    /// </summary>
    public struct ADPCMState
    {
        public short valprev;
        public byte index;
    }

    /// <summary>
    /// IMA ADPCM デコード 
    /// </summary>
    /// <param name="input"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public static short decodeADPCM(byte input, ref ADPCMState state)
    {
        short sample;
        int index = state.index;
        // The step comes from the index before this code adjusts it; the encoder does the same.
        int step = stepsizeTable[index];
		int vpdiff = state.valprev;
        int code = input;
		
        // indexTable has 16 entries, so the full code including the sign bit indexes it. The
        // result is clamped to 0..88, the last stepsizeTable entry.
        index += indexTable[code];

		// UnityEngine.Mathf.Clamp: (value, min, max) 範囲外 -> min ... max 内 に丸める
        index = Mathf.Clamp(index,0,88);

        bool sign = (code & 8) == 8;
        
        code &= 7;
            
        // The magnitude is rebuilt as step/8, plus step, step/2 and step/4 for bits 4, 2 and 1.
        // Example: step 16 with code 5 gives 2 + 16 + 4 = 22.
        int diffq = step >> 3;
		
        if ((code & 4) == 4)
        {
			diffq += step;
        }

        if ((code & 2) == 2)
        {
			diffq += step >> 1;
        }

        if ((code & 1) == 1)
        {
			diffq += step >> 2;
		}
		
        if (sign)
        {
			vpdiff -= diffq;
        }
        else
        {
			vpdiff += diffq;
		}

		// 32768 ～ 32767 内に丸める 
	    vpdiff = Mathf.Clamp(vpdiff,-32768,32767);
	
		sample = (short) vpdiff;
		
		state.valprev = sample;
		state.index = (byte) index;
		
		return sample;
	}
	
	/// <summary>
    /// IMA ADPCM エンコード 
    /// </summary>
    /// <param name="input"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public static byte encodeADPCM(short input, ref ADPCMState state)
    {
        int index = state.index;
        int step = stepsizeTable[index];
        int valpred = state.valprev; 	
        int val = input;
        int delta;
        
        // Bit 8 of delta carries the sign; the magnitude is then compared against step, step/2 and
        // step/4.
        int diff = val - valpred;
        if (diff >= 0)
        {
            delta = 0;
        }
        else
        {
            delta = 8;
            diff = -diff;
        }
		
        // 二値化（2章８節参照） 
        // 下記の処理は直感的でわかりやすいのだが実は効率が悪い 
        // 効率のよいh下記の方法で実現するが理解するのは若干困難である 
        // まず差を4で割り、4未満ならステップを2で割る 
        // 次に差を2で割り、2未満かつ切り上げ値が１ならステップを1.5で割る 
        // 最後に切り上げ値が１ならステップを1.25で割り、ステップを用いて切り上げ値を得る 
        // この辺はエンコード側は少しラフでグレーキットとデコード側で補正してる 
        int tempStep = step;
        // tempStep >>= 1; =>  tempStep /= 2; に近い
        // ( 2進数 ) bit 演算だと１回に １ / 4 に引き下げることができる。
        if (diff >= tempStep)
        {
            // Example: step 16 and diff 21 set bit 4 (remainder 5), skip bit 2 and set bit 1,
            // giving delta 5, which is rebuilt as 22.
            delta |= 4;
            diff -= tempStep;
        }
        tempStep >>= 1;
        if (diff >= tempStep)
        {
            delta |= 2;
            diff -= tempStep;
        }
        tempStep >>= 1;
        if (diff >= tempStep)
        {
            delta |= 1;
        }
		
        // ２値化後のデータからデータを復元してバッファに保存 
        // この操作は難しいので式を見てそういうもんだと思って下さい 
        int vpdiff = step >> 3;
        if ((delta & 4) == 4)
        {
            vpdiff += step;
        }
        if ((delta & 2) == 2)
        {
            vpdiff += step >> 1;
        }
        if ((delta & 1) == 1)
        {
            vpdiff += step >> 2;
        }
        // [0] : ２値化した複合符号の１bit目を調べて「1」だったら負数と判定する 
        // [1] : バッファ内のデータを更新する 
        // [2] : 32768 ～ 32767 内に抑える 
        bool sign = (delta & 8) == 8;
        // valpred follows the decoded value, not the input, so the next prediction matches what
        // the decoder will hold.
        if (sign)
        {
            valpred -= vpdiff;
        }
		else
        {
            valpred += vpdiff;
        }

        // 32768 ～ 32767 内に丸める 
        if (valpred > 32767)
        {
            valpred = 32767;
        }
        else if (valpred < -32768)
        {
            valpred = -32768;
        }
		
        // ここは差があんまない幼稚な計算だが
        // 計算が速いのでこんな方法を使っている 
        // ((delta & 7) << 1) + 1) ... デコード側でこの式を使っていたのでこっち側もそうしたのだが過不足ない操作のハズ 
        index += indexTable[delta];
		
        // 0 ～ 88 内に丸める 
        if (index < 0)
        {
            index = 0;
        }
		
        if (index > 88)
        {
            index = 88;
        }
		
        state.valprev = (short) valpred;            
        state.index = (byte) (index);

        // Only the low 4 bits carry data; CompressAudio packs two codes per byte.
        return (byte) (delta & 0xf);
    }
} // class IMAADPCM
