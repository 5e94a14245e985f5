/*
 * Shows black or white fade overlays under the UI root on request. Other code raises one of four
 * static flags. Update handles at most one per frame in fixed priority (black out, black in, white
 * out, white in), leaving the rest set for later frames. Each request first destroys the overlays
 * it created earlier, then adds a fresh one from the matching prefab: fade-ins at once, fade-outs
 * through a 1 s Invoke. FbObj tracks the live overlays so the next request can remove them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeEffect : MonoBehaviour {

	public GameObject _fadeoutBlack;
	public GameObject _fadeoutWhite;
	
	public GameObject _fadeinBlack;
	public GameObject _fadeinWhite;
	
	public GameObject _uiRoot;

	public static bool fadeOut_black;
	public static bool fadeIn_black;
	public static bool fadeOut_white;
	public static bool fadeIn_white;
	
	public static bool faObjDelete;

	private List<GameObject> FbObj = new List<GameObject>();

	// Use this for initialization
	void Start () 
	{
		fadeIn_black = false;
		fadeOut_black = false;
		fadeOut_white = false;
		fadeIn_white = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(faObjDelete)
		{
			// faObjDelete keeps its value only while fadeIn_black is still raised at the start of
			// the frame.
			faObjDelete = fadeIn_black;
		}
		if(fadeOut_black)
		{
			fadeOut_black = false;
			FadeOutB1();
		}
		else if(fadeIn_black)
		{
			fadeIn_black = false;
			FadeInB1();
		}
		else if(fadeOut_white)
		{
			fadeOut_white = false;
			FadeOutW1();
		}
		else if(fadeIn_white)
		{
			fadeIn_white = false;
			FadeInW1();
		}
	}
	
	void FadeOutB1()
	{
		for(int i = 0; FbObj.Count > i;i++)
		{
			if((FbObj[i] != null) && (FbObj[i].gameObject != null))
			{
				UnityEngine.Object.DestroyImmediate(FbObj[i].gameObject);
			}
		}
		FbObj.Clear();
		// The old overlay goes at once and the new one appears only after 1 s, so nothing is shown
		// in between.
		Invoke("FadeOutBlack", 1f);
	}

	void FadeOutBlack()
	{
		GameObject tempObj1 = NGUITools.AddChild(_uiRoot.gameObject, _fadeoutBlack);
		tempObj1.SetActive(true);
		FbObj.Add(tempObj1);
	}
	
	void FadeInB1()
	{
		for(int i = 0; FbObj.Count > i;i++)
		{
			if((FbObj[i] != null) && (FbObj[i].gameObject != null))
			{
				UnityEngine.Object.DestroyImmediate(FbObj[i].gameObject);
			}
		}
		FbObj.Clear();
		FadeInBlack();
		
	}

	void FadeInBlack()
	{
		GameObject tempObj1 = NGUITools.AddChild(_uiRoot.gameObject, _fadeinBlack);
		tempObj1.SetActive(true);
		FbObj.Add(tempObj1);
	}
	
	void FadeOutW1()
	{
		for(int i = 0; FbObj.Count > i;i++)
		{
			if((FbObj[i] != null) && (FbObj[i].gameObject != null))
			{
				UnityEngine.Object.DestroyImmediate(FbObj[i].gameObject);
			}
		}
		FbObj.Clear();
		Invoke("FadeOutWhite", 1f);
	}
	
	void FadeOutWhite()
	{
		GameObject tempObj1 = NGUITools.AddChild(_uiRoot.gameObject, _fadeoutWhite);
		tempObj1.SetActive(true);
		FbObj.Add(tempObj1);
	}
	
	void FadeInW1()
	{
		for(int i = 0; FbObj.Count > i;i++)
		{
			if((FbObj[i] != null) && (FbObj[i].gameObject != null))
			{
				UnityEngine.Object.DestroyImmediate(FbObj[i].gameObject);
			}
		}
		FbObj.Clear();
		FadeInWhite();
		
	}
	
	void FadeInWhite()
	{
		GameObject tempObj1 = NGUITools.AddChild(_uiRoot.gameObject, _fadeinWhite);
		tempObj1.SetActive(true);
		FbObj.Add(tempObj1);
	}
}
