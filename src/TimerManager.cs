using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts the stage time down on a text; at zero the stage stops after the time's-up panel.
/// </summary>
public class TimerManager : MonoBehaviour
{
    public static TimerManager Instance;

    [SerializeField] private TextMeshProUGUI timerTxt;
    [SerializeField] private float timesUpDelay = 2f;

    private float timeLeft;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void StartTimer()
    {
        StopAllCoroutines();
        timeLeft = OtherStats.Instance.SessionTime.Value;
        StartCoroutine(TimerCo());
    }

    public void StopTimer() => StopAllCoroutines();

    public void AddTime(float seconds) => timeLeft += seconds;

    private IEnumerator TimerCo()
    {
        while (timeLeft > 0f)
        {
            ShowTime();
            yield return null;
            timeLeft -= Time.deltaTime;
        }
        timeLeft = 0f;
        ShowTime();
        // A completed stage has already left the game.
        if (!GameManager.Instance.IsInGame) yield break;
        GameManager.Instance.BeforeStopStage();
        yield return new WaitForSeconds(timesUpDelay);
        GameManager.Instance.StopStage();
    }

    private void ShowTime()
    {
        int seconds = (int)Math.Ceiling(timeLeft);
        timerTxt.text = seconds / 60 + ":" + (seconds % 60).ToString("00");
    }
}
