using UnityEngine;

public class BlendShCtrlr : MonoBehaviour {

	public SkinnedMeshRenderer[] Renderers;
	float floatVar;
	bool  isActivated;
	bool up = true;

	// Update is called once per frame
	void Update () {

		// Weight 0 sweeps between 1 and 99, one step per frame. A full cycle is about 196 frames.
		// Deactivating freezes the current weight.
		if (isActivated) {

			if (up)
			{
				if (floatVar < 99)
				{
					floatVar ++;
					foreach (SkinnedMeshRenderer ren in Renderers)
						ren.SetBlendShapeWeight(0,floatVar);
				}
				else
				{
					up = false;
				}
			}
			else
			{
				if (floatVar > 1)
				{
					floatVar --;
					foreach (SkinnedMeshRenderer ren in Renderers)
						ren.SetBlendShapeWeight(0,floatVar);
				}
				else
				{
					up =true;
				}
			}
			
		}

	}

	public void OnActivate(bool actPrmtr)
	{
		isActivated = actPrmtr;
	}

}
