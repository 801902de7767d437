/*
 * Like the other gift buttons, but reads the type from ResultSR, which must be assigned before a
 * press.
 */
using UnityEngine.UI;
using UnityEngine;

public class RibbonGiftController : MonoBehaviour {
    public int Id;
    public Button Gift;
    public ResultScreenRibbon ResultSR;

    public void ActivateGift() {
        GameObject OBJ = GameObject.Find("_ResultScreenController");
        ResultScreenController RSC = OBJ.GetComponent<ResultScreenController>();
        
        RSC.BtnYellowColor(Id, (int)ResultSR.Type);
    }
}
