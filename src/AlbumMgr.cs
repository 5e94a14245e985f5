/*
 * Shows and rebuilds a scrollable grid of item entries in response to static flags that other code
 * sets. Update polls the flags and turns each one into an action: an album refresh, closing the
 * popups, or showing or hiding the detail popup. Showing the detail popup also sets GM.menuChk to
 * 6, and hiding it sets GM.menuChk to 1. A refresh destroys every tracked entry and clears the
 * list before it builds new entries, either one per GM.item_DB entry or only for entries with
 * AMOUNT above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlbumMgr : MonoBehaviour {

	public GameObject _catItem;
	public GameObject _albumPopObj;
	public UIScrollView _m_scrollView;
	public UIGrid _m_Grid;
	public GameObject _catDetailPop;
	
	/// <summary>
	/// Holds every entry spawned by AlbumOpen or MyCatOpen so that the next refresh can destroy
	/// them. Because it is static, all AlbumMgr instances share it.
	/// </summary>
	public static List<ItemScript> m_albumItems = new List<ItemScript>();
	
	public static bool albumOpenChk;
	public static bool albumCloseChk;
	
	public static bool catDetailPopOpenChk;
	public static bool catDetailPopCloseChk;
	// Use this for initialization
	void Start () {
		catDetailPopCloseChk = false;
		catDetailPopOpenChk = false;
		
		albumOpenChk = false;
		albumCloseChk = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Each flag is cleared before its action runs, so setting a flag once triggers its action
		// in one frame only.
		if(albumOpenChk)
		{
			albumOpenChk = false;
			AlbumRefresh();
		}
		if(albumCloseChk)
		{
			albumCloseChk = false;
			PopClose();
		}
			
		
		
		
		if(catDetailPopOpenChk)
		{
			catDetailPopOpenChk = false;
			_catDetailPop.SetActive(true);
			GM.menuChk = 6;
		}
		if(catDetailPopCloseChk)
		{
			catDetailPopCloseChk = false;
			_catDetailPop.SetActive(false);
			GM.menuChk = 1;
		}
	}
	
	void AlbumOpen()
	{
		Debug.Log (GM.item_DB.Count);
		_albumPopObj.SetActive(true);
		// The loop count comes from GM.item_DB, but each entry's data comes from
		// ItemManager_Monster at the same index, so index i must be valid in both.
		for (int i = 0; i < GM.item_DB.Count; ++i)
		{
			GameObject go = NGUITools.AddChild(_m_Grid.gameObject, _catItem);
			go.SetActive(true);
			ItemScript info = go.GetComponent<ItemScript>();
			info.SetInfo(ItemManager_Monster.INSTANCE.GetItem(i));
			_m_Grid.Reposition();
			_m_scrollView.ResetPosition();
			m_albumItems.Add(info);
		}
	}
	
	
	void AlbumRefresh()
	{
		// Walks backwards and skips entries that are already gone. DestroyImmediate removes the
		// objects right away, so the Reposition call below no longer counts them.
		for(int i= m_albumItems.Count - 1 ; i > -1 ; i--)
		{
			if( m_albumItems[i] != null && m_albumItems[i].gameObject != null)
			{
				DestroyImmediate(m_albumItems[i].gameObject);
			}
		}
		m_albumItems.Clear();
		_m_Grid.Reposition();
		_m_scrollView.ResetPosition();
		AlbumOpen();
	}
	
	void MyCatOpen()
	{
		Debug.Log (GM.item_DB.Count);
		_albumPopObj.SetActive(true);
		for (int i = 0; i < GM.item_DB.Count; ++i)
		{
			// Only items with AMOUNT above zero get an entry. If there are none, the popup opens
			// with an empty grid.
			if(GM.item_DB[i].AMOUNT >0)
			{
				GameObject go = NGUITools.AddChild(_m_Grid.gameObject, _catItem);
				go.SetActive(true);
				ItemScript info = go.GetComponent<ItemScript>();
				info.SetInfo(ItemManager_Monster.INSTANCE.GetItem(i));
				_m_Grid.Reposition();
				_m_scrollView.ResetPosition();
				m_albumItems.Add(info);
			}
		}
	}
	
	void AlbumRefresh2()
	{
		for(int i= m_albumItems.Count - 1 ; i > -1 ; i--)
		{
			if( m_albumItems[i] != null && m_albumItems[i].gameObject != null)
			{
				DestroyImmediate(m_albumItems[i].gameObject);
			}
		}
		m_albumItems.Clear();
		_m_Grid.Reposition();
		_m_scrollView.ResetPosition();
		MyCatOpen();
	}
	
	/// <summary>
	/// Leaves GM.menuChk unchanged, unlike closing the detail popup through Update.
	/// </summary>
	void PopClose()
	{
		_albumPopObj.SetActive(false);
		_catDetailPop.SetActive(false);
	}
	
	public void AlbumBtn()
	{
		AlbumRefresh();
	}

	public void MyCatBtn()
	{
		AlbumRefresh2();
	}
}
