/*
 * Builds the language picker. Start sets the file URL base for the platform, and
 * updatelanguageflaglist reads from that base. LoadDataFlag starts the coroutine only while the
 * button container is empty, so the list is built once. The coroutine reads a JSON language list
 * and creates one button per entry. For each button it loads a flag, marks a missing voice-over
 * file and moves the current-language marker under the selected button. updateLanguageData stores
 * a geolocation reply's store link and country values in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.Networking;

/// <summary>
/// Parallel arrays read from listlanguage.txt: country[i] names the button and its flag file, and
/// sk_country[i] is its label.
/// </summary>
[System.Serializable]
public class languagelistdata
{
	public string  thumb_url;
	public string[] country;
    public string[] sk_country;
    public string[] rtl;
    public string[] last_update;
}
/// <summary>
/// Filled from the geolocation reply; JsonUtility matches fields by JSON key name.
/// </summary>
public class AccessCountry {
    public string country_name;
    public string  store_url;
    public string  country_code;
    public bool country_lock;
}
public class changelanguagebtn : MonoBehaviour {
    public Transform parLangbtn;
    public Image flag;
    public Image flagbtn;
    public Button langBtn;
    public bool testing;

    string last_update;

    string[] languagelist;

    string dafaultpathdata;
    string getdefaultdata;

    void Start()
    {

        if (Application.platform == RuntimePlatform.Android)
        {   
            // On Android and iOS the info folder is looked up under persistent data; other
            // platforms read it from StreamingAssets inside the build.
            dafaultpathdata = Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            getdefaultdata = Uri.EscapeUriString("file://" + dafaultpathdata);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dafaultpathdata = Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            getdefaultdata = Uri.EscapeUriString("file://" + dafaultpathdata);
        }

        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            dafaultpathdata = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";
            getdefaultdata = "file:" + dafaultpathdata;
        }
        else
        {
            dafaultpathdata = Application.dataPath + "/StreamingAssets/Resources/info/";
            getdefaultdata = "file://" + dafaultpathdata;

        }
    }

    IEnumerator updateLanguageData()
    {
        UnityWebRequest getlinkstore = UnityWebRequest.Get("https://developer.example/api/1.0/misc/geolocation");
        yield return getlinkstore.SendWebRequest();

        // Replies shorter than 10 characters count as no data.
        if (getlinkstore.isNetworkError == false && getlinkstore.downloadHandler.text.Length >= 10)
        {
            AccessCountry data = JsonUtility.FromJson<AccessCountry>(getlinkstore.downloadHandler.text);
            // store_url is kept only if longer than 5 characters and country_name only if present;
            // country_code and country_lock are written every time, the lock as 1 or 0.
            if (data.store_url != null && data.store_url.Length > 5)
            {
                PlayerPrefs.SetString("linkStore", data.store_url);
            }
            if (data.country_name != null) {
                PlayerPrefs.SetString("countryAccess", data.country_name);
            }

            PlayerPrefs.SetString("country_code", data.country_code);
            PlayerPrefs.SetInt("country_lock", data.country_lock ? 1 : 0);

        }
    }
    public void LoadDataFlag() {
        if (parLangbtn.childCount == 0)
        {
            StartCoroutine(updatelanguageflaglist());

        }
    }
    public IEnumerator updatelanguageflaglist()
    {
        if (voiceover_Module_Script.Instance != null)
        {
            voiceover_Module_Script.Instance.loader.SetActive(true);

        }
        string language = PlayerPrefs.GetString("Language");
        // GetString returns an empty string for a missing key, so a first run defaults to english
        // and saves it.
        if (language == "")
        {
            language = "english";
            PlayerPrefs.SetString("Language", language);

        }

        var getlangdata = UnityWebRequest.Get(getdefaultdata + "listlanguage.txt");
        yield return getlangdata.SendWebRequest();
        // On a network or HTTP error the loader is hidden and no buttons are built.
        if (getlangdata.isNetworkError == false && getlangdata.isHttpError == false)
        {
            Debug.Log("data g kosong");
        }
        else
        {
            if (voiceover_Module_Script.Instance != null)
            {
                voiceover_Module_Script.Instance.loader.SetActive(false);
            }
            yield break;
        }
        var datalistlanguage = JsonUtility.FromJson<languagelistdata>(getlangdata.downloadHandler.text);
        getlangdata.Dispose();


        for (int i = 0; i < datalistlanguage.country.Length; i++)
        {
            Button btn = Instantiate(langBtn);

            btn.transform.SetParent(parLangbtn);
            btn.transform.localScale = Vector3.one;
            btn.name = datalistlanguage.country[i];
            // Names containing "turki" become "turkish"; lang below gets the same change so the
            // button name and flag file key agree.
            if (btn.name.Contains("turki")) {
                btn.name = "turkish";
            }
            // btn is declared inside the loop, so each listener captures its own button.
            btn.onClick.AddListener(() =>
            {
                MainDataAnimal.current.changelanguageBtn(btn.transform);
            });
            // The langBtn prefab needs at least three children in order: label, flag image,
            // missing-voice marker.
            btn.transform.GetChild(0).GetComponent<Text>().text = datalistlanguage.sk_country[i].ToUpper();
            string lang = datalistlanguage.country[i];
                 if (lang.Contains("turki")) {
                lang = "turkish";
            }
            // Each flag request is awaited before the next button is made, so buttons appear one
            // at a time; a failed request leaves the prefab's image.
            var getflag = new UnityWebRequest(getdefaultdata + lang + "Flag.octa");
            DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
            getflag.downloadHandler = texDl;
            yield return getflag.SendWebRequest();
            if (getflag.isNetworkError == false && getflag.isHttpError == false)
            {
                Image img = btn.transform.GetChild(1).GetComponent<Image>();
                img.sprite = Sprite.Create(texDl.texture, new Rect(0f, 0f, texDl.texture.width, texDl.texture.height), new Vector2());

                // Contains is a substring test, so the header flags take the image of the button
                // whose name appears within the saved language.
                if (language.Contains(btn.name))
                {
                    flag.sprite = img.sprite;
                    flagbtn.sprite = img.sprite;

                }

            }
            getflag.Dispose();

            // Child 2 marks a language whose third-grade voice-over file is not on disk; english
            // never shows it, nor does any language when there is no voice-over module.
            string name = "VO_" + lang + "_3rdGrade";
            if (voiceover_Module_Script.Instance != null && !System.IO.File.Exists(voiceover_Module_Script.Instance.absolutePath + "sound/" + name.ToLower() ))
            {
                    btn.transform.GetChild(2).gameObject.SetActive(true);
                }
            else
            {
                btn.transform.GetChild(2).gameObject.SetActive(false);
            }
            if (lang == "english")
            {
                btn.transform.GetChild(2).gameObject.SetActive(false);

            }
            // An exact match, unlike the substring test above; the shared marker is reparented
            // under this button.
            if (PlayerPrefs.GetString("Language") == lang)
            {



                MainDataAnimal.current.posLanguage.SetParent(btn.transform);

            }
        }
        // Hides the loader shown at the start once every button is built.
        if (voiceover_Module_Script.Instance != null)
        {
            voiceover_Module_Script.Instance.loader.SetActive(false);

        }




    }







}
