/*
 * Switches the upgrades screen between its tree and perks tabs and locks the perks tab until the
 * player has made enough progress. Each enable first refreshes the perks button and then shows the
 * tree tab. Once maxLevelReached is at least 1 the button unlocks. While some perk row is
 * reachable but still has no perk chosen, the button also gets the glitched material and arrows.
 * Opening the perks tab clears that marker until the next refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradesPanelController : MonoBehaviour
{
    [SerializeField] private RectTransform treeBookmark;
    [SerializeField] private RectTransform perkBookmark;
    [SerializeField] private GameObject treePanel;
    [SerializeField] private GameObject perkPanel;
    [SerializeField] private GameObject perkArrows;

    [SerializeField] private Button perksBtn;
    [SerializeField] private TextMeshProUGUI perksTxt;
    [SerializeField] private Material glitchedMaterial;

    #region UpgradeMethods
    void OnEnable()
    {
        CheckIfUnlockPerks();
        OpenTree();
    }

    public void CheckIfUnlockPerks()
    {
        var unlockLvl = 1;
        if (SaveManager.SaveState.maxLevelReached >= unlockLvl)
        {
            bool isNonUnlockedPerk = false;
            int perksAmount = PerksManager.Instance.GetPerksAmount();
            for (int i = 0; i < perksAmount; i++)
            {
                // A negative index means no perk is chosen for row i, and perkIndexes must hold at
                // least GetPerksAmount entries.
                var perkInd = SaveManager.SaveState.perkIndexes[i];
                var perkRowUnlockLvl = PerksManager.Instance.GetPerkRowUnlockLvl(i);
                // The loop stops at the first reachable empty row, since one such row is enough to
                // show the marker.
                if(SaveManager.SaveState.maxLevelReached >= perkRowUnlockLvl && perkInd < 0)
                {
                    isNonUnlockedPerk = true;
                    break;
                }
            }
    
            //activating glitch effect on panel
            perksBtn.image.material = isNonUnlockedPerk ? glitchedMaterial : null;
            perkArrows.SetActive(isNonUnlockedPerk);

            //unlock btn
            perksBtn.interactable = true;
            perksTxt.text = LocalisationSystem.GetTxt("aiPerks");

            //show first time popup
            if (!SaveManager.SaveState.perksPopup)
            {
                GenericPopup.Instance.ShowPopupWithButton(LocalisationSystem.GetTxt("aiPerks") + " " + LocalisationSystem.GetTxt("unlocked"));
                // Set right after showing, so the popup appears only once for this save state.
                SaveManager.SaveState.perksPopup = true;
            }
        }
        else
        {
            //deactivating glitch effect on panel
            perksBtn.image.material = null;
            perkArrows.SetActive(false);

            perksBtn.interactable = false;
            string locTxt = LocalisationSystem.GetTxt("reachLvl");
            // Any X in the localized text is replaced by the unlock level, so it reads 1 here.
            locTxt = locTxt.Replace("X", unlockLvl.ToString());

            perksTxt.text = LocalisationSystem.GetTxt("aiPerks") + " " + locTxt;
        }
    }
    #endregion

    #region Visual

    public void OpenTree()
    {
        // The active tab's bookmark is 80 high and the other is 60, and both take treeBookmark's
        // width.
        treeBookmark.sizeDelta = new Vector2(treeBookmark.sizeDelta.x, 80);
        perkBookmark.sizeDelta = new Vector2(treeBookmark.sizeDelta.x, 60);
        treePanel.SetActive(true);
        perkPanel.SetActive(false);
    }
    public void OpenBookmark()
    {
        //deactivating glitch effect on perk panel
        perksBtn.image.material = null;
        perkArrows.SetActive(false);


        treeBookmark.sizeDelta = new Vector2(treeBookmark.sizeDelta.x, 60);
        perkBookmark.sizeDelta = new Vector2(treeBookmark.sizeDelta.x, 80);
        treePanel.SetActive(false);
        perkPanel.SetActive(true);
    }
    #endregion
}
