/*
 * On a right click, saves a PNG screenshot into the Screenshot folder under the data path, probing
 * fileN.png one index per frame until it finds a free name.
 */
using UnityEngine;
using System.IO;

public class ClickScreenShot : MonoBehaviour
{

	bool down;
	int fileIndex = 1;
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (1)) {
			down = true;
		}
		if (down) {
			//次の空きファイルまで回す
			string path = Application.dataPath + "/Screenshot/file" + fileIndex + ".png";
			if (!File.Exists (path)) {
				Application.CaptureScreenshot (path);
				down = false;
				print (path);
			} else {
				fileIndex++;
			}
		}
	}
}
