/*
 * Counts up from timer each frame and shows it as minutes:seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCounter : MonoBehaviour
{
    private Text timerText;

    public float timer;
    private int minutes;
    private int seconds;
    void Start()
    {
        timerText = GetComponent<Text>();
        
    }

    void Update()
    {
        UpdateTimerUI();
    }

    public void UpdateTimerUI()
    {
        timer+= Time.deltaTime;

        minutes = Mathf.FloorToInt(timer / 60);
        // Timer 75.4 gives minutes 1 and seconds 15, shown as "1:15".
        seconds = Mathf.FloorToInt(timer - minutes * 60);
        string timerStr = string.Format("{0:0}:{1:00}", minutes, seconds);
        timerText.text = timerStr;
    }
}
