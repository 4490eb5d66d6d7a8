/*
 * Each click flips SM.SetRtHandProp and moves the button to match. Flag off: left side, +46 px,
 * LfSprite. Flag on: right side, -46 px, RtSprite.
 */
using UnityEngine;

public class SelHandForPropBtn : MonoBehaviour
{
	public string RtSprite;
	public string LfSprite;
	
	UISprite sprite;
	UIAnchor anchor;
	//------------------------------------------------
	void Awake(){
		anchor = gameObject.GetComponent<UIAnchor>();
		sprite = gameObject.GetComponent<UISprite>();
	}//end Awake()
	//------------------------------------------------
	void OnClick(){
		if(SM.SetRtHandProp){
			SM.SetRtHandProp = false;
			anchor.side = UIAnchor.Side.Left;
			anchor.pixelOffset = new Vector2(46,0);
			sprite.spriteName = LfSprite;
		}else{
			SM.SetRtHandProp = true;
			anchor.side = UIAnchor.Side.Right;
			anchor.pixelOffset = new Vector2(-46,0);
			sprite.spriteName = RtSprite;
		}
		
		// These run after the flag flips, so the menu calls see its new value.
		SM.MenuCtrlrScript.ShowPropUVBtns();
		SM.MenuCtrlrScript.ShowPropScaleBtns();
	}//end OnClick()
	//------------------------------------------------
}
