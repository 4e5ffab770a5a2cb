/*
 * Each enable resets MainData.frogAnimCount and reactivates every listed mosquito object.
 */
using UnityEngine;

public class MosquitosControl : MonoBehaviour {
	[SerializeField]
	private GameObject[] _MosquitosObj;

	void OnEnable () {
		MainData.frogAnimCount = 0;
		for (int i = 0; i < _MosquitosObj.Length; i++) {
			_MosquitosObj [i].SetActive (true);
		}
	}
}
