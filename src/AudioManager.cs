/*
 * Central audio player that persists across scenes as a single instance and sends each kind of
 * sound through its own AudioSource field. Awake builds a name-to-clip lookup from aClips, which
 * the one-shot, delayed, player and voice methods all read, and stops the effect sources. Update
 * chooses the music every frame: a menu track outside the game screen, or a track picked by the
 * current biome. The music is turned down while the final score shows or a voice line plays. Voice
 * methods choose clips by the current character preset, and PlayCoin raises the pitch of quick
 * coin streaks in semitone steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] aClips;
    public AudioClip[] aMusic;

    public Dictionary<string, AudioClip> dClips;

    public AudioSource musicSource;
    public AudioSource soundOneSource;
    public AudioSource soundLoopSource;
    public AudioSource coinsSource;
    public AudioSource pwShootSource;
    public AudioSource playerSource;
    public AudioSource runSource;
    public AudioSource youtubersSource;

    /// <summary>
    /// Backing field for instance. Awake sets it to the first manager that wakes, and the getter
    /// fills it by a scene search if it is read before that.
    /// </summary>
    static private AudioManager _instance;

    private float coinPitch = -1;
    private float transpose = 5f;

    public static AudioManager instance
    {
        get
        {
            if (_instance == null)
            {
                // Scene search for callers that run before any Awake; DontDestroyOnLoad keeps the
                // found object alive across scene loads, just as Awake does.
                _instance = FindObjectOfType<AudioManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
    private AudioClip currentMusicClip;
    private float timePlayCoin;
    private int current_note;
    private float note;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
                Destroy(this.gameObject);
        }
        // Clips are keyed by asset name, so when two clips share a name the later one in aClips
        // wins. The voice and coin methods index this dictionary directly, so the names they build
        // must exist here.
        dClips = new Dictionary<string, AudioClip>();

        foreach (AudioClip ac in aClips)
        {
            dClips[ac.name] = ac;
        }
        // Stops every effect source but leaves musicSource alone, so a new manager starts with no
        // effects playing.
        Init();
    }

    void Update()
    {
        // Streak reset: once half a second passes with no PlayCoin, the next coin starts again at
        // the lowest note.
        if (Time.time >= timePlayCoin + 0.5f)
            current_note = 0;

        if (aMusic.Length > 0)
        {
            // Outside the game screen the menu track aMusic[5] plays at 0.4 volume, so aMusic
            // needs at least six entries whenever it is non-empty.
            if (GlobalData.pantallaActual != UI.STATE.GAME)
            {
                musicSource.clip = aMusic[5];
                musicSource.volume = 0.4f;
                if (!musicSource.isPlaying)
                    musicSource.Play();
            }
            else if (GlobalData.pantallaActual == UI.STATE.GAME && Application.loadedLevel == 2 && Game.Instance != null && Game.Instance.ambientController != null)
            {
                AudioClip c = null;
                // Each biome maps to a fixed index of aMusic. A biome not listed leaves c null,
                // and the current track keeps going.
                switch (Game.Instance.ambientController.currentType)
                {
                    case Biomes.biomeType.PRADERA:
                        c = aMusic[3];
                        break;
                    case Biomes.biomeType.SETAS:
                        c = aMusic[2];
                        break;
                    case Biomes.biomeType.NIEVE:
                        c = aMusic[4];
                        break;
                    case Biomes.biomeType.LAVA:
                        c = aMusic[1];
                        break;
                    case Biomes.biomeType.FINAL:
                        c = aMusic[0];
                        break;
                }


                if (c != currentMusicClip && c != null)
                {
                    // Switching biome tracks carries over the playback position, so the new track
                    // picks up at the same time instead of from the start.
                    float _time = musicSource.time;
                    musicSource.clip = c;
                    currentMusicClip = c;
                    musicSource.time = _time;
                    musicSource.Play();
                }

                // Starts the current biome track again whenever it has stopped.
                if (c == currentMusicClip && !musicSource.isPlaying)
                    musicSource.Play();

                // Drops the music to 0.05 while the final score panel is active or a voice line is
                // playing; otherwise it plays at 0.6.
                if (GlobalData.ui.uiGame.finalScore.gameObject.activeSelf || youtubersSource.isPlaying)
                {
                    musicSource.volume = 0.05f;
                }
                else
                {
                    musicSource.volume = 0.6f;
                }


            }
        }

    }


    /// <summary>
    /// Plays the biome voice half a second late for presets 0, 1 or 2; any other preset plays
    /// nothing. Integer Random.Range excludes its upper bound, so presets 1 and 2 pick clip 1 to 4.
    /// The clip is set without first checking for a line in progress, so it replaces any current
    /// one.
    /// </summary>
    public void PlayBiomeVoice(Biomes.biomeType b)
    {
        if (GlobalData.currentCharacterPreset == 0)
        {
            youtubersSource.clip = dClips["s_entrar_bioma1"];
            youtubersSource.volume = 1f;
            youtubersSource.PlayDelayed(0.5f);
        }
        else if (GlobalData.currentCharacterPreset == 1)
        {
            youtubersSource.clip = dClips["v_entrar_bioma" + UnityEngine.Random.Range(1, 5)];
            youtubersSource.volume = 1f;
            youtubersSource.PlayDelayed(0.5f);
        }
        else if (GlobalData.currentCharacterPreset == 2)
        {
            youtubersSource.clip = dClips["w_entrar_bioma" + UnityEngine.Random.Range(1, 5)];
            youtubersSource.volume = 1f;
            youtubersSource.PlayDelayed(0.5f);
        }
    }

    public void PlayVoiceDragonDead()
    {

        // The line is skipped while the source is muted, while all audio is paused, or while
        // another line is still playing, so no voice line cuts off another.
        if (youtubersSource.mute || AudioListener.pause || youtubersSource.isPlaying)
            return;

        if (GlobalData.currentCharacterPreset == 0)
        {
            youtubersSource.clip = dClips["s_matar_dragon"+UnityEngine.Random.Range(1, 3)];
            youtubersSource.volume = 1f;
            youtubersSource.PlayDelayed(1f);
        }
        else if (GlobalData.currentCharacterPreset == 1)
        {
            youtubersSource.clip = dClips["v_matar_dragon"+UnityEngine.Random.Range(1, 3)];
            youtubersSource.volume = 1f;
            youtubersSource.PlayDelayed(1f);
        }
        else if (GlobalData.currentCharacterPreset == 2)
        {
            // This preset has six dragon lines, because Range(1, 7) yields 1 to 6; the other
            // presets yield 1 or 2.
            youtubersSource.clip = dClips["w_matar_dragon"+UnityEngine.Random.Range(1, 7)];
            youtubersSource.volume = 1f;
            youtubersSource.PlayDelayed(1f);
        }
    }
    public void PlayVoiceDeath()
    {
        if (youtubersSource.mute || AudioListener.pause || youtubersSource.isPlaying)
            return;

        if (GlobalData.currentCharacterPreset == 0)
        {
            youtubersSource.clip = dClips["s_muerte1"];
            youtubersSource.volume = 1f;
            youtubersSource.Play();
        }
        else if (GlobalData.currentCharacterPreset == 1)
        {
            // Preset 1 uses the water death line by default and switches to the fire line when the
            // player is in the lava-pool or burn-death state.
            youtubersSource.clip = dClips["v_caer_agua1"];
            if (Game.Instance != null)
            {
                if (Game.Instance.playerController.currentStateEnum == EPlayerState.PS_LAVAPOOL 
                    || Game.Instance.playerController.currentStateEnum == EPlayerState.PS_BURN_DEATH)
                {
                    youtubersSource.clip = dClips["v_caer_fuego1"];
                }
            }
            youtubersSource.volume = 1f;
            youtubersSource.Play();
        }
        else if (GlobalData.currentCharacterPreset == 2)
        {
            youtubersSource.clip = dClips["w_muerte"+UnityEngine.Random.Range(1, 6)];
            youtubersSource.volume = 1f;
            youtubersSource.Play();
        }
    }

    public void PlayVoiceInitGame()
    {

        if (youtubersSource.mute || AudioListener.pause || youtubersSource.isPlaying)
            return;

        if (GlobalData.currentCharacterPreset == 0)
        {
            youtubersSource.clip = dClips["s_init_game"+UnityEngine.Random.Range(1, 3)];
            youtubersSource.volume = 1f;
            youtubersSource.Play();
        }
        else if (GlobalData.currentCharacterPreset == 1)
        {
            youtubersSource.clip = dClips["v_init_game" + UnityEngine.Random.Range(1, 5)];
            youtubersSource.volume = 1f;
            youtubersSource.Play();
        }
        else if (GlobalData.currentCharacterPreset == 2)
        {
            youtubersSource.clip = dClips["w_init_game" + UnityEngine.Random.Range(1, 3)];
            youtubersSource.volume = 1f;
            youtubersSource.Play();
        }
    }

    /// <summary>
    /// AudioListener.pause silences all audio at once. The per-source mute flags are what PlayOnce,
    /// PlaySoundPlayer, PlayCoin and the voice methods test before they play.
    /// </summary>
    public void SetMute(bool value)
    {
        AudioListener.pause = value;
        musicSource.mute = value;
        soundOneSource.mute = value;
        soundLoopSource.mute = value;
        coinsSource.mute = value;
        pwShootSource.mute = value;
        playerSource.mute = value;
        runSource.mute = value;
        youtubersSource.mute = value;
    }

    public void Init()
    {
        soundOneSource.Stop();
        soundLoopSource.Stop();
        pwShootSource.Stop();
        coinsSource.Stop();
        soundLoopSource.Stop();
        playerSource.Stop();
        runSource.Stop();
        youtubersSource.Stop();
    }

    /// <summary>
    /// Effect on the shared one-shot source. Unknown names and muted or paused audio are ignored
    /// without error, and PlayOneShot lets overlapping calls play on top of each other.
    /// </summary>
    public void PlayOnce(string _name, float volume = 1.0f)
    {
        if (soundOneSource.mute ||
            AudioListener.pause) return;

        if (!dClips.ContainsKey(_name))
            return;

        soundOneSource.PlayOneShot(dClips[_name], volume);
    }

    public void PlayOnceDelayed(string _name, float delay, float volume = 1.0f)
    {
        if (!dClips.ContainsKey(_name))
            return;
        // The name is checked now but looked up again when the coroutine runs after the delay.
        StartCoroutine(playWithDelay(_name, delay, volume));
    }
    public void PlayOnceDelayed(AudioSource source, string _name, float delay, float volume = 1.0f)
    {

        if (source.mute ||
            AudioListener.pause) return;

        if (!dClips.ContainsKey(_name))
            return;
        // Works like the overload above but plays on the caller's source, and returns at once when
        // that source is muted or audio is paused.
        StartCoroutine(cPlaySourceWithDelay(source, _name, delay, volume));
    }

    public void PlaySoundPlayer(string _name, float volume = 1.0f)
    {
        if (!dClips.ContainsKey(_name))
            return;

        if (playerSource.mute)
            return;
        playerSource.PlayOneShot(dClips[_name], volume);
    }

    System.Collections.IEnumerator playWithDelay(string _name, float _Delay = 0, float volume = 1.0f)
    {
        yield return new WaitForSeconds(_Delay);
        soundOneSource.PlayOneShot(dClips[_name], volume);
    }

    System.Collections.IEnumerator cPlaySourceWithDelay(AudioSource source, string _name, float _Delay = 0, float volume = 1.0f)
    {
        yield return new WaitForSeconds(_Delay);
        source.PlayOneShot(dClips[_name], volume);
    }

    /// <summary>
    /// Pitch rises one semitone per coin in a streak. note counts the coins since Update last reset
    /// the streak, clamped to 0 to 12, and the pitch is 2^((note + 5) / 12). So the first coin
    /// plays at 2^(5/12) ≈ 1.33, and the thirteenth and later coins at 2^(17/12) ≈ 2.67. Passing
    /// normal plays note 0 but still advances the streak.
    /// </summary>
    public void PlayCoin(bool normal)
    {
        if (coinsSource.mute)
            return;

        timePlayCoin = Time.time;
        note = current_note;
        note = Mathf.Clamp(note, 0, 12);

        if (normal)
            note = 0;

        coinPitch = Mathf.Pow(2f, (note + transpose) / 12f);
        coinsSource.pitch = coinPitch;
        coinsSource.PlayOneShot(dClips["Recoger_moneda"]);
        current_note++;

    }

    public void PlayDrinkLoop()
    {

    }
    public void StopDrinkLoop()
    {

    }
    public void PlayPenaltyLoop()
    {
    }

    public void StopPenaltyLoop()
    {
    }

    public void PauseRun()
    {
        soundLoopSource.Pause();
    }

    public void PlayRun()
    {
        soundLoopSource.Play();
    }

    public bool isRunPlaying()
    {
        return soundLoopSource.isPlaying;
    }

    public void PlayPowerShoot()
    {
        pwShootSource.Play();
    }

    public void StopPowerShoot()
    {
        pwShootSource.Stop();
    }
}
