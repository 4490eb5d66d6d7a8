using UnityEngine;

/// <summary>
/// Drag handle at the end of a limb. Dragging it in the camera plane has the character's
/// IKSolverTwo bend Joints (from the chain's base to its end point) toward it; the pose is stored
/// on release. Between drags it sits on the chain's end.
/// </summary>
public class TargForIK : MonoBehaviour, ITarget
{
	public int CharInd;
	public Transform[] Joints;

	Vector3 screenPoint;
	Vector3 offset;
	bool dragged;
	//-----------------------------------------
	void OnEnable(){
		FollowChain();
	}
	//-----------------------------------------
	void LateUpdate(){
		if(!dragged){
			FollowChain();
		}
	}
	//-----------------------------------------
	void FollowChain(){
		transform.position = Joints[Joints.Length - 1].position;
	}
	//-----------------------------------------
	public void OnMouseDown(){
		if(TouchKit.OneFingerTouch){
			SM.wasTransform = true;
			zoomer.TypeOfPan = PanType.Transformation;
			dragged = true;

			SM.SelectCharacter(CharInd);
			GameEventManager.TriggerTargetSelected(gameObject);
			GameEventManager.TriggerTransformationStarted(CharInd, gameObject);

			IKSolverTwo solver = SM.AnimsControllers[CharInd].GetComponent<IKSolverTwo>();
			solver.target = transform;
			solver.joints = Joints;

			screenPoint = Camera.main.WorldToScreenPoint(transform.position);
			offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		}
	}//end OnMouseDown()
	//-----------------------------------------
	public void OnMouseDrag(){
		if(dragged){
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z)) + offset;
			SM.AnimsControllers[CharInd].GetComponent<IKSolverTwo>().Solve();
		}
	}//end OnMouseDrag()
	//-----------------------------------------
	public void OnMouseUp(){
		if(dragged){
			zoomer.TypeOfPan = PanType.Pan;
			GameEventManager.TriggerTransformationEnded(CharInd, gameObject);
			GameEventManager.TriggerShowUndoBtn(1);
		}
		dragged = false;
		SM.wasTransform = false;
	}//end OnMouseUp()
	//-----------------------------------------
}
