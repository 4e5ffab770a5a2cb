/*
 * Escape, the Android back key, loads the scene at build index 1.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class backCardboard : MonoBehaviour
{

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(1);
        }
    }
}
