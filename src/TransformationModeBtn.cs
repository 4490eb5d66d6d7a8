/*
 * Draggable widget that forwards press, drag and release to the selected joint's ITarget, moves
 * itself while dragged and snaps back on release. Awake registers it in SM.TrsBtnScript.
 * GameEventManager.TargetSelected is heard from Start until OnDestroy; a selection carrying an
 * ITarget replaces targScript and re-enables the collider and sprite that DisableBtn turns off.
 * Pressing with no target only shows a prompt.
 */
using UnityEngine;

public class TransformationModeBtn : MonoBehaviour
{
	public IKSolverTwo Solver;
	
	public Transform target;
	public Transform ParentOfJoints;
	
	Vector3 wigetInitPos;
	Vector3 targInitPos;
	
	Transform initParent;
	
	public ITarget targScript;
	//-----------------------------------------
	void Awake(){
		SM.TrsBtnScript = this;
	}//end Awake()
	
	void Start(){
		GameEventManager.TargetSelected += TargetSelected;
		wigetInitPos = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
		if(target!=null){
			// An ITarget on an editor-set target is the initial one; otherwise the button waits
			// for a TargetSelected event.
			targScript = (ITarget)target.GetComponent(typeof(ITarget));
		}
	}
	//-----------------------------------------
	void OnPress(bool pressed)
    {
        if(pressed)
        {
            if(targScript == null)
            {
                DebugDisplay.DisplayText("select joint at first", Color.red, 2f);
                return;
            }

            targScript.OnMouseDown();
            // Pan mode changes only after the target takes the press; release resets it to Pan
            // even when the press was refused.
            zoomer.TypeOfPan = PanType.Transformation;
        }
        else
        {
            if(targScript != null) targScript.OnMouseUp();
            zoomer.TypeOfPan = PanType.Pan;
            
            // возвращение в исходное положение
            transform.localPosition = new Vector3(wigetInitPos.x, wigetInitPos.y, wigetInitPos.z);
        }
    }//end OnPress()
    //----------------------------------------
    void OnDrag(Vector2 delta)
    {
        if(targScript != null) targScript.OnMouseDrag();
        transform.localPosition = new Vector3(transform.localPosition.x + delta.x, transform.localPosition.y + delta.y, transform.localPosition.z);
    }//end OnDrag()
    //----------------------------------------
    void TargetSelected(GameObject targetParam)
    {
        // Objects without an ITarget are ignored, leaving the previous target and the button's
        // state unchanged.
        ITarget targ = (ITarget)targetParam.GetComponent (typeof(ITarget));
        if (targ != null) 
        {
            targScript = targ;
            GetComponent<Collider>().enabled = true;
			gameObject.GetComponent<UISprite>().enabled = true;
        }
    }//end TargetSelected
	//-------------------------
	public void DisableBtn(){
		GetComponent<Collider>().enabled = false;
		gameObject.GetComponent<UISprite>().enabled = false;
	}
	//-------------------------
	void OnDestroy(){
		GameEventManager.TargetSelected -= TargetSelected;
	}
	//-------------------------
}
