/*
 * On press-down, opens one of two store pages: the first when Constansts.PaidVersion or PaidOnly
 * is set, the second otherwise. Release does nothing.
 */
using UnityEngine;

public class LookPaidVersionBtn : MonoBehaviour
{
	public bool PaidOnly = false;
	//------------------------------------------------------------------
	void OnPress(bool pressed){
		if(pressed){
			if(Constansts.PaidVersion || PaidOnly){
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.Ralromex.AnimItPlus");
			}else{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.Ralromex.AnimateIt");
			}
		}
	}//end OnPress()
	//------------------------------------------------------------------
}
