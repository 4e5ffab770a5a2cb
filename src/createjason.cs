/*
 * Builds per-language text files at startup. Start picks a readable source folder for the
 * platform: inside the APK on Android through jar:file, Raw on iOS, StreamingAssets elsewhere. It
 * also picks a writable output folder. For each languagelist name it reads LanguageData<lang>.txt
 * as textData and replaces ANIMAL_DESC with descriptions from <lang>/0.txt to 33.txt. It then
 * writes the result as jsondata<lang>.txt. Every request is awaited in turn, so files are handled
 * one at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Networking;

/// <summary>
/// JsonUtility fills only fields whose names match the JSON keys exactly, e.g. ANIMAL_NAME.
/// </summary>
[System.Serializable]
public class textData
{
    public bool rtl;    
    public string update;
    public string[] ui;
    public string[] ANIMAL_NAME;
    public string[] ANIMAL_DESC;
    public string[] app_product;
    public string[] ANIMAL_QUEST_3RDGRADE_1;
    public string[] ANIMAL_QUEST_3RDGRADE_2;
    public string[] ANIMAL_QUEST_3RDGRADE_3;
    public string[] ANIMAL_QUEST_3RDGRADE_4;
    public string[] ANIMAL_QUEST_3RDGRADE_5;
    public string[] ANIMAL_QUEST_3RDGRADE_6;
    public string[] ANIMAL_QUEST_3RDGRADE_7;
    public string[] ANIMAL_QUEST_3RDGRADE_8;
    public string[] ANIMAL_QUEST_PRESCHOOL_1;
    public string[] ANIMAL_QUEST_PRESCHOOL_2;
    public string[] ANIMAL_QUEST_PRESCHOOL_3;
    public string[] ANIMAL_QUEST_PRESCHOOL_4;
    public string[] ANIMAL_QUEST_PRESCHOOL_5;

}


public class createjason : MonoBehaviour {

    public bool testing;

    string last_update;
     
    string offlinethumbTexPath;


    string dafaultpathdata;
    string getdefaultdata;
    public string[] languagelist;

    public Image loaderimage; 
    IEnumerator Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android dataPath is the APK file, and "!/assets/" addresses a path inside that
            // archive, which only a jar:file request can read.
            dafaultpathdata = Application.dataPath + "!/assets/Resources/info/";
            offlinethumbTexPath = Application.persistentDataPath + "/Resources/info/";

            getdefaultdata = "jar:file://" + dafaultpathdata;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dafaultpathdata = Application.dataPath + "/Raw/Resources/info/";
            offlinethumbTexPath = Application.persistentDataPath + "/Resources/info/";


            getdefaultdata = "file://" + dafaultpathdata;
        }

        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            dafaultpathdata = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";
            offlinethumbTexPath = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";

            getdefaultdata = "file:" + dafaultpathdata;
        }
        else
        {
            dafaultpathdata = Application.dataPath + "/StreamingAssets/Resources/info/";
            offlinethumbTexPath = Application.dataPath + "/StreamingAssets/Resources/info/";
            getdefaultdata = "file://" + dafaultpathdata;

        }

        string lang = "";
        for (int i = 0; i < languagelist.Length; i++)
        {
            lang = languagelist[i];
            // Same "turki" to "turkish" renaming as the language picker, so both build the same
            // file names.
            if (lang.Contains("turki"))
            {
                lang = "turkish";
            }
            // CreateDirectory also creates missing parent folders and does nothing for an existing
            // one, so the output folder exists before the write below.
            Directory.CreateDirectory(offlinethumbTexPath + lang + "/");


            var getlangdata = UnityWebRequest.Get(getdefaultdata + "LanguageData" + lang + ".txt");
            yield return getlangdata.SendWebRequest();
            // A language whose base file fails is skipped and gets no jsondata file.
            if (getlangdata.isNetworkError || getlangdata.isHttpError) continue;


            textData jsondata = JsonUtility.FromJson<textData>(getlangdata.downloadHandler.text);
            getlangdata.Dispose();
            // Any ANIMAL_DESC from the base file is dropped; a slot stays null when its file fails
            // or holds fewer than 10 characters.
            jsondata.ANIMAL_DESC = new string[34];
            for (int j = 0; j < 34; j++)
            {
                var getinfodata = UnityWebRequest.Get(getdefaultdata + lang + "/" + j + ".txt");
                yield return getinfodata.SendWebRequest();
                if (getinfodata.error == null && getinfodata.downloadHandler.text.Length >= 10)
                {
                    jsondata.ANIMAL_DESC[j] = getinfodata.downloadHandler.text;
                }
                getinfodata.Dispose();
            }

            // write json data
            File.WriteAllText(offlinethumbTexPath + "jsondata" + lang + ".txt", JsonUtility.ToJson(jsondata));
        }
    }
    
   
        


	
}
