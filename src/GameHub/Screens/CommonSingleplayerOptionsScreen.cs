/*
 * Drives the singleplayer match-options screen. Show looks up optionsRefs and fills the scenario
 * text from the game info held by ScenarioSetupComponent. SetupFromGameInfo sets victory points
 * from the first scenario's default, with disableEvents raised for the duration. SetScenarioText
 * fills the description, the almanac special rules and the scenario image, and falls back to the
 * "mail_unknown" text when the scenario name is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic;
using Common.PlayerAccount.Almanac;
using Common.Unity;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
  public class CommonSingleplayerOptionsReferences : BaseCustomizableMatchReferences
  {
    public Image            scenarioImage;
    public LocalizedTextComponent descriptionText;
    public LocalizedTextComponent specialRulesText;
    public GameObject       gameOptionsBlocked;
    public CanvasGroup      gameOptionsBlockedCanvasGroup;
  }

  public class CommonSingleplayerOptionsScreen : BaseCustomizableMatchScreen
  {
    private CommonSingleplayerOptionsReferences optionsRefs;

    public bool GetTurnTimeEnabled()
    {
      // Returns false before Show has set optionsRefs.
      return optionsRefs != null ? optionsRefs.turnTimerToggle.isOn : false;
    }

    public override void Show(Action onDone = null)
    {
      base.Show(onDone);
      optionsRefs = screenInstance.GetComponentInChildren<CommonSingleplayerOptionsReferences>();

      // get the selected scenarios from GameInfo
      var gameInfo = ScenarioSetupComponent.Instance.GameInfo;
      SetScenarioText(gameInfo.SelectedScenarios);

    }

    public override void SetupFromGameInfo(GameInformation gameInfo)
    {
      base.SetupFromGameInfo(gameInfo);

      disableEvents = true;

      string scenarioName = string.Empty;
      // A null or empty selection becomes an empty name. If no scenario matches it, the victory
      // points are left untouched.
      if (gameInfo.SelectedScenarios != null)
      {
        scenarioName = gameInfo.SelectedScenarios.FirstOrDefault() ?? string.Empty;
      }
      ScenarioSetup scenario = ScenarioSetupCollection.Instance.GetScenarioByName(scenarioName);
      if (scenario != null)
      {
        int vp = scenario.DefaultVictoryPoints;
        SetVictoryPoints(vp, gameInfo.VictoryPoints);
      }
      disableEvents = false;
    }

    ///  <summary>
    ///  Sets the scenario text. in the lower right corner
    ///  </summary>
    public void SetScenarioText(IEnumerable<string> selected)
    {
      // Display only the first one
      var enumerator = selected.GetEnumerator();
      enumerator.MoveNext();
      var scenarioName = enumerator.Current;
      // The localization key is "mainmenu_scenario_" followed by the first scenario name.
      LString t = new LString("mainmenu_scenario_" + enumerator.Current);
      optionsRefs.scenarioFilterText.text = t;

      var scenario = ScenarioSetupCollection.Instance.GetScenarioByName(scenarioName);

      if (scenario != null)
      {
        if (optionsRefs.descriptionText != null)
        {
          optionsRefs.descriptionText.text = new LString(scenario.DescriptionTextKey);
        }

        // The special-rules text comes from the almanac entry that matches the scenario's
        // AlmanacID.
        Entry entry = MonoBehaviourSingleton<AlmanacController>.Instance.GetEntryByID(scenario.AlmanacID);

        optionsRefs.specialRulesText.text = entry.Text;
        optionsRefs.scenarioImage.gameObject.SetActive(true);
        optionsRefs.scenarioImage.sprite = scenario.DescriptionSprite;
      }
      else
      {
        // The fallback shows the unknown text in both fields and activates the image without
        // assigning a sprite, so the image keeps its current sprite.
        var unknownLstr = new LString("mail_unknown");
        if (optionsRefs.descriptionText != null)
        {
          optionsRefs.descriptionText.text = unknownLstr;
        }
        optionsRefs.specialRulesText.text = unknownLstr;
        optionsRefs.scenarioImage.gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// Shows the overlay and disables the options group together. No tooltip is involved.
    /// </summary>
    public void SetGameOptionsBlocked(bool blocked)
    {
      optionsRefs.gameOptionsBlocked.SetActive(blocked);
      optionsRefs.gameOptionsBlockedCanvasGroup.interactable = !blocked;
    }
  }
}
