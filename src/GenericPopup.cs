/*
 * Shows a single modal message popup in one of three forms: an OK button, a yes/no pair that runs
 * a caller's action, or no buttons. Each form sets the text and button groups, then Open fades the
 * backdrop in and bounces the panel in. ClosePopup reverses this and deactivates the object after
 * a realtime delay. Every tween uses SetUpdate(true) and the delay is realtime, so the popup still
 * animates while Time.timeScale is 0.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GenericPopup : MonoBehaviour
{
    public static GenericPopup Instance;

    [SerializeField] private TextMeshProUGUI _txt;
    [SerializeField] private GameObject okButtonParent;
    [SerializeField] private GameObject yesNoButtonsParent;
    [SerializeField] private Button yesButton;
    [SerializeField] private Button okButton;
    [SerializeField] private Canvas canvas;
    [SerializeField] private Transform popupTransform;
    [SerializeField] private Transform wishlistTransform;
    [SerializeField] private Image bg;


    /// <summary>
    /// True from Open until ClosePopup begins; ClosePopup ignores repeat calls while it is false.
    /// </summary>
    private bool isOpened;
    public bool IsOpened => isOpened;
    private Color startBgColor;
    private Color endBgColor;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }

        // Starts hidden with the canvas enabled, so showing the popup only needs the GameObject
        // activated.
        gameObject.SetActive(false);
        canvas.enabled = true;

        endBgColor = Color.black;
        endBgColor.a = 0.8f;

        startBgColor = Color.black;
        startBgColor.a = 0f;
    }

    public void ShowPopupWithButton(string text)
    {
        _txt.text = text;
        okButtonParent.SetActive(true);
        yesNoButtonsParent.SetActive(false);

        wishlistTransform.gameObject.SetActive(false);

        Open();
    }

    public void ShowPopupWithYesNo(string text, UnityAction yesBtnAction, bool displayWishlist = false)
    {
        _txt.text = text;
        okButtonParent.SetActive(false);
        yesNoButtonsParent.SetActive(true);
        // Listeners are cleared each time so an earlier popup's action cannot run again.
        // ClosePopup is added after the caller's action, so that action runs first.
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesBtnAction);
        yesButton.onClick.AddListener(ClosePopup);

        if (displayWishlist)
        {
            // Kills any running wishlist tween and restarts its bounce from zero scale.
            wishlistTransform.DOKill();
            wishlistTransform.localScale = Vector3.zero;
            wishlistTransform.gameObject.SetActive(true);
            wishlistTransform.DOScale(Vector3.one, 1f).SetUpdate(true).SetEase(Ease.OutBounce);

        }
        else
        {
            wishlistTransform.gameObject.SetActive(false);
        }

        Open();
    }

    public void ShowPopupWithoutButton(string text)
    {
        _txt.text = text;
        okButtonParent.SetActive(false);
        yesNoButtonsParent.SetActive(false);

        wishlistTransform.gameObject.SetActive(false);

        // Repeated calls while the popup is open only change the text and do not restart the open
        // animation.
        if (!isOpened)
        {
            Open();
        }
    }

    private void Open()
    {
        // A popup shown again while closing drops the pending hide and the close tweens.
        StopAllCoroutines();
        bg.DOKill();
        popupTransform.DOKill();
        isOpened = true;
        bg.color = startBgColor;
        popupTransform.localScale = Vector3.zero;
        gameObject.SetActive(true);

        bg.DOColor(endBgColor, 1f).SetUpdate(true).SetEase(Ease.InOutSine);
        popupTransform.DOScale(Vector3.one, 1f).SetUpdate(true).SetEase(Ease.OutBounce);


    }

    public void ClosePopup()
    {
        if (!isOpened) return;

        isOpened = false;

        // Deactivates the object after 0.6 s of real time, just after the 0.5 s close tweens
        // finish.
        StartCoroutine(LateClosePopup());

        bg.DOColor(startBgColor, 0.5f).SetUpdate(true).SetEase(Ease.InOutSine);
        popupTransform.DOScale(Vector3.zero, 0.5f).SetUpdate(true).SetEase(Ease.InOutSine);

        if (wishlistTransform.gameObject.activeSelf)
        {

            wishlistTransform.DOScale(Vector3.zero, 0.5f).SetUpdate(true).SetEase(Ease.InOutSine);
        }


    }

    IEnumerator LateClosePopup()
    {
        yield return new WaitForSecondsRealtime(0.6f);
        gameObject.SetActive(false);
    }

}
