/*
 * Click calls SM.MenuCtrlrScript.Play with the toggle, true first. It then shows PauseSprite after
 * a true call and PlaySprite after a false one.
 */
using UnityEngine;

public class TogglePlayPause : MonoBehaviour
{
	public string PlaySprite;
		public string PauseSprite;
		
		UISprite btnSprite;
		
		bool toggle = true;
		//------------------------------
		void Awake(){
			btnSprite = transform.GetComponent<UISprite>();
		}
		//------------------------------
		void OnClick(){
			SM.MenuCtrlrScript.Play(toggle);
			btnSprite.spriteName = toggle?PauseSprite : PlaySprite;
			toggle = !toggle;
		}
}
