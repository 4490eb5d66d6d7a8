using UnityEngine;

public class PickImageBtn : MonoBehaviour
{
	public PickImageFor GetImageFor;
	public bool IsChunkMap = false;
	
	UISprite sprite;
	
	public AndroidLink AndroidLinkScript;//setup in editor only: open gallery for loading user skin
	public iOS_imgCtrlr iOS_imgPicker;//setup in editor only: open gallery for loading user skin
	
	void Awake(){
		// Only the chunk-map button registers with SM and fetches the sprite that the SetSprite
		// methods use.
		if(IsChunkMap){
			SM.GetChMapBtn = this;
			sprite = gameObject.GetComponentInChildren<UISprite>();
		}
	}//end Awake
	
	void OnClick (){
		SM.GetImageFor = GetImageFor;
		
		// With a user chunk map loaded, this click deletes it instead of opening the picker.
		if(GetImageFor == PickImageFor.mc_blocks && SM.userChunkMap){
			SM.DelChunkMap();
			return;
		}
		
		AndroidLinkScript.callPickApp();
	}//end OnClick()
	//--------------------------------------
	public void SetSpriteOpen(){
		sprite.spriteName = "openA";
	}
	//--------------------------------------
	public void SetSpriteDel(){
		sprite.spriteName = "DelBtn";
	}
	//--------------------------------------
}
