/*
 * Plays click and one-shot effect sounds from a single object that survives scene loads. Awake
 * publishes the instance for GetInstance, which returns null until then, and Start marks the
 * object DontDestroyOnLoad. Each effect method clones effectsAS under this transform, assigns its
 * clip, plays it and destroys the clone after a delay. Because every effect gets its own clone,
 * overlapping effects don't cut each other off.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{
    private static AudioCtrl instance;
    public AudioClip[] combos;
    public AudioClip reward;
    public AudioClip win;
    public AudioClip clear;
    public AudioClip select;

    public AudioSource bgmAS;
    public AudioSource effectsAS;
    public AudioSource onClickAS;
    

    public static AudioCtrl GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void PlayClickAudio()
    {
        // The click sound reuses one AudioSource, so a quick second click restarts it.
        onClickAS.Play();
    }

    public void PlayRewardAudio()
    {
        if (reward == null)
        {
            return;
        }

        AudioSource audios = Instantiate<AudioSource>(effectsAS, transform);
        audios.clip = reward;
        audios.Play();
        // Reward and win clones live for the length of their own clip.
        Destroy(audios.gameObject, audios.clip.length);
    }

    public void PlayWinAudio()
    {
        if (win == null)
        {
            return;
        }

        AudioSource audios = Instantiate<AudioSource>(effectsAS, transform);
        audios.clip = win;
        audios.Play();
        Destroy(audios.gameObject, audios.clip.length);
    }

    public void PlayClearAudio()
    {
        if (clear == null)
        {
            return;
        }

        AudioSource audios = Instantiate<AudioSource>(effectsAS, transform);
        audios.clip = clear;
        audios.Play();
        // Clear, combo and select clones are removed after a fixed 1 second, so a 2.5 s clip stops
        // at 1 s.
        Destroy(audios.gameObject, 1f);
    }


    public void PlayComboAudio(int index)
    {
        // Only an empty array is checked; index must still lie between 0 and combos.Length - 1.
        if (combos.Length == 0)
        {
            return;
        }

        AudioSource audios = Instantiate<AudioSource>(effectsAS, transform);
        audios.clip = combos[index];
        audios.Play();
        Destroy(audios.gameObject, 1f);
    }

    public void PlaySelectAudio()
    {
        if (select == null)
        {
            return;
        }

        AudioSource audios = Instantiate<AudioSource>(effectsAS, transform);
        audios.clip = select;
        audios.Play();
        Destroy(audios.gameObject, 1f);
    }
}
