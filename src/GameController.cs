/*
 * Runs a timed quiz round: it picks a random question from the grade's set, shows it, and waits
 * until a matching card arrives or the question is skipped. Cards report in through ObjectItem,
 * which calls AnswerQuestion when enabled and RemoveThisFromArea when disabled. _AnswerData holds
 * the cards currently in the area and must be empty before each question opens.
 * StartNewQuestionRoutine drives each question, scores it and awards stars from the share of
 * correct answers, then chains to the next. The game ends when GameTimer fires OnTimerEnd or when
 * the question count runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last awakened instance is the one ObjectItem calls.
    /// </summary>
    public static GameController Instance;

    [SerializeField] private string _GradeLevel;

    /// <summary>
    /// Counts down as questions start; _DefaultNumQuestion keeps the starting value for the star
    /// calculation.
    /// </summary>
    [SerializeField] private int _NumQuestion = 15;
    private int _DefaultNumQuestion = 15;
    [SerializeField] private int _NumTrueAnswer;
    [SerializeField] private int _ScorePerQuestion = 10;
    [SerializeField] private bool _IsSkipAnswer;
    [SerializeField] private QuestionData _CurrentQuestion;
    [SerializeField] private QuestionData[] _QuestionsData;
    private GradeData _CurrentGrade;
    [SerializeField] private GradeData[] _GradeData;
    /// <summary>
    /// Cards currently in the play area, with one entry per distinct name and player pair.
    /// </summary>
    [SerializeField] private List<AnswerData> _AnswerData = new List<AnswerData>();
    private IEnumerator _StartNewQuestionRoutine;
    /// <summary>
    /// True only while a question is open; AnswerQuestion on a match, AnswerTrue and SkipQuestion
    /// end the wait by clearing it.
    /// </summary>
    [SerializeField] private bool _IsWaitingAnswerQuestion;

    [Header("UI Refference")]
    [SerializeField] private Image _UIQuestionImage;
    [SerializeField] private Text _UIQuestionClueText;
    [SerializeField] private Text _UIQuestionDescriptionText;
    [SerializeField] private Text _UIScoreText;
    [SerializeField] private BasicUIObject _UIAnswerTrue;
    [SerializeField] private BasicUIObject _UIAnswerFalse;
    [SerializeField] private BasicUIObject _UIPleaseCleanArea;
    [SerializeField] private BasicUIObject _UIStartGame;
    [SerializeField] private BasicUIObject _UIEndGame;
    [SerializeField] private BasicUIObject _UIButtonSkip;

    [Header("Audio")]
    [SerializeField] private AudioSource _SoundTrue;
    [SerializeField] private AudioSource _SoundFalse;

    [Header("Debug")]
    [SerializeField] private Text _UITextDebug;
    [SerializeField] private Image _UIImageDebug;

    [SerializeField] private BasicUIObject[] _Star;

    [SerializeField] private QuestionController _QuestionController;

    string offlinethumbTexPath;
    string offlinePath;
    string dafaultpathdata;
    string getdefaultdata;

    #region unity monobehaviour

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

        // Captured before any question starts, because StartNewQuestion decrements _NumQuestion.
        _DefaultNumQuestion = _NumQuestion;

        _UIStartGame.Activate();

        GameTimer.Instance.OnTimerEnd += EndGame;

        SetGrade();

    }

    #endregion

    public void StartGame()
    {
        // Runs first because it decrements _NumQuestion, which the total below reads: starting
        // from 15, the first question leaves 14, so the total is 10 × 14 = 140.
        StartNewQuestion();

        GameTimer.Instance.StartTime();

        int totalScore = _ScorePerQuestion * _NumQuestion;
        GameScore.Instance.InitScore(totalScore);

        _UIStartGame.Deactivate();

        _NumTrueAnswer = 0;

        // Clears stars left from an earlier round, because the question routine only ever turns
        // stars on.
        for (int i = 0; i < _Star.Length; i++)
        {
            _Star[i].Deactivate();
        }
    }

    public void EndGame()
    {

        // Reached either from the timer event or from StartNewQuestion when the question count
        // runs out.
        _UIScoreText.text = GameScore.Instance.Score.ToString();

        _UIEndGame.Activate();

    }

    private void SetGrade()
    {
        // This log reads the key with a default of 0, so it prints 0 when nothing is stored,
        // although the grade below then becomes 1.
        Debug.Log("Grade : " + PlayerPrefs.GetInt("labeled"));

        int grade = PlayerPrefs.GetInt("labeled", 1);

        // Needs at least two entries in _GradeData. A stored 0 is pre-school; any other value, or
        // none stored, is grade 1-3.
        if (grade == 0)
        {
            _CurrentGrade = _GradeData[0];
            // The array reference is shared with QuestionController, so entries it replaces in
            // place during language loading show up here too.
            _QuestionsData = _QuestionController.QuestionsDataGradePreSchool;
        }
        else
        {
            _CurrentGrade = _GradeData[1];
            _QuestionsData = _QuestionController.QuestionsDataGrade1_3;
        }
    }

    private void StartNewQuestion()
    {
        // Decremented before the check: starting from 15, questions are shown for counts 14 down
        // to 1, and the fifteenth call ends the game.
        _NumQuestion--;

        if (_NumQuestion <= 0)
        {
            EndGame();
            return;
        }

        _UIImageDebug.gameObject.SetActive(false);

        _CurrentQuestion = GetNewQuestion();

        _IsSkipAnswer = false;

        // Keeps at most one question routine running; the stored enumerator is what lets
        // StopCoroutine find it.
        if (_StartNewQuestionRoutine != null)
        {
            StopCoroutine(_StartNewQuestionRoutine);
        }
        _StartNewQuestionRoutine = StartNewQuestionRoutine();
        StartCoroutine(_StartNewQuestionRoutine);
    }

    private void EndQuestion()
    {
        StartNewQuestion();
    }

    private IEnumerator StartNewQuestionRoutine()
    {
        // Polled once per frame: any card left in the area holds the question back, and the
        // clean-area prompt is re-activated on every frame while it does.
        while (IsThereCardInArea())
        {
            _UIPleaseCleanArea.Activate();
            yield return null;
        }

        _UIPleaseCleanArea.Deactivate();

        _IsWaitingAnswerQuestion = true;

        _UIImageDebug.gameObject.SetActive(true);

        _UIButtonSkip.Activate();

        // Waits until AnswerQuestion, AnswerTrue or SkipQuestion clears the flag.
        while (_IsWaitingAnswerQuestion)
        {
            yield return null;
        }

        _UIButtonSkip.Deactivate();

        _UIImageDebug.gameObject.SetActive(false);

        // A skip gives no point, no tick icon and no two-second pause.
        if (!_IsSkipAnswer)
        {
            _NumTrueAnswer++;
            ShowAnswerIcon(true);
            yield return new WaitForSeconds(2f);
        }

        _UIAnswerTrue.Deactivate();
        _UIAnswerFalse.Deactivate();

        // The division is done on ints before the float conversion: 15 questions over 3 stars
        // gives 5, and over 4 stars gives 3 rather than 3.75. With 5 per star, 7 correct answers
        // give 7 / 5 = 1.4, which truncates to 1 star.
        float questionsPerStar = _DefaultNumQuestion / _Star.Length;
        int numShowedStar = (int)(_NumTrueAnswer / questionsPerStar);

        Debug.Log("Num Showed Star " + _NumTrueAnswer + " - " + questionsPerStar + " - " + numShowedStar);

        for (int i = 0; i < _Star.Length; i++)
        {
            // Lights the first numShowedStar stars and re-activates ones already lit; no star is
            // turned off here.
            if (i <= numShowedStar - 1)
            {
                _Star[i].Activate();
            }
        }

        EndQuestion();
    }

    private QuestionData GetNewQuestion()
    {
        int index = UnityEngine.Random.Range(0, _QuestionsData.Length);

        bool hasFound = false;

        // Up to five random picks look for a question not yet shown; if all five land on shown
        // questions, the last pick is used anyway.
        int numTry = 5;
        while (!hasFound && numTry > 0)
        {
            numTry--;

            index = UnityEngine.Random.Range(0, _QuestionsData.Length);

            if (_QuestionsData[index].HasShown == false)
            {
                hasFound = true;
            }
        }

        //set question as has shown, so prevent to show the same question
        _QuestionsData[index].HasShown = true;

        QuestionData data = _QuestionsData[index];

        _UIQuestionImage.sprite = data.Image;
        _UIQuestionClueText.text = data.Name;

        // Korean sets a font size of 25; nothing here resets it for other languages.
        if (PlayerPrefs.GetString("Language") == "korean")
        {
            _UIQuestionDescriptionText.fontSize = 25;
        }

        _UIQuestionDescriptionText.text = data.Description;

        return data;
    }

    private bool IsThereCardInArea()
    {
        bool isTrue = false;

        // Any recorded card counts, whoever placed it and whether or not it matched.
        if (_AnswerData.Count > 0) isTrue = true;

        return isTrue;
    }

    public bool AnswerQuestion(string answer, int playerID)
    {
        // A card is recorded even when no question is open, which is why the next question waits
        // for the area to clear.
        if (!IsAnswerAlreadyExist(answer, playerID))
        {
            AnswerData newAnswer = new AnswerData();
            newAnswer.Name = answer;
            newAnswer.Player = playerID;

            _AnswerData.Add(newAnswer);

            // Rebuilt from scratch as one "name - player" line per recorded card.
            _UITextDebug.text = "";
            for (int i = 0; i < _AnswerData.Count; i++)
            {
                _UITextDebug.text += _AnswerData[i].Name + " - " + _AnswerData[i].Player + "\n";
            }
        }

        // Outside an open question the call returns false, so the card's object stays hidden.
        if (!_IsWaitingAnswerQuestion) return false;

        bool isTrue = false;

        // Exact, case-sensitive comparison with the current question's answer.
        if (answer == _CurrentQuestion.Answer)
        {
            isTrue = true;

            _IsSkipAnswer = false;
            _IsWaitingAnswerQuestion = false;

            GameScore.Instance.UpdateScore(_ScorePerQuestion);
        }
        else
        {
            // A wrong card plays the wrong sound and shows the cross, but the question stays open.
            ShowAnswerIcon(false);
        }

        return isTrue;
    }

    public void RemoveThisFromArea(string name, int playerID)
    {
        // Removes only the first matching entry; AnswerQuestion never adds duplicates, so there is
        // at most one.
        for (int i = 0; i < _AnswerData.Count; i++)
        {
            if (_AnswerData[i].Name == name && _AnswerData[i].Player == playerID)
            {
                _AnswerData.RemoveAt(i);
                break;
            }
        }

        _UITextDebug.text = "";
        for (int i = 0; i < _AnswerData.Count; i++)
        {
            _UITextDebug.text += _AnswerData[i].Name + " - " + _AnswerData[i].Player + "\n";
        }
    }

    private bool IsAnswerAlreadyExist(string name, int playerID)
    {
        bool isTrue = false;

        for (int i = 0; i < _AnswerData.Count; i++)
        {
            if (_AnswerData[i].Name == name && _AnswerData[i].Player == playerID)
            {
                isTrue = true;
            }
        }

        return isTrue;
    }

    public void SkipQuestion()
    {
        _IsSkipAnswer = true;
        _IsWaitingAnswerQuestion = false;
    }

    /// <summary>
    /// Scores like a matching card without checking any answer; the routine then counts it toward
    /// stars and shows the tick.
    /// </summary>
    public void AnswerTrue()
    {
        _IsSkipAnswer = false;
        _IsWaitingAnswerQuestion = false;

        GameScore.Instance.UpdateScore(_ScorePerQuestion);
    }

    public void ShowAnswerIcon(bool isTrue)
    {
        // Shows exactly one of the two icons and hides the other.
        if (isTrue)
        {
            _SoundTrue.Play();

            _UIAnswerTrue.Activate();
            _UIAnswerFalse.Deactivate();
        }
        else
        {
            _SoundFalse.Play();

            _UIAnswerTrue.Deactivate();
            _UIAnswerFalse.Activate();
        }
    }
}
