// The game's three scenes, built in code as the build settings order them. Objects are named after
// the script they hold, or after the field that a script reaches them by; popups and prefabs
// start inactive.
using UnityEngine;

/// <summary>
/// Each builder runs inside Engine.Load while Engine.building is set, so no Awake, OnEnable or
/// printed change happens until the whole scene exists; fields assigned after AddComponent are in
/// place before any script first runs.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// A new GameObject joins Engine.roots, and setting a parent moves it from there into that
	/// parent's children, so only parentless objects stay roots.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject { name = name };
		if (parent != null)
			g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Any RequireComponent types of T are added to the object before T itself.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static AudioSource Sound(string name) => Add<AudioSource>(name);

	/// <summary>
	/// Logo and Title each build their own FadeEffect, because Load destroys every root not marked
	/// to keep. The four fade overlays start hidden and UIRoot starts shown.
	/// </summary>
	static void Fades()
	{
		FadeEffect fade = Add<FadeEffect>("FadeEffect");
		fade._fadeoutBlack = Obj("FadeOutBlack", fade.gameObject, false);
		fade._fadeoutWhite = Obj("FadeOutWhite", fade.gameObject, false);
		fade._fadeinBlack = Obj("FadeInBlack", fade.gameObject, false);
		fade._fadeinWhite = Obj("FadeInWhite", fade.gameObject, false);
		fade._uiRoot = Obj("UIRoot", fade.gameObject);
	}

	public static void Logo()
	{
		Add<CiTrance>("CiTrance");
		AudioSource cat = Sound("CiSound");
		// The Animator starts in state 0, so this clip runs once the object goes live. OnEnable
		// zeroes its time and each Update adds 1/32 s, so CiSoundPlay goes to this object's
		// components on the 17th Update, whose span from 16/32 to 17/32 starts at 0.5.
		cat.gameObject.AddComponent<Animator>().clips[0] = new[] { (0.5f, "CiSoundPlay") };
		cat.gameObject.AddComponent<CiSound>()._catSound = Clip("cat");
		Fades();
		Add<DataManager>("DataManager");
		SoundMgr music = Sound("SoundMgr").gameObject.AddComponent<SoundMgr>();
		music._titleBgm = Clip("title music");
		music._ingameBgm = Clip("in-game music");
		EftSoundMgr effects = Sound("EftSoundMgr").gameObject.AddComponent<EftSoundMgr>();
		effects._hitEft = Clip("hit");
		effects._getEft = Clip("get");
		effects._cameraEft = Clip("camera");
		Add<ItemParse_Monster>("ItemParse_Monster");
	}

	public static void Title()
	{
		TitleTrance title = Add<TitleTrance>("TitleTrance");
		title._bg1 = Obj("_bg1", title.gameObject);
		title._bg2 = Obj("_bg2", title.gameObject, false);
		title._QuitPop = Obj("_QuitPop", title.gameObject, false);
		Fades();
	}

	public static void Game()
	{
		GM gm = Add<GM>("GM");
		GameObject g = gm.gameObject;
		gm._touchCount = Label("_touchCount", g, "0");
		gm.timeText = Label("timeText", g);
		gm.autoTimerText = Label("autoTimerText", g);
		gm._talkPop1 = Obj("_talkPop1", g, false);
		gm._talkPop2 = Obj("_talkPop2", g, false);
		gm._QuitPop = Obj("_QuitPop", g, false);
		gm._autoObj = Obj("_autoObj", g, false);
		gm._savePop = Obj("_savePop", g, false);
		gm._optionPop = Obj("_optionPop", g, false);
		// The result popup: its opening clip asks for the result, and the success clip plays the sound.
		gm._rewardPop = Obj("_rewardPop", g, false);
		// The popup starts hidden, so the Animator's OnEnable resets the clip time each time the
		// popup is shown, and ResultPop fires on the 17th frame after. Clip 1 runs only once
		// SetInteger moves the state to 1.
		Animator animator = gm._rewardPop.AddComponent<Animator>();
		animator.clips[0] = new[] { (0.5f, "ResultPop") };
		animator.clips[1] = new[] { (0.5f, "GetSound") };
		gm._rewardPop.AddComponent<RewardPopMgr>();
		gm._rewardCatSpr = Sprite("_rewardCatSpr", gm._rewardPop);
		gm._rewardCatNew = Obj("_rewardCatNew", gm._rewardPop, false);
		gm._hintNum = Label("_hintNum", gm._rewardPop);

		CellMgr cells = Add<CellMgr>("CellMgr");
		cells._cell1 = Sprite("_cell1", cells.gameObject, "cell_01");
		cells._cell2 = Sprite("_cell2", cells.gameObject, "cell_02");
		cells._cell3 = Sprite("_cell3", cells.gameObject, "cell_03");
		cells._cell4 = Sprite("_cell4", cells.gameObject, "cell_04");

		Add<GMDBMgr>("GMDBMgr");

		AlbumMgr album = Add<AlbumMgr>("AlbumMgr");
		album._albumPopObj = Obj("_albumPopObj", album.gameObject, false);
		album._m_scrollView = Add<UIScrollView>("_m_scrollView", album._albumPopObj);
		album._m_Grid = Add<UIGrid>("_m_Grid", album._m_scrollView.gameObject);
		// This is the template for album rows. A copy made by NGUITools.AddChild through
		// Engine.Clone has m_sprIcon and m_amountText repointed to the copy's own CatIcon and
		// CatAmount, since both lie inside this object.
		ItemScript row = Add<ItemScript>("CatItem", album.gameObject, false);
		row.m_sprIcon = Sprite("CatIcon", row.gameObject);
		row.m_amountText = Label("CatAmount", row.gameObject);
		album._catItem = row.gameObject;

		CatDetail detail = Add<CatDetail>("CatDetail", album.gameObject, false);
		// Both fields are the CatDetail object itself, so hiding the popup also sends OnDisable to
		// the CatDetail component.
		album._catDetailPop = detail._catDetailPop = detail.gameObject;
		detail._cat = Sprite("_cat", detail.gameObject);
		detail._catImg = Sprite("_catImg", detail._cat.gameObject);
		detail._korText = Label("_korText", detail.gameObject);
		detail._engText = Label("_engText", detail.gameObject);
		// These buttons hang under the album popup or the GM object, so their visibility follows
		// those parents and not the detail popup.
		detail._albumBtn = Obj("_albumBtn", album._albumPopObj);
		detail._mycatBtn = Obj("_mycatBtn", album._albumPopObj);
		detail._backBtn = Obj("_backBtn", album._albumPopObj);
		detail._finishBtn = Obj("_finishBtn", g);
		detail._setBtn = Obj("_setBtn", g);
		detail._bannerBtn = Obj("_bannerBtn", g);
	}
}
