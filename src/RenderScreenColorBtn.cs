/*
 * Applies the button's current tint to the material of SM.FreeProp's first child, then advances
 * the tint through Colors.
 */
using UnityEngine;

public class RenderScreenColorBtn : MonoBehaviour
{
	public Color[] Colors;
	
	int colorInd;
	
	UISprite sprite;
	//---------------------------------------
	void Awake(){
		sprite = gameObject.GetComponent<UISprite>();
	}
	//---------------------------------------
	void OnClick(){
		SM.FreeProp.GetChild(0).gameObject.GetComponent<MeshRenderer>().material.color = sprite.color;
		
		// colorInd starts at 0 and wraps, so with three colors the indices go 1, 2, 0, 1.
		colorInd++;
		if(colorInd< Colors.Length){
			sprite.color = Colors[colorInd];
		}else{
			colorInd = 0;
			sprite.color = Colors[colorInd];
		}
	}//end OnClick()
}
