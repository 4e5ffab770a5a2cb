/*
 * Start shows the first configured string in a UI text and stores it in PlayerPrefs under
 * "version"; the public handlers reveal a caution panel or load the SplashScreen scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashLoad : MonoBehaviour {

    [SerializeField] private GameObject _NotifCautionObj;
    [SerializeField] private Text _TextUi;
    [SerializeField] private string[] _strText;

    public void NotifCaution()
    {
        _NotifCautionObj.SetActive(true);
    }
    public void GoSplash()
    {
        SceneManager.LoadScene("SplashScreen");
    }

    void Start()
    {
        _TextUi.text = _strText[0];
        PlayerPrefs.SetString("version", _TextUi.text);
    }
}
