/*
 * Runs the title scene's two-step prologue and its quit dialog. Each prologue button works once:
 * it fades to white, and two seconds later either swaps to the second background with a fade-in or
 * loads the scene at build index 2. Escape opens the quit popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleTrance : MonoBehaviour {
    public static bool startBtnOn;
    public GameObject _bg1;
    public GameObject _bg2;
    public GameObject _QuitPop;
    bool btn1Chk;
    bool btn2Chk;


	// Use this for initialization
	void Start () {
        btn1Chk = false;
        btn2Chk = false;
        _bg1.SetActive(true);
        _bg2.SetActive(false);
        SoundMgr.titleBgmOn = true;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _QuitPop.SetActive(true);
        }

    }

    void NextScene()
    {
        SceneManager.LoadScene(2);
    }

    public void Prolog1()
    {
        if(!btn1Chk)
        {
            btn1Chk = true;
            FadeEffect.fadeOut_white = true;
            // Invoke finds the method by its name string, so renaming Pro2Open or NextScene breaks
            // these delayed calls with no compile error.
            Invoke("Pro2Open", 2f);
        }        
    }

    void Pro2Open()
    {
        _bg1.SetActive(false);
        _bg2.SetActive(true);
        FadeEffect.fadeIn_white = true;
    }

    public void Prolog2()
    {
        if (!btn2Chk)
        {
            btn2Chk = true;
            FadeEffect.fadeOut_white = true;
            Invoke("NextScene", 2f);
        }
    }

    public void QuitYes()
    {
        _QuitPop.SetActive(false);
        // The popup closes at once and the app quits half a second later.
        Invoke("QuitApp", 0.5f);
    }

    public void QuitNo()
    {
        _QuitPop.SetActive(false);
    }

    void QuitApp()
    {
        Application.Quit();
    }

    public void LinkBtn()
    {
        Application.OpenURL("market://details?id=com.brisavio.stellarfox");
    }

}
