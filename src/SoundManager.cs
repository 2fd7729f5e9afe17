/*
 * Plays one-shot sound effects and applies the saved mute settings from Account to the audio
 * sources. Each of the four toggle methods writes its flag to Account, saves, and reapplies the
 * flags through SetMusic. SetMusic mutes MenuMusic and every source in fx. The effect play methods
 * check this class's SoundMuted field rather than the Account flag.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    //singleton class for storing and playing game sounds
    public static SoundManager instance = null;

    public bool MusicMuted = false;
    public bool SoundMuted = false;

    public AudioSource MenuMusic;
    public AudioSource ActionMusic;
    public AudioSource SneakMusic;

    public AudioSource[] fx;

    public AudioSource lootPickup;
    public AudioSource death;

    public AudioSource Alarm;

    public AudioSource buySound;

    public void Init()
    {
        instance = this;
        SetMusic();
    }

    public void PlayBuySound()
    {
        if (SoundMuted)
        {
            return;
        }

        buySound.Play();

    }

    public void PlayLootpickup()
    {
        if (SoundMuted)
        {
            return;
        }
        lootPickup.Play();
    }
    public void PlayDeath()
    {
        if (SoundMuted)
        {
            return;
        }
        death.Play();
    }

    public void PlayAlarm()
    {
        // The alarm plays regardless of any mute flag; GameManager.StopGame stops it through
        // StopAlarm.
        Alarm.Play();
         
    }

    public void StopAlarm()
    {
        Alarm.Stop();
    }

    public void SetMusic()
    {
        // Init may run before Account exists; in that case no mute state is applied until a later
        // call.
        if (Account.instance == null)
            return;

        MenuMusic.mute = Account.instance.MuteMusic;
        foreach (AudioSource a in fx)
        {
            a.mute = Account.instance.MuteSound;
        }
    }

    public void StopAllMusic()
    {
    }

    public void PlayMenu()
    {
    }

    public void PlayAction()
    {
    }

    public void PlaySneak()
    {
    }

    public void PlayMusic()
    {
        Account.instance.MuteMusic = false;
        Account.instance.Save();
        SetMusic();
    }
    public void StopMusic()
    {
        Account.instance.MuteMusic = true;
        Account.instance.Save();
        SetMusic();
    }
    public void UnMuteSound()
    {
        Account.instance.MuteSound = false;
        Account.instance.Save();
        SetMusic();
    }
    public void MuteSound()
    {
        Account.instance.MuteSound = true;
        Account.instance.Save();
        SetMusic();
    }
}
