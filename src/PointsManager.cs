using System;
using UnityEngine;

/// <summary>
/// Points and cash of the running stage. progress.points[i] is the total needed for level i + 1
/// (ten levels); level 10 completes the stage.
/// </summary>
public class PointsManager : MonoBehaviour
{
    public static PointsManager Instance;
    public static event Action<int> cashChanged;

    [SerializeField] private ProgressScriptable progress;

    public int CurrentPoints { get; private set; }
    public int CurrentCash { get; private set; }
    private int currentLevel;
    private bool cashSaved = true;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void StartPoints()
    {
        CurrentPoints = 0;
        CurrentCash = 0;
        currentLevel = 0;
        cashSaved = false;
        cashChanged?.Invoke(0);
        SaveManager.Instance.SetMaxLevelReached(0);
        AiController.Instance.SetProgress(0);
    }

    public void AddPoints(int points, int cash)
    {
        // Data arriving after the stage has ended is ignored.
        if (!GameManager.Instance.IsInGame) return;
        CurrentPoints += points;
        CurrentCash += cash;
        cashChanged?.Invoke(CurrentCash);

        int level = GetCurrentLevel(CurrentPoints);
        while (currentLevel < level)
        {
            currentLevel++;
            SaveManager.Instance.SetMaxLevelReached(currentLevel);
            if (currentLevel >= progress.points.Length)
            {
                GameManager.Instance.StageCompleted();
                return;
            }
            GameManager.Instance.NewLvl();
        }

        int low = GetPrevLevelPoints(level), high = GetCurrentLevelPoints(level);
        AiController.Instance.SetProgress(high == low ? 1f : (float)(CurrentPoints - low) / (high - low));
    }

    public int GetCurrentLevel(int points)
    {
        int level = 0;
        while (level < progress.points.Length && points >= progress.points[level]) level++;
        return level;
    }

    // Lower bound of the level's points.
    public int GetPrevLevelPoints(int level) => level <= 0 ? 0 : progress.points[Math.Min(level, progress.points.Length) - 1];

    // Upper bound of the level's points; equal to the lower bound at the last level.
    public int GetCurrentLevelPoints(int level) => progress.points[Math.Min(level, progress.points.Length - 1)];

    // Adds the session's cash to the save once per stage.
    public void SavePoints()
    {
        if (cashSaved) return;
        cashSaved = true;
        SaveManager.Instance.AddCash(CurrentCash);
    }

    public void StopPoints() => SavePoints();
}
