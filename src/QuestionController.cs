/*
 * Loads a per-language question file after startup and rewrites the clue and description of
 * matching grade 1-3 questions. The file name is built from the stored "Language" preference and
 * read as JSON. Entries are replaced in the existing array, so the reference GameController takes
 * in SetGrade sees the new text once loading finishes. Pre-school questions keep their inspector
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class QuestionController : MonoBehaviour
{
    [SerializeField] private QuestionData[] _QuestionsDataGrade1_3;
    [SerializeField] private QuestionData[] _QuesitonsDataGradePreSchool;

    string Qdata;
    string tRx;
    string tNm;
    string tDc;

    public QuestionData[] QuestionsDataGrade1_3
    {
        get
        {
            return _QuestionsDataGrade1_3;
        }
        set
        {
            _QuestionsDataGrade1_3 = value;
        }
    }

    public QuestionData[] QuestionsDataGradePreSchool
    {
        get
        {
            return _QuesitonsDataGradePreSchool;
        }
        set
        {
            _QuesitonsDataGradePreSchool = value;
        }
    }
    void Start()
    {
        StartCoroutine(GetLang());
    }

    //load the language question file and replace the matching entries of the grade 1-3 questions
    IEnumerator GetLang()
    {
        string pathfordownload;
        string downloadpathadd;
        // Builds a file URL to the info folder: persistent data on iOS and Android, and the app's
        // bundled StreamingAssets on other platforms.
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

        // The file name is "QuestData" plus the stored language plus ".txt".
        UnityWebRequest getlangdata = UnityWebRequest.Get(downloadpathadd + "QuestData" + PlayerPrefs.GetString("Language") + ".txt");
        yield return getlangdata.SendWebRequest();
        if (!getlangdata.isNetworkError && !getlangdata.isHttpError)
        {
            Qdata = getlangdata.downloadHandler.text;
        }
        getlangdata.Dispose();
        // If the read fails, Qdata stays null and the inspector questions are kept unchanged.
        if (Qdata == null) yield break;

        quetionDataParse _data = JsonUtility.FromJson<quetionDataParse>(Qdata);

        for (int i = 0; i < _data.data.Length; i++)
        {
            for (int k = 0; k < _QuestionsDataGrade1_3.Length; k++)
            {
                QuestionData _olddata = _QuestionsDataGrade1_3[k];
                Debug.Log(_data.data[i].name.ToLower() + "=" + _olddata.Answer.ToLower());
                // Names match answers ignoring case. Each matching question is replaced by a new
                // object that keeps its answer, image and IdContent and takes its clue and
                // description from the list_quest entry at IdContent under that name.
                if (_data.data[i].name.ToLower() == _olddata.Answer.ToLower())
                {

                    _QuestionsDataGrade1_3[k] = new QuestionData();
                    _QuestionsDataGrade1_3[k].Name = _data.data[i].list_quest[_olddata.IdContent].qlue;
                    _QuestionsDataGrade1_3[k].Answer = _olddata.Answer;
                    _QuestionsDataGrade1_3[k].Image = _olddata.Image;
                    _QuestionsDataGrade1_3[k].IdContent = _olddata.IdContent;
                    _QuestionsDataGrade1_3[k].Description = _data.data[i].list_quest[_olddata.IdContent].question;

                }

            }


        }
    }
}
