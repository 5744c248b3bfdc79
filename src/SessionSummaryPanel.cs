/*
 * Fills in the end-of-session summary by counting points, cash and karma up from their starting
 * values over about one second. OpenPanel takes a snapshot of the session totals and starts the
 * animation. After a short pause the coroutine plays a sound and steps every display along the
 * same curve each frame. When it finishes it starts the queued dialogues, and ClosePanel stops the
 * animation if it is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class SessionSummaryPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI cashTxt;
    
    [SerializeField] private TextMeshProUGUI lvlNameTxt;
    [SerializeField] private TextMeshProUGUI lvlTxt;
    [SerializeField] private Transform progressImg;
    [SerializeField] private AnimationCurve animCurve;
    [SerializeField] private KarmaMeterController karmaMeter;
    
    private int maxPoints;
    private int maxCash;

    public void OpenPanel()
    {
        MenuController.Instance.OpenSummary(true);
        
        // Targets are read once here, so later changes to PointsManager do not change the running
        // animation.
        maxPoints = PointsManager.Instance.CurrentPoints;
        maxCash = PointsManager.Instance.CurrentCash;
        StartCoroutine(PointsCo());
    }

    private IEnumerator PointsCo()
    {
        float elapsedTime = 0f;
        float duration = 1f;

        DisplayPoints(0);
        
        // Karma runs from the saved value to the value KarmaManager gives next.
        int startKarma = SaveManager.SaveState.karma;
        karmaMeter.SetKarma(startKarma);
        int nextKarma = KarmaManager.Instance.GetNextKarmaValue();
            
        yield return new WaitForSeconds(0.4f);
        SfxManager.Instance.SummaryBar();
        
        while (elapsedTime <= 1f)
        {
            // elapsedTime is a 0–1 fraction; dividing by duration makes the count-up last about
            // one second.
            elapsedTime += Time.deltaTime / duration;
            float currentPointsAnim = Mathf.Lerp(0, maxPoints, animCurve.Evaluate(elapsedTime));
            // The curve maps time to progress: if it gives 0.5 and maxCash is 200, the text shows
            // 100.
            float currentCashAnim = Mathf.Lerp(0, maxCash, animCurve.Evaluate(elapsedTime));
            cashTxt.text = ((int)currentCashAnim).ToString();
            karmaMeter.SetKarma((int)Mathf.Lerp(startKarma, nextKarma, animCurve.Evaluate(elapsedTime)));
            DisplayPoints(currentPointsAnim);
            yield return null;
        }

        CheckAfterSummaryDialogues();
    }

    private void CheckAfterSummaryDialogues()
    {
        // Passes itself as the callback, so after each dialogue the check runs again. Level
        // dialogues go first, and menu dialogues are tried only when no level dialogue is started.
        if(!DialogueManager.Instance.CheckLevelDialogue(CheckAfterSummaryDialogues))
        {
            DialogueManager.Instance.CheckMenuDialogue(CheckAfterSummaryDialogues);
        }
    }

    private void DisplayPoints(float points)
    {
        // Points are truncated to a whole number before looking up the level.
        int level = PointsManager.Instance.GetCurrentLevel((int)points);
        lvlNameTxt.text = LocalisationSystem.GetTxt("progress_" + level);
        lvlTxt.text = level + "/10";

        int prevLvlPoints = PointsManager.Instance.GetPrevLevelPoints(level);
        int lvlMax = PointsManager.Instance.GetCurrentLevelPoints(level);
        float currentLvlPoints = points - prevLvlPoints;
        int maxLvlPoints = lvlMax - prevLvlPoints;

        // A level with no point span shows a full bar.
        float barValue = 1;
        if(maxLvlPoints != 0)
        {
            // Example: previous level at 100, this level at 300 and 200 points gives 100/200 =
            // 0.5. The lower clamp keeps a sliver visible at the start of a level.
            barValue = Mathf.Clamp(currentLvlPoints/maxLvlPoints, 0.001f, 1f);
        }
        
        progressImg.localScale = new Vector3(barValue, 1, 1);
    }
    
    public void ClosePanel()
    {
        // Stops the count-up so reopening the panel starts a fresh animation.
        StopAllCoroutines();
        MenuController.Instance.OpenSummary(false);
    }
}
