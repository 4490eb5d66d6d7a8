/*
 * A click on this object calls CallMenu(false) on the assigned MenuCtrlr.
 */
using UnityEngine;

public class bgScript : MonoBehaviour {

    public MenuCtrlr MenuCtrl;

    void OnClick()
    {
        MenuCtrl.CallMenu(false);
    }
}
