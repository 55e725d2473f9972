// Stand-in for Unity's Input System package (devices, input state, users, the per-frame step): written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Users;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        internal bool m_Added;
        public bool added => m_Added;
    }

    /// <summary>
    /// A control holding a value; InputState.Change sets it.
    /// </summary>
    public abstract class InputControl<TValue> where TValue : struct
    {
        internal TValue m_Value;

        public TValue ReadValue()
        {
            return m_Value;
        }
    }

    public class Mouse : InputDevice
    {
        public Vector2Control position { get; } = new Vector2Control();
        public Vector2Control delta { get; } = new Vector2Control();
        public static Mouse current => InputSystem.s_Mouse;

        public void WarpCursorPosition(Vector2 position)
        {
            this.position.m_Value = position;
        }
    }

    public class Gamepad : InputDevice
    {
        public Vector2Control rightStick { get; } = new Vector2Control();
        public static Gamepad current => InputSystem.s_Gamepad;
    }

    /// <summary>
    /// Devices, and the per-frame step that applies the host's queued action values.
    /// </summary>
    public static class InputSystem
    {
        /// <summary>
        /// Mouse.current and Gamepad.current change only in Reset. Unlike Unity, adding a device
        /// does not make it the current one of its type, and removing the current device does not
        /// clear it.
        /// </summary>
        internal static Mouse s_Mouse;
        internal static Gamepad s_Gamepad;
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        private static readonly List<InputAction> s_Pending = new List<InputAction>();
        private static readonly List<InputAction> s_Triggered = new List<InputAction>();

        static InputSystem()
        {
            Engine.Resetting += Reset;
            Reset();
        }

        /// <summary>
        /// Fresh Mouse and Gamepad as the current devices; no pending input, no users.
        /// </summary>
        private static void Reset()
        {
            s_Devices.Clear();
            s_Pending.Clear();
            s_Triggered.Clear();
            InputUser.s_Paired.Clear();
            s_Mouse = AddDevice<Mouse>();
            s_Gamepad = AddDevice<Gamepad>();
        }

        /// <summary>
        /// Adds a device of a layout: "Mouse" or "VirtualMouse", "Gamepad". It does not become current.
        /// </summary>
        public static InputDevice AddDevice(string layout)
        {
            InputDevice device = layout.EndsWith("Mouse") ? new Mouse() : layout == "Gamepad" ? new Gamepad() : null;
            if (device == null)
            {
                throw new ArgumentException("Cannot find layout '" + layout + "'");
            }
            return AddDevice(device);
        }

        public static InputDevice AddDevice(InputDevice device)
        {
            if (!device.m_Added)
            {
                device.m_Added = true;
                s_Devices.Add(device);
            }
            return device;
        }

        public static TDevice AddDevice<TDevice>() where TDevice : InputDevice, new()
        {
            return (TDevice)AddDevice(new TDevice());
        }

        public static void RemoveDevice(InputDevice device)
        {
            device.m_Added = false;
            s_Devices.Remove(device);
            foreach (List<InputDevice> paired in InputUser.s_Paired.Values)
            {
                paired.Remove(device);
            }
        }

        internal static void Queue(InputAction action)
        {
            if (!s_Pending.Contains(action))
            {
                s_Pending.Add(action);
            }
        }

        internal static bool IsZero(object value)
        {
            return value == null || (value is float f && f == 0) || (value is Vector2 v && v.x == 0 && v.y == 0);
        }

        /// <summary>
        /// Once a frame before Update: clears triggered and mouse deltas, applies queued values, sends PlayerInput messages.
        /// </summary>
        internal static void Step()
        {
            s_Triggered.ForEach(a => a.m_Triggered = false);
            s_Triggered.Clear();
            foreach (InputDevice device in s_Devices)
            {
                if (device is Mouse mouse)
                {
                    mouse.delta.m_Value = default;
                }
            }
            List<InputAction> changed = new List<InputAction>();
            foreach (InputAction action in s_Pending)
            {
                object old = action.m_Value;
                if (Equals(old, action.m_Queued) || (IsZero(old) && IsZero(action.m_Queued)))
                {
                    continue;
                }
                action.m_Value = action.m_Queued;
                changed.Add(action);
                if (!IsZero(action.m_Value) && (action.type != InputActionType.Button || IsZero(old)))
                {
                    action.m_Triggered = true;
                    s_Triggered.Add(action);
                }
            }
            s_Pending.Clear();
            if (changed.Count == 0)
            {
                return;
            }
            foreach (PlayerInput playerInput in Object.FindObjectsOfType<PlayerInput>())
            {
                InputActionMap map = playerInput.enabled ? playerInput.currentActionMap : null;
                foreach (InputAction action in changed)
                {
                    if (map != null && action.actionMap == map)
                    {
                        playerInput.gameObject.SendMessage("On" + action.name, new InputValue(action.m_Value));
                    }
                }
            }
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control : InputControl<Vector2>
    {
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public static class InputState
    {
        /// <summary>
        /// Sets the control's value at once.
        /// </summary>
        public static void Change<TValue>(InputControl<TValue> control, TValue value) where TValue : struct
        {
            control.m_Value = value;
        }
    }
}

namespace UnityEngine.InputSystem.Users
{
    /// <summary>
    /// A user (a handle) and the devices paired with it.
    /// </summary>
    public struct InputUser
    {
        internal static readonly Dictionary<uint, List<InputDevice>> s_Paired = new Dictionary<uint, List<InputDevice>>();
        private static uint s_LastId;
        private uint m_Id;
        public bool valid => m_Id != 0 && s_Paired.ContainsKey(m_Id);

        internal static InputUser Create()
        {
            InputUser user = new InputUser { m_Id = ++s_LastId };
            s_Paired[user.m_Id] = new List<InputDevice>();
            return user;
        }

        /// <summary>
        /// Pairs the device with the user, or with a new user if none is given.
        /// </summary>
        public static InputUser PerformPairingWithDevice(InputDevice device, InputUser user = default)
        {
            if (!user.valid)
            {
                user = Create();
            }
            if (!s_Paired[user.m_Id].Contains(device))
            {
                s_Paired[user.m_Id].Add(device);
            }
            return user;
        }
    }
}
