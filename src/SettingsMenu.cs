/*
 * Settings panel. Whenever it is enabled, it copies the saved mute flags and aiming sensitivity
 * from Account into its toggles and label. The toggles and the sensitivity buttons write back to
 * Account, apply the change through SoundManager, and save at once. The MusicOn/Off and
 * SoundOn/Off handlers only swap button sprites and call SoundManager, without touching Account.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class SettingsMenu : MonoBehaviour
{
    public MenuManager MM;
    public SoundManager SM;
    public Sprite ButtonActivated;
    public Sprite ButtonDeactivated;
    public Text Text_AimingSensitivity;
    public Image MusicOnButton;
    public Image MusicOffButton;
    public Image SoundOnButton;
    public Image SoundOffButton;

    public Toggle MusicToggle;
    public Toggle SoundToggle;

    void Start()
    {
        if (MM == null)
        {
            Debug.LogError("Menu Manager not assigned! | " + this.gameObject.name);
        }
        if (SM == null)
        {
            Debug.LogError("Sound Manager not assigned! | " + this.gameObject.name);
        }

    }

    void OnEnable()
    {
        UpdateSettingsLabels();
        MusicToggle.isOn =Account.instance.MuteMusic;
        SoundToggle.isOn = Account.instance.MuteSound;
    }

    /// <summary>
    /// Update the settings lables
    /// </summary>
    public void UpdateSettingsLabels()
    {
        Text_AimingSensitivity.text = Account.instance.AimingSensitivity.ToString("0.0");
    }


    /// <summary>
    /// A checked toggle means muted: isOn true stores MuteMusic as true and stops the music, while
    /// false plays it.
    /// </summary>
    public void ToggleMusic()
    {
        Account.instance.MuteMusic = MusicToggle.isOn;
        if (MusicToggle.isOn)
        {
            SM.StopMusic();
        }
        else
        {
            SM.PlayMusic();
        }
        Account.instance.Save();
    }
    /// <summary>
    /// Same pattern as ToggleMusic: a checked toggle mutes sound effects and is saved as MuteSound.
    /// </summary>
    public void ToggleSound()
    {
        Account.instance.MuteSound = SoundToggle.isOn;
        if (SoundToggle.isOn)
        {
            SM.MuteSound();
        }
        else
        {
            SM.UnMuteSound();
        }
        Account.instance.Save();
    }

    // Music
    public void MusicOn()
    {
        MusicOnButton.sprite = ButtonActivated;
        MusicOffButton.sprite = ButtonDeactivated;
        SM.PlayMusic();
    }
    public void MusicOff()
    {
        MusicOnButton.sprite = ButtonDeactivated;
        MusicOffButton.sprite = ButtonActivated;
        SM.StopMusic();
    }

    // Sound
    public void SoundOn()
    {
        SoundOnButton.sprite = ButtonActivated;
        SoundOffButton.sprite = ButtonDeactivated;
        SM.UnMuteSound();
    }
    public void SoundOff()
    {
        SoundOnButton.sprite = ButtonDeactivated;
        SoundOffButton.sprite = ButtonActivated;
        SM.MuteSound();
    }

    // Input
    public void AimingSensitivityUp()
    {
        // The check comes before the step, so the last allowed press can land slightly above 5.
        // Values are float sums of 0.1 steps, and the label hides the drift by showing one
        // decimal.
        if (Account.instance.AimingSensitivity < 5)
        {
            Account.instance.AimingSensitivity += 0.1f;
        }
        UpdateSettingsLabels();
        Account.instance.Save();
    }

    public void AimingSensitivityDown()
    {
        // Stops stepping down once the value is at or below 0.1, so it never goes much under 0.1.
        if (Account.instance.AimingSensitivity > 0.1f)
        {
            Account.instance.AimingSensitivity -= 0.1f;
        }
        UpdateSettingsLabels();
        Account.instance.Save();
    }

}
