/*
 * JsonUtility shapes for question data: a data array of named lists, each holding entries with id,
 * question and qlue.
 */
using UnityEngine;

[System.Serializable]
public class questDataResult
{
    public string id;
    public string question;
    public string qlue;
}

[System.Serializable]
public class listDataResult
{
    public string name;
    public questDataResult[] list_quest;
}

[System.Serializable]
public class quetionDataParse
{
    public listDataResult[] data;
}
