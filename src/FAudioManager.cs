/*
 * Fades an exposed mixer parameter named "Volume" between -80 and 0, and spawns short-lived
 * objects that play a clip at a position. Start drops the level to -80 and calls StartFadeIn.
 * Update then runs FadeInVolume or FadeOutVolume on each frame of a fade until elapsed_time
 * reaches move_time, which moves the state to NORMAL or OFF. StartFadeIn and StartFadeOut share
 * elapsed_time with both fade methods.
 */
using UnityEngine;
using UnityEngine.Audio;

public class FAudioManager : MonoBehaviour
{
    public enum AudioState
    {
        OFF,
        FADE_IN,
        NORMAL,
        FADE_OUT
    }
    public AudioState audio_state = AudioState.OFF;

    public AudioMixer audio_mixer;
    private float elapsed_time = 0.0f;
    private float volume;
    /// <summary>
    /// Length of each fade in seconds; with 6, a linear fade-in is at Lerp(-80, 0, 0.5) = -40 after
    /// 3 seconds.
    /// </summary>
    private float move_time =6f;
    private float perc;
    private float distance =8f;
    private float fixed_time = 2.0f;

    private Vector3 init_pos;
    // Use this for initialization
    void Awake()
    {
        // Registered in Awake so other components can reach Singleton.Instance.AudioManager from
        // their own Start.
        Singleton.Instance.AudioManager = this;
    }

    void Start ()
    {    
        // Set before the fade-in starts so the fade begins from -80 and not from the mixer's
        // stored value.
        audio_mixer.SetFloat("Volume", -80.0f);

        audio_state = AudioState.OFF;

        StartFadeIn();

    }
	
	// Update is called once per frame
	void Update ()
    {
		switch(audio_state)
        {
            case AudioState.OFF:
                break;
            case AudioState.FADE_IN:
                FadeInVolume();
                break;
            case AudioState.NORMAL:
                break;
            case AudioState.FADE_OUT:
                FadeOutVolume();
                break;
            default:
                break;
        }
	}

    public GameObject PlaySound(AudioSource _audio_source, Vector3 _pos)
    {
        GameObject go = new GameObject("Audio: " + _audio_source.clip.name);
        go.transform.position = _pos;

        AudioSource audio_source = go.AddComponent<AudioSource>();
        audio_source.clip = _audio_source.clip;
        audio_source.volume = _audio_source.volume;
        audio_source.playOnAwake = false;

        // A clip whose name contains "fx" goes to the first "SFX" group as a fully 3D sound with
        // linear rolloff, so it fades with distance; any other clip goes to the first "Music"
        // group with the default spatial blend.
        if(audio_source.clip.name.Contains("fx"))
        {
            audio_source.outputAudioMixerGroup = audio_mixer.FindMatchingGroups("SFX")[0];
            audio_source.rolloffMode = AudioRolloffMode.Linear;
            audio_source.spatialBlend = 1;
        }
        else 
        {
            audio_source.outputAudioMixerGroup = audio_mixer.FindMatchingGroups("Music")[0];
        }

        audio_source.Play();

        // The object is destroyed after the template clip's length, which is about when playback
        // ends.
        Destroy(go, _audio_source.clip.length);

        return go;
    }

    /// <summary>
    /// Unlike the AudioSource overload, this sets no mixer group and keeps the default volume.
    /// </summary>
    public GameObject PlaySound(AudioClip _audio_clip, Vector3 _pos)
    {
        GameObject go = new GameObject("Audio: " + _audio_clip.name);
        go.transform.position = _pos;

        AudioSource audio_source = go.AddComponent<AudioSource>();
        audio_source.clip = _audio_clip;
        audio_source.playOnAwake = false;

        

        audio_source.Play();

        Destroy(go, _audio_clip.length);

        return go;
    }

    public void FadeInVolume()
    {
        elapsed_time += Time.deltaTime;
        perc = elapsed_time / move_time;
        // perc goes past 1 on the last frame, but Mathf.Lerp clamps its t, so the volume stops at
        // 0.
        volume = Mathf.Lerp(-80, 0, perc);
       
        audio_mixer.SetFloat("Volume", volume);

        // elapsed_time is reset when each fade starts, so every fade counts from zero.
        if (elapsed_time >= move_time)
        {
            audio_state = AudioState.NORMAL;
        }
    }

    public void FadeOutVolume()
    {
        elapsed_time += Time.deltaTime;
        perc = elapsed_time / move_time;

        // Smootherstep 6t^5 - 15t^4 + 10t^3 eases both ends: perc 0.25 gives about 0.10 (volume
        // about -8.3), and 0.5 stays 0.5 (volume -40).
        perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);

        // The fade-out always starts from 0, whatever level the mixer had when StartFadeOut was
        // called.
        volume = Mathf.Lerp(0, -80, perc);
        Debug.Log(volume);
        audio_mixer.SetFloat("Volume", volume);

        if (elapsed_time >= move_time)
        {
            audio_state = AudioState.OFF;
        }
    }

    public void StartFadeIn()
    {
        elapsed_time = 0.0f;
        audio_state = AudioState.FADE_IN;
    }
    public void StartFadeOut()
    {
        elapsed_time = 0.0f;
        audio_state = AudioState.FADE_OUT;
    }
}
