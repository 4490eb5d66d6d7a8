/*
 * Records the scene into an AVI file by stepping the animations one frame at a time under a phase
 * state machine shared through TimelineClass. Start registers the controller with SM and
 * deactivates it. While RecordVideo is set, Update moves PhaseOfRecord from start (StartCapture
 * sets up the UI, output folder, encoder and vsync) to prepareFrame, where the animations are
 * played. It then moves to captureFrame, which starts AddFrame and parks in none until the encoder
 * returns. Once the frame index passes the longest active animation, it calls the menu
 * controller's StopRecording. The public StopCapture restores the UI and vsync, writes the file
 * and hides the edit buttons briefly before deactivating the object.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CaptureCtrlr : MonoBehaviour {
	
	public GameObject IOSRecPrefab;
	public GameObject UICam;
	public GameObject Banner;
	/// <summary>
	/// Passed to baKnoCapture.PrepareVideo when a capture starts.
	/// </summary>
	public int		imageQuality = 90;
	
	/// <summary>
	/// Set by StartCapture and read again by SaveMovie, so StopCapture relies on a StartCapture
	/// having run first.
	/// </summary>
	private static string 		dirPath;
	/// <summary>
	/// Holds the vsync count read at Start; StartCapture sets vsync to 0 and StopCapture restores
	/// this value.
	/// </summary>
	private int tempVsync;
	/// <summary>
	/// Taken in StartCapture and reapplied on every recording Update, which holds the screen at the
	/// orientation it had when capture began.
	/// </summary>
	private ScreenOrientation scrOrientation;
	
	/// <summary>
	/// framesInScene is the length of the longest active animation, and currFrameInd counts
	/// captured frames from 0. With a longest animation of 64 frames, indices 1 to 64 are captured
	/// and the 65th pass stops recording.
	/// </summary>
	int framesInScene;
	int currFrameInd;
//********************************************************//
	void Start (){
		// Registers with SM before deactivating, so other code can reach this object and enable it
		// to record; while inactive, Update does not run.
		SM.CaptureController = this;
		tempVsync = QualitySettings.vSyncCount;
		gameObject.SetActive ( false );
	}
//********************************************************//
	void Update () {
		if (TimelineClass.RecordVideo) {
			Screen.orientation = scrOrientation;
			switch (TimelineClass.PhaseOfRecord) {
			case RecordPhase.start:
				StartCapture ();
				TimelineClass.PhaseOfRecord = RecordPhase.prepareFrame;
				break;
			case RecordPhase.captureFrame:
				currFrameInd++;
				if (currFrameInd <= framesInScene) {
					// Phase none waits while the frame is added; AddFrame then hands on to prepareFrame.
					StartCoroutine (AddFrame ());
					TimelineClass.PhaseOfRecord = RecordPhase.none;
				} else {
					// Reached on the first pass beyond framesInScene; if no animation is active,
					// framesInScene is 0 and this happens on the very first captureFrame.
					SM.MenuCtrlrScript.StopRecording ();
				}	
				break;
			case RecordPhase.prepareFrame:
				// Each controller's Play is called and its shadow position is updated before the
				// phase moves on to captureFrame.
				foreach (AnimsController animsCtrlr in SM.AnimsControllers) {
					animsCtrlr.Play ();
					animsCtrlr.ShadowsCtrlrScript.UpdatePos ();
					TimelineClass.PhaseOfRecord = RecordPhase.captureFrame;
				}
				break;
			}
		}
	}
//********************************************************//
	IEnumerator AddFrame () {
		// Waits for the encoder to take the frame before the next prepareFrame, so animation and
		// capture never overlap.
		yield return baKnoCapture.AddFrame ();
		TimelineClass.PhaseOfRecord = RecordPhase.prepareFrame;
	}
