/*
 * Loads item records from an XML file at startup and keeps them in one shared table keyed by ID.
 * ItemParse_Monster starts a coroutine in Start that downloads the file, turns each child of the
 * Item_Monster root into an ItemInfo and passes it to ItemManager_Monster.INSTANCE.AddItem.
 * INSTANCE finds or creates a single scene object, so the table fills only as the coroutine runs;
 * code that reads it earlier gets null from GetItem and a partial count from GetItemsCount.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ItemManager_Monster : MonoBehaviour
{
    //싱글톤
    private static ItemManager_Monster m_pInstance = null; // 인스턴스 변수 선언
    private static object m_pLock = new object(); // 쓰레드 세이프(경쟁상태 방지)용 변수
    /// <summary>
    /// Keyed by ItemInfo.ID; AddItem keeps the first item for each ID.
    /// </summary>
    private Dictionary<int, ItemInfo> m_dicData = new Dictionary<int, ItemInfo>();

    /// <summary>
    /// Returns the cached instance if there is one, otherwise the first ItemManager_Monster found
    /// in the scene, otherwise a new GameObject with the component added. When the scene holds more
    /// than one, the first found is cached and returned and nothing is created.
    /// </summary>
    public static ItemManager_Monster INSTANCE
    {
        get
        {
            lock (m_pLock) // m_pLock에 락
            {
                // 인스턴스가 없다면
                if (m_pInstance == null)
                {
                    // 신에 ItemManager_Monster 오브젝트가 있는지 먼저 확인
                    m_pInstance = (ItemManager_Monster)FindObjectOfType(typeof(ItemManager_Monster));

                    // 하이어라키에 ItemManager_Monster 가 여러 개 있다면 바로 반환
                    if (FindObjectsOfType(typeof(ItemManager_Monster)).Length > 1)
                    {

                        return m_pInstance;
                    }
                    // 해당 오브젝트가 없다면
                    if (m_pInstance == null)
                    {
                        // 빈 오브젝트 생성
                        GameObject pGameObject = new GameObject();
                        // 오브젝트에 ItemManager_Monster 컴포넌트(component) 추가
                        m_pInstance = pGameObject.AddComponent<ItemManager_Monster>();
                        // 오브젝트의 이름을 클래스의 이름으로 변환
                        pGameObject.name = typeof(ItemManager_Monster).ToString();
                        // 씬 변경시에도 계속 이어지게끔 설정
                        DontDestroyOnLoad(pGameObject);
                    }
                }
            }
            return m_pInstance;
        }
    }

    /// <summary>
    /// An item whose ID is already stored is ignored, so when the XML repeats an ID the first
    /// record wins. A null argument throws when its ID is read.
    /// </summary>
    public void AddItem(ItemInfo _cInfo)
    {
        if (m_dicData.ContainsKey(_cInfo.ID ) == true)
            return;

        m_dicData.Add(_cInfo.ID, _cInfo);
    }

    /// <summary>
    /// Returns null instead of throwing for an unknown ID, which also happens before parsing has
    /// finished.
    /// </summary>
    public ItemInfo GetItem(int _nID)
    {
        if (m_dicData.ContainsKey(_nID) == true)
            return m_dicData[_nID];
        return null;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so any change the caller makes alters the shared
    /// table.
    /// </summary>
    public Dictionary<int, ItemInfo> GetAllItems()
    {
        return m_dicData;
    }

    public int GetItemsCount()
    {
        return m_dicData.Count;
    }
}


/// <summary>
/// One item record; every field stays zero or null until the parser sets it from the id, amount,
/// text, eng, count and grade attributes.
/// </summary>
[System.Serializable]
public class ItemInfo
{
    
    private int m_nID;
    private int m_nAmount;
    private string m_nText;
    private string m_nEng;
    private int m_ncount;
    private int m_ngrade;        

    public ItemInfo()
    {
    }

    public int ID
    {
        get { return m_nID; }
        set { m_nID = value; }
    }
    public int AMOUNT
    {
        get { return m_nAmount; }
        set { m_nAmount = value; }
    }
    public string TEXT
    {
        get { return m_nText; }
        set { m_nText = value; }
    }

    public string ENG
    {
        get { return m_nEng; }
        set { m_nEng = value; }
    }

    public int COUNT
    {
        get { return m_ncount; }
        set { m_ncount = value; }
    }

    public int GRADE
    {
        get { return m_ngrade; }
        set { m_ngrade = value; }
    }

}


/// <summary>
/// Data.xml 파싱
/// </summary>
public class ItemParse_Monster : MonoBehaviour
{
    /// <summary>
    /// File name appended to the packaged assets path in Process.
    /// </summary>
    private string m_strName = "Data.xml";

    private void Start()
    {
        StartCoroutine(Process());
    }

    void Update()
    {

    }

    /// <summary>
    /// Builds a jar URL into the application's packaged assets folder, the form used on Android. It
    /// waits for the WWW download, then passes the returned text to Interpret.
    /// </summary>
    private IEnumerator Process()
    {
        string strPath = string.Empty;

        strPath = "jar:file://" + Application.dataPath + "!/assets/" + m_strName;

        WWW www = new WWW(strPath);
        yield return www;

        string strDataText = www.text;
                
        Interpret(strDataText);
    }

    /// <summary>
    /// 텍스트를 변환해서 테이블에 추가
    /// </summary>
    /// <param name="_strSource">텍스트 내용</param>
    private void Interpret(string _strSource)
    {
        StringReader rstrReader = new StringReader(_strSource);
        // Drops the first character before parsing; if the rest is not valid XML, the catch parses
        // the full text instead, and a second failure leaves this method.
        rstrReader.Read();

        XmlNodeList rxmlNodeList = null;
        XmlDocument rxmlDoc = new XmlDocument();
        // With a null resolver, loading does not fetch external resources such as a DTD.
        rxmlDoc.XmlResolver = null;

        try
        {
            rxmlDoc.LoadXml(rstrReader.ReadToEnd());
        }
        catch (Exception)
        {
            rxmlDoc.LoadXml(_strSource);
        }
        
        // The path is relative to the document, so it matches only a root element named
        // Item_Monster; any other root gives an empty list and no items.
        rxmlNodeList = rxmlDoc.SelectNodes("Item_Monster");
        
        foreach (XmlNode xmlNodelevel in rxmlNodeList)
        {
            if (xmlNodelevel.Name.Equals("Item_Monster") == true)
            {
                if (xmlNodelevel.HasChildNodes == true)
                {
                    // Each child of the root becomes one item and must carry all six attributes. A
                    // missing one throws a NullReferenceException and a non-numeric id, amount,
                    // count or grade throws a FormatException; either stops the rest from loading.
                    foreach (XmlNode xmlGroup in xmlNodelevel.ChildNodes)
                    {
                        ItemInfo pItemInfo = new ItemInfo();

                        pItemInfo.ID = int.Parse(xmlGroup.Attributes.GetNamedItem("id").Value);
                        pItemInfo.AMOUNT = int.Parse(xmlGroup.Attributes.GetNamedItem("amount").Value);
                        pItemInfo.TEXT = xmlGroup.Attributes.GetNamedItem("text").Value;
                        pItemInfo.ENG = xmlGroup.Attributes.GetNamedItem("eng").Value;
                        pItemInfo.COUNT = int.Parse(xmlGroup.Attributes.GetNamedItem("count").Value);
                        pItemInfo.GRADE = int.Parse(xmlGroup.Attributes.GetNamedItem("grade").Value);

                        ItemManager_Monster.INSTANCE.AddItem(pItemInfo);
                    }
                }
            }
        }
        

    }
}
