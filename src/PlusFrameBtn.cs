/*
 * Sets SM.InsertFrameByUser before firing the plus-frame event, so handlers of that event already
 * see the flag.
 */
using UnityEngine;

public class PlusFrameBtn : MonoBehaviour
{
	void OnClick (){
		SM.InsertFrameByUser = true;
		
		GameEventManager.TriggerPlusFrame(1);
	}//end OnClick()
}
