/*
 * Declares serializable quiz records: a question with its answer, image, description, shown flag
 * and content id; an answer with a player number; and a numbered, named grade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using Vuforia;
using System;

[System.Serializable] public class QuestionData{
	public string Name;
	public string Answer;
	public Sprite Image;
	public string Description;
	public bool HasShown;
	public int IdContent;
}

[System.Serializable] public class AnswerData{
	public string Name;
	public int Player;
}

[System.Serializable] public class GradeData{
	public int Grade;
	public string GradeName;
}
