/*
 * A click handler that acts on the ReplayKit singleton according to ReplAct. It can toggle the
 * native UI's visibility along with its own sprite, flip the widget between two vertical
 * positions, or stop recording and show the preview.
 */
using UnityEngine;

public class ToggleIOs : MonoBehaviour {
	
	public ReplayAction ReplAct;
	public string OnSprite;
	public string OffSprite;
	
	UISprite sprite;
	
	bool toggle = false;
	bool togPos = false;
	
	float xDec = -8;
	float yDec = 9;
	
	///////////////////////////////////
	void Awake()
	{
		Destroy(gameObject);
		
		sprite = transform.GetComponent<UISprite>();
	}
	
	///////////////////////////////////
	void OnClick()
	{
		switch (ReplAct)
		{
			case ReplayAction.ReplayKitNativeUIVis:
				toggle = !toggle;
			
				// The widget position is the screen size divided by xDec (-8) and yDec (9); on a
				// 1920×1080 screen that gives (-240, 120).
				UnityReplayKit.Instance.WidgetPosition = new Vector2(Screen.width/xDec, Screen.height/yDec);
				UnityReplayKit.Instance.IsReplayKitNativeUIVisible = toggle;
				
				sprite.spriteName = toggle ? OffSprite : OnSprite;
				break;
			
			case ReplayAction.NativeUIDown:
				togPos = !togPos;
				// With togPos true the height is divided by 9, and with togPos false by -9, so on
				// a 1080-pixel screen the Y value flips between 120 and -120.
				UnityReplayKit.Instance.WidgetPosition = new Vector2(Screen.width/xDec, Screen.height/(togPos ? yDec : -yDec));
				break;
			
			case ReplayAction.ShowPrev:
				UnityReplayKit.Instance.StopRecordingAndShowPreview();
				break;
		}
	}
	
}
