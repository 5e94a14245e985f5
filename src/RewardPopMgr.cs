/*
 * Sets the Animator's integer parameter "result" from static fields: ResultPop applies resultNum,
 * and setting aniDefultChk makes the next Update reset it to 0.
 */
using UnityEngine;

public class RewardPopMgr : MonoBehaviour {
    public static int resultNum;
    public static bool aniDefultChk;

	// Use this for initialization
	void Start () {
        aniDefultChk = false;
	}
	
	// Update is called once per frame
	void Update () {
        if(aniDefultChk)
        {
            aniDefultChk = false;
            AniDefult();
        }

    }

    void GetSound()
    {
        EftSoundMgr.getSound = true;
    }

    void ResultPop()
    {
        // A resultNum other than 1 or 2 leaves the parameter unchanged.
        if (resultNum == 1)
        {
            GetComponent<Animator>().SetInteger("result", 1);
        }
        else if(resultNum == 2)
        {
            GetComponent<Animator>().SetInteger("result", 2);
        }
    }

    void AniDefult()
    {
        GetComponent<Animator>().SetInteger("result", 0);
    }
}
