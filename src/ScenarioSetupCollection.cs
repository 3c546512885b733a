/*
 * Catalogue of scenario setups, grouped by expansion with separate tutorial lists, filled in the
 * inspector and reached through a static Instance set in Start. GetScenariosForExpansion builds a
 * new array for one expansion. It chooses the tutorial or regular list, adds the combined CakSf
 * scenarios only when the player checks pass, and drops test setups. GetScenarioByName searches
 * the regular lists of every expansion in enum order and returns the first name match.
 */
using System.Collections.Generic;
using Common.Net;
using Common.Unity;
using UnityEngine;

public class ScenarioSetupCollection : MonoBehaviour
{
    [SerializeField]
    int savegameVersionNumber;

    [SerializeField]
    ScenarioSetup[] cyrevioScenarios;

    [SerializeField]
    ScenarioSetup[] cakScenarios;

    [SerializeField]
    ScenarioSetup[] seafarerScenarios;

    [SerializeField]
    ScenarioSetup[] cakSfScenarios;

    [SerializeField]
    ScenarioSetup[] rivalsScenarios;

    [SerializeField]
    ScenarioSetup[] cyrevioTutorialScenarios;

    [SerializeField]
    ScenarioSetup[] sfTutorialScenarios;

    [SerializeField]
    ScenarioSetup[] cakTutorialScenarios;

    public int SavegameVersionNumber
    {
        get { return this.savegameVersionNumber; }
    }

    public ScenarioSetup[] CyrevioScenarios
    {
        get { return this.cyrevioScenarios; }
    }

    public ScenarioSetup[] CakScenarios
    {
        get { return this.cakScenarios; }
    }

    public ScenarioSetup[] SeafarerScenarios
    {
        get { return this.seafarerScenarios; }
    }

    public ScenarioSetup[] CakSfScenarios
    {
        get { return this.cakSfScenarios; }
    }

    public ScenarioSetup[] RivalsScenarios
    {
        get { return this.rivalsScenarios; }
    }

    public ScenarioSetup[] CyrevioTutorialScenarios
    {
        get { return this.cyrevioTutorialScenarios; }
    }

    public ScenarioSetup[] SfTutorialScenarios
    {
        get { return this.sfTutorialScenarios; }
    }

    public ScenarioSetup[] CakTutorialScenarios
    {
        get { return this.cakTutorialScenarios; }
    }

    /// <summary>
    /// Set in Start, so it is null before this component's Start has run; a later instance's Start
    /// replaces it.
    /// </summary>
    public static ScenarioSetupCollection Instance { get; private set; }

    private void Start()
    {
        Instance = this;
    }

    public ScenarioSetup[] GetScenariosForExpansion(ExpansionsEnum expansion, bool tutorialOnly = false, List<PlayerDetails> excludePlayersCakSf = null)
    {
        var allScenarios = new List<ScenarioSetup>();

        switch (expansion)
        {
            case ExpansionsEnum.CyrevioArrivalAtCyrevio:
                // Only the first regular Cyrevio scenario is used, which requires that array to be
                // non-empty. It can still be dropped by the test-setup filter below, leaving an
                // empty result.
                allScenarios.Add(CyrevioScenarios[0]);
                break;
            case ExpansionsEnum.CyrevioBaseGame:
                if (tutorialOnly)
                {
                    allScenarios.AddRange(CyrevioTutorialScenarios);
                }
                else
                {
                    allScenarios.AddRange(CyrevioScenarios);
                }
                break;
            case ExpansionsEnum.CyrevioCitiesAndKnights:
                if (tutorialOnly)
                {
                    allScenarios.AddRange(CakTutorialScenarios);
                }
                else
                {
                    allScenarios.AddRange(CakScenarios);

                    // The local player is checked only for Seafarer. Each player in the given list
                    // must own both Cities and Knights and Seafarer. For example, if one of three
                    // players lacks Seafarer, FindAll returns one player, the flag becomes false
                    // and no CakSf scenarios are added. A null list skips the per-player check.
                    var hasSeafarerCakSf = CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(ExpansionsEnum.CyrevioSeafarer);
                    if (excludePlayersCakSf != null)
                    {
                        var cakSfPlayersExcluded = excludePlayersCakSf.FindAll(p => !p.HasExpansions(ExpansionsEnum.CyrevioCitiesAndKnights, ExpansionsEnum.CyrevioSeafarer));
                        hasSeafarerCakSf &= (cakSfPlayersExcluded.Count == 0);
                    }
                    if (hasSeafarerCakSf)
                    {
                        allScenarios.AddRange(CakSfScenarios);
                    }
                }
                break;
            case ExpansionsEnum.CyrevioSeafarer:
                if (tutorialOnly)
                {
                    allScenarios.AddRange(SfTutorialScenarios);
                }
                else
                {
                    allScenarios.AddRange(SeafarerScenarios);
                }
                break;
            // All three Rivals expansions share one list, and tutorialOnly has no effect for them
            // or for ArrivalAtCyrevio. An expansion with no case returns an empty array.
            case ExpansionsEnum.RivalsBaseGame:
            case ExpansionsEnum.RivalsAgeOfDarkness:
            case ExpansionsEnum.RivalsAgeOfEnlightenment:
                allScenarios.AddRange(RivalsScenarios);
                break;
        }

        // Test setups are removed in every case, after all lists have been gathered.
        allScenarios.RemoveAll(sc => sc.IsTestSetup);

        return allScenarios.ToArray();
    }

    public ScenarioSetup GetScenarioByName(string scenarioName)
    {

        // tutorialOnly is always false here, so scenarios that appear only in tutorial lists are
        // never found. The Cities and Knights pass still reads the local player's expansions to
        // decide on CakSf scenarios. Names are compared case-sensitively, and null is returned
        // when nothing matches.
        foreach (var expType in System.Enum.GetValues(typeof(ExpansionsEnum)))
        {
            var scenarios = GetScenariosForExpansion((ExpansionsEnum)(int)expType, false, null);

            foreach (var sc in scenarios)
            {
                if (sc.ScenarioName.Equals(scenarioName))
                    return sc;
            }
        }

        return null;
    }
}
