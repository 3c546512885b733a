/*
 * Holds the quick-build entry list. Fill destroys the previous entries and clones the entry
 * template once per candidate, keeping the clones so GetUiElement can find an entry's button. On
 * desktop, LateUpdate moves the panel every frame to the screen point of the world position given
 * to SetPosition. Awake publishes the component as the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickBuildContainer : MonoBehaviour
{
    [SerializeField]
    private GameObject quickBuilEntryPrefab;
    [SerializeField]
    private Transform quickBuilEntryParent;
    [SerializeField]
    private Transform quickBuilContent;

    /// <summary>
    /// Null until SetPosition is first called, and until then LateUpdate leaves the panel where it
    /// is.
    /// </summary>
    private Vector3? position = null;

    private List<GameObject> entryList = new List<GameObject>();
    
    public static QuickBuildContainer Instance { get; private set; }

    public void SetPosition(Vector3 pos)
    {
        this.position = pos;
        
    }

    private void LateUpdate()
    {
        bool isPC = GameRoot.IsDesktop();
        
        if (isPC == false)
        {
            return;
        }
        
        if (position.HasValue == true)
        {
            // Recomputed every frame from Camera.main, so the panel follows the world point as the
            // camera moves.
            Vector2 screen = RectTransformUtility.WorldToScreenPoint(Camera.main, position.Value);
            (this.transform as RectTransform).position = screen;
        }                
    }

    public void Fill(List<Cyrevio.GamePieceManagement.Candidate> canidates)
    {
        Clear();

        foreach (var  candidate in canidates)
        {
            var entryObj = Instantiate(quickBuilEntryPrefab);
            var entry = entryObj.GetComponent<QuickBuildEntry>();

            entry.Fill(candidate);

            entryObj.SetActive(true);
            // Clones are activated explicitly because Start deactivates the template they copy.
            // Since world position is kept on reparenting, localScale is reset to one afterwards.
            entryObj.transform.SetParent(quickBuilEntryParent, true);
            entryObj.transform.localScale = Vector3.one;

            entryList.Add(entryObj);
        }
    }

    /// <summary>
    /// Returns the button rect of the first entry that matches, or null when no entry matches.
    /// cityType only matters for UpgradeCity and defaults to Science.
    /// </summary>
    internal RectTransform GetUiElement(Cyrevio.GamePieceManagement.Candidate.CandidateType selectType, Cyrevio.GameLogic.Model.CityImprovementType cityType = Cyrevio.GameLogic.Model.CityImprovementType.Science)
    {
        foreach (var entryObj in entryList)
        {
            var entry = entryObj.GetComponent<QuickBuildEntry>();
            if (entry.EntryHasCorrectType(selectType,cityType))
            {
                return entry.GetButtonRect();
            }
        }
        return null;
    }

    private void Clear()
    {
        foreach (var entry in entryList)
        {
            GameObject.Destroy(entry.gameObject);
        }
        entryList.Clear();
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        this.quickBuilEntryPrefab.SetActive(false);
    }

    public int GetEntryCount()
    {
        return entryList != null ? entryList.Count : 0;
    }
}
