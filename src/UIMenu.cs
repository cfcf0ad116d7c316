using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu and the pause (start) menu. Its object stays active so it can be found by name;
/// only the buttons are shown and hidden.
/// </summary>
public class UIMenu : MonoBehaviour
{
    public enum MenuKind
    {
        MAINMENU,
        STARTMENU
    }

    public List<GameObject> ButtonsMainMenu;
    public List<GameObject> ButtonsStartMenu;
    public int ActiveButtonIndex;
    public int ActiveStartButtonIndex;

    private MenuKind menuKind = MenuKind.MAINMENU;
    private bool shown;
    private bool axisReleased;
    private IGameState lastFrameState;

    void Start()
    {
        // A level load takes effect after MenuState was entered, so the menu shows itself here.
        if (GameLogic.game != null && GameLogic.game.state is MenuState)
        {
            ChangeMenu(MenuKind.MAINMENU);
            ShowMenu();
        }
        else
        {
            HideMenu();
        }
    }

    /// <summary>
    /// Input is read after every Update, so the state a button opens first reads input in the next
    /// frame and does not take the same press again.
    /// </summary>
    void LateUpdate()
    {
        IGameState current = GameLogic.game != null ? GameLogic.game.state : null;
        // A press that changed the state this frame (e.g. closing the credits) is not taken again.
        bool sameState = current == lastFrameState;
        lastFrameState = current;

        if (!shown || !sameState || !(current is MenuState || current is StartMenuState))
            return;
        if (InputManager.instance == null || InputManager.instance.Controls == null)
            return;

        ITargetPlatform controls = InputManager.instance.Controls;
        float axis = controls.AxisVertical;
        if (Mathf.Abs(axis) < 0.5f)
        {
            axisReleased = true;
        }
        else if (axisReleased && Mathf.Abs(axis) > 0.5f)
        {
            axisReleased = false;
            // Up selects the previous button.
            MoveSelection(axis > 0f ? -1 : 1);
        }

        if (controls.JumpDown || controls.InteractionDown)
        {
            GameObject button = GetSelectedButton();
            if (button != null)
            {
                RunAction(button.GetComponent<UIMenuButton>().UIMenuAction);
            }
        }
    }

    public void ShowMenu()
    {
        shown = true;
        // A held axis has to be released before it moves the selection.
        axisReleased = false;
        SetButtonsActive(menuKind == MenuKind.MAINMENU ? ButtonsStartMenu : ButtonsMainMenu, false);
        SetButtonsActive(CurrentButtons(), true);
        MarkSelected();
    }

    public void HideMenu()
    {
        shown = false;
        SetButtonsActive(ButtonsMainMenu, false);
        SetButtonsActive(ButtonsStartMenu, false);
    }

    public void ChangeMenu(MenuKind kind)
    {
        menuKind = kind;
        if (shown)
        {
            ShowMenu();
        }
    }

    /// <summary>
    /// The selected button of the current menu kind, or null if that menu has no buttons.
    /// </summary>
    public GameObject GetSelectedButton()
    {
        List<GameObject> buttons = CurrentButtons();
        if (buttons.Count == 0)
            return null;
        return buttons[Mathf.Clamp(CurrentIndex(), 0, buttons.Count - 1)];
    }

    private void MoveSelection(int step)
    {
        List<GameObject> buttons = CurrentButtons();
        if (buttons.Count == 0)
            return;

        int index = Mathf.Clamp(CurrentIndex() + step, 0, buttons.Count - 1);
        if (menuKind == MenuKind.MAINMENU)
        {
            ActiveButtonIndex = index;
        }
        else
        {
            ActiveStartButtonIndex = index;
        }
        MarkSelected();
    }

    private void RunAction(UIMenuAction action)
    {
        switch (action)
        {
            case UIMenuAction.START:
                GameLogic.game.changeState(new PlayState());
                break;
            case UIMenuAction.SETTINGS:
                GameLogic.game.changeState(new SettingsState());
                break;
            case UIMenuAction.CREDITS:
                GameLogic.game.changeState(new CreditsState());
                break;
            case UIMenuAction.QUIT:
                GameLogic.game.changeState(new QuitState());
                break;
        }
    }

    private List<GameObject> CurrentButtons()
    {
        return menuKind == MenuKind.MAINMENU ? ButtonsMainMenu : ButtonsStartMenu;
    }

    private int CurrentIndex()
    {
        return menuKind == MenuKind.MAINMENU ? ActiveButtonIndex : ActiveStartButtonIndex;
    }

    private void MarkSelected()
    {
        List<GameObject> buttons = CurrentButtons();
        int index = CurrentIndex();
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i] == null)
                continue;
            UIMenuButton button = buttons[i].GetComponent<UIMenuButton>();
            if (button != null)
            {
                button.Selected = i == index;
            }
        }
    }

    private static void SetButtonsActive(List<GameObject> buttons, bool active)
    {
        foreach (GameObject button in buttons)
        {
            if (button != null)
            {
                button.SetActive(active);
            }
        }
    }
}
