/*
 * Shows one collection entry from an ItemInfo and, on click, copies its ID and texts into static
 * fields on AlbumMgr and CatDetail.
 */
using UnityEngine;

[System.Serializable]
public class ItemScript : MonoBehaviour
{
    //icon은 id 이용해서 구분
    public UISprite m_sprIcon;
    public UILabel m_amountText;

    public int catAmount;
    public int catId;
    public int catCount;  

    public ItemInfo m_Item;
    
    public string korText;
    public string engText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		
    }

    /// <summary>
    /// Copies the item's values, then picks the icon. An amount of 0 uses one of three fixed sprite
    /// names chosen by grade 1, 2 or 3, and any other grade keeps the current sprite. Any other
    /// amount uses the ID as the sprite name, so ID 12 shows sprite "12".
    /// </summary>
    public void SetInfo(ItemInfo itemInfo)
    {
        m_Item = itemInfo;
        catAmount = m_Item.AMOUNT;
        catId = m_Item.ID;
        korText = m_Item.TEXT;
        engText = m_Item.ENG;
        catCount = m_Item.COUNT;


        if (catAmount == 0)
        {
            if (m_Item.GRADE == 1)
            {
                m_sprIcon.spriteName = "999";
                m_sprIcon.MakePixelPerfect();
            }
            else if (m_Item.GRADE == 2)
            {
                m_sprIcon.spriteName = "9999";
                m_sprIcon.MakePixelPerfect();
            }
            else if (m_Item.GRADE == 3)
            {
                m_sprIcon.spriteName = "99999";
                m_sprIcon.MakePixelPerfect();
            }
        }
        else
        {
            m_sprIcon.spriteName = catId.ToString();
            m_sprIcon.MakePixelPerfect();
        }

        // The label is written only for a positive amount and a nonzero count, so count 7 gives
        // "No.7"; otherwise it keeps its previous text.
        if ((catAmount > 0) && (catCount != 0))
        {
            m_amountText.text = "No." + m_Item.COUNT;
        }
    }
    
    void OnClick()
    {
        // 잠금이면 무시
        if (GM.menuChk != 6)
        {
            // Items with an amount of 0 or less do nothing on click.
            if (catAmount > 0)
            {
                AlbumMgr.catDetailPopOpenChk = true;
                CatDetail.catNum = catId;
                CatDetail.korText = korText;
                CatDetail.engText = engText;
            }
        }
    }

}
