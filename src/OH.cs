/*
 * Game-wide manager reached through the static oh that survives scene loads. It saves money,
 * lives, the chosen and owned models, and level progress in PlayerPrefs. It also plays music from
 * Resources and sets the localization language from Steam. Setting money or live writes
 * PlayerPrefs at once, and Start reads them back. playLevel and LoadLevel load a level scene with
 * the in-game menu added on top, while LevelDone keeps the highest finished level and the best
 * ratio per level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OH : MonoBehaviour
{
    [Serializable]
    public class ModelDesc
    {
        public int price;
        public GameObject model;
    }

    [Serializable]
    public class BallDesc
    {
        public int price;
        public GameObject model;
    }

	public bool limitedFreeVersion = false;

    public ModelDesc[] models;

    public BallDesc[] balls;

    public GameObject shadowRunner;

    protected int _money = 0;

    protected int _live = 0;


    public AudioClipRef[] music;

    protected int _clip = 0;

    protected AudioSource _audio;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; GameController loads FirstScene when it is null.
    /// </summary>
    public static OH oh = null;

    /// <summary>
    /// Fallback for playerModel when no "_model" key is saved.
    /// </summary>
    private int _playerModel = 0;

    public RuntimeAnimatorController menuAvatar;

    public float maxTimeSpeed = 1.0f;

    public float mouseSens = 1.0f;
    public float mouseSensMax = 5.0f;
    public bool gfx = true;

    /// <summary>
    /// Lowest coin ratio that passes a level; 0.6 means 60% of the coins.
    /// </summary>
    public float SuccessPercent = 0.6f;

    public int live
    {
        get
        {
            return _live;
        }
        set
        {
            _live = value;
            PlayerPrefs.SetInt("_live", _live);
        }
    }

    public int money
    {
        get
        {
            return _money;
        }
        set
        {
            _money = value;
            PlayerPrefs.SetInt("_money", _money);
        }
    }

    public void PlayMusic()
    {
        // The index wraps by the clip count and then advances by 1 or 2, since the integer
        // Random.Range excludes its max, so one track may be skipped.
        int clip = _clip % music.Length;
        // Clips load by name from a Music folder under Resources.
        AudioClip c = (AudioClip)Resources.Load("Music/" + music[clip].name, typeof(AudioClip));
        _clip += UnityEngine.Random.Range(1, 3);
        if (_audio == null)
            _audio = GetComponent<AudioSource>();
        _audio.clip = c;
        _audio.Play();
    }

    void Awake()
    {
        oh = this;
        _audio = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        OptionsMenu.LoadConfig();
        // The fields are set directly so that reading the saved values does not write them back.
        _live = PlayerPrefs.GetInt("_live", 0);
        _money = PlayerPrefs.GetInt("_money", 0);
        // Keeps this manager, and its music, alive across LoadLevel calls.
        DontDestroyOnLoad(this);
        // Without Steam the language is left as it is; music then starts from Update because the
        // source is not playing.
        if (!SteamManager.Initialized)
            return;
        var lang = Steamworks.SteamApps.GetCurrentGameLanguage();
        // brazilian maps to portuguese, and any unlisted language to english.
        if (lang == "russian")
            Localization.language = "russian";
        else
        if (lang == "german")
            Localization.language = "german";
        else
        if (lang == "spanish")
            Localization.language = "spanish";
        else
        if (lang == "italian")
            Localization.language = "italian";
        else
        if (lang == "french")
            Localization.language = "french";
        else
        if (lang == "polish")
            Localization.language = "polish";
        else
        if (lang == "portuguese")
            Localization.language = "portuguese";
        else
        if (lang == "brazilian")
            Localization.language = "portuguese";
        else
            Localization.language = "english";
        PlayMusic();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > maxTimeSpeed)
            Time.timeScale = maxTimeSpeed;

        // Starts the next track once the current one ends, so music keeps cycling.
        if (playMusic && !_audio.isPlaying)
        {
            PlayMusic();
        }
    }

    void OnDestroy()
    {
        oh = null;
    }

    public int maxLevel
    {
        get
        {
            // Highest finished level, or 0 when none is saved.
            return PlayerPrefs.GetInt("levelDone");
        }
    }

    public void LevelDone(int id, float pp)
    {
        var param = new Dictionary<string, object>();
        param.Add("level", id);
        UnityEngine.Analytics.Analytics.CustomEvent("levelDone", param);
        Steamworks.SteamUserStats.SetAchievement("Level" + id);
        // Keeps the maximum, so finishing an earlier level never lowers progress; the best ratio
        // per level is kept the same way.
        PlayerPrefs.SetInt("levelDone", Mathf.Max(maxLevel, id));
        var curp = PlayerPrefs.GetFloat("levelScore" + id);
        if (curp < pp)
        {
            PlayerPrefs.SetFloat("levelScore" + id, pp);
        }
    }

    public bool HaveModel(int index)
    {
        var mask = PlayerPrefs.GetInt("_modelmask", 1);
        // Each bit marks an owned model, and the default 1 owns model 0. For example, mask 5
        // (binary 101) owns models 0 and 2.
        if ((mask & (1 << index)) == 0)
        {
            return false;
        }
        return true;
    }

    public void BuyModel(int index)
    {
        var mask = PlayerPrefs.GetInt("_modelmask", 1);
        mask |= 1 << index;
        PlayerPrefs.SetInt("_modelmask", mask);
    }

    public void UseModel(int index)
    {
        PlayerPrefs.SetInt("_model", index);
    }


    public int playerModel
    {
        get
        {
            // The saved "_model" takes precedence; _playerModel is only the fallback.
            return PlayerPrefs.GetInt("_model", _playerModel);
        }
        set
        {
            UseModel(value);
            _playerModel = value;
        }
    }

    bool _playMusic = true;

    public bool playMusic
    {
        get
        {
            return _playMusic;
        }
        set
        {
            _playMusic = value;
            // A disabled source is not playing, but Update restarts music only while playMusic is
            // true.
            _audio.enabled = value;
        }
    }

    bool _playSound = true;

    public bool playSound
    {
        get
        {
            return _playSound;
        }
        set
        {
            _playSound = value;
            // Mutes or restores all sound through the global listener volume.
            AudioListener.volume = _playSound ? 1.0f : 0.0f;
        }
    }

    public void playLevel(int index)
    {
        var param = new Dictionary<string, object>();
        param.Add("level", index);
        UnityEngine.Analytics.Analytics.CustomEvent("startLevel", param);
        PlayMusic();
        // Analytics and music run first, then any level more than one past maxLevel is refused.
        // With maxLevel 3, level 4 loads but level 5 does not.
        if (index > OH.oh.maxLevel + 1)
            return;

        LoadLevel("Test_" + index.ToString());
    }

    public void LoadLevel(string levelname)
    {
        // The InGameMenu scene is added on top of every loaded level, including restarts.
        Application.LoadLevel(levelname);
        Application.LoadLevelAdditive("InGameMenu");
    }
}
