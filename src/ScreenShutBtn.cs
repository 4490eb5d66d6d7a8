using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class ScreenShutBtn : MonoBehaviour
{
    public GameObject ShutCam;
    public GameObject Banner;
    public bool WithAlpha = false;
    public bool toPNG = false;
    public iOS_imgCtrlr IOS_procScript;//setup in editor only; send info to new scene, where to save output img/morphs

    string dirPath;
    Texture2D shotTex;
    RenderTexture currentRT;
    Camera shCam;
    Camera mainCam;
    int oldMask;
    RenderTexture alphaCamRenderTexture;

    string ext = String.Empty;
    //------------------------------------------------------
    void Start () {
        shCam = ShutCam.GetComponent<Camera>();
        mainCam = Camera.main;
        oldMask = mainCam.cullingMask;
    }
    //------------------------------------------------------
    void OnClick () {
        DebugDisplay.DisplayText("RENDERING ...", Color.green, 1f);
        alphaCamRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);

        TimelineClass.Play = false;

        if (WithAlpha)
        {
            shotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
            GL.Clear(false, true, new Color(0.8f, 0.8f, 0.8f, 0.00f));
        }
        else
        {
            shotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            currentRT = RenderTexture.active;
        }

        dirPath = SM.EnvStoreDir + Constansts.Slash + 
		Constansts.OutImgDir + 
		Constansts.Slash + SM.SceneName +
		Constansts.OutImgPostfix;
		
		if (!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }

        StartCoroutine(DoCapture());
    }//end OnClick()
	
	IEnumerator DoCapture()
    {
        SM.ScreenshotMaking = true;

        SM.ShowOrHideCharDigits();
        for (int a = 0; a < SM.CharactersCount; a++)
        {
            SM.AnimsControllers[a].TargsHiderScript.HideOnPlay();
        }
        SM.FreeProp.GetComponent<SetFreeProp>().HideOnPlay();

        if (!SM.LegalAPK)
        {
            Banner.SetActive(true);
        }
        if (WithAlpha)
        {
            // Clear screen
            GL.Clear(false, true, new Color(0.8f, 0.8f, 0.8f, 0.0f));

            mainCam.cullingMask = 0;
            ShutCam.SetActive(true);
        }

        yield return new WaitForEndOfFrame();
        if (WithAlpha)
        {
            shCam.targetTexture = alphaCamRenderTexture;
            shCam.Render();
            RenderTexture.active = alphaCamRenderTexture;
            shotTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            shotTex.Apply();

            ShutCam.SetActive(false);
            mainCam.cullingMask = oldMask;
            shCam.targetTexture = null;
            RenderTexture.active = null;
        }
        else
        {
            RenderTexture.active = Camera.main.targetTexture;
            Camera.main.Render();
            shotTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            shotTex.Apply();
            RenderTexture.active = currentRT;
        }

        byte[] bytes;
        if (toPNG)
        {
            ext = ".png";
            bytes = shotTex.EncodeToPNG();
        }
        else
        {
            ext = ".jpg";
            bytes = shotTex.EncodeToJPG(90);
        }
        Destroy(shotTex);
        Destroy(alphaCamRenderTexture);
		
        SM.ScreenshotPath = dirPath + Constansts.Slash + SM.SceneName + Constansts.OutImgNm + (SM.AnimsControllers[SM.ActiveAnimController].CurrFrameNum + 1).ToString("00") + ext;
			
        File.WriteAllBytes(SM.ScreenshotPath, bytes);

        Banner.SetActive(false);
        #if UNITY_ANDROID
            DebugDisplay.DisplayText("image saved to Gallery", 1f);
        #endif
        SM.PhrasesStoreScript.PreparePhrases();
		
        SM.ScreenshotMaking = false;

        SM.ShowOrHideCharDigits();
        for (int b = 0; b < SM.CharactersCount; b++)
        {
            SM.AnimsControllers[b].TargsHiderScript.ShowAfterPlay();
        }
        SM.FreeProp.GetComponent<SetFreeProp>().ShowAfterPlay();

        #if UNITY_ANDROID
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("addImageToGallery", SM.ScreenshotPath);
        #endif
        SM.BtnsCtrlr.ShareBtn.SetActive(true);
    }//end DoCapture
}//end ScreenShutBtn
