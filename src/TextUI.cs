/*
 * Sets a Text component to one entry of a per-language UI string file, each time the object is
 * enabled. The language comes from the "Language" preference, defaulting to english, and entry idx
 * of the file's ui array is used. Right-to-left languages go through RTL.Convert first. In both
 * cases "<br>" becomes a line break and "<br />" and "<br/>" are removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RTLService;
using UnityEngine.Networking;
using System;

public class TextUI : MonoBehaviour
{
    [SerializeField]
    private int idx;
    [SerializeField] private GUIStyle arabicStyle;
    textData _textData;

    string _CurrentLanguage;
    string _QData;
    string textTmpUi;

    private void OnEnable()
    {
        StartCoroutine(ReplaceTextComponent());
    }

    IEnumerator ReplaceTextComponent()
    {
        if (PlayerPrefs.GetString("Language") != "")
        {
            _CurrentLanguage = PlayerPrefs.GetString("Language");
        }
        else { _CurrentLanguage = "english"; }


        string pathfordownload;
        string downloadpathadd;
        if (Application.platform == RuntimePlatform.IPhonePlayer) //IPHONE
        {
            pathfordownload = Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            downloadpathadd = Uri.EscapeUriString("file://" + pathfordownload);
        }
        else if (Application.platform == RuntimePlatform.Android) //ANDROID
        {
            pathfordownload = Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            downloadpathadd = Uri.EscapeUriString("file://" + pathfordownload);
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer) //MAC
        {
            pathfordownload = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";
            downloadpathadd = "file:" + pathfordownload;
        }
        else //WINDOWS OR OTHER
        {
            pathfordownload = Application.dataPath + "/StreamingAssets/Resources/info/";
            downloadpathadd = "file://" + pathfordownload;
        }

        // The file name is "LanguageData" plus the language plus ".txt"; if the read fails, the
        // component keeps its current text.
        UnityWebRequest getlangdata = UnityWebRequest.Get(downloadpathadd + "LanguageData" + _CurrentLanguage + ".txt");
        yield return getlangdata.SendWebRequest();
        if (!getlangdata.isNetworkError && !getlangdata.isHttpError)
        {
            _QData = getlangdata.downloadHandler.text;
        }
        else { yield break; }

        _textData = JsonUtility.FromJson<textData>(_QData);

        if (_textData.rtl)
        {
            // Font size scales with screen height: 1080 pixels gives 5.4, floored to 5.
            float _heightratio = Screen.height * 0.005f;
            arabicStyle.fontSize = Mathf.FloorToInt(_heightratio);
            // Reorders the entry for right-to-left display, with digits mirrored as well.
            string correctvalue = RTL.Convert(_textData.ui[idx], RTL.NumberFormat.Mirror);
            this.textTmpUi = correctvalue.Replace("<br>", "\n").Replace("<br />", "").Replace("<br/>", "");
        }
        else
        {
            if (_textData.ui[idx] != "")
            {
                this.textTmpUi = _textData.ui[idx].Replace("<br>", "\n").Replace("<br />", "").Replace("<br/>", "");
            }
        }

        // An empty entry leaves the existing text as it is, as does a missing Text component.
        if (this.GetComponent<Text>() != null && _textData.ui[idx] != "")
        {
            this.GetComponent<Text>().text = this.textTmpUi;
        }

    }


}
