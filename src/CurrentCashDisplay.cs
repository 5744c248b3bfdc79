/*
 * Shows the current cash from PointsManager events. It writes the label in Update only when a new
 * value arrived, so several events in one frame cost one text update. Until the first event the
 * label is left unchanged.
 */
using TMPro;
using UnityEngine;
public class CurrentCashDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI pointsTxt;
    private bool isDirty;
    private int cash;
    private void Start()
    {
        PointsManager.cashChanged += DisplayCurrentCash;
    }
    private void OnDestroy()
    {
        PointsManager.cashChanged -= DisplayCurrentCash;
    }
    private void DisplayCurrentCash(int currentCash)
    {
        cash = currentCash;
        isDirty = true;
    }
    private void Update()
    {
        if (isDirty)
        {
            isDirty = false;
            pointsTxt.text = cash.ToString();
        }
    }
}
