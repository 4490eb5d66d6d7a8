/*
 * Click passes this GameObject's name to FilesController.SetAnimFileToProcess. Press sets zoomer
 * to ScrollFiles panning until release restores Pan.
 */
using UnityEngine;

public class SetFileToProcessBtn : MonoBehaviour
{
	public FilesGridCtrl FilesController;
	
	void OnClick(){
		FilesController.SetAnimFileToProcess(name);
	}//end OnClick()
	//-----------------------------------------------
	void OnPress(bool pressed){
		if(pressed){
			zoomer.TypeOfPan = PanType.ScrollFiles;
		}else{
			zoomer.TypeOfPan = PanType.Pan;
		}
	}//end OnPress()
}
