/*
 * Each click flips FrontCam.enabled, starting by disabling it. It shows CamOn while the camera is
 * off and CamOff while it is on, made pixel-perfect.
 */
using UnityEngine;

public class ToggleFrontCam : MonoBehaviour
{
	public string CamOff;
		public string CamOn;
		public Camera FrontCam;
		
		UISprite sprite;
		
		bool toggle = true;
	//------------------------------------------
	void Start () {
		sprite = transform.GetComponentInChildren<UISprite>();
	}
	//------------------------------------------
	void OnClick () {
		if(toggle){
			FrontCam.enabled = false;
			sprite.spriteName = CamOn;
			sprite.MakePixelPerfect();
		}else{
			FrontCam.enabled = true;
			sprite.spriteName = CamOff;
			sprite.MakePixelPerfect();
		}
		toggle = !toggle;
	}//end OnClick
	//--------------------------------------------
}
