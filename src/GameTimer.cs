/*
 * Counts down from GameTime in whole seconds, shows the time as mm:ss, and raises OnTimerEnd once
 * when it reaches zero. StartTime restarts the countdown from the top; StopTime halts it without
 * raising the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
    public delegate void TimerAction();
    public event TimerAction OnTimerEnd;

    public static GameTimer Instance;

    public int GameTime;

    private IEnumerator _TimeRoutine;


    [Header("UI Refference")]
    [SerializeField] private Text _UITextTime;

    private int _Time;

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

    public void StartTime()
    {
        if(_TimeRoutine != null)
        {
            StopCoroutine(_TimeRoutine);
        }
        _TimeRoutine = TimeRoutine();
        StartCoroutine(_TimeRoutine);
    }

    public void StopTime()
    {
        if (_TimeRoutine != null)
        {
            StopCoroutine(_TimeRoutine);
        }
    }

    private IEnumerator TimeRoutine()
    {
        // With GameTime 3, the text shows 00:03 and then 00:02 in the same frame, then 00:01 and
        // 00:00 one second apart, and the event fires three seconds after the start.
        _Time = GameTime;
        _UITextTime.text = GetTimeString(_Time);

        while (_Time > 0)
        {
            _Time--;
            _UITextTime.text = GetTimeString(_Time);

            yield return new WaitForSeconds(1f);
        }

        if (OnTimerEnd != null) OnTimerEnd();
    }

    private string GetTimeString(int time)
    {
        // Each part is padded to two digits: 125 gives "02:05" and 605 gives "10:05"; minutes are
        // never wrapped into hours.
        int seconds = time % 60;
        int minutes = time / 60;
        string secondString = "00";
        if (seconds > 0 && seconds < 10)
        {
            secondString = "0" + seconds;
        }
        else if (seconds >= 10)
        {
            secondString = seconds.ToString();
        }

        string minutesString = "00";
        if (minutes > 0 && minutes < 10)
        {
            minutesString = "0" + minutes;
        }
        else if (minutes >= 10)
        {
            minutesString = minutes.ToString();
        }

        return minutesString + ":" + secondString;
    }
}
