using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneController : MonoBehaviour
{
    public GameObject loadObj;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitRoutine());
    }

    IEnumerator WaitRoutine()
    {

        // Hides the loading object three seconds after start, whatever has loaded by then.
        yield return new WaitForSeconds(3f);
        loadObj.SetActive(false);
    }
}
