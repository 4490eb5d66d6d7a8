using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One character's grid of animation buttons.
/// </summary>
public class AnimsGrid
{
	public GameObject GridGO;
	public List<AnimBtnCtrlr> AnimBtnScripts = new List<AnimBtnCtrlr>();
}
