/*
 * Release toggles PaletteGO's active state; press-down does nothing. Awake writes this object's
 * Renderer to a static field, so the last instance to wake wins.
 */
using UnityEngine;

public class TexturesSelectBtn : MonoBehaviour
{
	public GameObject PaletteGO;
	public static Renderer Render;
	
	void Awake(){
		Render = gameObject.GetComponent<Renderer>();
	}//end Awake
	//----------------------------------------
	void OnPress(bool pressed) {
		if(!pressed){
			PaletteGO.SetActive(!PaletteGO.activeSelf);
		}
	}//end On Press()
	//-----------------------------------------
}
