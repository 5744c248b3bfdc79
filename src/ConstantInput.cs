/*
 * Holds four input actions in one UI map: escape for Menu, backspace for Back, mouse delta and the
 * gamepad left stick. Enable and Disable on the outer class pass a flag to UIActions.Enable, which
 * switches all four together.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The input-actions class Unity generates from the ConstantInput asset: one "UI" action map.
/// </summary>
public class ConstantInput
{
    public readonly UIActions UI = new UIActions();

    public void Enable() => UI.Enable(true);
    public void Disable() => UI.Enable(false);

    public class UIActions
    {
        public readonly InputAction Menu = new InputAction("Menu", binding: "<Keyboard>/escape");
        public readonly InputAction Back = new InputAction("Back", binding: "<Keyboard>/backspace");
        public readonly InputAction MouseMove = new InputAction("MouseMove", binding: "<Mouse>/delta");
        public readonly InputAction GamepadMove = new InputAction("GamepadMove", binding: "<Gamepad>/leftStick");

        public void Enable(bool enable)
        {
            // The array is rebuilt on each call but always holds the same four action instances.
            foreach (var action in new[] { Menu, Back, MouseMove, GamepadMove })
            {
                if (enable) action.Enable();
                else action.Disable();
            }
        }
    }
}
