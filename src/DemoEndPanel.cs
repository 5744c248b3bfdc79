/*
 * Shows a demo-ended page, then a plans page. Enabling always resets to the demo page, and the
 * plans button ends the stage.
 */
using UnityEngine;
using UnityEngine.Events;
public class DemoEndPanel : MonoBehaviour
{
    [SerializeField] private GameObject demoPanel;
    [SerializeField] private GameObject plansPanel;
    private void OnEnable()
    {
        demoPanel.SetActive(true);
        plansPanel.SetActive(false);
    }
    public void DemoContinueBtn()
    {
        demoPanel.SetActive(false);
        plansPanel.SetActive(true);
    }
    public void PlansContineBtn()
    {
        // This method is passed to CheckMenuDialogue. When the check returns true, the stage stays
        // running and the panel stays open.
        if (DialogueManager.Instance.CheckMenuDialogue(PlansContineBtn))
        {
            return;
        }
        GameManager.Instance.StopStage(true);
        gameObject.SetActive(false);
    }
}
