/*
 * Vertical-drag widget that twists a bone about its local y axis. PickBone gets the bone from
 * GameEventManager.DisableZoomer and re-enables the collider and sprite that DisableBtn hides. A
 * press sends TransformationStarted. Each drag rotates by delta.y times BoneRotSpeed and sends
 * TransformChanged and TransformationEnded. Release sends TransformChanged, shows the undo button
 * and snaps the widget back to its Start position.
 */
using UnityEngine;

public class TwistController : MonoBehaviour
{
		Transform boneToRotate;
		
		public float BoneRotSpeed = 1;
		
		Vector3 wigetInitPos;
		Vector3 targInitPos;
		//--------------------------------------------
		void Awake(){
			SM.TwistCtrlr = this;
			
			// Subscribed in Awake and removed in OnDestroy, so picks arrive even before Start
			// runs.
			GameEventManager.DisableZoomer += PickBone;
		}//end Awake()
		//----------------------------------------
		void Start(){
			wigetInitPos = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
		}
		//----------------------------------------
		void RotateObj (float deltaRotation){
			// With BoneRotSpeed 2, a 5 px upward drag rotates the bone 10 degrees about its local
			// y and moves the widget up 5 px.
			boneToRotate.Rotate(0,deltaRotation*BoneRotSpeed,0);
			
			GameEventManager.TriggerTransformChanged(SM.ActiveAnimController,boneToRotate.gameObject);
			GameEventManager.TriggerTransformationEnded(SM.ActiveAnimController,boneToRotate.gameObject);
		}//end RotateObj()
		//----------------------------------------
		public void PickBone (GameObject sender)
	    {
	        boneToRotate = sender.transform;
			GetComponent<Collider>().enabled = true;
			gameObject.GetComponent<UISprite>().enabled = true;
	    }//end PickBone()
		//----------------------------------------
		void OnPress(bool pressed)
	    {
	        if(pressed)
	        {
	            zoomer.TypeOfPan = PanType.Transformation;
	            if(boneToRotate == null)
	            {
	                // With no picked bone, this fallback is used and stays in place for later
	                // presses until PickBone replaces it.
	                boneToRotate = SM.AnimsControllers[SM.ActiveAnimController].ChestBone;
	            }

	            GameEventManager.TriggerTransformationStarted(SM.ActiveAnimController, boneToRotate.gameObject);
	        }
	        else{
				zoomer.TypeOfPan = PanType.Pan;
			
				// возвращение в исходное положение
				transform.localPosition = new Vector3(wigetInitPos.x, wigetInitPos.y, wigetInitPos.z);
				GameEventManager.TriggerTransformChanged(SM.ActiveAnimController,boneToRotate.gameObject);
				GameEventManager.TriggerShowUndoBtn(1);
			}
	    }//end OnPress()
		//----------------------------------------
		void OnDrag(Vector2 delta)
	    {
	     	RotateObj(delta.y);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + delta.y, transform.localPosition.z);  
		}//end OnDrag()
		//----------------------------------------
		public void DisableBtn(){
			GetComponent<Collider>().enabled = false;
			gameObject.GetComponent<UISprite>().enabled = false;
		}
		//-------------------------
		void OnDestroy(){
			GameEventManager.DisableZoomer -= PickBone;
		}
		//-------------------------
}
