/*
 * Toggles the scene between a day look and a dim look. Each click swaps the skybox, the light
 * intensity (0.1 or the value saved in Awake) and the button sprite.
 */
using UnityEngine;

public class LightToggleBtn : MonoBehaviour
{
	public string OnSprite;
	public string OffSprite;
	public Material OffSkybox;
	public Light SceneLight;
	
	UISprite btnSprite;
	
	Material daySkybox;
	float lightIntens;
	
	/// <summary>
	/// When true, the next click switches to the dim look.
	/// </summary>
	bool toggle = true;
	//---------------------------------------------------
	void Awake(){
		btnSprite = transform.GetComponent<UISprite>();
		daySkybox = RenderSettings.skybox;
		
		lightIntens = SceneLight.intensity; 
	}
	//--------------------------------------------------	
	void OnClick(){
		RenderSettings.skybox = toggle?OffSkybox:daySkybox;
		SceneLight.intensity = toggle?0.1f:lightIntens;
		btnSprite.spriteName = toggle?OffSprite:OnSprite;
		toggle = !toggle;
	}//end OnClick()
	//--------------------------------------------------
}
