/*
 * Saves and restores the per-item AMOUNT values of GM.item_DB in PlayerPrefs as a Base64
 * BinaryFormatter blob. GM raises saveData or loadData and the next Update runs the matching
 * method. OnDisable also saves, but only once GM has set ableSaveChk. Loading copies only AMOUNT
 * into the existing entries, so all other item data comes from ItemManager_Monster.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]

public class GMDBMgr : MonoBehaviour {

	private Dictionary<int,ItemInfo> saveGDB_Test  = new Dictionary<int, ItemInfo>();

	public static bool saveData;
	public static bool loadData;

	public static bool ableSaveChk;
	
	void Awake()
	{
	}

	// Use this for initialization
	void OnEnable () 
	{
	
	}

	// Use this for initialization
	void Start () 
	{
		saveData = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(saveData)
		{
			SaveData();
			saveData = false;
		}
		if(loadData)
		{
			LoadData();
			loadData = false;
		}
	}

	void LoadData()
	{
		if( PlayerPrefs.HasKey( "MemStrGDB" ) )
		{
			string str = PlayerPrefs.GetString( "MemStrGDB" ) ;

			byte[] ba = System.Convert.FromBase64String(str);
			MemoryStream ms = new MemoryStream(ba);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveBinder();
			saveGDB_Test = (Dictionary<int,ItemInfo>)bf.Deserialize(ms);
			// Copies keys 0 through 163, so both dictionaries need each of those keys.
			for(int i= 0; i <164; i++)
			{				
				GM.item_DB[i].AMOUNT = saveGDB_Test[i].AMOUNT;
			}
		}
	}

	void SaveData()
	{
		// Serializes GM.item_DB itself; saveGDB_Test only references it.
		saveGDB_Test = GM.item_DB;

		BinaryFormatter bf = new BinaryFormatter();
		
		MemoryStream ms = new MemoryStream();
		bf.Serialize( ms, saveGDB_Test);
		
		string str = System.Convert.ToBase64String( ms.GetBuffer() );
		
		PlayerPrefs.SetString( "MemStrGDB", str );
		PlayerPrefs.Save();
	}


	// Deactivate (before applicatoin quit)
	void OnDisable()
	{
		if(ableSaveChk)
		{
			saveGDB_Test = GM.item_DB;
			
			BinaryFormatter bf = new BinaryFormatter();
			
			MemoryStream ms = new MemoryStream();
			bf.Serialize( ms, saveGDB_Test);
			
			string str = System.Convert.ToBase64String( ms.GetBuffer() );
			
			PlayerPrefs.SetString( "MemStrGDB", str );
			PlayerPrefs.Save();

		}

	}
}
