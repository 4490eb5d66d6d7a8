/*
 * Each click passes the current toggle to AnimsGridScript.ShowAnimGridByBtn. It then shows
 * HideSign if toggle was true, ShowSign if false, makes the sprite pixel-perfect and flips the
 * flag.
 */
using UnityEngine;

public class ShowAnimGridBtn : MonoBehaviour
{
	public AnimsGridCtrlr AnimsGridScript;

	public string ShowSign;
		public string HideSign;
		
		/// <summary>
		/// Starts false, so the first click passes false and shows ShowSign.
		/// </summary>
		bool toggle = false;
		
		UISprite sprite;
		//----------------------------------------------------------
		void Start () {
			sprite = transform.GetComponentInChildren<UISprite>();
		}
		//---------------------------------------------------------
		void OnClick () {
			AnimsGridScript.ShowAnimGridByBtn(toggle);

			if(toggle){
				sprite.spriteName = HideSign;
			}else{
				sprite.spriteName = ShowSign;
			}
			sprite.MakePixelPerfect();
			
			toggle = !toggle;
		}//end OnClick()
		//-----------------------------------------------------------
}
