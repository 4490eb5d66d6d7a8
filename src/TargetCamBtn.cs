/*
 * Each click stores the current controller's SpineBone in selectedBone and moves CamRotTarg to
 * that bone's world position.
 */
using UnityEngine;

public class TargetCamBtn : MonoBehaviour
{
	public Transform CamRotTarg;
	public Transform selectedBone;
	
	void OnClick(){
		selectedBone = SM.CurrAnimController.SpineBone;
		CamRotTarg.position = new Vector3(selectedBone.position.x, selectedBone.position.y, selectedBone.position.z);
	}//end OnClick()
}
