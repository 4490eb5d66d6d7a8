/*
 * The GameObject's name must be an integer string. A click parses it with Convert.ToInt32 and
 * passes it as the skin index to SetSkinTextureByInd. Press and release switch zoomer.TypeOfPan
 * between ScrollFiles and Pan.
 */
using UnityEngine;
using System;

public class SetUserSkinBtn : MonoBehaviour
{	
	
	public UserSkinsGridCtrlr skinGridCtrlScript;
	
	public Texture Txtre;
	public UITexture UITxtr;
	public UISprite BG;
	//--------------------------------------------
	void OnClick (){
		skinGridCtrlScript.SetSkinTextureByInd(Convert.ToInt32(name),true);
	}//end OnClick()
	//--------------------------------------------
	void OnPress(bool pressed) {
	
		if(pressed){
			zoomer.TypeOfPan = PanType.ScrollFiles;
		}else{
			zoomer.TypeOfPan = PanType.Pan;
		}
	}//end OnPress()
	//------------------------------------------------
	public void MarkActive(){
		BG.color = new Color(1,1,1,0.8f);
	}
	//------------------------------------------------
}
