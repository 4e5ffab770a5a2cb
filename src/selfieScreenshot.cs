/*
 * Saves a screenshot to the device gallery: screenshootfcn hides shootCam and starts
 * PostScreenshot, which reads the whole screen into an RGB texture once the frame is drawn, saves
 * it through NativeGallery as a PNG named from the local time, then frees the texture and shows
 * shootCam again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class selfieScreenshot : MonoBehaviour {
	public GameObject shootCam;
	
	
	/// <summary>
	/// The camera object stays hidden until the coroutine has captured the frame and shows it again.
	/// </summary>
	public void screenshootfcn () {
        shootCam.SetActive(false);
        StartCoroutine(this.PostScreenshot());
	}
	
    public System.Collections.IEnumerator PostScreenshot()
    {
        // ReadPixels copies the current render target, so it has to run after the frame has been
        // drawn.
        yield return new WaitForEndOfFrame();
        int w = Screen.width;
        int h = Screen.height;
        Texture2D tex = new Texture2D(w, h, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);
        tex.Apply();
        // A result other than Granted only logs a message; the texture is freed and the camera
        // object restored either way.
        if (NativeGallery.SaveImageToGallery(tex, "Animal4D", System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png", null) == NativeGallery.Permission.Granted)
        {
            Debug.Log("image has been saved");
        }
        else
        {
            Debug.Log("image has fail to saved");
        }
        Destroy(tex);
        shootCam.SetActive(true);
        yield break;
    }

}
