using UnityEngine;

public class posEnemy : MonoBehaviour {

	public Transform enemy;
	
	// Update is called once per frame
	void Update () {
		

		// The result is discarded, so this Update has no effect.
		transform.InverseTransformPoint(enemy.position); 
	}
}
