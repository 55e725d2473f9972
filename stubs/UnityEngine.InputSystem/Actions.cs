// Stand-in for Unity's Input System package (actions, PlayerInput): written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Users;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    /// <summary>
    /// A binding path of an action and its override.
    /// </summary>
    public struct InputBinding
    {
        public string path;
        public string overridePath;
    }

    public struct InputControlScheme
    {
        public string name;
        public InputControlScheme(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// An asset of action maps and control schemes.
    /// </summary>
    public class InputActionAsset : ScriptableObject
    {
        internal readonly List<InputActionMap> m_Maps = new List<InputActionMap>();
        internal readonly List<InputControlScheme> m_Schemes = new List<InputControlScheme>();
        public IReadOnlyList<InputActionMap> actionMaps => m_Maps;
        public IReadOnlyList<InputControlScheme> controlSchemes => m_Schemes;

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            InputActionMap map = m_Maps.Find(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
            {
                throw new ArgumentException("Cannot find action map '" + nameOrId + "' in '" + name + "'");
            }
            return map;
        }

        /// <summary>
        /// Finds "Map/Action", or an action by name in any map.
        /// </summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction action = null;
            int slash = actionNameOrId.IndexOf('/');
            if (slash >= 0)
            {
                action = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            }
            else
            {
                foreach (InputActionMap map in m_Maps)
                {
                    action ??= map.FindAction(actionNameOrId);
                }
            }
            if (action == null && throwIfNotFound)
            {
                throw new KeyNotFoundException("Cannot find action '" + actionNameOrId + "' in '" + name + "'");
            }
            return action;
        }
    }

    /// <summary>
    /// A named set of actions.
    /// </summary>
    public class InputActionMap
    {
        internal readonly List<InputAction> m_Actions = new List<InputAction>();
        public string name { get; }
        public IReadOnlyList<InputAction> actions => m_Actions;

        public InputActionMap(string name = null)
        {
            this.name = name;
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction action = m_Actions.Find(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
            {
                throw new ArgumentException("No action '" + actionNameOrId + "' in map '" + name + "'");
            }
            return action;
        }
    }

    /// <summary>
    /// An action: its value is what the host queued, applied at InputSystem.Step.
    /// </summary>
    public class InputAction
    {
        internal readonly List<InputBinding> m_Bindings = new List<InputBinding>();
        internal object m_Value;
        internal object m_Queued;
        internal bool m_Triggered;
        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; internal set; }
        public IReadOnlyList<InputBinding> bindings => m_Bindings;
        /// <summary>
        /// True only during the frame in which it was pressed (or, for a value, changed to non-zero).
        /// </summary>
        public bool triggered => m_Triggered;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null)
            {
                m_Bindings.Add(new InputBinding { path = binding });
            }
        }

        public TValue ReadValue<TValue>() where TValue : struct
        {
            return m_Value is TValue value ? value : default;
        }

        /// <summary>
        /// Applies the override path of the given binding to the binding at that index.
        /// </summary>
        public void ApplyBindingOverride(int bindingIndex, InputBinding binding)
        {
            InputBinding b = m_Bindings[bindingIndex];
            b.overridePath = binding.overridePath;
            m_Bindings[bindingIndex] = b;
        }

        /// <summary>
        /// Host: the value its control takes (1f/0f for buttons, Vector2 for sticks), applied at the next Step.
        /// </summary>
        public void QueueValue(object value)
        {
            m_Queued = value;
            InputSystem.Queue(this);
        }
    }

    /// <summary>
    /// Setup calls as Unity's InputActionSetupExtensions.
    /// </summary>
    public static class InputActionSetupExtensions
    {
        public static InputActionMap AddActionMap(this InputActionAsset asset, string name)
        {
            InputActionMap map = new InputActionMap(name);
            asset.m_Maps.Add(map);
            return map;
        }

        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            InputAction action = new InputAction(name, type, binding) { actionMap = map };
            map.m_Actions.Add(action);
            return action;
        }

        public static InputControlScheme AddControlScheme(this InputActionAsset asset, string name)
        {
            InputControlScheme scheme = new InputControlScheme(name);
            asset.m_Schemes.Add(scheme);
            return scheme;
        }
    }

    /// <summary>
    /// A reference to an action, as an asset.
    /// </summary>
    public class InputActionReference : ScriptableObject
    {
        private InputAction m_Action;
        public InputAction action => m_Action;

        public static InputActionReference Create(InputAction action)
        {
            InputActionReference reference = CreateInstance<InputActionReference>();
            reference.m_Action = action;
            return reference;
        }
    }

    /// <summary>
    /// The value a PlayerInput message carries.
    /// </summary>
    public class InputValue
    {
        private readonly object m_Value;
        public bool isPressed => !InputSystem.IsZero(m_Value);

        internal InputValue(object value)
        {
            m_Value = value;
        }

        public TValue Get<TValue>() where TValue : struct
        {
            return m_Value is TValue value ? value : default;
        }
    }

    /// <summary>
    /// Sends On&lt;Action&gt;(InputValue) to its object for the actions of its current map.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;
        public string defaultActionMap = "";
        [SerializeField] private string m_CurrentControlScheme = "Keyboard & Mouse";
        private InputActionMap m_CurrentActionMap;
        private InputUser m_User;
        public string currentControlScheme => m_CurrentControlScheme;

        public InputActionMap currentActionMap
        {
            get
            {
                if (m_CurrentActionMap == null && actions != null)
                {
                    m_CurrentActionMap = actions.FindActionMap(defaultActionMap) ?? (actions.actionMaps.Count > 0 ? actions.actionMaps[0] : null);
                }
                return m_CurrentActionMap;
            }
        }

        public InputUser user
        {
            get
            {
                if (!m_User.valid)
                {
                    m_User = InputUser.Create();
                }
                return m_User;
            }
        }

        public void SwitchCurrentActionMap(string mapNameOrId)
        {
            m_CurrentActionMap = actions.FindActionMap(mapNameOrId, true);
        }

        /// <summary>
        /// Switches to a scheme of the asset and pairs the devices with the user.
        /// </summary>
        public bool SwitchCurrentControlScheme(string controlScheme, params InputDevice[] devices)
        {
            if (actions != null && actions.controlSchemes.Count > 0 && !actions.m_Schemes.Exists(s => s.name == controlScheme))
            {
                return false;
            }
            m_CurrentControlScheme = controlScheme;
            foreach (InputDevice device in devices)
            {
                InputUser.PerformPairingWithDevice(device, user);
            }
            return true;
        }
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    public class HoldInteraction
    {
    }
}
