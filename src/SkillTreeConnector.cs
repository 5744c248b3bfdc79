/*
 * Draws a straight bar between two skill buttons by placing and rotating its RectTransform in the
 * enclosing canvas's local space. The geometry is computed only when SetData runs, so later moves
 * of either end are not followed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkillTreeConnector : MonoBehaviour
{
    private RectTransform from;
    private RectTransform to;

    [SerializeField] private RectTransform rect; // RectTransform linii
    [SerializeField] private RectTransform barRect; // RectTransform barRect
    [SerializeField] private Image img;

    public void SetData(RectTransform fromRect, RectTransform toRect)
    {
        from = fromRect;
        to = toRect;

        UpdateLine();
    }

    public void SetColor(Color color)
    {
        img.color = color;
    }
    public void SetMaterial(Material material)
    {
        img.material = material;
    }
    private void UpdateLine()
    {
        if (from == null || to == null) return;

        RectTransform canvasRect = GetCanvasRect();

        // Pobierz pozycje w lokalnych współrzędnych Canvas
        Vector2 fromPos;
        // The null camera treats both conversions as Screen Space Overlay.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasRect,
            RectTransformUtility.WorldToScreenPoint(null, from.position),
            null,
            out fromPos
        );

        Vector2 toPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasRect,
            RectTransformUtility.WorldToScreenPoint(null, to.position),
            null,
            out toPos
        );

        Vector2 direction = toPos - fromPos;
        float distance = direction.magnitude;

        // Centered at the midpoint, stretched to the distance and rotated by atan2; e.g. from
        // (0,0) to (100,100) gives center (50,50), length about 141.4 and 45 degrees.
        rect.anchoredPosition = fromPos + direction * 0.5f;
        rect.sizeDelta = new Vector2(distance, rect.sizeDelta.y);

        barRect.sizeDelta = new Vector2(distance, rect.sizeDelta.y);

        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        rect.localRotation = Quaternion.Euler(0, 0, angle);
    }

    private void OnEnable()
    {
        // Each time the connector is shown, the bar grows from zero width over 0.2 seconds.
        barRect.transform.localScale = new Vector3(0f, 1f, 1f);
        barRect.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutQuint);
    }

    private RectTransform GetCanvasRect()
    {
        // Walks up from the line to the nearest Canvas, which may be a nested one.
        Transform t = rect.transform;
        while (t != null)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null)
                return canvas.transform as RectTransform;

            t = t.parent;
        }

        Debug.LogError("Nie znaleziono Canvas dla connectora!");
        return null;
    }
}
