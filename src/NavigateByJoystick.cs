/*
 * Moves and turns the Mover transform from UIJoystick input, subscribed in Awake. Axes are mapped
 * by isRight and the shared Settings.camPosYMode. Press switches zoomer.TypeOfPan to
 * Transformation until release restores Pan.
 */
using UnityEngine;

public class NavigateByJoystick : MonoBehaviour
{
	
	public Transform Mover;
	
	public float Speed;
	public float RotSpeed;
	public bool isRight;
	
	UIJoystick joystick;	
	//---------------------------------------------
	void Awake() {
		joystick = transform.GetComponent<UIJoystick>();
		joystick.JoystickMovedEvent += HandleJoystickMovedEvent;
	}//end Awake()
	//------------------------------------------------
	void HandleJoystickMovedEvent(Vector2 relativeVector) {
		// Right stick: x always moves along Mover's local x. y lifts along local y when
		// camPosYMode is on, otherwise it moves along local z.
		if(isRight){
			if(Settings.camPosYMode){
				Mover.Translate(new Vector3(relativeVector.x * Speed, relativeVector.y * Speed,
				                            0),Mover);
			}else{
				Mover.Translate(new Vector3(relativeVector.x * Speed, 0,
				                            relativeVector.y *Speed),Mover);
			}
		}else{
			// Left stick by default: y lifts and x yaws by RotSpeed. With camPosYMode on, it moves
			// in the local x/z plane like the right stick.
			if (!Settings.camPosYMode){
				Mover.Translate(new Vector3(0,
				                            relativeVector.y * Speed,
				                            0),Mover);
				
				Mover.Rotate(new Vector3 (0,relativeVector.x*RotSpeed,0));
			}else{
				Mover.Translate(new Vector3(relativeVector.x * Speed, 0,
				                            relativeVector.y *Speed),Mover);
			}
		}
	}//end HandleJoystickMovedEvent()
	//-----------------------------------------------------
	void OnPress(bool pressed) {
	
		if(pressed){
			zoomer.TypeOfPan = PanType.Transformation;
		}else{
			zoomer.TypeOfPan = PanType.Pan;
		}
	}//end OnPress()
	
}
