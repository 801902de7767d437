/*
 * Language data on each settings flag, read by SettingsController.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageObject : MonoBehaviour {

    public Sprite Flag;
    public int SystemLanguageInt;
    public string NameLanguage;
    public int Count;
}
