/*
 * On click, a coroutine downloads one fixed animation file with WWW and writes its bytes under a
 * fixed name in persistentDataPath. On error it shows the message in red for 3 seconds and writes
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ReadBytesWWW : MonoBehaviour
{
	string path;
	string url = "http://downloads.example/animations/onHorse.a01";
	string fileName = "onHorse";
	string fileExtens = ".a01";
	string slash = "/";
//---------------- ----------- ----------- ----------- -----------	
	void Start () {
		path = Application.persistentDataPath;

	}//end Start()
	
	void OnClick(){
		StartCoroutine("DownloadAnim");
	}//end OnClick()
	
	IEnumerator DownloadAnim(){
		WWW www = new WWW(url);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			DebugDisplay.DisplayText(www.error, Color.red, 3);
			yield break;
		}
		print(www.bytes.Length.ToString());
		// File.Create overwrites any existing file with the same name.
		BinaryWriter Writer = new BinaryWriter(File.Create(path + slash + fileName + fileExtens));
        Writer.Write(www.bytes);
        Writer.Close();
	}//end DownloadAnim
}
