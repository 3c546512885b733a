/*
 * Splits the item list into pages on desktop, sized by screen aspect ratio, with a row of page
 * toggles to move between them. Setup must run before Show, because Show computes the page count
 * and start page from the page size Setup picks. CreateItemEntries builds only the current page.
 * After the first build, OnPageCreated creates the toggles. A toggle click changes pageIdx and
 * rebuilds the entries through CreatePage without recreating the toggles.
 */
namespace GameHub.Screens
{
  using System;
  using System.Collections.Generic;
  using UnityEngine;
  using UnityGameBase.Core.XUI;

  public class PlayerStatisticsItemsPanelDesktop : PlayerStatisticsItemsPanelBase
  {
    /// <summary>
    /// Page sizes that Setup picks between by aspect ratio; the values here are defaults that the
    /// Inspector can override.
    /// </summary>
    [SerializeField]
    private int itemsPerPage16_9 = 5;
    [SerializeField]
    private int itemsPerPage4_3 = 4;
    [SerializeField]
    private Toggle pagingTogglePrefab;
    [SerializeField]
    private GameObject pagingPanel;
    /// <summary>
    /// One toggle per page, cloned from pagingTogglePrefab; pageIdx is zero-based.
    /// </summary>
    private List<Toggle> pageToggles = new List<Toggle>();
    private int currentItemsPerPage;
    private int pageIdx;
    private int pageCount;

    protected override void Awake()
    {
      this.pagingTogglePrefab.gameObject.SetActive(false);
      this.pagingPanel.SetActive(false);
      base.Awake();
    }

    public override void Setup(Common.Net.PlayerDetails details, Common.AvatarSetup.Categories cat, List<Common.AvatarSetup.Item> items, List<Common.AvatarSetup.ItemColor> colors, Common.AvatarSetup.Item selected)
    {
      // Ratios below 1.75 use the 4:3 size. For example, 1024x768 gives 1.33, so 4 items by
      // default, and 1920x1080 gives 1.78, so 5 items. A 16:10 screen (1.6) also counts as 4:3.
      this.currentItemsPerPage = (float) Screen.width / (float) Screen.height < 1.75 ? this.itemsPerPage4_3 : this.itemsPerPage16_9;
      base.Setup(details, cat, items, colors, selected);
    }

    public override void Show(Action onDone = null)
    {
      this.ResetPageValues();
      base.Show(onDone);
    }

    private void ResetPageValues()
    {
      this.pageIdx = 0;
      // Ceiling division: 11 items at 5 per page gives 2 full pages plus a remainder of 1, so 3
      // pages.
      this.pageCount = this.allItems.Count / this.currentItemsPerPage;
      if (this.allItems.Count % this.currentItemsPerPage > 0)
        ++this.pageCount;
      if (this.SelectedItem == null)
        return;
      int num = this.allItems.FindIndex((Predicate<Common.AvatarSetup.Item>) (i => i.Id == this.SelectedItem.Id));
      // Opens on the page that holds the selected item: index 7 at 5 per page gives page 1. A
      // missing item, or one on the first page, keeps page 0.
      if (num <= -1 || num < this.currentItemsPerPage)
        return;
      this.pageIdx = num / this.currentItemsPerPage;
    }

    protected override void OnPageCreated()
    {
      this.CreatePagingToggles();
      this.SetPagingPanel();
      base.OnPageCreated();
    }

    protected override void CreateItemEntries()
    {
      // Takes the current page's slice, capped at the end of the list: page 2 of 11 items at 5 per
      // page covers index 10 only.
      int index1 = this.pageIdx * this.currentItemsPerPage;
      int num = index1 + this.currentItemsPerPage;
      if (num > this.allItems.Count)
        num = this.allItems.Count;
      for (int index2 = index1; index2 < num; ++index2)
        this.CreateProductEntry(this.allItems[index2]);
    }

    private void CreatePagingToggles()
    {
      // On mobile no toggles are made and the paging panel keeps its state.
      if (GameRoot.IsMobile())
        return;
      this.pagingPanel.SetActive(this.allItems.Count > this.currentItemsPerPage);
      foreach (Toggle pageToggle in this.pageToggles)
        UnityEngine.Object.Destroy((UnityEngine.Object) pageToggle.gameObject);
      this.pageToggles.Clear();
      if (this.pageCount <= 1)
        return;
      for (int index = 0; index < this.pageCount; ++index)
      {
        Toggle toggle = UnityEngine.Object.Instantiate<Toggle>(this.pagingTogglePrefab);
        toggle.gameObject.SetActive(true);
        toggle.transform.SetParent(this.pagingTogglePrefab.transform.parent);
        toggle.transform.localScale = UnityEngine.Vector3.one;
        toggle.SetToggleIsOn(index == this.pageIdx, true);
        // A per-iteration copy, so each listener keeps its own page number rather than the final
        // loop value.
        int copyIdx = index;
        toggle.onValueChanged.AddListener((UnityEngine.Events.UnityAction<bool>) (toggled =>
        {
          // Ignores the old toggle's off event and any click on the page already shown.
          if (!toggled || this.pageIdx == copyIdx)
            return;
          this.pageIdx = copyIdx;
          this.SetPagingPanel();
          // With a null onDone, OnPageCreated is not rerun, so the toggles are kept and only the
          // entries are rebuilt.
          this.CreatePage((Action) null);
        }));
        this.pageToggles.Add(toggle);
      }
    }

    private void SetPagingPanel()
    {
      for (int index = 0; index < this.pageToggles.Count; ++index)
      {
        Toggle pageToggle = this.pageToggles[index];
        pageToggle.SetToggleIsOn(index == this.pageIdx, true);
      }
    }
  }
}
