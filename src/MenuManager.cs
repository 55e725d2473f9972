/*
 * Runs main-menu navigation by keeping a stack of open menu panels. The Open methods push a panel,
 * play the forward sound and move keyboard or gamepad focus to that panel's first control. The
 * Cancel action in the UI action map pops the stack, hides the top panel and shows the one beneath
 * it. Selected controls can also play one of six sounds by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using FMODUnity;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// The bottom entry is always the main menu, pushed in Awake; the other panels pushed above it
    /// form the back-navigation history.
    /// </summary>
    Stack<GameObject> menuStack = new Stack<GameObject>();

    [Header("First Selected Options")]
    [SerializeField] GameObject mainMenuFirst;
    [SerializeField] GameObject sortieMenuFirst;
    [SerializeField] GameObject sortieSelectMenuFirst;
    [SerializeField] GameObject loadoutSelectMenuFirst;
    [SerializeField] GameObject statsMenuFirst;
    [SerializeField] GameObject settingsMenuFirst;

    [Header("Menus")]
    [SerializeField] GameObject mainMenu;
    [SerializeField] GameObject sortieMenu;
    [SerializeField] GameObject sortieSelectMenu;
    [SerializeField] GameObject loadoutSelectMenu;
    [SerializeField] GameObject statsMenu;
    [SerializeField] GameObject settingsMenu;

    [Header("Necessary other stuff")]
    [SerializeField] InputActionAsset inputActions;

    [SerializeField] EventReference ui_menu_forward;
    [SerializeField] EventReference ui_menu_back;
    [SerializeField] EventReference ui_menu_playgame;
    [SerializeField] EventReference ui_menu_selectmech;
    [SerializeField] EventReference ui_menu_selectweapon;
    [SerializeField] EventReference ui_menu_warning;

    /// <summary>
    /// The order of these adds fixes the indices that SelectWithSpecialSound uses: 0 forward, 1
    /// back, 2 play game, 3 select mech, 4 select weapon, 5 warning.
    /// </summary>
    List<EventReference> specialSound = new List<EventReference>();

    private void Awake()
    {
        menuStack.Push(mainMenu);

        specialSound.Add(ui_menu_forward);
        specialSound.Add(ui_menu_back);
        specialSound.Add(ui_menu_playgame);
        specialSound.Add(ui_menu_selectmech);
        specialSound.Add(ui_menu_selectweapon);
        specialSound.Add(ui_menu_warning);
    }

    private void Update()
    {
        // When only the main menu remains, Cancel does nothing, so the stack can never be emptied
        // by it.
        if (menuStack.Count == 1)
        {
            return;
        }

        if (inputActions.FindActionMap("UI").FindAction("Cancel").triggered is true)
        {
            RuntimeManager.PlayOneShot(ui_menu_back);

            // Hides the panel being left and shows the one now on top; the Open methods themselves
            // never change panel visibility.
            menuStack.Pop().SetActive(false);
            menuStack.Peek().SetActive(true);
        }
    }

    /// <summary>
    /// Drops the top two entries without changing visibility, so the stack must hold at least three
    /// entries for the main menu to remain.
    /// </summary>
    public void Pop()
    {
        menuStack.Pop();
        menuStack.Pop();
    }

    public void OpenMainMenu()
    {
        // Only moves focus back to the main menu's first control; it neither pushes onto the stack
        // nor plays a sound.
        EventSystem.current.SetSelectedGameObject(mainMenuFirst);
    }

    public void OpenSortieMenu()
    {
        RuntimeManager.PlayOneShot(ui_menu_forward);
        menuStack.Push(sortieMenu);
        EventSystem.current.SetSelectedGameObject(sortieMenuFirst);
    }

    public void OpenSortieSelectMenu()
    {
        RuntimeManager.PlayOneShot(ui_menu_forward);
        menuStack.Push(sortieSelectMenu);
        EventSystem.current.SetSelectedGameObject(sortieSelectMenuFirst);
    }

    public void OpenLoadoutSelectMenu()
    {
        RuntimeManager.PlayOneShot(ui_menu_forward);
        menuStack.Push(loadoutSelectMenu);
        EventSystem.current.SetSelectedGameObject(loadoutSelectMenuFirst);
    }

    public void OpenStatsMenu()
    {
        RuntimeManager.PlayOneShot(ui_menu_forward);
        menuStack.Push(statsMenu);
        EventSystem.current.SetSelectedGameObject(statsMenuFirst);
    }

    public void OpenSettingsMenu()
    {
        RuntimeManager.PlayOneShot(ui_menu_forward);
        menuStack.Push(settingsMenu);
        EventSystem.current.SetSelectedGameObject(settingsMenuFirst);
    }

    public void SelectWithSpecialSound(SpecialSelectionSoundEnum selectionSound)
    {
        // The enum value of the component's state becomes a list index, so it must lie between 0
        // and 5 to match the order set in Awake.
        int soundIndex = (int)selectionSound.state;
        RuntimeManager.PlayOneShot(specialSound[soundIndex]);
    }
}
