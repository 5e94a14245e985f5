/*
 * Swaps the four cell sprites to the image set of an evolution stage. Other code sets cellEvoLevel
 * and then raises cellEvoChk. The next Update clears the flag and applies stage 1, 2 or 3, and
 * MakePixelPerfect resizes each sprite to its new image. Any other level consumes the flag without
 * changing anything.
 */
using UnityEngine;

public class CellMgr : MonoBehaviour {

	public UISprite _cell1;
	public UISprite _cell2;
	public UISprite _cell3;
	public UISprite _cell4;

	/// <summary>
	/// Static so GM can set it directly: 1 after each evolution result, 2 or 3 as the touch count
	/// grows.
	/// </summary>
	public static int cellEvoLevel;
	public static bool cellEvoChk;

	// Use this for initialization
	void Start () 
	{
		cellEvoChk = false;
		cellEvoLevel = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(cellEvoChk)
		{
			cellEvoChk = false;
			if(cellEvoLevel == 1)
			{
				CellEvo1();
			}
			else if(cellEvoLevel == 2)
			{
				CellEvo2();
			}
			else if(cellEvoLevel == 3)
			{
				CellEvo3();
			}
		}
	}

	void CellEvo1()
	{
		_cell1.spriteName = "cell_01";
		_cell2.spriteName = "cell_02";
		_cell3.spriteName = "cell_03";
		_cell4.spriteName = "cell_04";

		_cell1.MakePixelPerfect();
		_cell2.MakePixelPerfect();
		_cell3.MakePixelPerfect();
		_cell4.MakePixelPerfect();
	}

	void CellEvo2()
	{
		_cell1.spriteName = "cell2_01";
		_cell2.spriteName = "cell2_02";
		_cell3.spriteName = "cell2_03";
		_cell4.spriteName = "cell2_04";
		
		_cell1.MakePixelPerfect();
		_cell2.MakePixelPerfect();
		_cell3.MakePixelPerfect();
		_cell4.MakePixelPerfect();
	}

	void CellEvo3()
	{
		_cell1.spriteName = "cell3_01";
		_cell2.spriteName = "cell3_02";
		_cell3.spriteName = "cell3_03";
		_cell4.spriteName = "cell3_04";
		
		_cell1.MakePixelPerfect();
		_cell2.MakePixelPerfect();
		_cell3.MakePixelPerfect();
		_cell4.MakePixelPerfect();
	}
}
