/*
 * Releasing the mouse on a node rebuilds its path as a user edit, which records the node positions
 * in SM.
 */
using UnityEngine;

public class PathNode : MonoBehaviour {

	public PathController PController;

	public void OnMouseUp()
	{
		PController.UpdatePath(true);
	}

}
