/*
 * ToggleTrnType stores the mode in zoomer.TypeOfCamTransformation. It scales the matching Rt or Tr
 * object to NormalSize and the other to HalfSize; a value matching neither case changes only the
 * mode.
 */
using UnityEngine;

public class ToggleCamRotTrMode : MonoBehaviour
{
	public Transform Rt;
	public Transform Tr;
	
	public Vector3 NormalSize;
	public Vector3 HalfSize;
	
	//---------------------------------------
	public void ToggleTrnType(TransformationType trnType){
		zoomer.TypeOfCamTransformation = trnType;
		
		switch (trnType){
			case TransformationType.rotation:
				Rt.localScale = NormalSize;
				Tr.localScale = HalfSize;
				break;
			case TransformationType.translation:
				Rt.localScale = HalfSize;
				Tr.localScale = NormalSize;
				break;
		}
	}//end ToggleTrnType()
	//---------------------------------------
}
