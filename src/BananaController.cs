/*
 * Shows and hides banana props on an animated character. Each frame LateUpdate reads the base
 * layer's current state. Entering the taking state hides the banana object, and entering the
 * eating state shows it and plays its Animation. bananaActive makes each switch happen only once
 * while a state lasts. activebanana and disablebanana toggle child Renderers tagged "banana", and
 * OnEnable hides them.
 */
using UnityEngine;

public class BananaController : MonoBehaviour {

	private Animator anim;

	public GameObject banana;

	private AnimatorStateInfo currentBaseState;

	/// <summary>
	/// Full-path hashes; LateUpdate compares them against fullPathHash.
	/// </summary>
	static int ambilPisang=Animator.StringToHash("Base Layer.diam_ambil_pisang");
	static int makanPisang=Animator.StringToHash("Base Layer.makan_pisang");

	/// <summary>
	/// Starts false, so the taking state does nothing until an eating state has shown the banana
	/// once.
	/// </summary>
	private bool bananaActive;

	// Use this for initialization
	void Start () {
		anim =transform.GetComponent<Animator>();	
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void activebanana(){
		// Passing true also returns renderers on inactive children, so hidden parts are reached
		// too.
		Renderer[] renders = GetComponentsInChildren<Renderer>(true);

		for (int index = 0; index < renders.Length; index++)
		{
			if (renders[index].tag =="banana") {
				renders[index].enabled = true;
			}

		}
	}
	public void disablebanana(){
		Renderer[] renders = GetComponentsInChildren<Renderer>(true);

		for (int index = 0; index < renders.Length; index++)
		{
			if (renders[index].tag =="banana") {
				renders[index].enabled = false;
			}
		}
	}
	public void OnEnable(){
		Renderer[] renders = GetComponentsInChildren<Renderer>(true);

		for (int index = 0; index < renders.Length; index++)
		{
			if (renders[index].tag =="banana") {
				renders[index].enabled = false;
			}
		}
	}
	void LateUpdate(){
		// Layer 0 is the base layer, which matches the "Base Layer." prefix used to build both
		// hashes.
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

		if (currentBaseState.fullPathHash==ambilPisang && bananaActive ) {
			
			bananaActive=false;
			banana.SetActive(false);
		}
		if (currentBaseState.fullPathHash==makanPisang && !bananaActive ) {
			
			bananaActive=true;
			banana.SetActive(true);

			banana.GetComponent<Animation>().Play();

		}
	}
}
