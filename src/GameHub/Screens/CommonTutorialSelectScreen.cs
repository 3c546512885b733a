/*
 * Lists tutorial scenarios as entries cloned from a prefab and marks the ones already finished.
 * When an entry starts its chapter, StartTutorialClickEvent is raised with that entry's
 * ScenarioSetup. Show hides the prefab template and unchecks all entries, AddScenarios fills the
 * list, and ResetScenarios destroys it.
 */
using System;
using System.Collections.Generic;
using Common.Tutorials;
using Common.Unity;
using GameHub.Misc;
using Common.GameLogic.Model;
using Common.Net;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityGameBase.Core.XUI.Button;

namespace GameHub.Screens
{
	public class CommonTutorialSelectReferences : BaseMainMenuReferences
	{
		public ScrollRect tutorialScrollRect;
		public Transform tutorialPanel;
		public TutorialEntry tutorialEntryPrefab;
	    public ToggleGroup toggleGroup;
	}

	public class CommonTutorialSelectScreen : BaseMainMenuScreen
	{
		CommonTutorialSelectReferences refs;
	    /// <summary>
	    /// Entries build up across Show calls until ResetScenarios destroys and clears them.
	    /// </summary>
	    List<TutorialEntry> entries = new List<TutorialEntry>();

	    public event Action<ScenarioSetup> StartTutorialClickEvent;

        void OnBackButtonClicked()
        {
            DisableAllToggles();
        }

        void DisableAllToggles()
        {
            foreach (TutorialEntry tutorialEntry in entries)
            {
                tutorialEntry.SetToggle(false);
            }
        }

        public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			refs = screenInstance.GetComponentInChildren<CommonTutorialSelectReferences>();
			refs.tutorialEntryPrefab.gameObject.SetActive(false);
		    DisableAllToggles();
		}
		
		public override void Hide(Action onDone = null)
		{
			base.Hide(onDone);
		}

	    void SendStartTutorialClickEvent(ScenarioSetup scenarioName)
        {
            StartTutorialClickEvent?.Invoke(scenarioName);
        }

		public void AddScenarios(ScenarioSetup[] scenarioSetups, GameType gameType, ExpansionsEnum expansion)
		{
			List<bool> finishList = TriggeredTutorials.Instance.GetFinishedTutorialList(expansion);
			for (int i = 0; i < scenarioSetups.Length; ++i)
			{
				ScenarioSetup scenario = scenarioSetups[i];
                bool isDone = false;
			    // Finish flags line up with scenarios by index; a null or shorter list leaves the
			    // rest unfinished, so five scenarios with three flags leave the last two open.
			    if (finishList != null && finishList.Count > i)
			        isDone = finishList[i];

                AddScenario(scenario, gameType, isDone);
			}
			// In Unity, 1 is the top of the vertical scroll range, so the list opens at its first
			// entry.
			refs.tutorialScrollRect.verticalNormalizedPosition = 1;
		}
		
		public void AddScenario(ScenarioSetup setup, GameType gameType, bool isDone)
		{
			Transform btn = Instantiate(refs.tutorialEntryPrefab).transform;
			// The clone has to be activated because Show deactivates the template it was copied
			// from; SetParent with false keeps the prefab's local layout.
			btn.gameObject.SetActive(true);
			Transform panel = refs.tutorialPanel;
			btn.SetParent(panel, false);
			TutorialEntry entry = btn.GetComponent<TutorialEntry>();
			entry.Setup(setup, gameType, isDone);
		    entry.StartChapter += OnStart;
		    entries.Add(entry);
        }

		void OnStart(TutorialEntry entry)
		{
		    SendStartTutorialClickEvent(entry.TutorialSetup);
		}

		public void ResetScenarios()
		{
			foreach (TutorialEntry entry in entries)
			{
				Destroy(entry.gameObject);
			}
            entries.Clear();
        }
	}
}
