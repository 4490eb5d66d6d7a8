/*
 * Turns touch gestures into camera control: Start registers a pan and a pinch recognizer with
 * TouchKit and hooks GameEventManager's zoomer events. A multi-finger pan, or any pan while
 * TypeOfCamTransformation is translation, slides RotTarg in the camera's plane; a one-finger pan
 * in Pan mode orbits by turning RotTarg about Y and XTarg about X. A pinch moves Cam along its
 * local Z and holds TypeOfPan at Transformation until it completes, then restores the earlier
 * mode. Each handler's main work is skipped while SM.wasTransform is true, and the static mode
 * fields are shared by every instance.
 */
using System;
using UnityEngine;

public enum PanType
{
	Pan,
	Transformation,
	ScrollFiles
}

public enum TransformationType
{
	trNone,
	trScale,
	trRotate,
	trMove,
	rotation,
	translation
}

public class zoomer : MonoBehaviour {

    public float PanXSpeed = 1.0f;
    public float PanYSpeed = 1.0f;
    public float ZoomSpeed = .5f;
    public float MinZoom = -1.2f;//カメラZの位置
    public float MaxZoom = -1.2f;//カメラZの位置
	public float GrabSpeed = 0.005f;
    public GameObject GoToSelectedBtn;
    public static GameObject SaveBtn;
    public Transform RotTarg;
    public Transform XTarg;
    public Transform Cam;

    /// <summary>
    /// Only Pan lets a one-finger drag orbit; Transformation blocks it while multi-finger grabbing
    /// still works.
    /// </summary>
    public static PanType TypeOfPan;
    public static TransformationType TypeOfTransformation;
    public static TransformationType TypeOfCamTransformation;
    public static bool trIsAllowed = true;
    public static bool xAxisPos;
	private float panDelay;
    // The pan type a pinch found at its start, given back when it completes.
    private PanType? panBeforePinch;


    static Action<TKPinchRecognizer> bg;


	// Use this for initialization
	void Start () {
        TKPanRecognizer panRecognizer = new TKPanRecognizer();
        TKPinchRecognizer pitchRecognizer = new TKPinchRecognizer();

        panRecognizer.gestureRecognizedEvent += (r) => {

            if (!SM.wasTransform)
            {
                //複数本指で掴んで動かす
                if (!TouchKit.OneFingerTouch || TypeOfCamTransformation == TransformationType.translation)
                {
                    // Moving relative to Cam keeps the drag in the screen plane; a 100-pixel delta
                    // times 0.005 gives 0.5 units.
                    RotTarg.Translate(new Vector3( panRecognizer.deltaTranslation.x *GrabSpeed, panRecognizer.deltaTranslation.y * GrabSpeed, 0), Cam);

                }
                else if (TypeOfPan == PanType.Pan)
                {
                    OrbitView(panRecognizer.deltaTranslation);
                }
                    
            }
            
        };
        
		
        //パンを止めたタイミングで、値をリセット
        panRecognizer.gestureCompleteEvent += (r) => {
            if (!SM.wasTransform)
            {
                // Resetting makes the next orbit ramp up from slow again.
                panDelay = 0f;
            }
            
           
        };

        TouchKit.addGestureRecognizer(panRecognizer);

        //ピンチを検出するイベントハンドラを定義 
        pitchRecognizer.gestureRecognizedEvent += (r) => {

            if (!SM.wasTransform)
            {
                // Recorded only on the first event of a pinch, since later events would read the
                // Transformation set just below.
                if (panBeforePinch == null) panBeforePinch = TypeOfPan;
                TypeOfPan = PanType.Transformation;
                if (pitchRecognizer.deltaScale < 0)
                {
                    // The bound is checked before moving, so one step can carry z past it; with
                    // MinZoom equal to MaxZoom, pinching in works only above the bound and out
                    // only below it.
                    if (Cam.localPosition.z > MaxZoom)  // カメラZがMaxZoomより大きい時に指定されたズームのサイズで縮小する
                    {
                        Cam.Translate(new Vector3(0, 0, pitchRecognizer.deltaScale * ZoomSpeed), Space.Self);
                    }
                }
                else
                {
                    if (Cam.localPosition.z < MinZoom)  // カメラZがMinZoomより小さい時に指定されたズームのサイズで拡大する
                    {
                        Cam.Translate(new Vector3(0, 0, pitchRecognizer.deltaScale * ZoomSpeed), Space.Self);
                    }
                }
            }
           

        };
        pitchRecognizer.gestureCompleteEvent += (r) => {

            if (!SM.wasTransform)
            {
                // A zoomer disabled before the pinch stays disabled.
                TypeOfPan = panBeforePinch ?? PanType.Pan;
            }
            // Cleared even when SM.wasTransform is true, so the next pinch records its own
            // starting mode.
            panBeforePinch = null;
        };
        TouchKit.addGestureRecognizer(pitchRecognizer);

        GameEventManager.DisableZoomer += DisableZoomer;
        GameEventManager.EnableZoomer += EnableZoomer;

    }
    //マルチタップで、じゃなくてドラッグで1本指操作させてみる
    void OrbitView(Vector2 delta)
    {
        // increase the panDelay while we are touching the Screen
		if (panDelay < 1.15f)
        {
			// The factor grows 0.15, 0.30 and so on; after eight events it reaches about 1.2 and
			// stops growing.
			panDelay += 0.15f;
        }
        //prevent irregular behaviour caused after loading an other Head
		if (RotTarg != null && XTarg != null)
        {
		// Example: delta.x of 10, PanXSpeed 1 and panDelay 1.2 give a 6-degree turn about Y,
		// applied in local space ahead of the current rotation.
		RotTarg.localRotation = Quaternion.Euler(0f, 0.5f * delta.x * PanXSpeed * panDelay,0f) * RotTarg.localRotation;
		XTarg.localRotation = Quaternion.Euler(-0.5f * delta.y * PanYSpeed * panDelay, 0f, 0f)* XTarg.localRotation;
        }
        else
        {
            Debug.LogError("Missing Camera center or its parent!!!");
        }
    }
    /// <summary>
    /// The sender is ignored; one-finger orbit stays off until EnableZoomer restores Pan.
    /// </summary>
    public void DisableZoomer(GameObject sender)
    {
        TypeOfPan = PanType.Transformation;
    }
    public void EnableZoomer(GameObject sender)
    {
        TypeOfPan = PanType.Pan;
    }

}
