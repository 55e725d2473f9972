using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host: registers the game's scenes, loads the main menu and plays typed commands, one a line.
/// </summary>
public static class Game
{
    const string MouseScheme = "Keyboard & Mouse";
    const string GamepadScheme = "Controller";
    /// <summary>
    /// This holds the last hover target, which gets an exit before the next enter. Start clears it,
    /// since an engine reset destroys it.
    /// </summary>
    static GameObject hovered;

    public static void Main()
    {
        // The game's Data/ folder lives next to the build.
        Environment.CurrentDirectory = AppContext.BaseDirectory;
        Start();
        string line;
        // The loop ends at the end of input or once the game has quit itself.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
        Engine.Quit();
    }

    public static void Start()
    {
        // Invariant culture makes numbers print and parse with "." on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // SortieScene puts destructibles on layer 10 and builds its blast masks from these names.
        LayerMask.SetLayerName(8, "Player");
        LayerMask.SetLayerName(9, "Interactible");
        LayerMask.SetLayerName(10, "Destructible");
        LayerMask.SetLayerName(11, "Ground");
        Engine.RegisterScene("000 MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("001 Sortie", SortieScene.Build);
        SceneManager.sceneLoaded += (scene, mode) => Debug.Log("[Scene] " + scene.name + " loaded");
        hovered = null;
        SceneManager.LoadSceneAsync(0);
        // This frame lets the menu load run before the first command.
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command; each input is taken in by the frame that follows it.
    /// </summary>
    public static void Execute(string line)
    {
        int hash = line.IndexOf('#');
        // Text after '#' is ignored and any run of whitespace splits words. For example, "move 1 0
        // # right" gives move, 1, 0.
        string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A missing argument is an empty string. Number then throws FormatException, which is
        // reported below.
        string arg = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                // wait, show and quit return without a frame. Input commands break so the
                // following frame takes them in.
                case "wait":
                    Engine.Run(Number(arg));
                    return;
                case "show":
                    Show();
                    return;
                case "quit":
                    Engine.Quit();
                    return;
                case "move":
                    // A missing second number throws IndexOutOfRangeException, which is reported
                    // below.
                    Assets.Actions.FindAction("Player/Move").QueueValue(new Vector2(Number(arg), Number(words[2])));
                    break;
                case "press":
                case "release":
                    InputAction action = Assets.Actions.FindAction(arg);
                    if (action == null) throw new ArgumentException("no action " + arg);
                    action.QueueValue(words[0] == "press" ? 1f : 0f);
                    break;
                case "cursor":
                    InputState.Change(Mouse.current.position, new Vector2(Number(arg), Number(words[2])));
                    UseScheme(MouseScheme, Mouse.current);
                    break;
                case "stick":
                    InputState.Change(Gamepad.current.rightStick, new Vector2(Number(arg), Number(words[2])));
                    UseScheme(GamepadScheme, Gamepad.current);
                    break;
                case "key":
                    // Key names ignore case, so "escape" works. An unknown name throws
                    // ArgumentException.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    break;
                case "click":
                    GameObject target = Find(arg, go => go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null);
                    ExecuteEvents.Execute<IPointerClickHandler>(target, Pointer(), (h, d) => h.OnPointerClick((PointerEventData)d));
                    break;
                case "hover":
                    // The previous target gets its exit before the new one gets its enter.
                    if (hovered != null)
                    {
                        ExecuteEvents.Execute<IPointerExitHandler>(hovered, Pointer(), (h, d) => h.OnPointerExit((PointerEventData)d));
                    }
                    hovered = Find(arg, go => true);
                    ExecuteEvents.Execute<IPointerEnterHandler>(hovered, Pointer(), (h, d) => h.OnPointerEnter((PointerEventData)d));
                    break;
                case "slider":
                    Find(arg, go => go.GetComponent<Slider>() != null).GetComponent<Slider>().value = Number(words[2]);
                    break;
                default:
                    // An unknown command runs no frame.
                    Console.WriteLine("Unknown command: " + words[0]);
                    return;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("Can't do \"" + line.Trim() + "\": " + e.Message);
            return;
        }
        Engine.Frame();
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static PointerEventData Pointer()
    {
        return new PointerEventData(EventSystem.current);
    }

    /// <summary>
    /// Using a device of the other control scheme switches the player's scheme, as Unity's
    /// PlayerInput does.
    /// </summary>
    static void UseScheme(string scheme, InputDevice device)
    {
        PlayerInput playerInput = Object.FindObjectOfType<PlayerInput>();
        if (playerInput != null && playerInput.currentControlScheme != scheme)
        {
            playerInput.SwitchCurrentControlScheme(scheme, device);
        }
    }

    static GameObject Find(string name, Func<GameObject, bool> fits)
    {
        // FindObjectsOfType skips inactive objects, so hidden menus can't be targeted. If names
        // repeat, the first match wins.
        Transform found = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name && fits(t.gameObject));
        if (found == null) throw new ArgumentException("nothing active named " + name);
        return found.gameObject;
    }

    static string Format(Vector3 v)
    {
        // Two decimals, for example (0.00, 1.00, -10.00).
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
    }

    /// <summary>
    /// Looking at the screen: the state line, then each active UI element and visible object.
    /// </summary>
    static void Show()
    {
        GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "scene: {0} | time: {1:0.00} | timeScale: {2} | cursor: {3} {4} | vsync: {5} | locale: {6} | selected: {7}",
            SceneManager.GetActiveScene().name, Time.time, Time.timeScale, Cursor.lockState, Cursor.visible ? "visible" : "hidden",
            QualitySettings.vSyncCount, LocalizationSettings.SelectedLocale.LocaleName, selected == null ? "none" : selected.name));
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.enabled))
        {
            Console.WriteLine("text " + text.name + ": " + text.text.Replace("\n", " ").Replace("\t", ""));
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine("slider " + slider.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.enabled))
        {
            Console.WriteLine("image " + image.name + ": " + (image.sprite == null ? "none" : image.sprite.name) + " at " + Format(image.transform.position));
        }
        foreach (MeshRenderer mesh in Object.FindObjectsOfType<MeshRenderer>().Where(r => r.enabled))
        {
            Console.WriteLine("object " + mesh.name + " at " + Format(mesh.transform.position));
        }
    }
}
