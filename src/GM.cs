/*
 * Runs the main clicker loop. Taps raise a capped touch counter, and the evolve button turns that
 * count into a cat reward (exact match or random by stage) or a failure with a hint. It also
 * drives ads: a banner, an occasional interstitial before evolving, and rewarded videos with a
 * fallback interstitial that double the count or grant a reward after failure, gated by a cooldown
 * that survives restarts. Other screens talk to it through static flags that Update polls each
 * frame. menuChk records which popup is open so taps, buttons and Escape act only in the right
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using DateTime = System.DateTime;
using DateTimeKind = System.DateTimeKind;
using TimeSpan = System.TimeSpan;

public class GM : MonoBehaviour {

	public UILabel _touchCount;
	/// <summary>
	/// Capped at 999,999,999 wherever it grows, which keeps doubling inside int range (at most
	/// 1,999,999,998 before the cap).
	/// </summary>
	public static int touchCount;

	public UILabel _hintNum;

	public GameObject _talkPop1;
	public GameObject _talkPop2;
	public GameObject _QuitPop;
	public GameObject _autoObj;
	public GameObject _savePop;

	public GameObject _optionPop;
	
	public GameObject _rewardPop;
	public UISprite _rewardCatSpr;
	public GameObject _rewardCatNew;

	public UILabel timeText;
	public UILabel autoTimerText;

	/// <summary>
	/// ID of the cat awarded by RewardCat; 0 means no exact match found yet, and RewardPopClose
	/// resets it.
	/// </summary>
	public int catNum;
	public int hintNum;

	/// <summary>
	/// Keyed by item ID; the loops read keys 0 to Count-1 and RewardCat indexes by catNum, so IDs
	/// have to run from 0 without gaps.
	/// </summary>
	public static Dictionary<int,ItemInfo> item_DB  = new Dictionary<int, ItemInfo>();

	public static int first;
	/// <summary>
	/// 0 means sound on, 1 off; EftSoundMgr plays effects only at 0.
	/// </summary>
	public static int soundOnChk;

	public List<int> Random1Cat = new List<int>();
	public List<int> Random2Cat = new List<int>();
	public List<int> Random3Cat = new List<int>();
	public List<int> HintCat = new List<int>();

	public float timer;

	public bool adRequestChk;

	/// <summary>
	/// Which popup owns input: 0 none, 1 album, 2 options, 3 quit, 4 reward result, 5 waiting on
	/// the interstitial; 6 is closed through AlbumMgr. Escape ignores 4 and 5.
	/// </summary>
	public static int menuChk;
	private int adCount;

	// Ads
	private InterstitialAd mInterstitialAd;
	AdRequest adRequest;
	private BannerView bannerView;

	public static bool newTextPopClose;
	public static bool newTextPopOpen;

	public static bool bannerHide;
	public static bool bannerShow;

	DateTime lastPlayTime;
	private bool unityAdsChk;
	/// <summary>
	/// Seconds left on the rewarded-ad cooldown; DataManager persists it together with
	/// lastPlayTimeSecond, the Unix time of the last completed ad.
	/// </summary>
	public static float unityAdsTime;
	private bool unityAdsCanViewChk;
	public static int lastPlayTimeSecond = 0;

	private bool autoTouchChk;	//더블 보상 확인용
	private float autoTimer;
	private bool autoCountChk;
	private float touchTimer;

	private int adsType;	// 0 = 기본 광고, 1 = 대성공 광고, 2 = 더블 광고
	public static bool adsSuccesChk;
	public static bool adColonyDoubleAdsEndChk;
	public static bool rewardPopCloseChk;
	public static bool failPopClose;

	// Use this for initialization
	void Start () 
	{
		failPopClose = false;
		adsType = 0;
		touchTimer = 0f;
		autoCountChk = false;
		autoTouchChk = false;

		mInterstitialAd = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");	//리워드 x
		
		requestNewInterstitial();
		
		// When the interstitial closes, AdListener reloads it and resolves the evolution it was
		// shown before.
		mInterstitialAd.OnAdClosed += AdListener;		//광고 닫기, 광고 클로즈시 이벤트
		newTextPopOpen = false;
		newTextPopClose = false;

		adCount = 0;
		menuChk = 0;
		timer = 0f; // 고양이 대화 시간

		GMDBMgr.ableSaveChk = true;

		item_DB = ItemManager_Monster.INSTANCE.GetAllItems();

		catNum = 0;
		hintNum = 0;
		if(first == 0) // GM 처음시작
		{
			touchCount = 0;
		}
		else // 저장된값이있을때
		{
			// GMDBMgr restores AMOUNT values on its next Update, which is why item_DB is filled
			// just above.
			GMDBMgr.loadData = true;
		}

		SoundMgr.ingameBgmOn = true;	//BGM ON

		RequestBanner();	//배너 요청

		// 오프라인 광고 초기값 설정.
		lastPlayTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		lastPlayTime = lastPlayTime.AddSeconds(lastPlayTimeSecond);
		TimeSpan dif = DateTime.UtcNow.Subtract(lastPlayTime);
		int elapsedSeconds = (int)dif.TotalSeconds;

		// If more time has passed than the stored cooldown, the ad is available at once. Otherwise
		// the countdown resumes: with 120 s stored and 50 s elapsed, unityAdsTime becomes 70.
		if(elapsedSeconds > unityAdsTime)
		{
			unityAdsChk = false;
			unityAdsCanViewChk = true;
		}
		else
		{
			unityAdsChk = true;
			unityAdsTime -= elapsedSeconds;
			unityAdsCanViewChk = false;
		}

		AppLovin.InitializeSdk();
		AppLovin.PreloadInterstitial();
		AppLovin.SetUnityAdListener(gameObject.name);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(autoTouchChk)	// 더블 터지
		{
			// Doubles and then adds one, so 300 becomes 601; a result of 1,000,000,000 or more is
			// capped and shown as MAX.
			touchCount *= 2;
			autoTouchChk = false;
			if(touchCount >= 1000000000)
			{
				touchCount = 999999999;
				_touchCount.text = "MAX";
			}
			else
			{
				touchCount += 1;
				_touchCount.text = touchCount.ToString();
			}
		}

		if(failPopClose)
		{
			failPopClose = false;
			FailPopClose();
		}

		if(adsSuccesChk)
		{
			adsSuccesChk = false;
			RewardCat();
		}
		// Raised by HandleShowResult or onAppLovinEventReceived for a double reward; the same
		// doubling, then a 2 s notice and a save.
		if(adColonyDoubleAdsEndChk)
		{
			adColonyDoubleAdsEndChk = false;
			touchCount *= 2;

			if(touchCount >= 1000000000)
			{
				touchCount = 999999999;
				_touchCount.text = "MAX";
			}
			else
			{
				touchCount += 1;
				_touchCount.text = touchCount.ToString();
			}
			_autoObj.SetActive(true);
			DataManager.saveData = true;
			Invoke("AutoObjClose", 2f);
		}

		if(rewardPopCloseChk)
		{
			rewardPopCloseChk = false;
			RewardPopClose();
		}

		// 오프라인 광고 타이머
		if(unityAdsChk)
		{
			unityAdsTime -= Time.deltaTime;
			// e.g. 75.9 s truncates to 75 and shows 01 : 15.
			int getTime = (int)unityAdsTime;
			int time_s = getTime % 60;
			int time_m = (getTime / 60) % 60;
			timeText.text = string.Format("{0:D2} : {1:D2}", time_m, time_s);

			if(unityAdsTime < 0)
			{
				unityAdsChk = false;
				unityAdsCanViewChk = true;
				timeText.text = string.Empty;
			}
		}
		if(!unityAdsChk)
		{
			unityAdsCanViewChk = true;
		}


		timer += Time.deltaTime;
		if(timer > 10f) // 고양이 톡
		{
			timer = 0f;
			TalkRandom();
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(menuChk == 0) // 아무창 안눌렀을때
			{
				_QuitPop.SetActive(true);
				menuChk = 3;
			}
			else if(menuChk == 1) // 앨범
			{
				BackBtn();
			}
			else if(menuChk == 2) // 옵션
			{
				OptionClose();
			}
			else if(menuChk == 3) // 종료창
			{
				QuitNo();
			}
			else if(menuChk == 6) // 도감창
			{
				AlbumMgr.catDetailPopCloseChk = true;
			}
		}
		
		// Set by FinishBtn. If no ad is loaded, the evolution resolves now, and adCount 4 makes
		// the second press after this try the ad again.
		if(adRequestChk)
		{
			if (mInterstitialAd.IsLoaded())
			{
				mInterstitialAd.Show();
				menuChk = 0;
			}
			else
			{
				TouchResuit();
				adCount = 4;
			}
			adRequestChk = false;
		}

		if(bannerHide)
		{
			bannerHide = false;

			bannerView.Hide();
		}
		if(bannerShow)
		{
			bannerShow = false;
			
			bannerView.Show();
		}
	}
	
	/// <summary>
	/// Loads the next interstitial with the stored request, then resolves the evolution that
	/// FinishBtn deferred.
	/// </summary>
	void AdListener(object sender, System.EventArgs args)
	{
		mInterstitialAd.LoadAd(adRequest);
		TouchResuit();
	}
	
	// ------------------ 간편 배너 - 시작 -----------------------
	
	void RequestBanner()
	{
		// ★★★★ 안드로이드 배너 유닛 아이디
		string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";

		// 배너 뷰 생성~
		bannerView = new BannerView(adUnitId, GoogleMobileAds.Api.AdSize.SmartBanner, AdPosition.Bottom);
		
		// 배너 광고 요청 생성~
		AdRequest request = new AdRequest.Builder().Build();
		
		// 광고 요청을 한다!
		bannerView.LoadAd(request);

		bannerView.Show();    
	}
	
   	// 일반 전면 광고
	private void requestNewInterstitial()
	{
		adRequest = new AdRequest.Builder().Build();
		
		mInterstitialAd.LoadAd(adRequest);
	}

	// 저장하기 버튼
	public void SaveBtn()
	{
		GMDBMgr.saveData = true;
		DataManager.saveData = true;
		_savePop.SetActive(true);
		Invoke("SavePopClose", 1f);
	}

	void SavePopClose()
	{
		_savePop.SetActive(false);
	}

	// 보상형 광고
	public void ShowRewardedAd()
	{
		// Shows the rewarded video if ready, otherwise the fallback interstitial. Either way it
		// marks a double reward (adsType 2) and blocks the button. The 120 s cooldown itself
		// restarts only when the ad completes.
		if(unityAdsCanViewChk)
		{
			if(Advertisement.IsReady("rewardedVideo"))
			{
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show("rewardedVideo", options);
				adsType = 2;
				DataManager.saveData = true;
				unityAdsChk = true;
				unityAdsCanViewChk = false;
			}
			else
			{
				adsType = 2;
				DataManager.saveData = true;
				unityAdsChk = true;
				unityAdsCanViewChk = false;

				AppLovin.ShowInterstitial();
			}
		}
	}

	/// <summary>
	/// Plays the rewarded video for a success reward (adsType 1) and closes the failure popup on
	/// the next Update without waiting for the result.
	/// </summary>
	public void FailBtn()	// 대성공 보상 버튼
	{
		var options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show("rewardedVideo", options);
		adsType = 1;
		failPopClose = true;
	}

	/// <summary>
	/// Only Finished pays out: it stamps the Unix time, restarts the 120 s cooldown and saves. Then
	/// adsType 1 becomes a RewardCat through adsSuccesChk, and adsType 2 becomes the doubling
	/// through adColonyDoubleAdsEndChk. Skipped and Failed leave adsType as it was.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			lastPlayTimeSecond = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

			unityAdsTime = 120;	// 관람후 재생됨 초기

			autoTimer = 120;
			DataManager.saveData = true;
			if(adsType == 1)
			{
				adsSuccesChk = true;
				adsType = 0;
			}	
			else if(adsType == 2)
			{
				adColonyDoubleAdsEndChk = true;

				_autoObj.SetActive(true);
				Invoke("AutoObjClose", 2f);
				adsType = 0;
			}		
			break;
		
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// An event containing HIDDENINTER gets the same timestamp, cooldown and save as a finished
	/// video; only adsType 2 is rewarded, followed by preloading the next interstitial.
	/// </summary>
	private void onAppLovinEventReceived(string ev)
	{
		if ( ev.Contains( "HIDDENINTER" ) )
		{
			lastPlayTimeSecond = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			
			unityAdsTime = 120;	// 관람후 재생됨 초기
			
			autoTimer = 120;
			DataManager.saveData = true;

			if(adsType == 2)
			{
				adColonyDoubleAdsEndChk = true;

				_autoObj.SetActive(true);
				Invoke("AutoObjClose", 2f);
				adsType = 0;

				AppLovin.PreloadInterstitial();
			}
		}
	}

	void AutoObjClose()
	{
		_autoObj.SetActive(false);
	}

	public void QuitYes()
	{
		_QuitPop.SetActive(false);
		DataManager.saveData = true;
		GMDBMgr.saveData = true;
		// The delay leaves frames for DataManager and GMDBMgr to act on their save flags in Update
		// before quitting.
		Invoke("QuitApp", 0.5f);
	}

	public void QuitNo()
	{
		_QuitPop.SetActive(false);
		menuChk = 0;
	}

	public void SoundOn()
	{

		soundOnChk = 0;
		DataManager.saveData = true;

		SoundMgr.ingameBgmOn = true;
	}

	public void SoundOff()
	{
		soundOnChk = 1;
		SoundMgr.bgmStop = true;
		DataManager.saveData = true;

	}

	public void OptionOpenBtn()	// 옵션 창
	{
		_optionPop.SetActive(true);
		menuChk = 2;
	}

	public void OptionClose()	// 옵션창 닫기
	{
		_optionPop.SetActive(false);
		menuChk = 0;
	}

	void QuitApp()
	{
		Application.Quit();
	}
	
	void TalkRandom()	// 고양이 말 톡
	{
		int talkRandom = Random.Range(0,2);
		// These are int overloads, so X is a whole number from -300 to 299, Y from -250 to 399,
		// and talkRandom is 0 or 1.
		float talkRandomX = Random.Range(-300,300);
		float talkRandomY = Random.Range(-250,400);
		if(talkRandom == 0)
		{
			_talkPop1.SetActive(true);
			_talkPop1.transform.localPosition = new Vector3(talkRandomX, talkRandomY, 0);
		}
		else if(talkRandom == 1)
		{
			_talkPop2.SetActive(true);
			_talkPop2.transform.localPosition = new Vector3(talkRandomX, talkRandomY, 0);
		}
		Invoke("TalkPopClose", 3f);

	}

	void TalkPopClose()
	{
		_talkPop1.SetActive(false);
		_talkPop2.SetActive(false);
	}

	public void TouchScreen()	// Main Game Object Click
	{
		if(menuChk == 0)	// 아무창도 안킨상태에서만 골드 상승
		{
			if(touchCount >= 1000000000)
			{
				touchCount = 999999999;
				_touchCount.text = "MAX";
			}
			else
			{
				touchCount += 1;
				_touchCount.text = touchCount.ToString();
			}

			EftSoundMgr.hitSound = true;
		}

		// The stage follows the count even when the tap itself was ignored: 100–499 gives level 2,
		// 500 and up level 3, and below 100 the level is left unchanged.
		if((touchCount > 99) && (touchCount < 500))
		{
			CellMgr.cellEvoChk = true;
			CellMgr.cellEvoLevel = 2;
		}
		else if(touchCount >= 500)
		{
			CellMgr.cellEvoChk = true;
			CellMgr.cellEvoLevel = 3;
		}
	}

	public void FinishBtn()	// 진화 버튼
	{
		if(menuChk == 0)	// 아무창도 안킨상태에서만 체크 버튼 활성화
		{
			// Presses one to five resolve at once and count up. The sixth stops the BGM, hands the
			// interstitial to Update and sets menuChk 5 so taps are ignored meanwhile.
			if(adCount == 5)
			{
				SoundMgr.bgmStop = true;
				adRequestChk = true;
				adCount = 0;
				menuChk = 5;
			}
			else
			{
				TouchResuit();
				adCount += 1;
			}
		}
	}

	public void AlbumBtn()	// 앨범 버튼
	{
		if(menuChk == 0)
		{
			AlbumMgr.albumOpenChk = true;
			menuChk = 1;
		}
	}

	public void BackBtn()	//앨범안 뒤로가기 버튼
	{
		AlbumMgr.albumCloseChk = true;
		menuChk = 0;
	}
		
	void TouchResuit()	// 진화시 돈의 양에 따른 진화
	{

		// Random.Range(1,11) yields 1–10. Below 100 touches a draw of 1–3 fails (30%), from 100 to
		// 999 only a 1 fails (10%), from 1000 success is certain, and 0 touches always fails.
		if(touchCount == 0) //실패
		{
			EvolutionFail();
		}
		else if((touchCount < 100) && (touchCount > 0))//1단진화
		{
			int random1 = Random.Range(1,11);
			if(random1 < 4)
			{
				EvolutionFail();
			}
			else
			{
				RewardCat();
			}
		}
		else if((touchCount >= 100) && (touchCount < 1000))//2진화
		{
			int random1 = Random.Range(1,11);
			if(random1 < 2)
			{
				EvolutionFail();
			}
			else
			{
				RewardCat();
			}
		}
		else if(touchCount >= 1000)//3진화
		{
			RewardCat();
		}
	}

	void EvolutionFail()	// 진화 실패, Try File 에서 힌트 띄우기
	{
		// Hints are the nonzero COUNT values, the exact touch counts that award a specific cat in
		// RewardCat; with none, indexing HintCat throws.
		for(int i = 0; i < item_DB.Count; i++)
		{
			if(item_DB[i].COUNT != 0)
			{
				HintCat.Add(item_DB[i].COUNT);
			}
		}
		int hintRandom = Random.Range(0,HintCat.Count);
		hintNum = HintCat[hintRandom];

		_hintNum.text = "Hint: " + hintNum.ToString();

		// resultNum 2 marks failure for RewardPopMgr; touchCount is kept here.
		RewardPopMgr.resultNum = 2;
		_rewardPop.SetActive(true);
		menuChk = 4;
		SoundMgr.ingameBgmOn = true;
		GMDBMgr.saveData = true;
		DataManager.saveData = true;
		CellMgr.cellEvoChk = true;
		CellMgr.cellEvoLevel = 1;
	}

	void RewardCat()	// 진화 성공
	{

		RewardPopMgr.resultNum = 1;
		SoundMgr.ingameBgmOn = true;
		menuChk = 4;

		_rewardPop.SetActive(true);
 
		for(int i = 0; i < item_DB.Count; i++)
		{
			// An item whose COUNT equals the touch count wins outright, the last one if several
			// match.
			if(item_DB[i].COUNT == touchCount)
			{
				catNum = item_DB[i].ID;
			}
		}

		for(int i = 0; i < item_DB.Count; i++)
		{
			// Items with COUNT 0 form the random pools, split by GRADE 1–3.
			if(item_DB[i].COUNT == 0)
			{
				if(item_DB[i].GRADE == 1)
				{
					Random1Cat.Add(item_DB[i].ID);
				}
				else if(item_DB[i].GRADE == 2)
				{
					Random2Cat.Add(item_DB[i].ID);
				}
				else if(item_DB[i].GRADE == 3)
				{
					Random3Cat.Add(item_DB[i].ID);
				}
			}
		}

		// The pool follows CellMgr.cellEvoLevel as TouchScreen last set it, e.g. 250 touches pick
		// from grade 2. It has to be read before the level is reset to 1 below.
		if(catNum == 0)
		{
			if(CellMgr.cellEvoLevel == 1)
			{
				int randomCat1 = Random.Range(0,Random1Cat.Count);
				catNum = Random1Cat[randomCat1];
				
				Debug.Log(randomCat1);
			}
			else if(CellMgr.cellEvoLevel == 2)
			{
				int randomCat1 = Random.Range(0,Random2Cat.Count);
				catNum = Random2Cat[randomCat1];
			}
			else if(CellMgr.cellEvoLevel == 3)
			{
				int randomCat1 = Random.Range(0,Random3Cat.Count);
				catNum = Random3Cat[randomCat1];
			}
		}

		_rewardCatSpr.spriteName = catNum.ToString();
		_rewardCatSpr.MakePixelPerfect();
		_rewardCatSpr.transform.localScale = new Vector3(2,2,2);

		// AMOUNT 0 means never owned, so the NEW badge opens after 1 s; AMOUNT then counts copies.
		if(item_DB[catNum].AMOUNT == 0)
		{
			Invoke("NewTextOpen", 1f);
		}

		item_DB[catNum].AMOUNT += 1;

		_touchCount.text = touchCount.ToString();

		// Closing after 3 s also resets touchCount to 0, spending the whole count.
		Invoke("RewardPopClose", 3f);

		GMDBMgr.saveData = true;
		DataManager.saveData = true;
		CellMgr.cellEvoChk = true;
		CellMgr.cellEvoLevel = 1;
	}

	void FailPopClose()
	{
		RewardPopMgr.resultNum = 0;
		RewardPopMgr.aniDefultChk = true;
		_rewardPop.SetActive(false);
		_rewardCatNew.SetActive(false);
		menuChk = 0;
	}

	public void RewardPopClose() // 보상 창 닫기
	{
		touchCount = 0;

		_touchCount.text = touchCount.ToString();
		RewardPopMgr.resultNum = 0;
		RewardPopMgr.aniDefultChk = true;
		_rewardPop.SetActive(false);
		_rewardCatNew.SetActive(false);
		menuChk = 0;
		catNum = 0;
	}

	void GetSound()
	{
		EftSoundMgr.getSound = true; // GET 사운드
	}

	void NewTextOpen()
	{
		_rewardCatNew.SetActive(true);
	}

	// 하단 링크,
	public void LinkBtn()
	{
		// 캣클
		Application.OpenURL("market://details?id=com.example.catclicker");
	}
	public void Link2Btn()
	{
		// 도그클
		Application.OpenURL("market://details?id=com.example.doodledog");
	}
	public void LinkAdsBtn()
	{
		// 매칭게임
		Application.OpenURL("market://details?id=com.example.stellarfox");
	}
	public void Link3Btn()
	{
		// 핵터?
		Application.OpenURL("market://details?id=com.example.hamsterattack");
	}
}
