/*
 * Toggles a sidebar animation and copies its open state into MainDataAnimal's viewData flag. A
 * static current reference lets other scripts reach it, and disabling the object resets the
 * animator to closed.
 */
using UnityEngine;

public class openSidebar : MonoBehaviour {
	public Animator anims;
	public bool openBar;
	public static openSidebar current;

	void Start(){
		current = this;
		anims = gameObject.GetComponent<Animator>();
		openBar = false;
	}

	public void OpenSideBar(){
		if(!openBar) {
			openBar = true; 
			MainDataAnimal.current.viewData = true;
			anims.SetBool("openBar", true);
		} else if (openBar){
			openBar = false;
			MainDataAnimal.current.viewData = false;
			anims.SetBool("openBar", false);
		}
	}

	void OnDisable(){
		openBar = false;
		anims.SetBool("openBar", false);
	}
}
