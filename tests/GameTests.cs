/*
 * Plays the game end to end inside a scripted engine and checks what the player would see and
 * hear. Each test rebuilds the engine's and game's static state with Restart (Fresh also deletes
 * saved data first), then feeds text commands to Player.Run and reads console output from the
 * captured screen writer. Find, Text, SpriteOf, Active and Rows look up scene objects by name to
 * check labels, sprites and visibility. Most tests go through InGame to reach the playing screen,
 * and OwnCat160 gives a known owned cat for album, detail and save tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Each test starts the game as the player does, from a fresh engine and fresh saved data, and
// drives it by the player's own commands.
public class GameTests
{
	/// <summary>
	/// Replaced on every Restart, so it holds only the output written since the last restart.
	/// </summary>
	StringWriter screen;

	/// <summary>
	/// Everything printed so far; tests match with Contains or EndsWith unless the whole output is
	/// fixed, as in the logo test.
	/// </summary>
	string Shown => screen.ToString();

	// What a restart of the app clears: every static field of the game and of the engine.
	void Restart()
	{
		// Open generic types are skipped because their static fields cannot be set without type
		// arguments; readonly and const fields are left alone since SetValue cannot change them.
		foreach (Type type in new[] { typeof(GM).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
		{
			// Value-type fields go back to their default (zero, false) and reference fields to
			// null, so a type initializer then rebuilds them as a fresh launch would.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly && !f.IsLiteral))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null)
			{
				// Reflection will not run a type initializer twice; a call from IL does.
				var again = new DynamicMethod("again", null, Type.EmptyTypes, type.Module, true);
				// skipVisibility is true on the dynamic method so the call can reach the private
				// static constructor.
				ILGenerator il = again.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				again.Invoke(null, null);
			}
		}
		// Output is redirected before Player.Start so the startup messages land in the new writer.
		Console.SetOut(screen = new StringWriter());
		Player.Start();
	}

	void Fresh()
	{
		// Deleting this folder under the data path gives each test no saved progress; Restart
		// alone keeps it, which the save tests depend on.
		string saved = Path.Combine(Application.dataPath, "persistentData");
		if (Directory.Exists(saved))
			Directory.Delete(saved, true);
		Restart();
	}

	/// <summary>
	/// Commands run in the given order, each finishing before the next.
	/// </summary>
	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Player.Run(command);
	}

	void InGame()
	{
		Fresh();
		// 5.1 seconds gets past the logo to the title, Prolog2 starts the game, and 2.1 seconds
		// lets the transition end so GM exists.
		Run("wait 5.1", "TitleTrance Prolog2", "wait 2.1");
	}

	static void Tap(int times)
	{
		for (int i = 0; i < times; i++)
			Run("GM TouchScreen");
	}

	// 1004 is the secret count of cat 160: evolving at it always gives that cat.
	static void OwnCat160()
	{
		// The 3.5-second wait lets the reward resolve and its popup close, and the tap counter
		// drops back to 0.
		Tap(1004);
		Run("GM FinishBtn", "wait 3.5");
	}

	// A type that the game never saves; it tells when a save makes one.
	[Serializable]
	class Stranger
	{
		/// <summary>
		/// Set only by the OnDeserialized callback below, so it turns true just when some
		/// BinaryFormatter call rebuilds a Stranger.
		/// </summary>
		public static bool made;

		[OnDeserialized]
		void Made(StreamingContext context) => made = true;
	}

	/// <summary>
	/// First throws if nothing has that name, so a missing object fails the test at once.
	/// </summary>
	static GameObject Find(string name) => Engine.All().First(g => g.name == name);
	static string Text(string name) => Find(name).GetComponent<UILabel>().text;
	static string SpriteOf(string name) => Find(name).GetComponent<UISprite>().spriteName;
	static bool Active(string name) => Find(name).activeInHierarchy;
	/// <summary>
	/// Only active album rows count, so a filter that hides rows shrinks this array.
	/// </summary>
	static GameObject[] Rows() => Engine.All().Where(g => g.activeInHierarchy && g.name == "CatItem(Clone)").ToArray();

	[Fact]
	public void LogoPlaysTheCatAndLoadsTheCatTable()
	{
		Fresh();
		Run("wait 2");
		Assert.Equal(164, ItemManager_Monster.INSTANCE.GetItemsCount());
		ItemInfo cat = ItemManager_Monster.INSTANCE.GetItem(160);
		// The row for id 160 gives its count of 1004 and grade 3; amount 0 means nobody owns it
		// yet.
		Assert.Equal((160, 0, "고양이 160", "Cat 160", 1004, 3), (cat.ID, cat.AMOUNT, cat.TEXT, cat.ENG, cat.COUNT, cat.GRADE));
		// Equal, not Contains: after two seconds the cat sound is the only output.
		Assert.Equal("[CiSound] plays cat\n", Shown);
		Run("wait 2");
		Assert.Contains("[FadeOutWhite(Clone)] shown", Shown);
		Run("wait 1.1");
		Assert.NotNull(GameObject.Find("TitleTrance"));
		Assert.Null(GameObject.Find("CiTrance"));
	}

	[Fact]
	public void ParserKeepsTheFirstOfAnIdAndStopsAtARowMissingAnAttribute()
	{
		Fresh();
		var parser = new GameObject().AddComponent<ItemParse_Monster>();
		const string xml = "<Item_Monster><cat id='1' amount='0' text='a' eng='A' count='0' grade='1'/>"
			+ "<cat id='1' amount='0' text='b' eng='B' count='0' grade='1'/><cat id='2' amount='0'/>"
			+ "<cat id='3' amount='0' text='c' eng='C' count='0' grade='1'/></Item_Monster>";
		// Interpret is private and called by reflection, so its exception comes wrapped in
		// TargetInvocationException.
		var e = Assert.Throws<TargetInvocationException>(() => typeof(ItemParse_Monster).GetMethod("Interpret", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(parser, new object[] { xml }));
		// The row with id 2 has no text attribute, and parsing stops there with a
		// NullReferenceException.
		Assert.IsType<NullReferenceException>(e.InnerException);
		// One item only: the second id-1 row is dropped, keeping "a", and id 3 after the bad row
		// is never read.
		Assert.Equal(1, ItemManager_Monster.INSTANCE.GetItemsCount());
		Assert.Equal("a", ItemManager_Monster.INSTANCE.GetItem(1).TEXT);
		Assert.Null(ItemManager_Monster.INSTANCE.GetItem(3));
	}

	[Fact]
	public void TitleShowsItsPagesQuitPopupAndLinkThenStartsTheGame()
	{
		Fresh();
		Run("wait 5.1");
		Assert.Contains("[SoundMgr] plays title music", Shown);
		Run("TitleTrance Prolog1", "wait 2.1");
		// Prolog1 swaps the title page from _bg1 to _bg2.
		Assert.False(Active("_bg1"));
		Assert.True(Active("_bg2"));
		Run("key Escape");
		Assert.True(Active("_QuitPop"));
		Run("TitleTrance QuitNo", "TitleTrance LinkBtn");
		Assert.False(Active("_QuitPop"));
		Assert.Contains("[app] opens market://details?id=com.brisavio.stellarfox", Shown);
		Run("TitleTrance Prolog2", "wait 2.1");
		Assert.NotNull(GameObject.Find("GM"));
	}

	[Fact]
	public void GameStartsWithTheBannerShown()
	{
		InGame();
		Assert.Contains("[banner] loaded\n[banner] shown at Bottom\n", Shown);
	}

	[Fact]
	public void TapsCountUpWithTheHitSoundAndGrowTheCell()
	{
		InGame();
		// Checks the cell sprite at the edges: 99 taps keeps cell_01, 100 gives cell2_01, 499
		// keeps cell2_04 on _cell4, and 500 gives cell3_04.
		Tap(99);
		Assert.Equal("99", Text("_touchCount"));
		Assert.Contains("[EftSoundMgr] plays hit", Shown);
		Assert.Equal("cell_01", SpriteOf("_cell1"));
		Tap(1);
		Assert.Equal("cell2_01", SpriteOf("_cell1"));
		Tap(399);
		Assert.Equal("cell2_04", SpriteOf("_cell4"));
		Tap(1);
		Assert.Equal("cell3_04", SpriteOf("_cell4"));
	}

	[Fact]
	public void EvolvingFailsWithAHintAtNoTapsAndGivesTheCatOfASecretCount()
	{
		InGame();
		Run("GM FinishBtn", "wait 1");
		// With zero taps, evolving fails, logs result 2 and shows one of the six counts as a hint.
		Assert.Matches("^Hint: (333|777|1004|2048|5000|7777)$", Text("_hintNum"));
		Assert.Contains("[_rewardPop] result = 2", Shown);
		Run("GM RewardPopClose");
		OwnCat160();
		Assert.Equal("160", SpriteOf("_rewardCatSpr"));
		Assert.Equal(1, GM.item_DB[160].AMOUNT);
		Assert.Contains("[_rewardCatNew] shown", Shown);
		Assert.Contains("[EftSoundMgr] plays get", Shown);
		Assert.False(Active("_rewardPop"));
		// Evolving resets the counter to 0.
		Assert.Equal("0", Text("_touchCount"));
	}

	[Fact]
	public void TheSixthEvolutionShowsTheInterstitialThenResolves()
	{
		InGame();
		// Five evolutions, each closed, show no interstitial; the sixth does, and it closes before
		// the reward popup appears.
		for (int i = 0; i < 5; i++)
			Run("GM FinishBtn", "GM RewardPopClose");
		Assert.DoesNotContain("interstitial", Shown);
		Run("GM FinishBtn", "wait 0.1");
		Assert.Contains("[interstitial ad] shown\n[interstitial ad] closed\n", Shown);
		Assert.True(Active("_rewardPop"));
	}

	[Fact]
	public void TheVideoAfterAFailureRewardsACat()
	{
		InGame();
		Run("GM FinishBtn", "GM FailBtn", "wait 1");
		Assert.Contains("[video ad] rewardedVideo Finished", Shown);
		Assert.Single(GM.item_DB.Values, cat => cat.AMOUNT == 1 && cat.ID.ToString() == SpriteOf("_rewardCatSpr"));
		// A video that fails still closes the popup and leaves the game open to taps.
		UnityEngine.Advertisements.Advertisement.ready = false;
		Run("wait 2.1", "GM FinishBtn", "GM FailBtn", "GM TouchScreen");
		Assert.Contains("[video ad] rewardedVideo Failed", Shown);
		Assert.False(Active("_rewardPop"));
		// The single tap after the failed video counts, so nothing is left blocking the screen.
		Assert.Equal("1", Text("_touchCount"));
	}

	[Fact]
	public void AlbumListsEveryCatOrTheOwnedOnes()
	{
		InGame();
		OwnCat160();
		Run("GM AlbumBtn");
		Assert.True(Active("_albumPopObj"));
		// One row for each of the 164 cats in the table, owned or not.
		Assert.Equal(164, Rows().Length);
		Run("AlbumMgr MyCatBtn");
		GameObject row = Assert.Single(Rows());
		Assert.Equal("160", row.GetComponent<ItemScript>().m_sprIcon.spriteName);
		// An owned row's label is "No." plus the cat's count, 1004 for cat 160.
		Assert.Equal("No.1004", row.GetComponent<ItemScript>().m_amountText.text);
		Run("GM BackBtn");
		Assert.False(Active("_albumPopObj"));
	}

	[Fact]
	public void AnOwnedRowOpensItsDetailAndTheBackKeyClosesIt()
	{
		InGame();
		OwnCat160();
		// Row #0 belongs to a cat not yet owned, so clicking it opens no detail.
		Run("GM AlbumBtn", "CatItem(Clone)#0 OnClick", "wait 0.1");
		Assert.False(Active("CatDetail"));
		Run("CatItem(Clone)#160 OnClick", "wait 0.1");
		Assert.Equal(("160", "고양이 160", "Cat 160"), (SpriteOf("_catImg"), Text("_korText"), Text("_engText")));
		Run("key Escape");
		Assert.False(Active("CatDetail"));
		Assert.True(Active("_albumPopObj"));
	}

	[Fact]
	public void SavingACatsPictureWritesThePngAndRestoresTheScreen()
	{
		string png = "/storage/emulated/0/DCIM/DoodleCat/cat_160.png";
		// Deleting any old file first means the read below sees only what this run writes.
		if (File.Exists(png))
			File.Delete(png);
		InGame();
		OwnCat160();
		Run("GM AlbumBtn", "AlbumMgr MyCatBtn", "CatItem(Clone) OnClick", "wait 0.1", "CatDetail SaveCatImage");
		// During capture the finish button and the banner are hidden, and the camera sound plays.
		Assert.False(Active("_finishBtn"));
		Assert.Contains("[EftSoundMgr] plays camera\n[banner] hidden", Shown);
		byte[] bytes = File.ReadAllBytes(png);
		// Only the first four bytes and bytes 16 to 23 of the file are compared.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 2, 208, 0, 0, 5, 0 }, bytes.Take(4).Concat(bytes.Skip(16).Take(8)));
		Assert.Contains("sendBroadcast(new android.content.Intent(android.intent.action.MEDIA_SCANNER_SCAN_FILE, android.net.Uri.parse(file://" + png + ")))", Shown);
		Run("wait 2");
		// Two seconds later the hidden buttons and banner are back and the detail has closed.
		Assert.True(Active("_finishBtn") && Active("_bannerBtn") && Active("_backBtn"));
		Assert.False(Active("CatDetail"));
		Assert.EndsWith("[banner] shown at Bottom\n", Shown);
	}

	[Fact]
	public void SavedProgressComesBackAfterARestart()
	{
		InGame();
		OwnCat160();
		Tap(7);
		Run("GM SaveBtn");
		Assert.True(Active("_savePop"));
		Engine.Shutdown();
		Restart();
		Run("wait 5.1", "TitleTrance Prolog2", "wait 2.1", "GM TouchScreen");
		// Evolving reset the counter to 0, seven taps were saved and one more tap was added after
		// the restart, giving 8.
		Assert.Equal("8", Text("_touchCount"));
		Assert.Equal(1, GM.item_DB[160].AMOUNT);
		// A save edited to hold another type makes no such object, in either saved string.
		var stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, new Stranger());
		Stranger.made = false;
		// Each key gets the Base64 of a serialized Stranger in turn, and the game reloads; loading
		// either must not rebuild the object. The first key still holds that data during the
		// second pass.
		foreach (string key in new[] { "MemStrGDB", "MemStr3" })
		{
			PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
			PlayerPrefs.Save();
			Restart();
			Run("wait 5.1", "TitleTrance Prolog2", "wait 2.1");
			Assert.False(Stranger.made);
		}
	}

	[Fact]
	public void TheRewardedVideoDoublesTheCountThenCoolsDown()
	{
		InGame();
		Tap(5);
		Run("GM ShowRewardedAd");
		// Five taps become 11 after the video, and a cooldown starts at 01 : 59.
		Assert.Equal(("11", "01 : 59"), (Text("_touchCount"), Text("timeText")));
		Assert.True(Active("_autoObj"));
		// During the cooldown another request hides _autoObj and leaves the count at 11; 2 + 118
		// seconds ends the two-minute cooldown and clears the timer text.
		Run("wait 2", "GM ShowRewardedAd");
		Assert.False(Active("_autoObj"));
		Assert.Equal(("11", "01 : 57"), (Text("_touchCount"), Text("timeText")));
		Run("wait 118");
		Assert.Equal("", Text("timeText"));
	}

	[Fact]
	public void WithoutAUnityVideoAppLovinDoublesTheCount()
	{
		InGame();
		// With no video ready, the fallback ad network shows and doubles the count, as the test
		// expects 11.
		UnityEngine.Advertisements.Advertisement.ready = false;
		Tap(5);
		Run("GM ShowRewardedAd");
		Assert.Contains("[AppLovin ad] shown", Shown);
		Assert.Equal("11", Text("_touchCount"));
	}

	[Fact]
	public void OptionsTurnTheSoundOffAndOn()
	{
		InGame();
		Run("GM OptionOpenBtn", "GM SoundOff", "GM OptionClose");
		Assert.False(Active("_optionPop"));
		// Closing options after SoundOff stops the in-game music; the tap after it plays no hit
		// sound.
		Assert.EndsWith("[SoundMgr] stops in-game music\n[_optionPop] hidden\n", Shown);
		Tap(1);
		Assert.DoesNotContain("plays hit", Shown);
		Run("GM SoundOn");
		Assert.EndsWith("[SoundMgr] plays in-game music\n", Shown);
	}

	[Fact]
	public void TheBackKeyClosesWhatIsOpenAndQuittingSaves()
	{
		InGame();
		// Escape closes options, then the album, then opens the quit popup, and a fourth Escape
		// closes that popup.
		Run("GM OptionOpenBtn", "key Escape");
		Assert.False(Active("_optionPop"));
		Run("GM AlbumBtn", "key Escape");
		Assert.False(Active("_albumPopObj"));
		Run("key Escape");
		Assert.True(Active("_QuitPop"));
		Run("key Escape");
		Assert.False(Active("_QuitPop"));
		Tap(3);
		Run("GM QuitYes", "wait 1");
		Assert.True(Engine.over);
		Restart();
		Run("wait 5.1", "TitleTrance Prolog2", "wait 2.1", "GM TouchScreen");
		// Quitting saved the three taps, so one tap after the restart shows 4.
		Assert.Equal("4", Text("_touchCount"));
	}

	[Fact]
	public void ATalkBubbleShowsEveryTenSecondsForThree()
	{
		InGame();
		// At 9.5 seconds no bubble, at 10.5 one of the two, and three seconds later neither.
		Run("wait 9.5");
		Assert.False(Active("_talkPop1") || Active("_talkPop2"));
		Run("wait 1");
		Assert.True(Active("_talkPop1") || Active("_talkPop2"));
		Run("wait 3");
		Assert.False(Active("_talkPop1") || Active("_talkPop2"));
	}

	[Fact]
	public void LinksOpenTheirStorePages()
	{
		InGame();
		Run("GM LinkBtn", "GM Link2Btn", "GM LinkAdsBtn", "GM Link3Btn");
		Assert.EndsWith("catclicker\n[app] opens market://details?id=com.example.doodledog\n[app] opens market://details?id=com.example.stellarfox\n[app] opens market://details?id=com.example.hamsterattack\n", Shown);
	}

	[Fact]
	public void ViewportCameraFollowsItsCornersAndStopsWhenOneIsHidden()
	{
		Fresh();
		UIViewport viewport = null;
		// Replaces the game's scenes with one hand-built scene, so Load(0) builds only the camera
		// and viewport below.
		Engine.scenes = new Action[]
		{
			() =>
			{
				// One world unit is one pixel of the 720 x 1280 screen, centred on the origin.
				var main = new GameObject { name = "Main Camera" };
				main.AddComponent<Camera>().orthographicSize = 640;
				var corners = new GameObject { name = "Window" };
				corners.transform.localPosition = new Vector3(-144, 0, 0);
				var topLeft = new GameObject { name = "TopLeft" };
				topLeft.transform.parent = corners.transform;
				topLeft.transform.localPosition = new Vector3(-144, 320, 0);
				var bottomRight = new GameObject { name = "BottomRight" };
				bottomRight.transform.parent = corners.transform;
				bottomRight.transform.localPosition = new Vector3(144, -320, 0);
				var window = new GameObject { name = "Viewport" };
				window.transform.parent = main.transform;
				viewport = window.AddComponent<UIViewport>();
				viewport.topLeft = topLeft.transform;
				viewport.bottomRight = bottomRight.transform;
			},
		};
		Engine.Load(0);
		Engine.Frame();
		Camera camera = viewport.GetComponent<Camera>();
		// TopLeft sits at world (-288, 320) and BottomRight at (0, -320); with the screen 720 by
		// 1280 pixels centred on the origin, x runs 72 to 360 (0.1 to 0.5) and y 320 to 960 (0.25
		// to 0.75), giving rect (0.1, 0.25, 0.4, 0.5).
		Assert.Equal((new Rect(0.1f, 0.25f, 0.4f, 0.5f), 0.5f, true), (camera.rect, camera.orthographicSize, camera.enabled));
		// Hiding one corner makes the next frame disable the camera.
		viewport.topLeft.gameObject.SetActive(false);
		Engine.Frame();
		Assert.False(camera.enabled);
	}

	[Fact]
	public void AThousandTapsAlwaysEvolveIntoAGradeThreeCat()
	{
		InGame();
		Tap(1000);
		Run("GM FinishBtn", "wait 1");
		ItemInfo cat = GM.item_DB[int.Parse(SpriteOf("_rewardCatSpr"))];
		// Count 0 marks a cat with no secret count; 1000 taps is not one of them but still gives
		// grade 3.
		Assert.Equal((1, 3, 0), (cat.AMOUNT, cat.GRADE, cat.COUNT));
	}

	[Fact]
	public void TapsStopAtMax()
	{
		InGame();
		// Counts are set directly to test the cap without a billion taps.
		GM.touchCount = 1000000000;
		Tap(1);
		Assert.Equal("MAX", Text("_touchCount"));
		GM.touchCount = 600000000;
		// Doubling 600000000 would pass the cap, so the count is held at 999999999 and shown as
		// MAX.
		Run("GM ShowRewardedAd");
		Assert.Equal("MAX", Text("_touchCount"));
		Assert.Equal(999999999, GM.touchCount);
	}

	[Fact]
	public void AnOpenMenuBlocksTapsEvolvingAndTheAlbum()
	{
		InGame();
		Run("GM OptionOpenBtn");
		Tap(1);
		Run("GM FinishBtn", "GM AlbumBtn", "wait 1");
		// With options open, the tap, evolving and the album button all do nothing.
		Assert.Equal(0, GM.touchCount);
		Assert.False(Active("_rewardPop") || Active("_albumPopObj"));
	}

	[Fact]
	public void ALockedRowShowsItsGradesPlaceholderAndKeepsItsLabel()
	{
		InGame();
		Run("GM AlbumBtn");
		ItemScript row = Rows()[0].GetComponent<ItemScript>();
		row.m_amountText.text = "kept";
		// A cat with amount 0 shows a placeholder by grade: 999 for grade 1, 9999 for grade 2, and
		// 99999 for grades 3 and 4.
		foreach (var (grade, sprite) in new[] { (1, "999"), (2, "9999"), (3, "99999"), (4, "99999") })
		{
			row.SetInfo(new ItemInfo { ID = 7, GRADE = grade, COUNT = 5 });
			Assert.Equal(sprite, row.m_sprIcon.spriteName);
		}
		Assert.Equal("kept", row.m_amountText.text);
		// Once owned, the row shows the cat's id as its sprite, and SetInfo still leaves the label
		// unchanged.
		row.SetInfo(new ItemInfo { ID = 7, AMOUNT = 1, GRADE = 4 });
		Assert.Equal(("7", "kept"), (row.m_sprIcon.spriteName, row.m_amountText.text));
	}
}
