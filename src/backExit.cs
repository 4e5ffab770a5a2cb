/*
 * Handles the back key as a two-step exit. The first press shows an exit overlay and starts a
 * one-second count, and a later press after that second quits.
 */
using UnityEngine;


public class backExit : MonoBehaviour {
	public GameObject textureExit;
	private bool openExitMenu;
	private float countExit;

	public GoogleAnalyticsV3 googleAnalytics;

	void Start () {
	}

	void OnGUI() {

		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!openExitMenu){
				openExitMenu = true;
				textureExit.SetActive(true);
				countExit = 0f;
			} else{				
				if(countExit > 1f){
					Application.Quit();
					googleAnalytics.StopSession();
					print ("quit");
				}
			}
		}

		if(openExitMenu){
			if(countExit < 1f){
				countExit += (1f * Time.deltaTime);
			}
			// The invisible button starts off-screen and is 120% of the screen size, so a tap
			// anywhere dismisses the overlay.
			if(GUI.Button(new Rect((Screen.width*(-0.1f)),(Screen.height*(-0.1f)),Screen.width*(1.2f),Screen.height*(1.2f)),"")){
				openExitMenu = false;
				textureExit.SetActive(false);
			}
		}
	}
}
