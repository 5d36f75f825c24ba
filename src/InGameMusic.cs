/*
 * On enable, starts one of the child AudioSources as match music and applies the saved volumes to
 * the mixers. The chosen track index is saved so that a later enable replays the same track, and
 * the end of a match clears it so the next start picks again.
 */
using UnityEngine;
using UnityEngine.Audio;
public class InGameMusic : MonoBehaviour
{
    private AudioSource[] musics;

    public AudioMixer musicMixer;
    public AudioMixer soundFxMixer;
    void Awake()
    {
        musics = transform.GetComponentsInChildren<AudioSource>();




    }
    void OnEnable()
    {
        int musicIndex = 0;

        // -1 means no track has been chosen. Random.Range with ints excludes the upper bound, so
        // the index runs from 0 to Length - 1.
        if (PlayerPrefs.GetInt("InGameMusic", -1) == -1)
        {
            musicIndex = Random.Range(0, musics.Length);
            PlayerPrefs.SetInt("InGameMusic", musicIndex);
        }
        else
        {
            musicIndex = PlayerPrefs.GetInt("InGameMusic", 0);
        }

        float volume = 0;
        // A stored value above 20, or the default 50 when nothing is saved, keeps the mixer's
        // current level. A value of 20 or below is written to the mixer.
        if (PlayerPrefs.GetFloat("MusicVolValue", 50) > 20)
        {
            musicMixer.GetFloat("MusicVol", out volume);
        }
        else
        {
            volume = PlayerPrefs.GetFloat("MusicVolValue");
        }
        musicMixer.SetFloat("MusicVol", volume);


        if (PlayerPrefs.GetFloat("SoundFxVolValue", 50) > 20)
        {
            soundFxMixer.GetFloat("SoundFxVol", out volume);
        }
        else
        {
            volume = PlayerPrefs.GetFloat("SoundFxVolValue");
        }
        soundFxMixer.SetFloat("SoundFxVol", volume);
        musics[musicIndex].Play();

        EventManager.OnMatchEndedEvent -= OnMatchEndedHandlerMusic;
        EventManager.OnMatchEndedEvent += OnMatchEndedHandlerMusic;
    }

    void OnDisable()
    {
        EventManager.OnMatchEndedEvent -= OnMatchEndedHandlerMusic;
    }

    void OnMatchEndedHandlerMusic(int p1Points, int p2Points)
    {
        PlayerPrefs.SetInt("InGameMusic", -1);
    }
}
