/*
 * Writes its localised string's value into the attached TextMeshPro text on enable and whenever
 * Refresh is called, such as from TranslationManager.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextLocaliserUI : MonoBehaviour
{
    private TextMeshProUGUI textField;
    public LocalisedString localisedString;

    void Awake()
    {
        textField = GetComponent<TextMeshProUGUI>();
    }

    private void OnEnable()
    {
        textField.text = localisedString.value;
    }

    public void Refresh()
    {
        if (textField)
            textField.text = localisedString.value;
    }
}
