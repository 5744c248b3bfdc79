/*
 * Updates the karma meter: shows the localised label with the value, slides the arrow, and
 * enlarges the range marker that KarmaManager reports for that karma.
 */
using TMPro;
using UnityEngine;

public class KarmaMeterController : MonoBehaviour
{

    [SerializeField] private TextMeshProUGUI karmaTxt;
    [SerializeField] private RectTransform karmaArrow;
    [SerializeField] private RectTransform[] karmaRanges;

    public void SetKarma(int karma)
    {
        karmaTxt.text = LocalisationSystem.GetTxt("karma") + ": " + karma.ToString();

        // Karma is clamped to -100..100 and mapped to x -450..450; e.g. 50 gives 0.75, so x = 225.
        float normalized = Mathf.InverseLerp(-100, 100, karma);
        float xPos = Mathf.Lerp(-450, 450, normalized);
        karmaArrow.anchoredPosition = new Vector2(xPos, karmaArrow.anchoredPosition.y);


        int index = KarmaManager.Instance.GetKarmaIndex(karma);

        for (int i = 0; i < karmaRanges.Length; i++)
        {
            karmaRanges[i].sizeDelta = i == index ? new Vector2(300, 60) : new Vector2(300, 50);
        }

    }


}
