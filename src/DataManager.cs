/*
 * Keeps GM's scalar progress in PlayerPrefs as a Base64 BinaryFormatter blob: touch count,
 * first-run flag, sound setting, and the rewarded-ad timestamp and cooldown. OnEnable restores
 * those statics. Other code raises saveData and the next Update writes a fresh blob, and OnDisable
 * writes the same data again. The object is kept across scene loads.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class DataManager : MonoBehaviour {

	public static bool saveData;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void OnEnable () 
	{
		if( PlayerPrefs.HasKey( "MemStr3" ) )
		{
			string str = PlayerPrefs.GetString( "MemStr3" ) ;
			byte[] ba = System.Convert.FromBase64String(str);
			MemoryStream ms = new MemoryStream(ba);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveBinder();
			SaveInfo obj = ( SaveInfo )bf.Deserialize(ms);
			GM.touchCount = obj.save_Count;
			GM.first = obj.save_First;
			GM.soundOnChk = obj.save_SoundOnChk;
			// save_AdsCount carries GM.lastPlayTimeSecond and save_AdsTimer carries
			// GM.unityAdsTime, matching how both save paths write them.
			GM.lastPlayTimeSecond = obj.save_AdsCount;
			GM.unityAdsTime = obj.save_AdsTimer;
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(saveData)
		{
			SaveData();
			saveData = false;
		}
	}

	void SaveData()
	{
		SaveInfo saveZero;
		saveZero = new SaveInfo();
		saveZero.save_Count = GM.touchCount;
		// Every save stores 1, so after any save GM.first is nonzero at the next load and GM asks
		// GMDBMgr to restore items instead of zeroing the count.
		saveZero.save_First = 1;
		saveZero.save_SoundOnChk = GM.soundOnChk;
		saveZero.save_AdsTimer = GM.unityAdsTime;
		saveZero.save_AdsCount = GM.lastPlayTimeSecond;
		BinaryFormatter bf = new BinaryFormatter();
		
		MemoryStream ms = new MemoryStream();
		bf.Serialize( ms, saveZero );
		
		string str = System.Convert.ToBase64String( ms.GetBuffer() );
		
		PlayerPrefs.SetString( "MemStr3", str );
		PlayerPrefs.Save();
	}


	// Deactivate (before applicatoin quit)
	void OnDisable()
	{
		SaveInfo saveZero;
		saveZero = new SaveInfo();
		saveZero.save_Count = GM.touchCount;
		saveZero.save_First = 1;
		saveZero.save_SoundOnChk = GM.soundOnChk;
		saveZero.save_AdsTimer = GM.unityAdsTime;
		saveZero.save_AdsCount = GM.lastPlayTimeSecond;
		BinaryFormatter bf = new BinaryFormatter();
		
		MemoryStream ms = new MemoryStream();
		bf.Serialize( ms, saveZero );
		
		string str = System.Convert.ToBase64String( ms.GetBuffer() );
		
		PlayerPrefs.SetString( "MemStr3", str );
		PlayerPrefs.Save();
	}
}
