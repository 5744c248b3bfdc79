/*
 * Turns always-on UI input into menu navigation and cursor visibility. Awake creates and enables
 * the input actions and subscribes the handlers, and OnDestroy undoes both. Mouse movement frees
 * and shows the cursor, while gamepad movement locks and hides it.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class ConstantInputHandler : MonoBehaviour
{
    private ConstantInput _constantInput;
    private void Awake()
    {
        _constantInput = new ConstantInput();
        _constantInput.Enable();
        _constantInput.UI.Menu.performed += MenuBtn;
        _constantInput.UI.Back.performed += BackBtn;
        _constantInput.UI.MouseMove.performed += MouseMove;
        _constantInput.UI.GamepadMove.performed += GamepadMove;
    }
    /// <summary>
    /// The Menu press acts on the topmost layer first. An open popup closes, then the settings
    /// panel. In game, the press toggles pause. Outside a game, an open dialogue absorbs the press.
    /// The summary or upgrades panel returns to the menu, the perk picker closes, and the plain
    /// menu exits the game. With both a popup and settings open, the first press closes only the
    /// popup.
    /// </summary>
    private void MenuBtn(InputAction.CallbackContext context)
    {
        if (GenericPopup.Instance.IsOpened)
        {
            GenericPopup.Instance.ClosePopup();
        }
        else if (MenuController.Instance.SettingsPanel.IsOpened)
        {
            MenuController.Instance.SettingsPanel.ClosePanel();
        }
        else
        {
            if (GameManager.Instance.IsInGame)
            {
                if (MenuController.Instance.PausePanel.IsOpened)
                {
                    GameManager.Instance.ClosePause();
                }
                else
                {
                    GameManager.Instance.OpenPause();
                }
            }
            else
            {
                if (!MenuController.Instance.DialoguePanel.IsOpened)
                {
                    if (MenuController.Instance.SummaryPanel.IsOpened)
                    {
                        GameManager.Instance.OpenMenu();
                    }
                    else if (MenuController.Instance.PerkPickerPanel.IsOpened)
                    {
                        MenuController.Instance.PerkPickerPanel.ClosePanel();
                    }
                    else if (MenuController.Instance.UpgradesPanel.IsOpened)
                    {
                        GameManager.Instance.OpenMenu();
                    }
                    else
                    {
                        if (GameManager.Instance.IsInMenu)
                        {
                            GameManager.Instance.ExitGameBtn();
                        }
                    }
                }
            }
        }
    }
    private void BackBtn(InputAction.CallbackContext context)
    {
    }
    /// <summary>
    /// Pointer motion hands control back to the mouse.
    /// </summary>
    private void MouseMove(InputAction.CallbackContext context)
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    /// <summary>
    /// Gamepad motion hides the cursor so it doesn't sit over the UI.
    /// </summary>
    private void GamepadMove(InputAction.CallbackContext context)
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    private void OnDestroy()
    {
        _constantInput.UI.Menu.performed -= MenuBtn;
        _constantInput.UI.Back.performed -= BackBtn;
        _constantInput.UI.MouseMove.performed -= MouseMove;
        _constantInput.UI.GamepadMove.performed -= GamepadMove;
        _constantInput.Disable();
    }
}
