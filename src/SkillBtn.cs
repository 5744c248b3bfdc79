/*
 * Shows one skill tree node. Refresh hides it until its parent unlocks it, then colors it, its
 * connector and its price label from the node's state, and for bug nodes it also swaps materials
 * and reapplies the effect. Clicking buys through SkillNode.Upgrade, and hovering shows or hides
 * the shared tooltip; nodes with Id 0 ignore both. After a purchase an upgrade animation ripples
 * from button to button up the chain of unlocking parents.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class SkillBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] Image img;
    [SerializeField] Image lowerImg;
    public SkillNode SkillNode;
    public RectTransform Rect;
    [SerializeField] Image mainImg;
    [SerializeField] Image helperImg;
    [SerializeField] TextMeshProUGUI priceTxt;
    [SerializeField] Button btn;
    [SerializeField] Animator anim;
    [SerializeField] Color availableColor;
    [SerializeField] Color unlockedColor;
    [SerializeField] Color lockedColor;
    [SerializeField] Color maxedColor;
    [SerializeField] Color bugActiveColor;
    [SerializeField] Color bugFixedColor;
    [SerializeField] Material bugMaterial;
    [SerializeField] ParticleSystem upgradeParticle;

    private SkillTreeConnector _connector;
    /// <summary>
    /// Set while hidden so that the first Refresh that shows the button again plays the pop-in.
    /// </summary>
    private bool wasLocked = false;
    public void Refresh()
    {
        if (!SkillNode.IsUnlocked())
        {
            gameObject.SetActive(false);
            wasLocked = true;
            return;
        }
        if (wasLocked)
            UnlockAnimation();

        wasLocked = false;

        gameObject.SetActive(true);
        _connector?.gameObject.SetActive(true);

        var nextPrice = SkillNode.GetPrice();
        // GetPrice gives -1 once maxed, so maxed nodes show the fixed or max label; a price of 0
        // shows it too.
        priceTxt.text = nextPrice > 0 ? nextPrice.ToString() : 
            SkillNode.Data.IsBug? LocalisationSystem.GetTxt("fixed"): LocalisationSystem.GetTxt("max");

        // Precedence is maxed, then affordable, then owned, then locked; e.g. a level 2 node whose
        // next price exceeds the cash gets unlockedColor.
        var returnColor = SkillNode.IsMaxed() ? maxedColor : (SkillNode.IsAvailable() ? availableColor : (SkillNode.IsBought() ? unlockedColor : lockedColor));
        img.color = returnColor;
        lowerImg.color = returnColor;
        mainImg.color = returnColor;
        helperImg.color = returnColor;

        _connector?.SetColor(returnColor);

        if (SkillNode.Data.IsBug)
        {
            var bugReturnColor = SkillNode.IsMaxed() ? bugFixedColor : 
            bugActiveColor;
            mainImg.color = bugReturnColor;
            helperImg.color = bugReturnColor;

            // Runs on every refresh of a visible bug node, whether it is fixed or not.
            SkillTreeManager.Instance.ApplyEffect(SkillNode);

            if (!SkillNode.IsMaxed())
            {
                img.material = bugMaterial;
                lowerImg.material = bugMaterial;
                mainImg.material = bugMaterial;
                helperImg.material = bugMaterial;
                _connector?.SetMaterial(bugMaterial);
            }
            else
            {
                // Null restores Unity's default UI material once the bug is fixed.
                img.material = null;
                lowerImg.material = null;
                mainImg.material = null;
                helperImg.material = null;
                _connector?.SetMaterial(null);
            }
        }
    }
    public void TriggerAfterUpgradeAnimation()
    {
        StartCoroutine(AfterUpgradeAnimationCo());
    }
    public IEnumerator AfterUpgradeAnimationCo()
    {
        // Realtime wait, so the ripple still advances when the time scale is zero.
        yield return new WaitForSecondsRealtime(0.03f);

        SkillNode.SkillToUnlockBtn?.TriggerAfterUpgradeAnimation();

        anim.SetTrigger("UpgradeAfter");
    }
    void UnlockAnimation()
    {
        // The animator is off during the tween so it cannot overwrite the scale, and it is turned
        // back on when the tween ends.
        anim.enabled = false;
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic, 0.00001f).SetDelay(0.1f).OnComplete(() => anim.enabled = true);
    }
    public void AssignConnector(SkillTreeConnector connector)
    {
        _connector = connector;
    }
    public void AssignNode(SkillNode node)
    {
        SkillNode = node;

        mainImg.sprite = SkillNode.Data.MainImg;
        helperImg.sprite = SkillNode.Data.HelperImg;
    }
    public void SkillBnt()
    {
        if (SkillNode.Data.Id == 0) return;

        if (SkillNode.Upgrade())
        {
            SfxManager.Instance.UiUpgrade();
            SkillPanelController.Instance.ShowTooltip(GetComponent<RectTransform>(), SkillNode);
            // Stopping first restarts the burst even if the previous one is still playing.
            upgradeParticle.Stop();
            upgradeParticle.Play();
            SkillNode.SkillToUnlockBtn.TriggerAfterUpgradeAnimation();
        }
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (SkillNode.Data.Id == 0) return;
        SkillPanelController.Instance.ShowTooltip(GetComponent<RectTransform>(),SkillNode);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (SkillNode.Data.Id == 0) return;
        SkillPanelController.Instance.HideTooltip(); 
    }
}
