// Stand-in for the Unity Input System: InputAction with bindings, Mouse.current; the host drives it
// through the stub-only InputSystem.Press / InputSystem.MovePointer.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal static readonly List<InputAction> Enabled = new List<InputAction>();
        private readonly List<string> bindings = new List<string>();
        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            if (binding != null) AddBinding(binding);
        }
        public void AddBinding(string path) => bindings.Add(path);
        public void Enable() { if (!enabled) Enabled.Add(this); enabled = true; }
        public void Disable() { Enabled.Remove(this); enabled = false; }
        internal bool IsBound(string path) => bindings.Exists(b => string.Equals(b, path, StringComparison.OrdinalIgnoreCase));
        internal void Perform() => performed?.Invoke(new CallbackContext { action = this });

        /// <summary>
        /// Carries only the action, so no control value can be read from it, unlike the Input
        /// System's context.
        /// </summary>
        public struct CallbackContext { public InputAction action { get; internal set; } }
    }

    public static class InputSystem
    {
        // Stub-only: every enabled action bound to the path performs.
        public static void Press(string bindingPath)
        {
            foreach (var a in InputAction.Enabled.ToArray())
                if (a.enabled && a.IsBound(bindingPath)) a.Perform();
        }
        // Stub-only: moves the mouse, then performs the mouse-delta actions.
        public static void MovePointer(Vector2 screenPos)
        {
            Mouse.current.position.value = screenPos;
            Press("<Mouse>/delta");
        }
    }

    public class Mouse
    {
        /// <summary>
        /// Never null in this stub, unlike the Input System, where Mouse.current is null while no
        /// mouse is connected.
        /// </summary>
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : MonoBehaviour { }
}
