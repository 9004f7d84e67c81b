/*
 * Plays background music and one-shot sounds on AudioSources added to its own GameObject: 32
 * pooled sound sources plus one music source. Clips come from asset bundles loaded through a queue
 * that Update drains one coroutine at a time; Load stores each clip in the dictionary for its type
 * and, when asked, starts it on the source reserved at request time. Scene music draws tracks from
 * a pick list with loop counts, a gap between tracks and volume fades, driven each frame by
 * UpdateMusic from the mode set by PlayMusic(EMUSIC_TYPE). UpdateSound stops timed sounds when
 * their time runs out, and names that failed to load are refused afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 音效管理器  
/// 只需要将本脚本附加到场景根节点上  
/// </summary>  
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Size of the sound pool; PlaySound returns -1 when every source is busy.
	/// </summary>
	public const int MAX_AUDIOSOURCE_COUNT = 32;
	/// <summary>
	/// Drives UpdateMusic; set by PlayMusic(EMUSIC_TYPE) and reset to the stop mode by
	/// SetSceneMusics.
	/// </summary>
	EMUSIC_TYPE currentMusicMode;
	//播放持续音效的 AudioSource
	public AudioSource musicSource = null;
	public AudioSource voiceSource = null;
	//播放一次性音效的 AudioSource
	AudioSource[] soundSources = new AudioSource[MAX_AUDIOSOURCE_COUNT];
	//AudioSource是否被使用中
	bool[] sourceOccupy = new bool[MAX_AUDIOSOURCE_COUNT];
	//音乐音量
	private float musicVol = 1.0f;
	//音效音量
	private float soundVol = 1.0f;
	/// <summary>
	/// Gap in seconds before the next scene track, copied into stopMusicTime each time a track
	/// starts.
	/// </summary>
	private float sceneMusicDelay = 0;
	private EMUSIC_PLAY_MODE musicPlayMode = EMUSIC_PLAY_MODE.EMUSIC_PLAY_RANDOM;
	
	/// <summary>
	/// playMusicTime is when the last track was requested; stopMusicTime counts down the gap
	/// between scene tracks.
	/// </summary>
	private float playMusicTime = 0f;
	private float stopMusicTime = 0f;
	/// <summary>
	/// True from a music play request until its load finishes, so a second request cannot overlap
	/// it.
	/// </summary>
	private bool isSwitching = false;
	/// <summary>
	/// Track cycling in scene mode; its loopTimes holds the plays left.
	/// </summary>
	private MusicItem currMusic = null;
	
	/// <summary>
	/// Pending loads, started one at a time by Update.
	/// </summary>
	Queue<LoadItem> loadList = new Queue<LoadItem>();
	List<MusicItem> bgMusicList = new List<MusicItem>();
	/// <summary>
	/// Pick lists: a chosen track is removed, and an empty list refills from the full list, so
	/// every track plays before any repeats.
	/// </summary>
	List<MusicItem> bgMusicChoose = new List<MusicItem>();
	List<MusicItem> spMusicList = new List<MusicItem>();
	List<MusicItem> spMusicChoose = new List<MusicItem>();
	
	/// <summary>
	/// Timed sounds; removeList collects finished ones because soundItems cannot change while it is
	/// being enumerated.
	/// </summary>
	List<SoundPlayEvent> soundItems = new List<SoundPlayEvent>();
	List<SoundPlayEvent> removeList = new List<SoundPlayEvent>();
	
	class LoadItem
	{
		public string name;
		public EAUDIO_TYPE audioType;
		public bool autoPlay;
		public float start;
		public int source;
		public float remain;
		
		public LoadItem(string name, EAUDIO_TYPE audioType, bool autoPlay, float start = 0f, int source = 0, float remain = 0f)
		{
			this.name = name;
			this.audioType = audioType;
			this.autoPlay = autoPlay;
			this.start = start;
			this.source = source;
			this.remain = remain;
		}
	}
	
	/// <summary>  
	/// 音效信息  
	/// </summary>  
	public class AudioInfo
	{
		public AudioClip audioClip = null;
		public AssetBundle assetBundle = null;
		/// <summary>
		/// lastPlay is the time the sound ends, or the negative remain value for an endless loop.
		/// </summary>
		public float lastPlay = 0;
		public string name = string.Empty;
	}
	Dictionary<string,AudioInfo> uiSoundDictionary = new Dictionary<string, AudioInfo>();
	Dictionary<string, AudioInfo> soundDictionary = new Dictionary<string, AudioInfo>();
	Dictionary<string, AudioInfo> musicDictionary = new Dictionary<string, AudioInfo>();
	/// <summary>
	/// Names whose bundle failed to load; PlaySound refuses them and scene music skips them.
	/// </summary>
	List<string> loadFailedList = new List<string>();
	
	/// <summary>
	/// Set by PlayMusic(EMUSIC_TYPE); modes other than scene and finish act in UpdateMusic only on
	/// the frame after it is set.
	/// </summary>
	private bool musicDirty = false;
	
	private class MusicItem
	{
		public string name = string.Empty;
		public int loopTimes = 1;
		/// <summary>
		/// Stays true until the fade-in has completed.
		/// </summary>
		public bool starting = true;
		public float startTime = 0;
		public float fadeIn = 0;
		public float fadeOut = 0;
		
		public MusicItem(string name, int loopTimes, float startTime = 0, float fadeIn = 0, float fadeOut = 0)
		{
			this.name = name;
			this.loopTimes = loopTimes;
			this.startTime = startTime;
			this.fadeIn = fadeIn;
			this.fadeOut = fadeOut;
		}
		
		/// <summary>
		/// The copy leaves starting true, so each pick fades in afresh.
		/// </summary>
		public MusicItem(MusicItem source)
		{
			name = source.name;
			loopTimes = source.loopTimes;
			fadeIn = source.fadeIn;
			fadeOut = source.fadeOut;
		}
	}
	
	private class SoundPlayEvent
	{
		public int source = -1;
		public float remain = -1f;
		
		public SoundPlayEvent(int s, float t){ source = s; remain = t; }
	}
	
	/// <summary>
	/// Keyed by material type; the first entry per type wins and later duplicates are ignored.
	/// </summary>
	public static Dictionary<byte, MaterialSound> materialSound = new Dictionary<byte, MaterialSound>();
	public class MaterialSound
	{
		public byte materialType = 1;
		public string soundName = string.Empty;
		public float soundDuration = -1.0f;
	}
	public static void LoadMaterialSound(Message msg)
	{
		short amount = msg.GetShort();
		for (int i=0;i<amount;i++)
		{
			MaterialSound ms = new MaterialSound();
			ms.materialType = msg.GetByte();
			ms.soundName = msg.GetString();
			ms.soundDuration = msg.GetFloat();
			
			if (!materialSound.ContainsKey(ms.materialType))
				materialSound.Add(ms.materialType, ms);
		}
	}
	
	public static void LoadMaterialSoundFromDat()
	{
		FileIO file = new FileIO("d", "ti_caizhi_yinxiao", true);
		if (file.CheckFile())
		{
			short amount = file.GetShort();
			for (int i=0;i<amount;i++)
			{
				MaterialSound ms = new MaterialSound();
				ms.materialType = file.GetByte();
				// The string field is read and discarded; the sound name comes from the skill
				// resource table by id and stays empty for an unknown id.
				file.GetString();
				int skillId = file.GetInt();
				if (Control.skillManager.AllResources.ContainsKey(skillId))
					ms.soundName = Control.skillManager.AllResources[skillId];
				else
					ms.soundName = string.Empty;
				ms.soundDuration = file.GetFloat();
				
				if (!materialSound.ContainsKey(ms.materialType))
					materialSound.Add(ms.materialType, ms);
			}
		}
		file.Close();
	}
	
	/// <summary>  
	/// 初始化  
	/// </summary>  
	void Start()
	{
		
		// One AudioSource per pool slot, all on this object.
		for (int i = 0; i < soundSources.Length; i++)
		{
			soundSources[i] = this.gameObject.AddComponent<AudioSource>();
		}
		// musicSource must exist before LoadSoundValue, because the musicVolume setter writes to
		// it.
		musicSource = this.gameObject.AddComponent<AudioSource>();
		LoadSoundValue();
		LoadMaterialSoundFromDat();
	}
	
	//获取音效音乐和声音的设置参数
	public void LoadSoundValue()
	{
		bool isMusic = Config.GetIsMusic();
		bool isSoundEffect = Config.GetIsSoundEffect();
		if (isMusic)
		{
			// Goes through the property, so musicSource.volume changes too; the sound volume is
			// only stored and is applied when each sound starts.
			musicVolume = 1.0f;
		}
		else
		{
			musicVolume = 0f;
		}
		
		if (isSoundEffect)
		{
			soundVol = 1.0f;	
		}
		else
		{
			soundVol = 0f;
		}
	}
	
	/// <summary>  
	/// 背景音量（0 —— 1）  
	/// </summary>  
	public float musicVolume
	{
		set 
		{ 
			this.musicVol = value;
			musicSource.volume = musicVol;

		} 
		get { return this.musicVol; }
	}

	/// <summary>  
	/// 音效音量（0 —— 1）  
	/// </summary>  
	public float soundVolume
	{
		set 
		{ 
			soundVol = value;
			// Applies the new volume to all pooled sources at once.
			foreach(AudioSource s in soundSources){
				s.volume = this.soundVol;
			}
		}
		get { return this.soundVol; }
	}
	
	void Update()
	{
		UpdateSound();
		UpdateMusic();
		
		// Only one load coroutine runs at a time; Load clears isLoading when it ends.
		if (!isLoading && loadList.Count > 0)
		{
			LoadItem load = loadList.Dequeue();
			isLoading = true;
			StartCoroutine(Load(load.name, load.audioType, load.autoPlay, load.start, load.source, load.remain));
		}
	}
	
	void UpdateSound()
	{
		if (soundItems.Count < 1)
			return;
		
		foreach (SoundPlayEvent item in soundItems)
		{
			// remain counts down each frame, and below 0 the source is stopped.
			item.remain -= Time.deltaTime;
			if (item.remain < 0f)
			{
				StopSound(item.source);
				removeList.Add(item);
			}
		}
		foreach (SoundPlayEvent item in removeList)
		{
			soundItems.Remove(item);
		}
		removeList.Clear();
	}
	
	void UpdateMusic()
	{
		// Scene and finish modes are checked every frame; other modes act only on the frame after
		// musicDirty is set.
		if (!musicDirty && currentMusicMode != EMUSIC_TYPE.EMUSIC_SCENE && currentMusicMode != EMUSIC_TYPE.EMUSIC_FINISH)
			return;
		
		switch (currentMusicMode)
		{
			case EMUSIC_TYPE.EMUSIC_SCENE:
			{
				if (!musicSource.isPlaying && !isSwitching)
				{
					// Between tracks the gap countdown runs; once it reaches 0 the next track is
					// picked, and it starts on a later frame through the else branch.
					if (currMusic == null || currMusic.loopTimes == 0)
					{
						stopMusicTime -= Time.deltaTime;
						if (stopMusicTime <= 0 && bgMusicList.Count > 0)
						{
							if (bgMusicChoose.Count < 1)
								bgMusicChoose = new List<MusicItem>(bgMusicList);

							int index = 0;
							// EMUSIC_PLAY_RANDOM takes a random pick; every other mode takes the
							// first remaining entry.
							if (musicPlayMode == EMUSIC_PLAY_MODE.EMUSIC_PLAY_RANDOM)
								index = UnityEngine.Random.Range(0, bgMusicChoose.Count);
							
							currMusic = new MusicItem(bgMusicChoose[index]);
							
							bgMusicChoose.RemoveAt(index);
							
							// A track that failed before gets 0 plays, so a new pick follows on
							// the next frame.
							if (loadFailedList.Contains(currMusic.name))
							{
								currMusic.loopTimes = 0;
							}
						}
					}
					else
					{
						// Each start uses up one play; a track with loopTimes 2 plays twice before
						// the next pick.
						PlayMusic(currMusic.name, false, 0f);
						--currMusic.loopTimes;
					}
				}
				else
				{
					MusicFadeUpdate();
				}
				break;
			}
			case EMUSIC_TYPE.EMUSIC_FINISH:
			{
				// The finish track starts once on the change frame; more than a second later, once
				// it has stopped, scene music resumes.
				if (musicDirty)
				{
					currMusic = null;
					PlayMusic("ui/sg_yy_tongguan", false, 0f);
				}
				else if (Time.time - playMusicTime > 1.0f && (!musicSource.isPlaying))
				{
					PlayMusic(EMUSIC_TYPE.EMUSIC_SCENE);
				}
				break;
			}
			// Loops a random special track; currMusic is null, so no fades apply.
			case EMUSIC_TYPE.EMUSIC_BOSS:
			{
				currMusic = null;
				if (spMusicList.Count > 0)
				{
					PlayMusic(spMusicList[UnityEngine.Random.Range(0, spMusicList.Count)].name, true, 0f);
				}
				break;
			}
			case EMUSIC_TYPE.EMUSIC_LOGIN:
			{
				currMusic = null;
				PlayMusic("ui/sg_yy_denglujiemian", true, 0f);
				break;
			}
			case EMUSIC_TYPE.EMUSIC_ROLE:
			{
				break;
			}
			case EMUSIC_TYPE.EMUSIC_STOP:
			{
				currMusic = null;
				StopMusic();
				break;
			}
		}
		musicDirty = false;
	}
	
	void MusicFadeUpdate()
	{
		if (currMusic == null || (!musicSource.isPlaying))
			return;
		
		// ratio is played time divided by fadeIn, so with fadeIn 10 and 4 s played the volume is
		// 0.4 of musicVolume; on the last play it is time left divided by fadeOut, so 5 s before
		// the end with a 20 s fade it is 0.25.
		float ratio = 1f;
		
		if (currMusic.starting)
		{
			ratio = musicSource.time / currMusic.fadeIn;
			if (ratio > 1f)
			{
				ratio = 1f;
				currMusic.starting = false;
			}
		}
		else if (currMusic.loopTimes == 0)
		{
			float leftTime = musicSource.clip.length - musicSource.time;
			ratio = leftTime / currMusic.fadeOut;
			if (ratio > 1f)
				ratio = 1f;
		}
		
		musicSource.volume = ratio * musicVolume;
	}
	
	/// <summary>
	/// Replaces both track lists, stops the music and sets the stop mode; a later
	/// PlayMusic(EMUSIC_TYPE.EMUSIC_SCENE) starts the cycle.
	/// </summary>
	public void SetSceneMusics(string[] bgMusics, string[] spMusics, EMUSIC_PLAY_MODE playMode = EMUSIC_PLAY_MODE.EMUSIC_PLAY_RANDOM, float playDelay = 0)
	{
		StopMusic();
		
		bgMusicList.Clear();
		spMusicList.Clear();
		bgMusicChoose.Clear();
		spMusicChoose.Clear();
		
		if (bgMusics != null)
		{
			foreach (string music in bgMusics)
			{
				// Entries are "name" or "name:count"; "town:3" plays town three times per pick,
				// and a missing or non-numeric count keeps the default of 2, or -1 for special
				// tracks.
				string[] info = music.Split(new char[]{':'});
				int loopTimes = 2;
				if (info == null || info.Length < 1 || info[0].Length < 1)
					continue;
				
				if (info.Length > 1)
				{
					try
					{
						loopTimes = int.Parse(info[1]);
					}
					catch (System.FormatException) { }
				}

				// Scene tracks fade in over 10 s and fade out over 20 s.
				MusicItem item = new MusicItem(info[0], loopTimes, 0, 10f, 20f);
				bgMusicList.Add(item);
				bgMusicChoose.Add(item);
			}
		}
		
		if (spMusics != null)
		{
			foreach (string music in spMusics)
			{
				string[] info = music.Split(new char[]{':'});
				int loopTimes = -1;
				if (info == null || info.Length < 1 || info[0].Length < 1)
					continue;
				
				if (info.Length > 1)
				{
					try
					{
						loopTimes = int.Parse(info[1]);
					}
					catch (System.FormatException) { }
				}

				MusicItem item = new MusicItem(info[0], loopTimes, 0, 10f, 20f);
				spMusicList.Add(item);
				spMusicChoose.Add(item);
			}
		}
		
		currentMusicMode = EMUSIC_TYPE.EMUSIC_STOP;
		
		musicPlayMode = playMode;
		sceneMusicDelay = playDelay;
		currMusic = null;
	}
	
	public void PlayMusic(EMUSIC_TYPE musicType)
	{
		// Asking for the current mode again does nothing.
		if (currentMusicMode == musicType)
			return;
		
		// A zero gap lets the first scene track be picked at once.
		stopMusicTime = 0;
		StopMusic();
		musicDirty = true;
		
		currentMusicMode = musicType;
				
		if (musicSource != null)
		{
			if (currentMusicMode == EMUSIC_TYPE.EMUSIC_SCENE)
			{
				// Scene mode starts silent, and MusicFadeUpdate sets the volume while a track
				// plays.
				musicSource.volume = 0;
			}
			else
			{
				musicSource.volume = this.musicVolume;
			}
		}
	}
	
	public void LoadUISounds(string[] uiSounds)
	{
		foreach (string name in uiSounds)
		{
			LoadSound(name, EAUDIO_TYPE.EAUDIO_UI, false);
		}
	}
	
	private void ClearUISounds()
	{
		foreach (AudioInfo info in uiSoundDictionary.Values)
		{
			info.audioClip = null;
			info.assetBundle.Unload(true);
		}
		uiSoundDictionary.Clear();
	}
	
	/// <summary>
	/// Plays only UI sounds that are already loaded, on the first idle source, and returns its
	/// index or -1.
	/// </summary>
	public int PlayUISound(string name, bool loop = false)
	{
		if (!uiSoundDictionary.ContainsKey(name))
		{
			return -1;
		}
		for (int i = 0; i < soundSources.Length; ++i)
		{
			if (!soundSources[i].isPlaying)
			{
				soundSources[i].volume = this.soundVolume;
				soundSources[i].clip = uiSoundDictionary[name].audioClip;
				soundSources[i].loop = loop;
				soundSources[i].Play();
				return i;
			}
		}
		return -1;
	}
	
	/// <summary> 
	/// 播放音效
	/// name:音效名
	/// </summary> 
	public int PlaySound(string name, float start = 0f, float remain = 0f)
	{
		return PlaySound(name, false, start, remain);
	}
	
	private int PlaySound(string name, bool loop, float start = 0f, float remain = 0f)
	{
		// Refused: an empty name, a start past a positive remain, or a name that failed to load.
		if (name == null || name.Length < 1 || remain > 0f && start > remain || loadFailedList.Contains(name))
			return -1;
		
		int source = -1;
		for (int i = 0; i < MAX_AUDIOSOURCE_COUNT; ++i)
		{
			// A source is free only when it is idle and not reserved for a pending load.
			if (!soundSources[i].isPlaying && !sourceOccupy[i])
			{
				source = i;
				break;
			}
		}
		if (source < 0)
		{
			return -1;
		}
		sourceOccupy[source] = true;
		
		if (soundDictionary.ContainsKey(name))
		{
			soundSources[source].volume = this.soundVolume;
			soundSources[source].clip = soundDictionary[name].audioClip;
			// remain decides looping: 0 plays the clip once, a value up to the clip length plays
			// once and UpdateSound cuts it at remain, a longer value loops until cut, and a
			// negative value loops with no end. With a 4 s clip, remain 6 loops and stops at 6 s.
			if (remain > soundSources[source].clip.length || remain < 0f)
				soundSources[source].loop = true;
			else
				soundSources[source].loop = false;
			soundSources[source].Play();
			soundSources[source].time = start;
			sourceOccupy[source] = false;
			
			if (remain == 0f)
			{
				soundDictionary[name].lastPlay = Time.time + soundSources[source].clip.length;
			}
			else if (remain > 0f)
			{
				soundDictionary[name].lastPlay = Time.time + remain;
				soundItems.Add(new SoundPlayEvent(source, remain));
			}
			else
			{
				soundDictionary[name].lastPlay = remain;
			}
		}
		else
		{
			// Not loaded yet: the source stays reserved, its index is returned now, and Load
			// starts the clip when it arrives.
			LoadSound(name, EAUDIO_TYPE.EAUDIO_SOUND, true, start, source, remain);
		}
		return source;
	}
	
	/// <summary>  
	/// 播放音效  
	/// </summary>  
	public int PlaySound(AudioClip clip, float start = 0f, float remain = 0f)
	{
		if (clip == null)
			return -1;
		
		int source = -1;
		for (int i = 0; i < MAX_AUDIOSOURCE_COUNT; ++i)
		{
			if (!soundSources[i].isPlaying && !sourceOccupy[i])
			{
				source = i;
				break;
			}
		}
		if (source < 0)
		{
			return -1;
		}
		
		soundSources[source].volume = this.soundVolume;
		soundSources[source].clip = clip;
		if (remain > soundSources[source].clip.length || remain < 0f)
			soundSources[source].loop = true;
		else
			soundSources[source].loop = false;
		soundSources[source].Play();
		soundSources[source].time = start;
		sourceOccupy[source] = false;
		
		if (remain > 0f)
		{
			soundItems.Add(new SoundPlayEvent(source, remain));
		}
		
		return source;
	}
	
	public void StopSound(int source)
	{
		// Out-of-range indexes, such as the -1 returned on failure, are ignored.
		if (source < 0 || source >= MAX_AUDIOSOURCE_COUNT)
			return;
		
		soundSources[source].Stop();
	}
	
	/// <summary>  
	/// 播放背景音乐  
	/// </summary>  
	private void PlayMusic(string name, bool loop, float start)
	{
		if (name == null || name.Length < 1)
			return;
		
		// A pending music load blocks new requests until it finishes.
		if (isSwitching)
			return;
		
		isSwitching = true;
		
		// StopMusic also releases the loaded music clips and their bundles.
		StopMusic();
		if (musicDictionary.ContainsKey(name))
		{
			musicSource.volume = musicVolume;
			musicSource.clip = musicDictionary[name].audioClip;
			musicSource.loop = loop;
			musicSource.Play(); 
			musicSource.time = start;
			stopMusicTime = sceneMusicDelay;
			isSwitching = false;
		}
		else
		{
			// A looping request is passed as remain -1, which Load turns into looping.
			LoadSound(name, EAUDIO_TYPE.EAUDIO_MUSIC, true, start, 0, loop ? -1f : 0f);
		}
		playMusicTime = Time.time;
	}
	
	public float CurrentMusicTime()
	{
		if (musicSource == null || musicSource.clip == null)
			return 0f;
		
		return musicSource.time;
	}
	
	/// <summary>
	/// Stops playback and releases every loaded music clip and bundle.
	/// </summary>
	private void StopMusic()
	{
		musicSource.Stop();
		musicSource.clip = null;
		foreach (AudioInfo info in musicDictionary.Values)
		{
			Destroy(info.audioClip);
			info.assetBundle.Unload(true);
		}
		musicDictionary.Clear();
	}

	/// <summary>  
	/// 停止一个特定的音频  
	/// </summary>  
	/// <param name="name">音频名称</param>  
	public void UnLoadSound(string name)
	{
		// Stops any source using that clip, then releases its bundle and entry.
		if (name == null || name.Length < 1)
			return;
		
		foreach (AudioSource source in soundSources)
		{
			if (source.clip != null && source.clip.name == name)
			{
				source.Stop();
				source.clip = null;
			}
		}
		
		if (soundDictionary.ContainsKey(name))
		{
			soundDictionary[name].audioClip = null;
			soundDictionary[name].assetBundle.Unload(true);
			soundDictionary.Remove(name);
		}
	}
	
	/// <summary>  
    /// 清空所有加载的音乐  
    /// </summary>  
    public void ClearAllAudio()
    {
		// Queued loads will never run now, so their reserved sources and the music switching flag
		// are released here.
		foreach (LoadItem item in loadList)
		{
			if (item.audioType == EAUDIO_TYPE.EAUDIO_SOUND)
				sourceOccupy[item.source] = false;
			else if (item.audioType == EAUDIO_TYPE.EAUDIO_MUSIC)
				isSwitching = false;
		}
		loadList.Clear();
		
        foreach (AudioSource source in soundSources)
		{
			source.Stop();
			source.clip = null;
		}
		musicSource.Stop();
		musicSource.clip = null;
		
        foreach (AudioInfo info in soundDictionary.Values)
        {
            info.audioClip = null;
			info.assetBundle.Unload(true);
        }
        soundDictionary.Clear();
		
		foreach (AudioInfo info in musicDictionary.Values)
		{
			info.audioClip = null;
			info.assetBundle.Unload(true);
		}
		musicDictionary.Clear();
    }

	private void OnApplicationQuit()
	{
		ClearAllAudio();
		ClearUISounds();
	}
	
	bool isLoading = false;
	
	/// <summary>
	/// Only queues the request; Update starts it later.
	/// </summary>
	void LoadSound(string name, EAUDIO_TYPE audioType, bool autoPlay, float start = 0f, int source = 0, float remain = 0f)
	{
		loadList.Enqueue(new LoadItem(name, audioType, autoPlay, start, source, remain));
	}
	
    /// <summary>  
    /// 装载音频  
    /// </summary>  
    private IEnumerator Load(string name, EAUDIO_TYPE audioType, bool autoPlay, float start, int source = 0, float remain = 0f)
    {
        Dictionary<string, AudioInfo> audioDictionarys = null;
		switch (audioType)
		{
			case EAUDIO_TYPE.EAUDIO_SOUND:
				audioDictionarys = this.soundDictionary;
				break;
			case EAUDIO_TYPE.EAUDIO_MUSIC:
				audioDictionarys = this.musicDictionary;
				break;
			case EAUDIO_TYPE.EAUDIO_UI:
				audioDictionarys = this.uiSoundDictionary;
				break;
		}
		
        // Names already in the dictionary are not fetched again.
        if (!audioDictionarys.ContainsKey(name))
        {
            //加载音频文件
            string fileUrl = Resource.R_DIR + "au/" + name;
            WWW www = new WWW(fileUrl);
            yield return www;
            // On failure the name goes to loadFailedList.
            if (www.error == null && www.assetBundle != null)
            {
                AssetBundle ab = www.assetBundle;

                AudioInfo audioInfo = new AudioInfo();
                audioInfo.assetBundle = ab;
                // 获取音频片段
                audioInfo.audioClip = (AudioClip)ab.mainAsset;
                audioInfo.name = name;
                // The clip takes the request name so UnLoadSound can match sources by clip name.
                audioInfo.audioClip.name = audioInfo.name;
                audioDictionarys.Add(name, audioInfo);

                //是否自动播放
                if (autoPlay)
                {
					if (audioType == EAUDIO_TYPE.EAUDIO_SOUND)
					{
		                soundSources[source].volume = this.soundVolume;
						soundSources[source].clip = audioInfo.audioClip;
						// Same looping rule as PlaySound.
						if (remain > soundSources[source].clip.length || remain < 0f)
							soundSources[source].loop = true;
						else
							soundSources[source].loop = false;
		                soundSources[source].Play();
						soundSources[source].time = start;
						
						if (remain == 0f)
						{
							audioInfo.lastPlay = Time.time + soundSources[source].clip.length;
						}
						else if (remain > 0f)
						{
							soundItems.Add(new SoundPlayEvent(source, remain));
							audioInfo.lastPlay = Time.time + remain;
						}
						else
						{
							audioInfo.lastPlay = remain;
						}
					}
					else
					{
						musicSource.volume = musicVolume;
						musicSource.clip = musicDictionary[name].audioClip;
						if (remain > musicSource.clip.length || remain < 0f)
							musicSource.loop = true;
						else
							musicSource.loop = false;
						musicSource.Play();
						musicSource.time = start;
						// The gap countdown restarts for the next scene track.
						stopMusicTime = sceneMusicDelay;
					}
                }
            }
			else
			{
				loadFailedList.Add(name);
			}
			// Clears the music switching flag whether or not the load succeeded.
			isSwitching = false;
        }
		// Releases the source reserved by PlaySound.
		sourceOccupy[source] = false;
		isLoading = false;
    }
};
