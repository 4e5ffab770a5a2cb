using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a store link string; this class has no behaviour of its own.
/// </summary>
public class objectLink : MonoBehaviour {
    public string linkStore;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
