/*
 * Holds public fields with default values and no behavior; callers set and read them directly.
 */
using UnityEngine;

public class PetFuben
{
    public int iCroID = 0;
    public string strName = null;
    public Texture2D icon = null;
    public string strIcon = null;
    public byte iLevel = 0;
    public string strDes = null;
    public bool isOpen = false;
}
