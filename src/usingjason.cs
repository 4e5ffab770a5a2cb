/*
 * Runs a loading screen that copies bundled language files into a local folder, refreshes a
 * once-per-day location lookup, then loads the main scene asynchronously. Start is one coroutine
 * that does each step in order: resolve platform paths, clear the copy folder after an app version
 * change on mobile, fetch the language list, then fetch the per-language text, quest and flag
 * files, then run the lookup and the scene load. Update reads the async operation that Start
 * assigns to drive the fill of loaderimage. Save writes each download into the shared
 * offlinethumbTexPath folder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Policy;
using System;
using System.IO;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class usingjason : MonoBehaviour
{
   
    /// <summary>
    /// Destination folder for copied files; on Android and iOS it sits under persistentDataPath,
    /// while elsewhere it is the same folder the files are read from.
    /// </summary>
    string offlinethumbTexPath;
    string dafaultpathdata;
    /// <summary>
    /// URL form of dafaultpathdata, used as the request source for every bundled file.
    /// </summary>
    string getdefaultdata;
    string uri;
    string uriFile;

    public Text txttLoader;
    public Text TextVersion;
    public float countingload;
    public float wwwprogresscounter;
    /// <summary>
    /// Bar value set by Start. Update adds 0.01 to it before assigning the image fill, and
    /// overwrites it from the scene load once that has started.
    /// </summary>
    public float opengameprogress;

    public Image loaderimage;

    /// <summary>
    /// Null until the scene load starts; Update checks it to switch from Start's value to the load
    /// progress.
    /// </summary>
    AsyncOperation async;

    IEnumerator Start()
    {
        TextVersion.text = PlayerPrefs.GetString("version");
        loaderimage.fillAmount = 0.01f;
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android dataPath points to the APK, so the jar URL with "!/assets/" addresses a
            // file inside the archive.
            dafaultpathdata = Application.dataPath + "!/assets/Resources/info/";
            offlinethumbTexPath = System.Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            getdefaultdata = System.Uri.EscapeUriString("jar:file://" + dafaultpathdata);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dafaultpathdata = Application.dataPath + "/Raw/Resources/info/";
            offlinethumbTexPath = System.Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            getdefaultdata = System.Uri.EscapeUriString("file://" + dafaultpathdata);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            dafaultpathdata = Application.dataPath + "/Data/StreamingAssets/Resources/info/";
            offlinethumbTexPath = Application.dataPath + "/Data/StreamingAssets/Resources/info/";
            getdefaultdata = "file:" +  dafaultpathdata; 
        }
        else
        {
            dafaultpathdata = Application.dataPath + "/StreamingAssets/Resources/info/";
            offlinethumbTexPath = Application.dataPath + "/StreamingAssets/Resources/info/";
            getdefaultdata = "file://" + dafaultpathdata;
        }

        // Created before the version check, which may delete it again on mobile; Save re-creates
        // it before each write.
        if (!Directory.Exists(offlinethumbTexPath))
        {
            Directory.CreateDirectory(offlinethumbTexPath);
        }

        // When the stored app version differs from the running one, including on the first run
        // when the key is missing, the mobile copy folder is deleted recursively. On other
        // platforms that folder is the bundled source itself, so only the version is recorded.
        if(PlayerPrefs.GetString("versionapp") != Application.version)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Directory.Exists(offlinethumbTexPath))
                {
                    Directory.Delete(offlinethumbTexPath, true);
                }
            }
            PlayerPrefs.SetString("versionapp", Application.version);
        }

        //language data path
        UnityWebRequest listdata = UnityWebRequest.Get(getdefaultdata + "listlanguage.txt");
        var handler = listdata.downloadHandler;
        yield return listdata.SendWebRequest();

        // This check only logs; the response is saved and parsed whatever its status.
        if (!listdata.isHttpError && listdata.downloadHandler.text.Length >= 10)
        {
            Debug.Log("data list language");
        }

        Save(handler.data, offlinethumbTexPath + "listlanguage.txt");

        // The list is JSON whose country array names each language, and every later loop walks
        // this array.
        languagelistdata datalistlanguage = JsonUtility.FromJson<languagelistdata>(listdata.downloadHandler.text);
        listdata.Dispose();

        int i = 0;
        while (i < datalistlanguage.country.Length)
        {
            string lang = datalistlanguage.country[i];
            
            // Any entry containing "turki" is requested and saved under the name "turkish", so
            // each loop repeats this mapping to build matching file names.
            if (lang.Contains("turki"))
            {
                lang = "turkish";
            }

            // For lang "english" this fetches and stores LanguageDataenglish.txt, with no
            // separator between the prefix and the name.
            UnityWebRequest getlangdata = UnityWebRequest.Get(getdefaultdata + "LanguageData" + lang + ".txt");
            handler = getlangdata.downloadHandler;
            yield return getlangdata.SendWebRequest();

            if (!getlangdata.isHttpError)
            {
                Debug.Log("data language");
            }

            Save(handler.data, offlinethumbTexPath + "LanguageData" + lang + ".txt");
            getlangdata.Dispose();

            i++;
        }
        i = 0;
        while (i < datalistlanguage.country.Length)
        {
            string lang = datalistlanguage.country[i];

            if (lang.Contains("turki")) 
            { 
                lang = "turkish";
            }

            // Quest files are copied only for english and korean.
            if (lang == "english" || lang == "korean")
            {
                UnityWebRequest getlangdata = UnityWebRequest.Get(getdefaultdata + "QuestData" + lang + ".txt");
                handler = getlangdata.downloadHandler;
                yield return getlangdata.SendWebRequest();

                if (!getlangdata.isHttpError && getlangdata.downloadHandler.text.Length >= 10)
                {
                    Debug.Log("data quest");
                }

                Save(handler.data, offlinethumbTexPath + "QuestData" + lang + ".txt");
                getlangdata.Dispose();
            }

            i++;
        }

        //flag file path
        i = 0;
        while (i < datalistlanguage.country.Length)
        {
            string lang = datalistlanguage.country[i];

            if (lang.Contains("turki"))
            {
                lang = "turkish";
            }

            UnityWebRequest getlangdata = UnityWebRequestTexture.GetTexture(getdefaultdata + lang + "Flag.octa");
            yield return getlangdata.SendWebRequest();

            // A flag is saved only when there is no HTTP error and more than 10 bytes were
            // received; otherwise nothing is written for that language.
            if (!getlangdata.isHttpError && getlangdata.downloadedBytes > 10)
            {
                Save(getlangdata.downloadHandler.data, offlinethumbTexPath + lang + "Flag.octa");
            }
            getlangdata.Dispose();

            yield return new WaitForEndOfFrame();
            i++;

        }

        // UTC date as ddMMyyyy; the lookup below runs only when this differs from the stored day.
        string today = System.DateTime.UtcNow.ToString("ddMMyyyy");
        if (!PlayerPrefs.HasKey("today"))
        {
            // Seeds the stored day so that the comparison below has a value on the first run.
            PlayerPrefs.SetString("today", "00000000");
        }
        // Both strings are eight characters long, so Contains acts as equality here.
        if (!today.Contains(PlayerPrefs.GetString("today")))
        {

            // Defaults are written only when missing, so a value from an earlier successful lookup
            // is kept if this one fails.
            if (!PlayerPrefs.HasKey("linkStore"))
            {
                PlayerPrefs.SetString("linkStore", "https://www.studio.example/store");
            }
            if (!PlayerPrefs.HasKey("countryAccess"))
            {
                PlayerPrefs.SetString("countryAccess", "Indonesia");
            }

            UnityWebRequest getlangdata = UnityWebRequest.Get("http://developer.studio.example/api/1.0/misc/geolocation");
            yield return getlangdata.SendWebRequest();

            if (!getlangdata.isHttpError && getlangdata.downloadHandler.text.Length >= 10)
            {
                AccessCountry dataaccess = JsonUtility.FromJson<AccessCountry>(getlangdata.downloadHandler.text);

                // The store link is replaced only by a URL longer than 5 characters, and the
                // country name only when present. The country code and lock are stored whenever
                // the response passes the length check, with the lock saved as 1 or 0.
                if (dataaccess.store_url != null && dataaccess.store_url.Length > 5)
                {
                    PlayerPrefs.SetString("linkStore", dataaccess.store_url);
                }

                if (dataaccess.country_name != null)
                {
                    PlayerPrefs.SetString("countryAccess", dataaccess.country_name);
                }

                PlayerPrefs.SetString("country_code", dataaccess.country_code);
                PlayerPrefs.SetInt("country_lock", dataaccess.country_lock == true ? 1 : 0);
            }
            getlangdata.Dispose();
            // The day is recorded even if the request failed, so the lookup is not retried until
            // the UTC date changes.
            PlayerPrefs.SetString("today", today);
        }

        opengameprogress = 0.01f;
        yield return new WaitForSeconds(1);

        async = SceneManager.LoadSceneAsync("CardBoardPlusNewAnimalFeeding");
        yield return async;
    }

    public void Update()
    {
        if (async != null)
        {
            // AsyncOperation.progress stays at 0.9 until activation, so the fill reaches at most
            // 0.9+0.08+0.01 = 0.99 while loading; at progress 0.5 it is 0.59.
            opengameprogress = async.progress + 0.08f;
        }
        loaderimage.fillAmount = opengameprogress + 0.01f;
    }

    /// <summary>
    /// Capitalizes only the first character: "abc" gives "Abc", a one-character "a" gives "A", and
    /// an empty string stays empty.
    /// </summary>
    public string FirstLetterToUpper(string str)
    {
        if (str == null)
            return null;

        if (str.Length > 1)
            return char.ToUpper(str[0]) + str.Substring(1);

        return str.ToUpper();
    }

    /// <summary>
    /// Re-creates the copy folder, which the version check may have removed, then writes the bytes;
    /// File.Exists afterwards only chooses which message to log.
    /// </summary>
    void Save(byte[] data, string outputPath)
    {
        if (!Directory.Exists(offlinethumbTexPath))
        {
            Directory.CreateDirectory(offlinethumbTexPath);
        }

        System.IO.File.WriteAllBytes(outputPath, data);
        if (System.IO.File.Exists(outputPath))
        {
            Debug.Log("File successfully saved at: " + outputPath);
        }
        else
        {
            Debug.Log("Failure!! - File does not exist at: " + outputPath);
        }
    }
}

/// <summary>
/// Serializable so that languageData can show and store an array of these in the Inspector, each a
/// name with two audio clips.
/// </summary>
[Serializable]
public class voData
{
    public string Name;
    public AudioClip TitleName_AC;
    public AudioClip Desc_AC;
}
