using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// Clears the UI selection when the pointer leaves, so a hovered button does not stay highlighted
/// as selected.
/// </summary>
public class ButtonDeselector : MonoBehaviour, IPointerExitHandler
{
    public void OnPointerExit(PointerEventData eventData)
    {
        // Called when the mouse pointer exits the Button's area.
        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            // Only clears when this button holds the selection, so a selection on another object
            // is left alone.
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
