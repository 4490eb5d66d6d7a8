/*
 * Each click swaps every object tagged ModelGeo between FlatMtl and DiffuseMtl, starting with
 * flat. The sprite then shows the mode the next click would apply.
 */
using UnityEngine;

public class ToggleFlatShader : MonoBehaviour
{
	public Material DiffuseMtl;
	public Material FlatMtl;
	public string FlatSprite;
	public string DiffuseSprite;

	GameObject[] modelsWithRenderer;
	
	UISprite sprite;
	
	bool toggle = true;
	//------------------------------------------
	void Start () {
		// Objects are collected once here, so ones tagged later are never switched. Each one needs
		// a Renderer, or OnClick throws.
		modelsWithRenderer = GameObject.FindGameObjectsWithTag("ModelGeo");
		sprite = transform.GetComponentInChildren<UISprite>();
	}
	//------------------------------------------
	void OnClick () {
		if(toggle){
			foreach(GameObject model in modelsWithRenderer){
				model.GetComponent<Renderer>().material = FlatMtl;
			}
			sprite.spriteName = DiffuseSprite;
			sprite.MakePixelPerfect();
		}else{
			foreach(GameObject model in modelsWithRenderer){
				model.GetComponent<Renderer>().material = DiffuseMtl;
			}
			sprite.spriteName = FlatSprite;
			sprite.MakePixelPerfect();
		}
		toggle = !toggle;
	}//end OnClick
	//--------------------------------------------
}
