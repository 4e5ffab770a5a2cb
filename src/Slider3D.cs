/*
 * Clicking this object's collider toggles between the 2D menu (obj3D[0]) and the 3D set
 * (obj3D[1]). Switching to 3D shifts the first child to the other side and starts playAudio for
 * each active item among the first 26. The optional third object is only shown when switching to
 * 3D, and menu2d remembers which side is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slider3D : MonoBehaviour {
	public GameObject[] obj3D;
	private bool menu2d = true;

	void OnMouseDown(){

		if (menu2d) {
			menu2d = false;
			transform.GetChild(0).localPosition = new Vector3(-0.230f, 0.188f, 3.466855f);
			obj3D [0].SetActive (false);
			obj3D [1].SetActive (true);
			if (obj3D [2] != null) {
				obj3D [2].SetActive (true);
			}
			// The container holding the items must have at least 26 children.
			for (int i = 0; i < 26; i++) {
				if (obj3D [1].transform.GetChild (0).GetChild (i).gameObject.activeSelf) {

					StartCoroutine (playAudio (i));
				}
			}
		} else {
			menu2d = true;
			transform.GetChild(0).localPosition = new Vector3(0.2456869f, 0.1883923f, 3.466855f);
			obj3D [0].SetActive (true);
			obj3D [1].SetActive (false);
		}
	}

	/// <summary>
	/// After half a second the item's first child plays its sound once. One second later the item's
	/// own AudioSource starts looping, and each step only runs if the object is active and not
	/// already playing.
	/// </summary>
	IEnumerator playAudio(int i){
		yield return new WaitForSeconds (0.5f);
		if (obj3D [1].transform.GetChild (0).GetChild (i).GetChild (0).gameObject.activeInHierarchy && !obj3D [1].transform.GetChild (0).GetChild (i).GetChild (0).GetComponent<AudioSource> ().isPlaying) {
			obj3D [1].transform.GetChild (0).GetChild (i).GetChild (0).GetComponent<AudioSource> ().Play ();
		}
		yield return new WaitForSeconds (1f);
		if (obj3D [1].transform.GetChild (0).GetChild (i).gameObject.activeInHierarchy && !obj3D [1].transform.GetChild (0).GetChild (i).GetComponent<AudioSource> ().isPlaying) {
			obj3D [1].transform.GetChild (0).GetChild (i).GetComponent<AudioSource> ().Play ();
			obj3D [1].transform.GetChild (0).GetChild (i).GetComponent<AudioSource> ().loop = true;
		}
	}

}
