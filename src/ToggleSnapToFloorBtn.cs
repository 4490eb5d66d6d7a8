/*
 * Each click inverts SM.SnapToFloor and picks the sprite from its new value: OnSprite when true,
 * OffSprite when false. Before the first click the sprite is whatever the scene set.
 */
using UnityEngine;

public class ToggleSnapToFloorBtn : MonoBehaviour
{    
    public string OnSprite;
    public string OffSprite;

    UISprite btnSprite;
    //---------------------------------------------------
    void Awake()
    {
        btnSprite = transform.GetComponent<UISprite>();
    }
    //--------------------------------------------------	
    void OnClick () {
        SM.SnapToFloor = SM.SnapToFloor ? false : true;
        btnSprite.spriteName = SM.SnapToFloor ? OnSprite : OffSprite;
    }//end OnClick()
    //--------------------------------------------------
}
