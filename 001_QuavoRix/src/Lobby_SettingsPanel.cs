/*
 * Eases two settings sliders toward 1 or 0 to match the sound and screen-always-on settings. A
 * dictionary maps each slider to its running coroutine, which is stopped before a new one starts,
 * so one easing runs per slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lobby_SettingsPanel : MonoBehaviour {

	public Slider soundSettingSlider;
	public Slider screenSettingSlider;
	Dictionary<Slider, Coroutine> sliderAnims = new Dictionary<Slider, Coroutine>();

	public void OnSettingsPanelOpened() {
		print(AudioPlayer.effectsOn);
		if(soundSettingSlider != null) {
			AnimateSlider(soundSettingSlider, AudioPlayer.effectsOn ? 1 : 0);
		}
		if(screenSettingSlider != null) {
			AnimateSlider(screenSettingSlider, GameSettings.screenAlwaysOn ? 1 : 0);
		}
	}

	public void OnSoundSettingToggle() {
		GameSettings.ToggleSoundSetting();
		AnimateSlider(soundSettingSlider, (AudioPlayer.effectsOn) ? 1 : 0);
	}

	public void OnScreenSettingToggle() {
		GameSettings.ToggleScreenSetting();
		AnimateSlider(screenSettingSlider, (GameSettings.screenAlwaysOn) ? 1 : 0);
	}

	public void AnimateSlider(Slider slider, float to) {
		if (sliderAnims.ContainsKey(slider)) {
			StopCoroutine(sliderAnims[slider]);
		}
		sliderAnims[slider] = StartCoroutine(AnimateSlider_c(slider, to));
	}

	public IEnumerator AnimateSlider_c(Slider slider, float to) {
		float elapsed = 0;
		while (elapsed < 1) {
			// Closes 30% of the remaining gap each frame for about one second. Example: from 0
			// toward 1 it goes 0.3, then 0.51, then 0.657.
			slider.value = Mathf.Lerp(slider.value, to, 0.3f);
			elapsed += Time.deltaTime;
			yield return null;
		}
		sliderAnims.Remove(slider);
	}
}
