/*
 * A singleton kept across scene loads that plays background music on two looping AudioSources and
 * crossfades between them. Effects go through a third AudioSource, through one-shot clips played
 * at a point, or through AudioCenter by sound indices loaded in advance. Each music slot pairs an
 * AudioSource with an AudioSourceInfo. Update reads its IsStop flag and Volume, fading a stopping
 * slot down until it is cleared and fading the active slot up to BGM_MaxVolume. PlayBGM puts the
 * new clip in whichever slot is stopped and marks the other slot as stopping. Every play method
 * returns early when the user's _IsSound setting is off.
 */
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager> {
    public enum BUTTONSOUND : int
    {
        SOUND_ONE,
        SOUND_TWO,
        SOUND_THREE
    }

public enum SOUNDTYPE : int
    {
        CLICK,          // 일반 버튼 누를 시
        MISSIONFAIL,
        MISSIONSUCCESS,
        RESULT,
        NUM
    }   

    /// <summary>
    /// Start overwrites both with new objects that wrap _bgmStorage1 and _bgmStorage2.
    /// </summary>
    public AudioSourceInfo      _bs1;
    public AudioSourceInfo      _bs2;

    AudioSource                 _bgmStorage1;
    AudioSource                 _bgmStorage2;
    AudioSource                 _EfmStorage;

    public AudioClip[]  _BGMClip;
    public AudioClip[]  _UnityClip;

    public AudioClip[] _CommonEffClip;

    int AndIndex_EFF_BUTTON_COMMON;
    int AndIndex_EFF_BUTTON_RIGHT;
    int AndIndex_EFF_BUTTON_WRONG;
    int AndIndex_EFF_BROKEN_BLOCK;
    int AndIndex_EFF_BROKEN_USER;
    int AndIndex_EFF_GAMEOVER;
    int AndIndex_EFF_GAMESTART;

    /// <summary>
    /// This is the upper limit for the active slot's fade-in. It is 0.75 normally and is eased down
    /// to 0.1875, a quarter of that, while InGameManager reports blur.
    /// </summary>
    float BGM_MaxVolume = 0.75f;
    void Start()
    {
        _bgmStorage1 = gameObject.AddComponent<AudioSource>();
        _bgmStorage1.loop = true;
        _bgmStorage2 = gameObject.AddComponent<AudioSource>();
        _bgmStorage2.loop = true;
        _EfmStorage  = gameObject.AddComponent<AudioSource>();

        // Both slots have to exist before PlayBGM runs, because it dereferences _bs1 and _bs2
        // without a null check.
        _bs1 = new AudioSourceInfo(1, true, 0, _bgmStorage1);
        _bs2 = new AudioSourceInfo(2, true, 0, _bgmStorage2);

        // The AudioCenter indices are loaded before the first BGM request.
        AndroidSoundInit();
        PlayBGM(BGMCLIP.BGM);       
    }

    protected override void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // While blurred, the limit drops by one per unscaled second and is then pinned at exactly
        // 0.1875, so the inequality check stops further decreases. From 0.75 this takes about 0.56
        // s.
        if (InGameManager.instance._IsBlur)
        {
            if (BGM_MaxVolume != 0.1875f)
            { 
                BGM_MaxVolume -= Time.unscaledDeltaTime;
            }

            if (BGM_MaxVolume <= 0.1875f)
            {
                BGM_MaxVolume = 0.1875f;
            }
          
        }
        else
        {
            // Leaving blur restores 0.75 at once. The active slot then climbs back at one unit per
            // scaled second.
            BGM_MaxVolume = 0.75f;
        }

        if (UserDataManager.instance.userInfo._IsSound)
        {
            if (_bs1 != null)
            {
                // The fading-out slot loses one unit per unscaled second. Clearing it stops the
                // source and drops its clip.
                if (_bs1.IsStop)
                {
                    //바뀌는 쪽
                    if (_bs1.Volume > 0)
                        _bs1.Volume -= Time.unscaledDeltaTime;

                    if (_bs1.Volume <= 0)
                    {
                        //clean bgmstorage
                        ClearbgmStorage(_bs1.ID);
                    }

                    _bgmStorage1.volume = _bs1.Volume;
                }
                else
                {
                    // The fade-in uses scaled Time.deltaTime, unlike the fade-out, so it stalls
                    // while timeScale is 0.
                    _bs1.Volume += Time.deltaTime;
                    if (_bs1.Volume > BGM_MaxVolume)
                        _bs1.Volume = BGM_MaxVolume;

                    _bgmStorage1.volume = _bs1.Volume;
                }
            }

            if (_bs2 != null)
            {
                if (_bs2.IsStop)
                {
                    //바뀌는 쪽
                    if (_bs2.Volume > 0)
                        _bs2.Volume -= Time.unscaledDeltaTime;

                    if (_bs2.Volume < 0)
                    {
                        //clean bgmstorage
                        ClearbgmStorage(_bs2.ID);
                    }

                    _bgmStorage2.volume = _bs2.Volume;
                }
                else
                {
                    _bs2.Volume += Time.deltaTime;
                    if (_bs2.Volume > BGM_MaxVolume)
                        _bs2.Volume = BGM_MaxVolume;

                    _bgmStorage2.volume = _bs2.Volume;
                }
            }
        }
        else
        {
            // With sound off, both slots are cleared every frame. Turning sound back on keeps the
            // music silent until PlayBGM is called again.
            ClearbgmStorage(_bs1.ID);
            ClearbgmStorage(_bs2.ID);
        }
    }

    /// <summary>
    /// Only ids 1 and 2 have an effect; any other number is ignored.
    /// </summary>
    public void ClearbgmStorage(int storagenum)
	{
        if(storagenum == 1)
		{
            _bs1.IsStop = true;
            _bs1.Volume = 0;
            _bgmStorage1.Stop();
            _bgmStorage1.clip = null;
        }
        else if(storagenum == 2)
		{
            _bs2.IsStop = true;
            _bs2.Volume = 0;
            _bgmStorage2.Stop();
            _bgmStorage2.clip = null;
        }
	}

    /// <summary>
    /// Loads the clip from a Resources path on every call and plays it at the given point through a
    /// temporary source.
    /// </summary>
    public void PlayEFM(string path , Vector3 position, float volume)
	{
        if(!UserDataManager.instance.userInfo._IsSound)
            return;

        AudioClip sound = Resources.Load(path) as AudioClip;

        AudioSource.PlayClipAtPoint(sound, position, volume);
	}

    /// <summary>
    /// Plays through AudioCenter by the index that AndroidSoundInit stored, the same way as
    /// PlayEFMForAndroid.
    /// </summary>
    public void PlayEFM(COMMONCLIP audioclip)
    {
        if (!UserDataManager.instance.userInfo._IsSound)
            return;
                
        AudioCenter.playSound(GetFindAndroidSoundIndex(audioclip));
    }

    public void PlayEFM(UNITYCLIP audioclip)
    {
        if (!UserDataManager.instance.userInfo._IsSound)
            return;
        // The enum value indexes _UnityClip directly, so the Inspector array order must match
        // UNITYCLIP.
        _EfmStorage.PlayOneShot(_UnityClip[(int)audioclip]);
    }

    public void PlayEFM(AudioClip sound)
    {
        if (!UserDataManager.instance.userInfo._IsSound)
            return;
        _EfmStorage.PlayOneShot(sound);
    }
    public void PlayEFM(AudioClip sound, Vector3 position, float volume)
    {
        if (!UserDataManager.instance.userInfo._IsSound)
            return;
        AudioSource.PlayClipAtPoint(sound, position, volume);
    }


    /// <summary>
    /// Plays at the world origin, with full volume unless one is given.
    /// </summary>
    public void PlayButtonEFM(AudioClip sound, float volume = 1)
    {
        if (!UserDataManager.instance.userInfo._IsSound)
            return;

        AudioSource.PlayClipAtPoint(sound, Vector3.zero, volume);
    }

    /// <summary>
    /// If slot 1 is stopped it takes the clip, otherwise slot 2 does if it is stopped, and if both
    /// are active nothing happens. Asking for the clip the active slot already has returns early,
    /// so repeated requests don't restart the track. The previous slot is marked stopping, so
    /// Update fades it out while the new one fades in.
    /// </summary>
    public void PlayBGM(BGMCLIP audioclip)
	{
        if (!UserDataManager.instance.userInfo._IsSound)
            return;
        if (_bs1.IsStop)
        {
            // The enum value indexes _BGMClip directly, so that array's order must match BGMCLIP.
            if (_bs2.bgmSource.clip == _BGMClip[(int)audioclip])
                return;

            if(!_bs2.IsStop)
                _bs2.IsStop = true;

            _bs1.bgmSource.clip = _BGMClip[(int)audioclip];

            _bs1.IsStop = false;

            // Play is called only when the source isn't already playing. loop was already set in
            // Start.
            if (!_bs1.bgmSource.isPlaying)
            {
                _bs1.bgmSource.Play();
                _bs1.bgmSource.loop = true;
            }
        }
        else if (_bs2.IsStop)
        {
            if (_bs1.bgmSource.clip == _BGMClip[(int)audioclip])
                return;

            if (!_bs1.IsStop)
                _bs1.IsStop = true;

            _bs2.bgmSource.clip = _BGMClip[(int)audioclip];

            _bs2.IsStop = false;

            if (!_bs2.bgmSource.isPlaying)
            {
                _bs2.bgmSource.Play();
                _bs2.bgmSource.loop = true;
            }
        }
	}

    /// <summary>
    /// Uses the same slot selection as the enum overload, with a clip supplied by the caller.
    /// </summary>
    public void PlayBGM(AudioClip audioclip)
    {
        if (!UserDataManager.instance.userInfo._IsSound)
            return;
        if (_bs1.IsStop)
        {
            if (_bs2.bgmSource.clip == audioclip)
                return;

            if (!_bs2.IsStop)
                _bs2.IsStop = true;

            _bs1.bgmSource.clip = audioclip;

            _bs1.IsStop = false;

            if (!_bs1.bgmSource.isPlaying)
            {
                _bs1.bgmSource.Play();
                _bs1.bgmSource.loop = true;
            }
        }
        else if (_bs2.IsStop)
        {
            if (_bs1.bgmSource.clip == audioclip)
                return;

            if (!_bs1.IsStop)
                _bs1.IsStop = true;

            _bs2.bgmSource.clip = audioclip;

            _bs2.IsStop = false;

            if (!_bs2.bgmSource.isPlaying)
            {
                _bs2.bgmSource.Play();
                _bs2.bgmSource.loop = true;
            }
        }
    }

    /// <summary>
    /// Maps a SOUNDTYPE to a Resources path. NUM, or any value without a case, leaves the path
    /// empty and nothing plays.
    /// </summary>
    public void playSound(SOUNDTYPE type)
    {

        string SoundPath = string.Empty;

        switch (type)
        {
            case SOUNDTYPE.CLICK:
                {
                    SoundPath = "Sound/u_click_b_ver2";
                    break;
                }

            case SOUNDTYPE.MISSIONFAIL:
                {
                    SoundPath = "Sound/Missionfinish";
                    break;
                }

            case SOUNDTYPE.MISSIONSUCCESS:
                {
                    SoundPath = "Sound/u_mission_success";
                    break;
                }

            case SOUNDTYPE.RESULT:
                {
                    SoundPath = "Sound/Result";
                    break;
                }
        }

        if (SoundPath.Length < 1)
        {
            return;
        }
        PlayEFM(SoundPath, Vector3.zero, 1.0f);
    }

    /// <summary>
    /// Must run before any AudioCenter playback, because until then every index field still holds
    /// 0. Start calls it.
    /// </summary>
    public void AndroidSoundInit()
    {
        AndIndex_EFF_BUTTON_COMMON = AudioCenter.loadSound("btn3.wav");
        AndIndex_EFF_BUTTON_RIGHT = AudioCenter.loadSound("btn1.wav");
        AndIndex_EFF_BUTTON_WRONG = AudioCenter.loadSound("btn2.wav");       
        AndIndex_EFF_BROKEN_BLOCK = AudioCenter.loadSound("broken1.wav");
        AndIndex_EFF_BROKEN_USER = AudioCenter.loadSound("broken2.wav");
        AndIndex_EFF_GAMEOVER = AudioCenter.loadSound("gameover.wav");
        AndIndex_EFF_GAMESTART = AudioCenter.loadSound("gamestart.wav");
    }

    /// <summary>
    /// Returns -1 for a clip that has no case here.
    /// </summary>
    int GetFindAndroidSoundIndex(COMMONCLIP clip)
    {
        int index = -1;
        switch (clip)
        {
            case COMMONCLIP.EFF_BUTTON_COMMON:
                index = AndIndex_EFF_BUTTON_COMMON;
                break;
            case COMMONCLIP.EFF_BUTTON_RIGHT:
                index = AndIndex_EFF_BUTTON_RIGHT;
                break;
            case COMMONCLIP.EFF_BUTTON_WRONG:
                index = AndIndex_EFF_BUTTON_WRONG;
                break;
            case COMMONCLIP.EFF_BROKEN_BLOCK:
                index = AndIndex_EFF_BROKEN_BLOCK;
                break;
            case COMMONCLIP.EFF_BROKEN_USER:
                index = AndIndex_EFF_BROKEN_USER;
                break;
            case COMMONCLIP.EFF_GAMEOVER:
                index = AndIndex_EFF_GAMEOVER;
                break;
            case COMMONCLIP.EFF_GAMESTART:
                index = AndIndex_EFF_GAMESTART;
                break;
        }
        return index;
    }


    public void PlayEFMForAndroid(COMMONCLIP clip)
    {
        if (!UserDataManager.instance.userInfo._IsSound)
            return;

        AudioCenter.playSound(GetFindAndroidSoundIndex(clip));
    }
}
