/*
 * Each click fires the mirror-bones event through GameEventManager with argument 1.
 */
using UnityEngine;

public class MirrorBonesBtn : MonoBehaviour
{
	void OnClick (){
		GameEventManager.TriggerMirrorBones(1);
	}//end OnClick
	
}
