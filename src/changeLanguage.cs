/*
 * On start, reads the saved language (english when none is stored) and loads that language's text
 * file from a platform-specific folder with UnityWebRequest. It parses the file as JSON into
 * textData and fills the assigned Text fields, passing them through RTL when the file's rtl flag
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using RTLService;

public class changeLanguage : MonoBehaviour
{
    public Text[] textEditObj;
    public string language;
    public bool rtllanguage;
    public Canvas cnvs;
    public GUIStyle arabicStyle;
    float sizebtntools;
    // Use this for initialization
    IEnumerator Start()
    {
        language = PlayerPrefs.GetString("Language");

        if (language == "" || language == null)
        {
            language = "english";
        }

        string path, pathUrl;


        // Android and iOS read from persistentDataPath, so the file has to be placed there first;
        // macOS and other players read from StreamingAssets under dataPath, each with its own file
        // URL prefix.
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/Resources/info/";
            pathUrl = "file:///" + path;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/Resources/info/";
            pathUrl = "file:" + path;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";
            pathUrl = "file:" + path;
        }
        else
        {
            path = Application.dataPath + "/StreamingAssets/Resources/info/";

            pathUrl = "file://" + path;
        }

        UnityWebRequest wwwData = UnityWebRequest.Get(pathUrl + "LanguageData" + language + ".txt");
        yield return wwwData.SendWebRequest();


        // A missing file or failed request leaves the texts as they are.
        if (!wwwData.isNetworkError && !wwwData.isHttpError)
        {
            textData td = JsonUtility.FromJson<textData>(wwwData.downloadHandler.text);

            rtllanguage = td.rtl;
            // Slot i takes entry i + 38 of td.ui, so textEditObj[0] shows ui[38] and
            // textEditObj[1] shows ui[39]; null slots are skipped and keep their text.
            for (int i = 0; i < textEditObj.Length; i++)
            {
                if (textEditObj[i] != null)
                {
                    if (rtllanguage)
                    {
                        // RTL text also treats the reversed ">br<" form as a line break, besides
                        // "<br>".
                        textEditObj[i].text = RTL.Convert(td.ui[i + 38].Replace("<br>", "\n").Replace(">br<", "\n"), RTL.NumberFormat.ForceEnglish, false);
                    }
                    else
                    {
                        textEditObj[i].text = td.ui[i + 38].Replace("<br>", "\n");
                    }
                }
            }

        }

    }


}
