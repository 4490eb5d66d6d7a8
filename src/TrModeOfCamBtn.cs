/*
 * On click, forwards its TrnType to the ToggleCamRotTrMode found in Awake on this object or a
 * parent. That component sets the camera mode and the indicator sizes.
 */
using UnityEngine;

public class TrModeOfCamBtn : MonoBehaviour
{
	public TransformationType TrnType;
	
	ToggleCamRotTrMode togTrnType;
	//---------------------------------
	void Awake(){
		togTrnType = transform.GetComponentInParent<ToggleCamRotTrMode>();
	}//end Awake()
	//---------------------------------
	void OnClick(){
		togTrnType.ToggleTrnType(TrnType);
	}//end OnClick();
	//----------------------------------
}
