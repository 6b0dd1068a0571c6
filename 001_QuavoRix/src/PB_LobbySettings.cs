/*
 * Keeps the settings panel's sound toggles and language switches in step with AudioPlayer and
 * Localization. OnSettingPanelOpen pushes the current state into the controls. While the panel is
 * enabled, changes to the sound-on toggle and to any language switch write back.
 */
using System;
using UnityEngine;

public class PB_LobbySettings : MonoBehaviour
{
  public UnityEngine.UI.Toggle soundOnToggle;
  public UnityEngine.UI.Toggle soundOffToggle;
  public UISwitch englishSw;
  public UISwitch koreaSw;
  public UISwitch vietnamSw;

  private void OnEnable() {
    soundOnToggle.onValueChanged.AddListener(OnSoundSettingToggle);
    englishSw.SwitchedOn += SwitchedOn;
    vietnamSw.SwitchedOn += SwitchedOn;
    koreaSw.SwitchedOn += SwitchedOn;
  }

  /// <summary>
  /// Setting soundOnToggle.isOn here can raise its onValueChanged, which runs OnSoundSettingToggle
  /// with the same state. A preferred language other than these three leaves every switch as it
  /// was.
  /// </summary>
  public void OnSettingPanelOpen() {
    print(AudioPlayer.effectsOn);
    if(AudioPlayer.effectsOn) {
      soundOnToggle.isOn = true;
    } else {
      soundOffToggle.isOn = true;
    }
    if(Localization.instance.setup.availableLanguages.prefferedLanguageName.Equals(LanguageName.English.ToString())) {
      englishSw.Set(true);
    } else if(Localization.instance.setup.availableLanguages.prefferedLanguageName.Equals(LanguageName.Korean.ToString())) {
      koreaSw.Set(true);
    } else if(Localization.instance.setup.availableLanguages.prefferedLanguageName.Equals(LanguageName.Vietnamese.ToString())) {
      vietnamSw.Set(true);
    }
  }

  private void OnDisable() {
    soundOnToggle.onValueChanged.RemoveListener(OnSoundSettingToggle);
    englishSw.SwitchedOn -= SwitchedOn;
    vietnamSw.SwitchedOn -= SwitchedOn;
    koreaSw.SwitchedOn -= SwitchedOn;
  }

  /// <summary>
  /// Shared by all three switches. It checks English, then Korean, then Vietnamese, and the first
  /// switch that is on sets the language.
  /// </summary>
  private void SwitchedOn() {
   if(englishSw.isOn) {
      Localization.SetCurrentLanguageManual(LanguageName.English.ToString());
    } else if(koreaSw.isOn) {
      Localization.SetCurrentLanguageManual(LanguageName.Korean.ToString());
    } else if(vietnamSw.isOn) {
      Localization.SetCurrentLanguageManual(LanguageName.Vietnamese.ToString());
    }
    print("Language : " + Localization.instance.setup.availableLanguages.prefferedLanguageName);
  }

  /// <summary>
  /// The argument is ignored and both toggles are read. If both are on, the off branch runs last
  /// and sound ends up off; if neither is on, nothing changes.
  /// </summary>
  public void OnSoundSettingToggle(bool b)
  {
    if(soundOnToggle.isOn) {
      AudioPlayer.effectsOn = true;
      AudioPlayer.musicOn = true;
    }
    if(soundOffToggle.isOn) {
      AudioPlayer.effectsOn = false;
      AudioPlayer.musicOn = false;
    }
    print("AudioPlayer.effectsOn :" + AudioPlayer.effectsOn);
  }
}
