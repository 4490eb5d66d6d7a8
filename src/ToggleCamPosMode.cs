/*
 * ToggleCamPosYMode flips the shared Settings.camPosYMode flag, which NavigateByJoystick reads to
 * pick its axes. It shows CapPosYSpr when the flag is on and CamPosZSpr when it is off.
 */
using UnityEngine;

public class ToggleCamPosMode : MonoBehaviour
{
    public string CapPosYSpr;
    public string CamPosZSpr;
    public UISprite sprite;
    //---------------------------------------
    public void ToggleCamPosYMode()
    {
        Settings.camPosYMode = !Settings.camPosYMode;
        sprite.spriteName = Settings.camPosYMode ? CapPosYSpr : CamPosZSpr;
        sprite.MakePixelPerfect();
    }//end ToggleCamPosYMode()
    //---------------------------------------
}
