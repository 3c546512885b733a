/*
 * Runs the credits screen as a menu state that is entered from the options screen's credits button
 * and left again on escape. The button handler is hooked up in the constructor and released in
 * Dispose. The escape handler is attached each time the screen opens and detached when it closes.
 * On non-desktop builds the main menu's 3D scene is turned off while the credits are shown.
 */
using System;
using GameHub;
using GameHub.Screens;
using GameHub.States;
using UnityGameBase.Core.XUI;
using Common.Unity.Utilities;

public class CreditsScreenState : BaseGameHubState<CreditsScreen>
{
    public CreditsScreenState(string name) : base(name, "CreditsScreen")
    {
        // The options screen outlives each opening of the credits, so this subscription is made
        // once here and removed only in Dispose.
        OptionScreen optionScreen = ScreenManager.Instance.GetScreen<OptionScreen>("Option");
        optionScreen.OnCreditsButtonClick += OnCreditsButtonClicked;
    }

    void OnCreditsButtonClicked()
    {
        Statemachine.SetActiveState(GameHubMenuStates.Credits.ToString(), null);
    }

    protected override void OpenScreen(Action onDone = null)
    {
        screen.Show(() =>
        {
            if (onDone != null)
                onDone();

            // Runs inside the Show callback, so the 3D scene is turned off only after the screen
            // has finished showing and after onDone.
            if (!GameRoot.IsDesktop())
            {
                MonoBehaviourSingleton<MainMenu>.Instance.Animations.Enable3dScene(false);
            }
        });
        // Attached on every open and detached in CloseScreen, so repeated opens never stack
        // handlers.
        screen.OnCreditsScreenEsc += CreditsScreenClose;
    }

    protected override void CloseScreen(Action onDone = null)
    {
        screen.OnCreditsScreenEsc -= CreditsScreenClose;
        screen.Hide(onDone);

        if (!GameRoot.IsDesktop())
        {
            MonoBehaviourSingleton<MainMenu>.Instance.Animations.Enable3dScene(true);
        }
    }

    public override void Dispose()
    {            
        OptionScreen optionScreen = ScreenManager.Instance.GetScreen<OptionScreen>("Option");
        optionScreen.OnCreditsButtonClick -= OnCreditsButtonClicked;
    }

    void CreditsScreenClose()
    {
        // No LastMainState override exists here, so escape goes to GameHubMenuStates.Main.
        BackToLastState();
    }
}
