using System.Collections;
using UnityEngine;

/// <summary>
/// Zooms the orthographic camera between the menu and gameplay sizes.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    [SerializeField] private Camera cam;
    [SerializeField] private float menuSize = 5f;
    [SerializeField] private float gameSize = 6f;
    [SerializeField] private float zoomTime = 0.5f;

    public Camera Cam => cam;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void StartGame() => Zoom(gameSize);
    public void EndGame() => Zoom(menuSize);

    private void Zoom(float size)
    {
        StopAllCoroutines();
        StartCoroutine(ZoomCo(size));
    }

    private IEnumerator ZoomCo(float size)
    {
        float start = cam.orthographicSize;
        // Lerp clamps, so the last step lands exactly on size.
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime / zoomTime;
            cam.orthographicSize = Mathf.Lerp(start, size, t);
            yield return null;
        }
    }
}
