// Stand-in for Febucci Text Animator: TypewriterByCharacter reveals text letter by letter into its object's TextMeshProUGUI.
using System.Collections;
using TMPro;
using UnityEngine;

namespace Febucci.UI
{
    public class TypewriterByCharacter : MonoBehaviour
    {
        private const float CharTime = 0.02f; // realtime seconds per character

        public void ShowText(string text)
        {
            var tmp = GetComponent<TextMeshProUGUI>();
            StopAllCoroutines();
            if (!gameObject.activeInHierarchy) tmp.text = text;
            else StartCoroutine(Type(tmp, text));
        }

        private IEnumerator Type(TMP_Text tmp, string text)
        {
            for (float shown = 0; shown < text.Length; shown += Time.unscaledDeltaTime / CharTime)
            {
                tmp.text = text.Substring(0, (int)shown);
                yield return null;
            }
            tmp.text = text;
        }
    }
}
