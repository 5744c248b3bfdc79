/*
 * Displays one karma effect's description and dims the panel to 20% opacity when the effect is
 * inactive.
 */
using TMPro;
using UnityEngine;

public class KarmaEffectPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txt;
    [SerializeField] private CanvasGroup canvasGroup;

    public void SetValues(string description)
    {
        txt.text = description;
    }

    public void SetActive(bool active)
    {
        canvasGroup.alpha = active ? 1f : 0.2f;
    }

}
