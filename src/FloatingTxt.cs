/*
 * Shows a short popping label at a world position for a hit or a data pickup, then hands itself
 * back to FloatingTxtPool. Each Show call places the label at the screen point of a jittered world
 * position, tilts it at random, picks a colour and text, and plays a scale tween of 0.5 s up and
 * 0.2 s down. A coroutine returns the label to the pool after 1 s, which is after the 0.7 s tween
 * has finished.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using TMPro;
using _Scripts.Extensions;

public class FloatingTxt : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txt;
    [SerializeField] private Color dmgColor, critColor, dataColor;
    
    /// <summary>
    /// Target scales for the pop-in; the tween always starts from zero scale, set just before it
    /// plays.
    /// </summary>
    private Vector3 standardSize = Vector3.one * 1f;
    private Vector3 dataSize = Vector3.one * 1f;
    /// <summary>
    /// Jitter amount passed to RandomizePosAround for damage labels; data labels pass their own
    /// pair of values.
    /// </summary>
    private float randomValue = 0.5f;
    
    public void Activate(bool activate)
    {
        txt.enabled = activate;
    }
    
    public void ShowDamageTxt(Vector2 _position, string _string, bool wasCrit)
    {
        // The world point is jittered first and then projected through the game camera, so the
        // label sits at screen-pixel coordinates.
        transform.position = ConvertToScreenPos(_position.RandomizePosAround(randomValue));
        transform.localScale = Vector3.zero;
        transform.rotation = GetRandomRotation();
        txt.color = wasCrit ? critColor : dmgColor;
        txt.text = _string;
        gameObject.SetActive(true);
        
        DOTween.Sequence()
            .Append(transform.DOScale(standardSize, 0.5f).SetEase(Ease.OutBack))
            .Append(transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack));

        StartCoroutine(ReturnToPool(1f));
    }
    
    public void ShowDataTxt(Vector2 _position, string _string)
    {
        transform.position = ConvertToScreenPos(_position.RandomizePosAround(0.75f, 1.5f));
        transform.localScale = Vector3.zero;
        transform.rotation = GetRandomRotation();
        txt.color = dataColor;
        // Data amounts always read as gains, so "5" is shown as "+5".
        txt.text = "+" + _string;
        gameObject.SetActive(true);
        
        DOTween.Sequence()
            .Append(transform.DOScale(dataSize, 0.5f).SetEase(Ease.OutBack))
            .Append(transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack));

        StartCoroutine(ReturnToPool(1f));
    }

    private IEnumerator ReturnToPool(float time)
    {
        yield return new WaitForSeconds(time);
        ReturnToPool();
    }


    private Quaternion GetRandomRotation()
    {
        // With int arguments the upper bound is excluded, so the tilt is a whole number from -15
        // to 14 degrees.
        float randomZ = Random.Range(-15, 15);
        return Quaternion.Euler(new Vector3(0, 0, randomZ));
    }

    private void ReturnToPool()
    {
        // Goes through the shared pool instance, so that pool must have run its Awake before any
        // label expires.
        FloatingTxtPool.Instance.ReturnToPool(this);
    }
    
    private Vector2 ConvertToScreenPos(Vector3  worldPosition)
    {
        return RectTransformUtility.WorldToScreenPoint(CameraController.Instance.Cam, worldPosition);
    }
}
