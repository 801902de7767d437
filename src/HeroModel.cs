/*
 * Inspector data for one playable character: identifiers, texts, unlock flags, a background
 * prefab, three sound clips and price settings, with no behaviour.
 */
using UnityEngine;

public class HeroModel : MonoBehaviour{
    public int PackId;
    public int Id;
    public string Name;
    public string Descrip;
    public bool IsUnlocked;
    public bool IsHidden;
    public GameObject BgPrefab;
    public AudioClip RunSnd;
    public AudioClip HitSnd;
    public AudioClip JumpSnd;
    public int Price;
    public int priceLevel;
    public bool machineObtain;
    public int specialEventID;
    public int specialUnlockID;
}
