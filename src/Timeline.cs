/*
 * Serializable data for one animation entry and for a path made of node positions with matching Y
 * rotations.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AnimStruct {
	public int 		AnimId;
	public int 		InbetwCount;
	public int 		CyclesCount;
	public bool  	OnPath;
	public int		PathID;
	/// <summary>
	/// Defaults to the first animation id, DefaultEnbetwCount in-betweens, a single cycle, and no
	/// path.
	/// </summary>
	public AnimStruct(){
		AnimId = 0;
		InbetwCount = Constansts.DefaultEnbetwCount;
		CyclesCount = 1;
		OnPath = false;
		PathID = 0;
	}
};
[System.Serializable]
public class AnimsPath {
	public List<Vector3> 	PathNodePoses;
	public List<float>		RotsY;
	public AnimsPath(){
		PathNodePoses	= new List<Vector3>(); 
		RotsY			= new List<float>();
	}
	public void ClearPath ( ){
		PathNodePoses.Clear();
		RotsY.Clear ();
	}
}
