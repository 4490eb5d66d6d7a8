using UnityEngine;

public class TweakPropMtlBtn : MonoBehaviour
{
	public float increm = 1;

	//------------------------------------------
	void OnClick (){
		// Each click shifts the prop UV by increm steps of V_offsetStep; a negative increm
		// reverses the direction.
		SM.TweakPropUV(increm*Constansts.V_offsetStep);
	}//end OnClick
	//-------------------------------------------
	void OnPress (bool pressed){
		if(pressed){
			zoomer.TypeOfPan = PanType.ScrollFiles;
		}else{
			zoomer.TypeOfPan = PanType.Pan;
		}
	}
}
