/*
 * Groups four integer values and one float into one serializable struct for saving.
 */
#define UNICODE
using UnityEngine;
using System;
using System.Xml.Serialization;

[System.Serializable]
public struct SaveInfo
{
    public int save_Count;
    public int save_First;
    public int save_SoundOnChk;
    public int save_AdsCount;
    public float save_AdsTimer;
}
