/*
 * The GameObject's name is the key handed to ItemsController.SetItem on click. Pressing sets
 * zoomer.TypeOfPan to ScrollFiles and releasing sets it back to Pan.
 */
using UnityEngine;

public class SetItemBtn : MonoBehaviour
{
    public PersGridCtrl ItemsController;

//------------------------------------------
    void OnClick () {
        ItemsController.SetItem(name);
    }//end OnClick()
//------------------------------------------
    void OnPress(bool pressed) {
        if (pressed)
        {
            zoomer.TypeOfPan = PanType.ScrollFiles;
        }
        else
        {
            zoomer.TypeOfPan = PanType.Pan;
        }
    }//end OnPress()
//------------------------------------------
}
