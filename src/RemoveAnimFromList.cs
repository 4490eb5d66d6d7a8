/*
 * Each click calls SM.RemoveLastAnim; nothing else happens here.
 */
using UnityEngine;

public class RemoveAnimFromList : MonoBehaviour
{
	void OnClick(){
		SM.RemoveLastAnim();
	}
}
