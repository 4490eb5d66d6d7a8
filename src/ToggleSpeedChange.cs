/*
 * Sets zoomer.TypeOfPan to ScrollFiles; nothing here sets it back.
 */
using UnityEngine;

public class ToggleSpeedChange : MonoBehaviour
{
	void OnPress(){
		zoomer.TypeOfPan = PanType.ScrollFiles;
	}//end OnPress()
}
