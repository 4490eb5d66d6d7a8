/*
 * Fires the undo event, then triggers ShowUndoBtn with 0; TwistController's release triggers it
 * with 1.
 */
using UnityEngine;

public class UndoBtn : MonoBehaviour
{
		void OnClick(){
			GameEventManager.TriggerUnDo(1);
			GameEventManager.TriggerShowUndoBtn(0);
		}//end OnClick()
}
