/*
 * Bridges Unity and the Android activity: on start it asks the activity for an installer string
 * and an external storage directory, and later calls it to share text with a screenshot path or to
 * open the image gallery. Results come back as string arguments to public methods here, which hand
 * them on to SM fields and controllers.
 */
using UnityEngine;

public class AndroidLink : MonoBehaviour
{
    public LinkToAppAdd LinkBtnPlacer;

    bool showInstalID = false;

    string installerIDString = "hello";

    void Awake()
    {
        // Each call passes this GameObject's name and the name of a public method of this
        // component, onGetInstallerString or setEnvStoreDir, which take the result as one string.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        playerActivityContext.Call("getInstallerString", gameObject.name, "onGetInstallerString");
        playerActivityContext.Call("getExternStorDir", gameObject.name, "setEnvStoreDir");
    }

    public void setEnvStoreDir(string envDir)
    {
        SM.EnvStoreDir = envDir;
    }

    public void callShareApp()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        // Takes one random short and one random long phrase from the PhrasesStorer that registered
        // itself in SM during its Awake.
        playerActivityContext.Call("shareText", SM.PhrasesStoreScript.GetShortPhrase(), SM.PhrasesStoreScript.GetLongPhrase(), SM.ScreenshotPath);
    }

    public void callPickApp()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        playerActivityContext.Call("loadImagefromGallery", gameObject.name, "onActivityResult");
    }

    public void getPickedPath()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        string resultData = playerActivityContext.GetStatic<string>("pickedImagePath");
    }

    public void onActivityResult(string resultData)
    {
        // The picked path goes to whichever target SM.GetImageFor holds when the result arrives;
        // any other value does nothing.
        switch (SM.GetImageFor)
        {
            case PickImageFor.panorama:
                SM.SetPanoramaImage(resultData);
                break;
            case PickImageFor.mc_user_skin:
                SM.UserSkinsCtrlr.CopySkinToAppFolder(resultData);
                break;
            case PickImageFor.mc_blocks:
                SM.CopyMapToAppFolder(resultData);
                break;
        }
    }

    public void onGetInstallerString(string resultData)
    {
        installerIDString = resultData;
        // Either of the two listed installer names sets SM.LegalAPK; any other value, empty
        // included, adds the link button instead.
        if (installerIDString == "com.android.vending" 
            || installerIDString == "com.google.android.feedback")
        {
            SM.LegalAPK = true;
        }
        else
        {
            LinkBtnPlacer.AddLinkButton();
        }
    }

    public void Share()
    {
        print("Share()");
        callShareApp();
    }

    public void ShowInstallerId()
    {
        // Alternates on each call: the first shows the storage directory for 4 seconds, the next
        // the installer string for 1 second.
        if (showInstalID)
            DebugDisplay.DisplayText(installerIDString, Color.white, 1f);
        else
            DebugDisplay.DisplayText(SM.EnvStoreDir, Color.white, 4f);
        showInstalID = !showInstalID;
    }
}