//********************************************************//
	private void StartCapture ( ){
		// Reset so the count restarts at every recording.
		currFrameInd = 0;

		CalculateFramesCount ();
		// The banner stays visible for the whole capture and is hidden again in StopCapture.
		if ( !SM.LegalAPK ){
			Banner.SetActive ( true);
		}
		// Paired with TriggerShowPaths(1) and the second ShowOrHideCharDigits call in StopCapture.
		GameEventManager.TriggerShowPaths ( 0);
		SM.ShowOrHideCharDigits ( );
		// UICam is off while recording and is turned back on in StopCapture.
		UICam.SetActive ( false );
		dirPath = SM.EnvStoreDir + Constansts.Slash + Constansts.OutImgDir;
		scrOrientation = Screen.orientation;
		if (!Directory.Exists (dirPath)) {
			Directory.CreateDirectory ( dirPath );
		}
		baKnoCapture.PrepareVideo(imageQuality);
		// Turns vsync off for the capture; the saved tempVsync comes back in StopCapture.
		QualitySettings.vSyncCount = 0;
	}
//********************************************************//
	public void StopCapture ( ){
		Banner.SetActive ( false);
		GameEventManager.TriggerShowPaths ( 1 );
		SM.ShowOrHideCharDigits ( );
		UICam.SetActive ( true );
		QualitySettings.vSyncCount = tempVsync;
		// Writes the file to the dirPath stored by StartCapture.
		SaveMovie ();
		StartCoroutine ( ShowAnimBtns () );
	}
//********************************************************//
	void CalculateFramesCount ( ){
		framesInScene = 0;

		// Inactive controllers are skipped, so their length never sets the frame count.
		foreach (AnimsController animsCtrlr in SM.AnimsControllers) {
			if( animsCtrlr.gameObject.activeInHierarchy ){ 
				int currAnimLenght = animsCtrlr.TotalFrames;
				if( currAnimLenght > framesInScene ){
					framesInScene = currAnimLenght;
				}
			}
		}
	}
//********************************************************//************
	private void SaveMovie ( ) {
		byte[] binary = baKnoCapture.GetBinary();
		// Named after the scene, so a later recording of the same scene replaces the earlier file.
		File.WriteAllBytes(dirPath + Constansts.Slash+ SM.SceneName + ".avi", binary);
		DebugDisplay.DisplayText ("[000077]avi saved to " + dirPath + "\nopen it by [FFFF00]VLC player", Color.white , 2f );
	}
//********************************************************//************
	IEnumerator ShowAnimBtns() {
		// Hides the editing controls for 2.5 seconds, then shows them again.
		Screen.orientation = ScreenOrientation.AutoRotation;
		SM.AnimBtnsCtrlr.ShowAnimGridByBtn ( false);
		SM.MenuCtrlrScript.NavigatPanel.SetActive ( false );
		SM.MenuCtrlrScript.PathsModeBtns.SetActive ( false );
		SM.BtnsCtrlr.ShowAnimsBtn.SetActive	( false );
		SM.BtnsCtrlr.CharTargetBtn.SetActive ( false );
		SM.BtnsCtrlr.PlayBtn.SetActive( false );
		SM.BtnsCtrlr.CallMenuBtn.SetActive( false);
		SM.BtnsCtrlr.EditModeFwdBtnSprite.gameObject.SetActive(false);
		SM.BtnsCtrlr.EditModeBackwdBtnSprite.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(2.5f);
		SM.AnimBtnsCtrlr.ShowAnimGridByBtn ( true);
		SM.MenuCtrlrScript.NavigatPanel.SetActive ( true );
		SM.MenuCtrlrScript.PathsModeBtns.SetActive ( true );
		SM.BtnsCtrlr.CharTargetBtn.SetActive ( true );
		SM.BtnsCtrlr.ShowAnimsBtn.SetActive	( true );
		SM.BtnsCtrlr.PlayBtn.SetActive( true );
		SM.BtnsCtrlr.EditModeFwdBtnSprite.gameObject.SetActive(true);
		SM.BtnsCtrlr.EditModeBackwdBtnSprite.gameObject.SetActive(true);		
		SM.BtnsCtrlr.CallMenuBtn.SetActive( true );
		// Deactivating ends Update, so nothing more is recorded until the object is enabled again.
		gameObject.SetActive ( false );
	}
}
