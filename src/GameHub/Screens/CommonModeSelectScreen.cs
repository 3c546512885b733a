/*
 * Drives the main menu's mode-select screen. It has buttons for singleplayer, free match, auto
 * match, custom match and tutorial. Show looks up the references component, adds a click listener
 * to each button and localizes the header from SelectedGameType. Hide removes the same listeners.
 * Each click is re-raised as the matching public event. Callers can lock a button, which greys its
 * text, shows a locked or offline image and enables a tooltip. They can also hide a button
 * entirely or make it non-clickable.
 */
using System;
using Cyrevio.GameLogic.Utilities;
using Common.Net;
using Common.Unity.UI.ToolTips;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
  /// <summary>
  /// Inspector-assigned widgets for the mode-select screen.
  /// </summary>
  public class CommonModeSelectReferences : BaseMainMenuReferences
  {
    [Header("Refs:")]
    public LocalizedTextComponent      header;
    public ButtonToImageMapping        singleplayerButton;
    public ButtonToImageMapping        freematchButton;
    public ButtonToImageMapping        automatchButton;
    public ButtonToImageMapping        custommatchButton;
    public ButtonToImageMapping        tutorialButton;
    public Color                       normalButtonTextColor = Color.white;
    /// <summary>
    /// Grey with every channel at 150/255, about 0.59.
    /// </summary>
    public Color                       lockedButtonTextColor = new Color(150/255f, 150/255f, 150/255f);

    /// <summary>
    /// Groups one button's widgets so the Lock methods treat every mode button the same way.
    /// </summary>
    [Serializable]
    public class ButtonToImageMapping
    {
      public UnityGameBase.Core.XUI.Button button;
      public UnityEngine.UI.Image  lockedImage;
      public UnityEngine.UI.Image  offlineImage;
      public ToolTipComponent tooltipComponent;
      public LocalizedTextComponent buttonText;
    }
  }

  public class CommonModeSelectScreen : BaseMainMenuScreen
  {
    private CommonModeSelectReferences refs;

    public event Action AutoMatchClickEvent;
    public event Action FreeMatchClickEvent;
    public event Action CustomMatchClickEvent;
    public event Action SingleplayerClickEvent;
    public event Action TutorialClickEvent;

    /// <summary>
    /// Must be set before Show, because Show appends the enum member's name to "modeselect_header_"
    /// to build the header key.
    /// </summary>
    public CyrevioGameUtils.ExpansionId SelectedGameType { get; set; }

    public override void Show(Action onDone = null)
    {
      base.Show(onDone);

      refs = screenInstance.GetComponentInChildren<CommonModeSelectReferences>();

      refs.singleplayerButton.button.onClick.AddListener(OnSingleplayerButtonClicked);
      refs.automatchButton.button.onClick.AddListener(OnAutoMatchButtonClicked);
      refs.freematchButton.button.onClick.AddListener(OnFreeMatchButtonClicked);
      refs.custommatchButton.button.onClick.AddListener(OnCustomMatchButtonClicked);
      refs.tutorialButton.button.onClick.AddListener(OnTutorialButtonClicked);

      // The header is optional; without it the screen keeps whatever header the prefab has.
      if (refs.header != null)
      {
        string headerLka = "modeselect_header_" + SelectedGameType;
        refs.header.text = new LString(headerLka);
      }
    }

    public override void Hide(Action onDone = null)
    {
      // Each listener added in Show is removed here. The order does not matter.
      refs.freematchButton.button.onClick.RemoveListener(OnFreeMatchButtonClicked);
      refs.automatchButton.button.onClick.RemoveListener(OnAutoMatchButtonClicked);
      refs.custommatchButton.button.onClick.RemoveListener(OnCustomMatchButtonClicked);
      refs.singleplayerButton.button.onClick.RemoveListener(OnSingleplayerButtonClicked);
      refs.tutorialButton.button.onClick.RemoveListener(OnTutorialButtonClicked);

      base.Hide(onDone);
    }
    
    /// <summary>
    /// Writes the text as given and replaces the localized header set in Show. Does nothing when no
    /// header is assigned.
    /// </summary>
    public void SetHeader(string header)
    {
      if (refs.header != null)
      {
        refs.header.text = header;
      }
    }

    private void OnSingleplayerButtonClicked()
    {
      SingleplayerClickEvent();
    }

    private void OnFreeMatchButtonClicked()
    {
      FreeMatchClickEvent();
    }

    private void OnAutoMatchButtonClicked()
    {
      AutoMatchClickEvent();
    }

    private void OnTutorialButtonClicked()
    {
      TutorialClickEvent();
    }

    private void OnCustomMatchButtonClicked()
    {
      CustomMatchClickEvent();
    }

    /// <summary>
    /// Free match has a single offline image and no locked image. Unlocking restores Color.white
    /// text, and the tooltip is enabled only while the button is locked.
    /// </summary>
    public void LockFreeMatchButton(bool lockButton, string locaKey)
    {
      refs.freematchButton.offlineImage.gameObject.SetActive(lockButton);
      refs.freematchButton.buttonText.color = (lockButton) ? refs.lockedButtonTextColor : Color.white;
      refs.freematchButton.tooltipComponent.HeadlineText = string.Empty;
      refs.freematchButton.tooltipComponent.TextLocaKey = locaKey;
      refs.freematchButton.tooltipComponent.enabled = lockButton;
    }

    public void LockCustomMatchButton(bool lockButton, string locaKey, bool isOffline)
    {
      // The two images never show at once. Locked and offline shows only the offline image, locked
      // and online shows only the locked image, and unlocked hides both.
      refs.custommatchButton.lockedImage.gameObject.SetActive(lockButton && !isOffline);
      refs.custommatchButton.offlineImage.gameObject.SetActive(lockButton && isOffline);
      refs.custommatchButton.buttonText.color = (lockButton) ? refs.lockedButtonTextColor : Color.white;
      refs.custommatchButton.tooltipComponent.HeadlineText = string.Empty;
      refs.custommatchButton.tooltipComponent.TextLocaKey = locaKey;
      refs.custommatchButton.tooltipComponent.enabled = lockButton;
    }

    public void LockAutoMatchButton(bool lockButton, string locaKey, bool isOffline)
    {
      refs.automatchButton.lockedImage.gameObject.SetActive(lockButton && !isOffline);
      refs.automatchButton.offlineImage.gameObject.SetActive(lockButton && isOffline);
      refs.automatchButton.buttonText.color = (lockButton) ? refs.lockedButtonTextColor : Color.white;
      refs.automatchButton.tooltipComponent.HeadlineText = string.Empty;
      refs.automatchButton.tooltipComponent.TextLocaKey = locaKey;
      refs.automatchButton.tooltipComponent.enabled = lockButton;
    }

    /// <summary>
    /// Singleplayer only ever shows the locked image.
    /// </summary>
    public void LockSinglePlayerButton(bool lockButton, string locaKey)
    {
      refs.singleplayerButton.lockedImage.gameObject.SetActive(lockButton);
      refs.singleplayerButton.buttonText.color = (lockButton) ? refs.lockedButtonTextColor : Color.white;
      refs.singleplayerButton.tooltipComponent.HeadlineText = string.Empty;
      refs.singleplayerButton.tooltipComponent.TextLocaKey = locaKey;
      refs.singleplayerButton.tooltipComponent.enabled = lockButton;
    }

    /// <summary>
    /// The Enable methods deactivate the whole button object. The SetInteractable methods keep the
    /// button visible but not clickable.
    /// </summary>
    public void EnableSinglePlayerButton(bool buttonEnabled)
    {
      refs.singleplayerButton.button.gameObject.SetActive(buttonEnabled);
    }

    public void EnableFreeMatchButton(bool buttonEnabled)
    {
      refs.freematchButton.button.gameObject.SetActive(buttonEnabled);
    }

    public void EnableAutoMatchButton(bool buttonEnabled)
    {
      refs.automatchButton.button.gameObject.SetActive(buttonEnabled);
    }

    public void EnableCustomMatchButton(bool buttonEnabled)
    {
      refs.custommatchButton.button.gameObject.SetActive(buttonEnabled);
    }

    public void SetInteractableAutoMatchButton(bool buttonEnabled)
    {
      refs.automatchButton.button.interactable = buttonEnabled;
    }

    public void SetInteractableCustomMatchButton(bool buttonEnabled)
    {
      refs.custommatchButton.button.interactable = buttonEnabled;
    }

    public void EnableTutorialButton(bool buttonEnabled)
    {
      refs.tutorialButton.button.gameObject.SetActive(buttonEnabled);
    }

    /// <summary>
    /// Asks the local network player's details whether the expansion is owned.
    /// </summary>
    private bool HasExpansion( ExpansionsEnum exp )
    {
      return Common.Net.CommonNetworking.Instance.LocalPlayer.Details.HasExpansion( exp );
    }

    public void SetDefaultFreeMatchLocaKey()
    {
      // Returns silently if called before Show has set refs.
      if ( refs == null )
      {
        return;
      }

      refs.freematchButton.buttonText.text = new LString( "mainmenu_select_quickmatch_btn" );
    }

    public void SetCustomFreeMatchLocaKey(string locaKey)
    {
      if ( refs == null )
      {
        return;
      }

      // locaKey is a localization key, not display text.
      refs.freematchButton.buttonText.text = new LString( locaKey );      
    }
  }
}
