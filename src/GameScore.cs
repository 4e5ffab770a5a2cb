/*
 * Keeps the running score and its maximum and shows them as "score/total", for example "30/140".
 * InitScore has to run first, because UpdateScore prints the total it stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScore : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; GameController reaches the score through it.
    /// </summary>
    public static GameScore Instance;

    [Header("UI Refference")]
    [SerializeField] private Text _UITextScore;

    public int Score;

    private int _TotalScore;

    #region unity monobehaviour

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    public void InitScore(int totalScore)
    {
        Score = 0;
        _TotalScore = totalScore;

        _UITextScore.text = Score.ToString() + "/" + _TotalScore.ToString();
    }

    public void UpdateScore(int value)
    {
        // There is no cap at the total, and negative values lower the score.
        Score += value;

        _UITextScore.text = Score.ToString() + "/" + _TotalScore.ToString();
    }
}
