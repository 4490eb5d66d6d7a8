/*
 * Keeps app-wide settings in static fields. On Awake it loads the saved ghost-shader and
 * land-material flags from PlayerPrefs into those fields and their UI checkboxes.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
	public UIToggle	ShaderCheckbox;
	public UIToggle	CullOffMtlCheckbox;
	public int			Autosave_FirstSet	= 10;
	
	public static bool	NewShaderOfGhost;
	public static bool	CullOffLandMtl;
	public static bool	UserTexture;
	public static bool	camPosYMode;

	public static int	AutosaveStat;
	
	/////////////////////////////////
	void Awake()
	{
		// AutosaveStat is reset from Autosave_FirstSet (10 unless changed in the inspector) each
		// time Awake runs.
		AutosaveStat		= Autosave_FirstSet;
		
		ReadPrefs();
	}
	
	/////////////////////////////////
	public static void SetNewShaderOfGhost(bool boolParam)
	{
		NewShaderOfGhost = boolParam;
	}
	
	/////////////////////////////////
	void ReadPrefs()									// Load and apply player settings
	{
		// A missing key leaves both the static flag and its checkbox untouched, so the flag keeps
		// its earlier value, which is false on a first run.
		if (PlayerPrefs.HasKey("NewGhostShader"))
		{
			NewShaderOfGhost = PlayerPrefsX.GetBool("NewGhostShader");
			ShaderCheckbox.value =  NewShaderOfGhost;
		}

		if (PlayerPrefs.HasKey("CullOffLandMtl"))
		{
			CullOffLandMtl = PlayerPrefsX.GetBool("CullOffLandMtl");
			CullOffMtlCheckbox.value = CullOffLandMtl;
		}
	}

	
}
