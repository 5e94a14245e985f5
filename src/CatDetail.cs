/*
 * Shows a detail popup whose sprite and two labels are refreshed every frame from static fields
 * that other code sets. SaveCatImage hides the buttons, enlarges the cat and starts a coroutine.
 * At the end of the frame, the coroutine captures the screen as a PNG, moves it into a DCIM folder
 * and asks Android to scan it into the media gallery. Invoke calls PopClose two seconds later,
 * which restores the buttons, the scale, the banner flag and GM.menuChk.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CatDetail : MonoBehaviour {

	public UISprite _catImg;
	public UILabel _korText;
	public UILabel _engText;
	public GameObject _finishBtn;
	public GameObject _setBtn;
	public GameObject _backBtn;
	public GameObject _catDetailPop;
	public GameObject _albumBtn;
	public GameObject _mycatBtn;
	public GameObject _bannerBtn;
	public UISprite _cat;


	public static int catNum;
	public static string korText;
	public static string engText;

	private byte[] catShot;
	
	string myFilename;
	string myDefaultLocation;
	string myFolderLocation;
	string myScreenshotLocation;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The sprite name is the number as text, so a catNum of 7 selects the sprite "7".
		_catImg.spriteName = "" + catNum;
		_catImg.MakePixelPerfect ();
		_korText.text = korText;
		_engText.text = engText;	
	}

	public void PopClose()
	{
		// Undoes the scale of 3 that SaveCatImage applies before capturing.
		_cat.transform.localScale = new Vector3(2f,2f,2f);
		_finishBtn.SetActive(true);
		_albumBtn.SetActive(true);
		_mycatBtn.SetActive(true);
		_bannerBtn.SetActive(true);
		_backBtn.SetActive(true);
		_setBtn.SetActive(true);
		GM.bannerShow = true;
		_catDetailPop.SetActive (false);
		GM.menuChk = 1;
	}

	public void SaveCatImage()
	{
		EftSoundMgr.cameraSound = true;
		_cat.transform.localScale = new Vector3(3f,3f,3f);
		_finishBtn.SetActive(false);
		_albumBtn.SetActive(false);
		_mycatBtn.SetActive(false);
		_bannerBtn.SetActive(false);
		_backBtn.SetActive(false);
		_setBtn.SetActive(false);
		GM.bannerHide = true;
		// The capture runs at the end of this frame, after the hidden buttons have been rendered.
		// The Invoke below restores the layout after 2 seconds whether or not the file work has
		// finished.
		StartCoroutine(screenshot());
		Invoke("PopClose", 2.0f);
	}

	IEnumerator screenshot()
	{     
		// ReadPixels reads the rendered frame, which is complete only at the end of the frame.
		yield return new WaitForEndOfFrame();
		
		// A catNum of 3 gives "cat_3.png", so saving the same cat again replaces the earlier file.
		myFilename = "cat_" + catNum + ".png";
		myDefaultLocation = Application.persistentDataPath + "/" + myFilename;
		myFolderLocation = "/storage/emulated/0/DCIM/DoodleCat/";
		myScreenshotLocation = myFolderLocation + myFilename;
		
		// 디렉토리에 폴더 만들기
		if (!Directory.Exists(myFolderLocation)){
			Directory.CreateDirectory(myFolderLocation);
		}
		
		
		int width = Screen.width;
		int height = Screen.height;

		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen pixels
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		// Encode
		tex.Apply();
		catShot = tex.EncodeToPNG();
		// Destroy
		Destroy(tex);
		
		File.WriteAllBytes(myDefaultLocation, catShot);
		// File.Move throws if the target exists, so an older copy is deleted first.
		if (File.Exists(myScreenshotLocation)) {
			File.Delete(myScreenshotLocation);
		}
		File.Move(myDefaultLocation, myScreenshotLocation);
		
		AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass classUri = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent", "android.intent.action.MEDIA_SCANNER_SCAN_FILE", classUri.CallStatic<AndroidJavaObject>("parse", "file://" + myScreenshotLocation));
		
		objActivity.Call("sendBroadcast", objIntent);
		
	}

	private void TTT()
	{
	}
}
