/*
 * Shows menu dialogue text with a typewriter effect. Closing is routed through DialogueManager,
 * and the panel hides one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class DialoguePanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txt;
    [SerializeField] private TypewriterByCharacter typewriter;
    public void ShowMenuTxt(string msg, Color color)
    {
        // Stops a pending LateClose, so a close queued just before new text won't hide the new
        // dialogue.
        StopAllCoroutines();
        MenuController.Instance.OpenDialogue(true);
        txt.text = string.Empty;
        // "|" marks line breaks, so "Hi|there" displays on two lines.
        msg = msg.Replace("|", "\n");
        txt.color = color;
        typewriter.ShowText(msg);
    }
    public void ClosePanelBtn()
    {
        DialogueManager.Instance.ClosePanel();
    }
    public void ClosePanel()
    {
        StartCoroutine(LateClose());
    }
    private IEnumerator LateClose()
    {
        yield return null;
        MenuController.Instance.OpenDialogue(false);
    }
}
