/*
 * Connects the music and effects sliders to their mixers and PlayerPrefs. Each slider change saves
 * the value and reruns SetupValues, which brings the saved values, sliders and mixers into line.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
public class SoundOptions : MonoBehaviour {


	public AudioMixer soundFxMixer;
	public AudioMixer musicMixer;
	public Slider musicSlider;
	public Slider soundFxSlider;
	// Use this for initialization

	void OnEnable () 
	{
		musicSlider.onValueChanged.AddListener(OnSliderMusicValue);
		soundFxSlider.onValueChanged.AddListener(OnSliderSoundValue);
		SetupValues();

	}

	void SetupValues()
	{
		float soundVolume = PlayerPrefs.GetFloat("SoundFxVolValue", 50);
		float musicVolume = PlayerPrefs.GetFloat("MusicVolValue", 50);


		// A stored value above 20, or the default 50, is replaced by the mixer's current level and
		// saved. A slider moved above 20 therefore snaps back to that level.
		if (soundVolume > 20)
		{
			soundFxMixer.GetFloat("SoundFxVol", out soundVolume);
			PlayerPrefs.SetFloat("SoundFxVolValue", soundVolume);
		}
		if (musicVolume > 20)
		{
			musicMixer.GetFloat("MusicVol", out musicVolume);
			PlayerPrefs.SetFloat("MusicVolValue", musicVolume);
		}

		// Setting a slider calls its listener only when the value changes, so the nested
		// SetupValues call stops after one round.
		soundFxSlider.value = soundVolume;
		musicSlider.value = musicVolume;

		soundFxMixer.SetFloat("SoundFxVol", soundVolume);
		musicMixer.SetFloat("MusicVol", musicVolume);
	}

	void OnDisable()
	{
		musicSlider.onValueChanged.RemoveListener(OnSliderMusicValue);
		soundFxSlider.onValueChanged.RemoveListener(OnSliderSoundValue);
	}

	public void OnSliderMusicValue(float sliderValue)
	{
		PlayerPrefs.SetFloat("MusicVolValue", sliderValue );
		SetupValues();
	}
	public void OnSliderSoundValue(float sliderValue)
	{
		PlayerPrefs.SetFloat("SoundFxVolValue", sliderValue );
		SetupValues();
	}


}
