/*
 * Each press finds the result screen controller by object name and reports this Id with the
 * CHARACTER type.
 */
using UnityEngine.UI;
using UnityEngine;

public class RibbonGiftCharController : MonoBehaviour {
    public int Id;
    public Button Gift;

    public void ActivateGift() {
        GameObject OBJ = GameObject.Find("_ResultScreenController");
        ResultScreenController RSC = OBJ.GetComponent<ResultScreenController>();

        RSC.BtnYellowColor(Id, (int)ResultScreenRibbon.TYPE.CHARACTER);
    }
}
