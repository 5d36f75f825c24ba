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
		float getSoundValue = 0;
		float getMusicValue = 0;
		getSoundValue = PlayerPrefs.GetFloat("SoundFxVolValue", 50);
		getMusicValue = PlayerPrefs.GetFloat("MusicVolValue", 50);


		// Above 20 the mixer's own level wins and is written back to prefs, overriding any slider
		// value above that.
		if (getSoundValue > 20)
		{
			soundFxMixer.GetFloat("SoundFxVol", out getSoundValue);
			PlayerPrefs.SetFloat("SoundFxVolValue", getSoundValue);
		}
		if (getMusicValue > 20)
		{
			musicMixer.GetFloat("MusicVol", out getMusicValue);
			PlayerPrefs.SetFloat("MusicVolValue", getMusicValue);
		}

		// Setting slider values from code fires onValueChanged, which calls SetupValues again.
		soundFxSlider.value = getSoundValue;
		musicSlider.value = getMusicValue;

		soundFxMixer.SetFloat("SoundFxVol", getSoundValue);
		musicMixer.SetFloat("MusicVol", getMusicValue);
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
