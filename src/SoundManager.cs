/*
 * Plays background music, sound effects and voice clips from one persistent Unity object, with
 * levels and mute flags held in a SoundVolume. Awake sorts the inspector-assigned clips into three
 * keyed dictionaries and creates an intro and a looping music source, eight effect sources and a
 * voice source. Update copies the volume and mute state onto every source each frame, so a change
 * to volume takes effect on the next frame. The play methods look clips up by key, and the destroy
 * methods stop any source using a clip before destroying it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Mobage;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class SoundVolume
{
    public float BGM = 1;
    public float Voice = 1;
    public float SE = 1;
    
    /// <summary>
    /// Mute flags are kept as 1 or 0, and each setter writes its flag to EncryptedPlayerPrefs at
    /// once under its own key.
    /// </summary>
    int _muteBGM;
    int _muteVOICE;
    int _muteSE;

    public bool MuteBGM
    {
        get { return _muteBGM == 1; }
        set
        {
            _muteBGM = value ? 1 : 0;
            EncryptedPlayerPrefs.SetInt ("BGMMutedKey",  _muteBGM);
        }
    }

    public bool MuteVOICE
    {
        get { return _muteVOICE == 1; }
        set
        {
            _muteVOICE = value ? 1 : 0;
            EncryptedPlayerPrefs.SetInt ("VOICEMutedKey", _muteVOICE);
        }
    }

    public bool MuteSE
    {
        get { return _muteSE == 1; }
        set
        {
            _muteSE = value ? 1 : 0;
            EncryptedPlayerPrefs.SetInt ("SEMutedKey",  _muteSE);
        }
    }

    /// <summary>
    /// The mute flags are restored through the setters, so each value read is written straight
    /// back. Any stored value other than 1 gives false.
    /// </summary>
    public void Initialize ()
    {
        BGM = 0.3f;
        Voice = 1.0f;
        SE = 0.3f;

        MuteBGM = EncryptedPlayerPrefs.GetInt("BGMMutedKey") == 1 ? true : false;
        MuteSE = EncryptedPlayerPrefs.GetInt("SEMutedKey") == 1 ? true : false;
        MuteVOICE = EncryptedPlayerPrefs.GetInt("VOICEMutedKey") == 1 ? true : false;
    }

}

public class SoundManager : MonoBehaviour
{

    //インスタンス
    protected static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            // The instance is found lazily on first access. If no SoundManager exists, an error is
            // logged and null is returned.
            if (instance == null)
            {
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
                if (instance == null)
                {
                    Debug.LogError("SoundManager Instance Error");
                }
            }
            return instance;
        }
    }

    public SoundVolume volume;

    AudioSource BGMintro;
    AudioSource BGMsource;
    AudioSource VoiceSource;
    AudioSource[] SEsources = new AudioSource[8];
    public AudioClip[] Embeded;
    public Dictionary<string, AudioClip> BGM = new Dictionary<string, AudioClip>();
    public Dictionary<string, AudioClip> SE = new Dictionary<string, AudioClip>();
    public Dictionary<string, AudioClip> Voices = new Dictionary<string, AudioClip>();

    // プレイヤーの会話ボイスパターン
    int[] playerVoicePatterns = new int[]{
        6,6,4,3,4,4,6,3,2,2,2,2,2,2,2,5,1,8,5,4,5,4,5,5,6,4,5,5
    };

    void Awake()
    {
        // More than one tagged object means one already exists, so this one is destroyed. Destroy
        // takes effect later in the frame, so the rest of Awake still runs on the duplicate.
        GameObject[] soundManagers = GameObject.FindGameObjectsWithTag("SoundManager");
        if (soundManagers.Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        BGMintro = gameObject.AddComponent<AudioSource>();
        BGMsource = gameObject.AddComponent<AudioSource>();
        BGMsource.loop = true;

        // Eight effect sources let up to eight effects overlap.
        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }

        VoiceSource = gameObject.AddComponent<AudioSource>();

        if(Embeded != null && Embeded.Length> 0)
        {
            foreach (AudioClip clip in Embeded)
            {
                if (clip != null)
                {
                    // The checks run in this order, so a name containing both "bgm_" and "se_" is
                    // filed as music. Names matching none are dropped. Dictionary.Add throws on a
                    // repeated clip name.
                    if(clip.name.Contains("bgm_"))
                    {
                        this.BGM.Add(clip.name, clip);
                    }
                    else if (clip.name.Contains("me_") || clip.name.Contains("se_"))
                    {
                        this.SE.Add(clip.name, clip);
                    }
                    else if (clip.name.Contains("voice_"))
                    {
                        this.Voices.Add(clip.name, clip);
                    }
                }
            }

            Embeded = null;
        }

        // 音量設定
        volume = new SoundVolume();
        volume.Initialize();

        // These levels overwrite those set by Initialize (music 0.3, voice 0.6, effects 0.3),
        // while the restored mute flags are kept.
        volume.BGM = 0.3f;
        volume.Voice = 0.6f;
        volume.SE = 0.3f;
    }

    // Update is called once per frame
    void Update()
    {
        BGMintro.mute = volume.MuteBGM;
        BGMsource.mute = volume.MuteBGM;

        foreach (AudioSource source in SEsources)
            source.mute = volume.MuteSE;

        VoiceSource.mute = volume.MuteVOICE;

        BGMintro.volume = volume.BGM;
        BGMsource.volume = volume.BGM;

        foreach (AudioSource source in SEsources)
            source.volume = volume.SE;

        VoiceSource.volume = volume.Voice;
    }

    public void PlayBGM(int value)
    {
    }

    public void PlayBGM(int a,int b)
    {
    }

    public void PlaySE(int value)
    {

    }


    public void PlayBGM(string key)
    {
        Debug.Log("SoundManager.PlayBGM : " + key);

        if(!this.BGM.ContainsKey(key))
        {
            return;
        }

        // Returns when this clip is already assigned, whether or not it is still playing.
        if(BGMsource.clip == this.BGM[key])
        {
            return;
        }

        BGMsource.Stop();
        BGMsource.clip = this.BGM[key];
        BGMsource.Play();
    }

    public void StopBGM()
    {
        BGMsource.Stop();
        BGMsource.clip = null;
    }

    public void PlayBGM(string intro, string main)
    {
        if (!this.BGM.ContainsKey(main))
        {
            return;
        }

        if (BGMsource.clip == this.BGM[main])
        {
            return;
        }

        BGMsource.Stop();
        BGMsource.clip = this.BGM[main];
        BGMintro.clip = this.BGM[intro];
        BGMintro.Play();
        // The looping main clip is delayed by the intro's length in samples, so it begins as the
        // intro ends.
        BGMsource.Play((ulong)Convert.ToUInt32(BGMintro.clip.samples));
    }

    public void PlaySE(string key)
    {
        if (!this.SE.ContainsKey(key))
        {
            return;
        }

        // The first idle source takes the clip. If all eight are busy, the effect is not played.
        foreach (AudioSource source in SEsources)
        {
            if (source.isPlaying == false)
            {
                source.clip = this.SE[key];
                source.Play();
                break;
            }
        }
    }

    public void StopSE()
    {
        foreach (AudioSource source in SEsources)
        {
            source.Stop();
            source.clip = null;
        }
    }

    // キャラのイベントID
    public void PlayPlayerVoiceById(int id)
    {
        // The id is 1-based into the 28-entry pattern table, and values outside 1..28 throw. For
        // example, id 3 gives 4 patterns, and Random.Range(1, 5) picks 1 to 4 because the int
        // upper bound is exclusive.
        int maxPattern = playerVoicePatterns[id-1];
        
        string idstr = NumberUtil.StepDegits(id, 3);
        string patId = NumberUtil.StepDegits(UnityEngine.Random.Range(1, maxPattern + 1), 2);

        PlayVoice("player_"+idstr+"_"+ patId);
    }

    public void PlayVoice(string key)
    {
        Debug.Log("SoundManager.PlayVoice : " + key);

        if (!this.Voices.ContainsKey(key))
        {
            return;
        }

        // A repeated request for the clip currently playing in VoiceSource is ignored.
        if (VoiceSource.clip == this.Voices[key] && VoiceSource.isPlaying)
        {
            return;
        }

        // Reached for a different clip, or for the same clip once it has finished, which restarts
        // it.
        VoiceSource.Stop();
        VoiceSource.clip = this.Voices[key];
        VoiceSource.Play();
    }

    public void StopVoice()
    {
        VoiceSource.Stop();
        VoiceSource.clip = null;
    }

    public void DestroyBGM(string key)
    {
        Debug.Log("SoundManager.DestroyBGM : " + key);

        if(!this.BGM.ContainsKey(key))
        {
            return;
        }

        // The source is cleared before the clip is destroyed, so it never holds a destroyed clip.
        if (BGMsource.clip == this.BGM[key])
        {
            BGMsource.Stop();
            BGMsource.clip = null;
        }

        AudioClip clip = this.BGM[key];
        // Passing true permits destroying clips that are assets.
        DestroyImmediate(clip,true);
        this.BGM.Remove(key);
    }

    public void DestroyAllBGM()
    {
        StopBGM();

        foreach (KeyValuePair<string, AudioClip> kvp in this.BGM)
        {
            if (BGMsource.clip == kvp.Value)
            {
                BGMsource.Stop();
                BGMsource.clip = null;
            }

            DestroyImmediate(kvp.Value, true);
        }
        // The dictionary is cleared only after the loop, because removing entries during
        // enumeration would throw.
        this.BGM.Clear();
    }

    public void DestroyAllVoices()
    {
        // Stops and clears the voice source first. Every clip is then destroyed and the dictionary
        // is emptied after enumeration.
        StopVoice();

        foreach (KeyValuePair<string, AudioClip> kvp in this.Voices)
        {
            if (VoiceSource.clip == kvp.Value)
            {
                VoiceSource.Stop();
                VoiceSource.clip = null;
            }

            DestroyImmediate(kvp.Value, true);
        }
        this.Voices.Clear();
    }

}
