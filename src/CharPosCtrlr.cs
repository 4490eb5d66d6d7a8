using UnityEngine;

/// <summary>
/// Start-position handle of a character whose current animation does not move on a path; its
/// name is Constansts.PosCtrlrName followed by the character index. Shown like the path nodes.
/// Dragging from the middle moves the start (snapped to the floor like a path node), dragging from
/// the rim (beyond TurnRadius) turns it by the sideways motion; the character follows at once.
/// </summary>
public class CharPosCtrlr : MonoBehaviour
{
	public bool IsActive;
	public float TurnRadius = 0.3f;

	Vector3 screenPoint;
	Vector3 offset;
	float lastX;
	bool turning;
	LayerMask layerMask = 1 << 12;
	//-----------------------------------------
	void Awake(){
		GameEventManager.ShowPaths += ShowPaths;
		ShowController(false);
	}
	//-----------------------------------------
	void ShowPaths(int intShow){
		ShowController(intShow == 1 && IsActive && !TimelineClass.Play && SM.EditMode == EditModes.PathsEdit);
	}
	//-----------------------------------------
	void ShowController(bool show){
		foreach(Renderer rend in GetComponentsInChildren<Renderer>()){
			rend.enabled = show;
		}
		GetComponent<Collider>().enabled = show;
	}
	//-----------------------------------------
	public void OnMouseDown(){
		if(TouchKit.OneFingerTouch){
			SM.wasTransform = true;
			zoomer.TypeOfPan = PanType.Transformation;

			screenPoint = Camera.main.WorldToScreenPoint(transform.position);
			offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
			turning = offset.magnitude > TurnRadius;
			lastX = Input.mousePosition.x;
		}
	}//end OnMouseDown()
	//-----------------------------------------
	public void OnMouseDrag(){
		if(SM.wasTransform){
			if(turning){
				transform.Rotate(0, Input.mousePosition.x - lastX, 0);
				lastX = Input.mousePosition.x;
			}else{
				Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z)) + offset;
				if(SM.SnapToFloor){
					transform.position = new Vector3(point.x, transform.position.y, point.z);
					RaycastHit hit;
					if(Physics.Raycast(new Vector3(point.x, 20, point.z), Vector3.down, out hit, Mathf.Infinity, layerMask)){
						transform.position = hit.point;
					}
				}else{
					transform.position = point;
				}
			}
			int charInd = int.Parse(gameObject.name.Replace(Constansts.PosCtrlrName, string.Empty));
			SM.FillPosNode(charInd, transform.position);
			SM.FillPathRorY(charInd, transform.eulerAngles.y);
			SM.SetPosCtrlrPosRot(charInd);
		}
	}//end OnMouseDrag()
	//-----------------------------------------
	public void OnMouseUp(){
		if(SM.wasTransform){
			zoomer.TypeOfPan = PanType.Pan;
			SM.BtnsCtrlr.SaveSceneBtn.SetActive(true);
		}
		SM.wasTransform = false;
	}//end OnMouseUp()
	//-----------------------------------------
}
