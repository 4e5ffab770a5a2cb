/*
 * Forwards quiz answer checks to checkSpelling on the object named Canvas.
 */
using UnityEngine;

public class checkAnswer : MonoBehaviour {

	checkSpelling cs;

	void Start () {
		cs = GameObject.Find ("Canvas").GetComponent<checkSpelling> ();
	}

	public void checkAnswerQuiz(){
		cs.checkAnswer ();
	}
}
