using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pops its object in and out with a scale tween in unscaled time (works while paused).
/// The object is active only while open.
/// </summary>
public class PanelAnimation : MonoBehaviour
{
    [SerializeField] private float duration = 0.3f;
    private bool closing;

    public void Open()
    {
        // Already open: no replay of the pop-in.
        if (gameObject.activeSelf && !closing) return;
        transform.DOKill();
        // A close cut short reopens as from closed, so OnEnable handlers run again.
        if (closing) gameObject.SetActive(false);
        closing = false;
        if (!gameObject.activeSelf) transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        transform.DOScale(Vector3.one, duration).SetUpdate(true).SetEase(Ease.OutBack);
    }

    public void Close()
    {
        if (!gameObject.activeSelf || closing) return;
        closing = true;
        transform.DOKill();
        transform.DOScale(Vector3.zero, duration).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            closing = false;
            gameObject.SetActive(false);
        });
    }
}
