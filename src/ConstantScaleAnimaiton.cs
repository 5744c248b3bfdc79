/*
 * On each enable, cancels earlier tweens, waits one second, then pulses the scale endlessly
 * between its current value and 1.4, 0.3 seconds each way.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
public class ConstantScaleAnimaiton : MonoBehaviour
{
    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(OnEnableCo());
    }
    private IEnumerator OnEnableCo()
    {
        transform.DOKill();
        yield return new WaitForSeconds(1f);
        transform.DOScale(Vector3.one * 1.4f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }
}
