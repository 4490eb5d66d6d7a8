/*
 * While activated, steps blend shape 0 on every listed renderer by one per frame, sweeping up to
 * 99 and back down to 1; OnActivate starts or freezes the sweep where it stands.
 */
using UnityEngine;

public class BlendShCtrlr : MonoBehaviour {

	public SkinnedMeshRenderer[] Renderers;
	float blendWeight;
	bool  isActivated;
	bool up = true;

	// Update is called once per frame
	void Update () {

		if (isActivated) {

			if (up)
			{
				if (blendWeight < 99)
				{
					// Weight starts at 0, so the first step writes 1.
					blendWeight ++;
					foreach (SkinnedMeshRenderer ren in Renderers)
						ren.SetBlendShapeWeight(0,blendWeight);
				}
				else
				{
					up = false;
				}
			}
			else
			{
				if (blendWeight > 1)
				{
					blendWeight --;
					foreach (SkinnedMeshRenderer ren in Renderers)
						ren.SetBlendShapeWeight(0,blendWeight);
				}
				else
				{
					up =true;
				}
			}
			
		}

	}

	public void OnActivate(bool activate)
	{
		isActivated = activate;
	}

}
