/*
 * Plays music and effects from clips under Resources/Sounds. Awake adds two AudioSources to the
 * object: a looping one for BGM and one for SE. Instance finds the scene's SoundManager on first
 * use and logs an error if there is none.
 */
using UnityEngine;

/// <summary>
/// BGMとSEの再生。音はResourcesの"Sounds/"以下から読み込む
/// </summary>
public class SoundManager : MonoBehaviour
{
    private const string SOUND_PATH = "Sounds/";

    /**********/
    /* シングルトン */
    private static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

                if (SoundManager.instance == null)
                {
                    EV_Debug.LogError(typeof(SoundManager) + "is nothing");
                }
            }
            return instance;
        }
    }
    /*********/

    private AudioSource bgmSource;
    private AudioSource seSource;
    //再生中のBGM
    private string bgmPath;

    private void Awake()
    {
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        seSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySE(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(SOUND_PATH + path);
        if (clip == null)
        {
            // A missing clip is skipped silently, so a wrong path plays nothing.
            return;
        }
        seSource.PlayOneShot(clip);
    }

    //同じBGMが再生中なら最初からやり直さない
    public void PlayBGM(string path)
    {
        if (bgmPath == path)
        {
            return;
        }
        // The path is recorded even when its clip fails to load, so a repeat call with that path
        // stays silent.
        bgmPath = path;

        bgmSource.Stop();
        bgmSource.clip = Resources.Load<AudioClip>(SOUND_PATH + path);
        if (bgmSource.clip != null)
        {
            bgmSource.Play();
        }
    }
}
