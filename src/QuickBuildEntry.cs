/*
 * Builds one row of the quick-build list for a single candidate. Fill stores the candidate and
 * sets its localized label and optional value fields. It then shows either a plain icon or a
 * city-improvement level display, colours the border by whether the candidate can be built, and
 * creates one resource row per needed resource. Clicking the button hands the stored candidate to
 * QuickBuildMenu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cyrevio.GamePieceManagement;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Model;

[Serializable]
public class QuickBuildEntry : MonoBehaviour
{
    [SerializeField]
    private GameObject resourcePrefab;
    [SerializeField]
    private LocalizedTextComponent text;
    [SerializeField]
    private QuickBuildCityImprovement quickBuildCityImprovement;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Transform cityImprovement;
    [SerializeField]
    private Button entryButton;
    [SerializeField]
    private Color redColor;
    [SerializeField]
    private Color greenColor;

    [Header("Optional")]
    [SerializeField]
    private LocalizedTextComponent leftValue;
    [SerializeField]
    private LocalizedTextComponent rightValue;
    [SerializeField]
    private Image border;

    /// <summary>
    /// Set by Fill. OnClick and EntryHasCorrectType read it, so Fill must run before either of
    /// them.
    /// </summary>
    private Candidate candidate;
    /// <summary>
    /// Resource rows from the last Fill. They are destroyed at the start of each Fill so rows do
    /// not pile up across refills.
    /// </summary>
    private List<QuickBuildResourceEntryBase> entries = new List<QuickBuildResourceEntryBase>();

    public void Fill(Candidate candidate)
    {
        Clear();

        this.candidate = candidate;

        var label = new LString(candidate.lokaKey).ToString();

        // When both optional value fields exist, the values go into them. Otherwise, on desktop
        // and for non-improvement candidates, the two values are appended to the label in
        // parentheses with no separator between them.
        if (leftValue != null && rightValue != null)
        {
            leftValue.text = candidate.leftValue;
            rightValue.text = candidate.rightValue;
        }
        else if (candidate.isCityImprovement == false && GameRoot.IsDesktop() == true)
        {
            label = label + " (" + candidate.leftValue + candidate.rightValue + ")";
        }

        this.text.text = label;

        if (candidate.isCityImprovement)
        {
            SetCityImprovementsIcon();
        }
        else
        {
            SetIcon();
        }

        if (border != null)
        {
            if (candidate.canBuild)
            {
                border.color = greenColor;
            }
            else
            {
                border.color = redColor;
            }
        }
        CreateResourceEntries();
    }
    
    private void SetIcon()
    {
        this.cityImprovement.gameObject.SetActive(false);
        this.icon.gameObject.SetActive(true);

        this.icon.sprite = CandidateTypeToIconMapping.Instance[candidate.buildType];
    }

    internal RectTransform GetButtonRect()
    {
        RectTransform rectTransform = entryButton.GetComponent<RectTransform>();
        return rectTransform;
    }

    public bool EntryHasCorrectType(Candidate.CandidateType candiType, CityImprovementType improvement)
    {
        if (candidate.buildType == candiType)
        {
            // For UpgradeCity the improvement type must also match; other types match on build
            // type alone.
            if (candiType == Candidate.CandidateType.UpgradeCity)
            {
                return candidate.cityImprovementType == improvement;
            }
            return true;
        }
        return false;
    }

    private void SetCityImprovementsIcon()
    {
        this.cityImprovement.gameObject.SetActive(true);
        this.icon.gameObject.SetActive(false);

        this.quickBuildCityImprovement.SetColor(QuickBuildMenu.Instance.GetCityImprovementColor(candidate.cityImprovementType));
        this.quickBuildCityImprovement.SetLevel(candidate.cityImprovementLevel);
    }

    public void OnClick()
    {
        QuickBuildMenu.Instance.OnClickOnCandidate(candidate);
    }

    private void Clear()
    {
        foreach (var entry in entries)
        {
            GameObject.Destroy(entry.gameObject);            
        }

        entries.Clear();
    }

    private void CreateResourceEntries()
    {
        if (candidate.neededResources == null)
        {
            return;
        }

        // Only resources with an amount above zero get a row.
        List<KeyValuePair<ResourceIndex, Double>> list = candidate.neededResources.ToEntriesGreaterZero();

        foreach (var pair in list)
        {            
            var prefabEntry = GameObject.Instantiate(resourcePrefab);
            QuickBuildResourceEntryBase entry = prefabEntry.GetComponent<QuickBuildResourceEntryBase>();

            var needed = pair.Value;
            var given = candidate.givenResources[pair.Key];
            // A row turns red when more is needed than the candidate holds. For example, needed 2
            // and given 1 gives red, while needed 2 and given 2 gives green.
            var color = needed > given ? redColor : greenColor;

            var icon = Common.Unity.Utilities.MonoBehaviourSingleton<Common.Unity.ResourceToIconMapping>.Instance.GetIconForResourceIndex(pair.Key);

            entry.SetResources(icon, needed, given, color);

            prefabEntry.SetActive(true);
            // Clones go under the same parent as the template, which stays hidden after Start.
            prefabEntry.transform.SetParent(resourcePrefab.transform.parent, true);
            entries.Add(entry);
        }
    }

    private void Start()
    {
        // Hides the template so that only the clones are visible, and wires the button's click to
        // OnClick.
        this.resourcePrefab.SetActive(false);
        entryButton.onClick.AddListener(OnClick);
    }
}
