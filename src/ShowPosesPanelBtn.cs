/*
 * A click only calls SM.MenuCtrlrScript.DeActivatePosesBtns with the current toggle.
 * ShowPosesPanel does the visual change: it swaps the sprite, moves the button to y = yShift or
 * back to its Awake y, then flips the toggle.
 */
using UnityEngine;

public class ShowPosesPanelBtn : MonoBehaviour
{
		public string ShowSprite;
		public string HideSprite;
		
		UISprite btnSprite;
		float yPos;
		public float yShift = 100;
		
		bool toggle = true;		
		//------------------------------
		void Awake(){
			btnSprite = transform.GetComponent<UISprite>();
			// Saved once in Awake; it is the y restored on every second ShowPosesPanel call.
			yPos = transform.localPosition.y; 
		}
		//------------------------------
		void OnClick(){
			SM.MenuCtrlrScript.DeActivatePosesBtns(toggle);
		}
		//----------------------------------
		public void ShowPosesPanel(){
			btnSprite.spriteName = toggle?HideSprite : ShowSprite;
			btnSprite.MakePixelPerfect();
			
			if(toggle){
				transform.localPosition = new Vector3(transform.localPosition.x,yShift, 0);
			}else{
				transform.localPosition = new Vector3(transform.localPosition.x,yPos, 0);
			}
			
			toggle = !toggle;
		}
}
