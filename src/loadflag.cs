/*
 * Shows the flag for the language stored in player prefs and offers a scene loader for UI buttons.
 * Start picks a platform-specific URL prefix for the bundled info folder. It then runs a coroutine
 * that downloads the flag file as a texture and turns it into the Image's sprite.
 */
using ArabicSupport;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loadflag : MonoBehaviour {
	public Image flag;
	private Texture2D flagTexture;
	private string dafaultpathdata;
	private string getdefaultdata;

	void Start () {
		// Android reads from inside the packed APK through a jar: URL. iOS and the other players
		// read loose files through file: URLs.
		if(Application.platform == RuntimePlatform.Android){
			dafaultpathdata = Application.dataPath + "!/assets/Resources/info/";
			getdefaultdata = System.Uri.EscapeUriString("jar:file://" + dafaultpathdata);
		} else if(Application.platform == RuntimePlatform.IPhonePlayer){
			dafaultpathdata = Application.dataPath + "/Raw/Resources/info/";
			getdefaultdata = System.Uri.EscapeUriString("file://" + dafaultpathdata);
		} else if(Application.platform == RuntimePlatform.OSXPlayer){
			dafaultpathdata = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";
			getdefaultdata = "file:" + dafaultpathdata;
		} else{
			dafaultpathdata = Application.dataPath + "/StreamingAssets/Resources/info/";
			getdefaultdata = "file://" + dafaultpathdata;
		}
		StartCoroutine(GetFlag());
	}

	private IEnumerator GetFlag() {
		// The request URL is the platform prefix, then the stored language, then Flag.octa.
		UnityWebRequest wwwTexture = new UnityWebRequest(getdefaultdata + PlayerPrefs.GetString("Language") + "Flag.octa");
		DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        wwwTexture.downloadHandler = texDl;
		yield return wwwTexture.SendWebRequest();

		// A missing or unreadable flag file leaves the flag as it is.
		if (!wwwTexture.isNetworkError && !wwwTexture.isHttpError) {
			flagTexture = texDl.texture;
		}
		wwwTexture.Dispose();
		if (flagTexture == null) yield break;
		// The sprite covers the whole texture, with a centred pivot and 100 pixels per unit.
		Rect rec = new Rect(0, 0, flagTexture.width, flagTexture.height);
        flag.sprite = Sprite.Create(flagTexture, rec, new Vector2(0.5f, 0.5f), 100);
	}

	public void GetScene(string nameScene){
		SceneManager.LoadScene(nameScene);
	}
}
