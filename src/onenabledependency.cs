/*
 * Each time this object is enabled, every non-null listed object is deactivated.
 */
using UnityEngine;

public class onenabledependency : MonoBehaviour {

public GameObject[] obj;

	void OnEnable () {
		for (int i = 0; i < obj.Length; i++) {
			if (obj [i] != null) {
				obj [i].SetActive (false);
			}
		}
	}
}
