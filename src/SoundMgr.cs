/*
 * Plays title or in-game background music when other code sets static flags, which Update checks
 * every frame. Awake calls DontDestroyOnLoad, so the player carries on across scene loads.
 */
using UnityEngine;

public class SoundMgr : MonoBehaviour {
    public AudioClip _titleBgm;
    public AudioClip _ingameBgm;

    public static bool ingameBgmOn;
    public static bool titleBgmOn;
    public static bool bgmStop;
	// Use this for initialization
	void Awake () {
        DontDestroyOnLoad(this.gameObject);
	}
	
	void Start () {
	}

    void Update()
    {
        // Play requests are acted on and cleared only while GM.soundOnChk is 0, so a request made
        // at any other value waits until it becomes 0. A stop request is handled either way.
        if (GM.soundOnChk == 0)
        {
            if (ingameBgmOn)
            {
                IngameSound();
                ingameBgmOn = false;
            }
            if (titleBgmOn)
            {
                TitleSound();
                titleBgmOn = false;
            }
        }

        if(bgmStop)
        {
            bgmStop = false;
            BgmStop();
        }
    }

    void TitleSound()
    {
        GetComponent<AudioSource>().clip = _titleBgm;
        GetComponent<AudioSource>().Play();
    }

    void IngameSound()
    {
        GetComponent<AudioSource>().clip = _ingameBgm;
        GetComponent<AudioSource>().Play();
    }

    void BgmStop()
    {
        GetComponent<AudioSource>().Stop();
    }

}
