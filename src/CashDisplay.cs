/*
 * Keeps a TextMeshPro label showing the saved cash. It shows the current value in Start, then
 * rewrites it on every cashChanged event until the object is destroyed.
 */
using TMPro;
using UnityEngine;
public class CashDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI cashTxt;
    private void Start()
    {
        SaveManager.cashChanged += DisplayCash;
        cashTxt.text = SaveManager.SaveState.cash.ToString();
    }
    private void OnDestroy()
    {
        SaveManager.cashChanged -= DisplayCash;
    }
    private void DisplayCash(int cash)
    {
        cashTxt.text = cash.ToString();
    }
}
