/*
 * Shows avatar or board items as cloned entries, tracks which one is selected, and keeps an item
 * colour panel and the main menu's avatar display and board piece preview in step with that
 * selection. Setup stores the category, items and selection. Show clears old entries and calls
 * CreatePage, which animates out any previous entries, lets a subclass fill CreateItemEntries
 * through CreateProductEntry, then animates the new entries in. Entry toggles feed OnItemToggled,
 * which reads the selection back from the entries and raises OnItemSelected; colour picks are
 * forwarded as OnColorSelected.
 */
namespace GameHub.Screens
{
  using Common.AvatarSetup;
  using Common.Net;
  using Common.Unity.Utilities;
  using GameHub.Misc.ScreenAnimation;
  using System;
  using System.Collections.Generic;
  using UnityEngine;

  public class PlayerStatisticsItemsPanelBase : BasePanel
  {
    [SerializeField]
    private ScreenElementsAnimationController itemAnimationController;
    [SerializeField]
    private AvatarItemUIEntry entryOriginal;
    [SerializeField]
    private ItemColorPanel colorPanel;
    [SerializeField]
    private GameObject itemContainer;

    /// <summary>
    /// The last pair reported through OnItemSelected, used to drop repeated reports of the same
    /// entry and state.
    /// </summary>
    protected bool lastToggled;
    protected AvatarItemUIEntry lastToggledItem;
    /// <summary>
    /// Entries on screen, all clones of entryOriginal; Clear destroys them and empties the list.
    /// </summary>
    protected List<AvatarItemUIEntry> currentEntries = new List<AvatarItemUIEntry>();
    protected Categories currentCat;
    protected List<Item> allItems = new List<Item>();

    public event Action<Item, bool> OnItemSelected;
    public event Action<ItemColor> OnColorSelected;

    public Item SelectedItem { get; private set; }

    protected override void Awake()
    {
      base.Awake();
      this.SelectedItem = null;
      // The template stays hidden; only the clones made by CreateProductEntry are shown.
      this.entryOriginal.gameObject.SetActive(false);
      this.colorPanel.OnColorSelected += new System.Action<ItemColorEntry>(this.OnItemColorSelected);
      this.SetColorPanelVisible();
    }

    public virtual void Setup(PlayerDetails details, Categories cat, List<Item> items, List<ItemColor> colors, Item selected)
    {
      // The previous category, compared below with the new one to decide whether to swap between
      // the avatar and the board preview.
      Categories currentCat = this.currentCat;
      this.currentCat = cat;
      this.SelectedItem = selected;
      this.allItems = items;
      // Only existing entries are refreshed while shown; a hidden panel rebuilds them on its next
      // Show.
      if (this.IsShowing)
        this.UpdatePanel();
      this.colorPanel.Setup(details, cat, colors, this.SelectedItem);
      this.SetColorPanelVisible();
      bool flag1 = currentCat == Categories.BoardPieces || currentCat == Categories.BoardTable;
      bool flag2 = cat == Categories.BoardPieces || cat == Categories.BoardTable;
      // Entering a board category while an avatar player exists hides the avatar, then shows the
      // board preview from its callback. Board to board shows the new item directly. Board to
      // non-board hides the board item, then shows the avatar. Entering a board category with no
      // avatar player, or moving between non-board categories, changes nothing.
      if (flag2 && MonoBehaviourSingleton<MainMenu>.Instance.AvatarDisplay.Player != null)
        MonoBehaviourSingleton<MainMenu>.Instance.AvatarDisplay.HideAvatar(true, (Action) (() => MonoBehaviourSingleton<MainMenu>.Instance.BoardPiecePreview.Show(this.SelectedItem)));
      else if (flag2 && flag1)
      {
        MonoBehaviourSingleton<MainMenu>.Instance.BoardPiecePreview.Show(this.SelectedItem);
      }
      else
      {
        if (flag2 || !flag1)
          return;
        MonoBehaviourSingleton<MainMenu>.Instance.BoardPiecePreview.HideBoardItem((Action) (() => MonoBehaviourSingleton<MainMenu>.Instance.AvatarDisplay.ShowAvatar(details, (Action) null)));
      }
    }

    public void UpdatePanel()
    {
      foreach (AvatarItemUIEntry avatarItemUiEntry1 in this.currentEntries)
      {
        AvatarItemUIEntry e = avatarItemUiEntry1;
        // Items are matched by Id; an entry whose item is no longer in allItems gets null from
        // Find.
        Item avatarItem = this.allItems.Find((Predicate<Item>) (item => item.Id == e.Item.Id));
        e.UpdateEntry(avatarItem, this.SelectedItem);
      }
    }

    public override void Show(Action onDone = null)
    {
      base.Show(onDone);
      // Clearing first leaves currentEntries empty, so CreatePage builds at once without the hide
      // animation.
      this.Clear();
      this.CreatePage(new Action(this.OnPageCreated));
    }

    protected virtual void OnPageCreated()
    {
      this.SetColorPanelVisible();
      // The item container is hidden when the category has no items.
      this.itemContainer.SetActive(this.allItems.Count > 0);
    }

    protected void CreatePage(Action onDone = null)
    {
      // Existing entries are animated out before they are destroyed and rebuilt.
      if (this.currentEntries.Count > 0)
        this.itemAnimationController.Hide((Action) (() =>
        {
          this.Clear();
          this.CreateAndShow(onDone);
        }));
      else
        this.CreateAndShow(onDone);
    }

    private void CreateAndShow(Action onDone)
    {
      this.CreateItemEntries();
      this.itemAnimationController.Show(onDone, true);
      // This runs after the entries exist, because visibility depends on whether the selected item
      // has an entry.
      this.SetColorPanelVisible();
    }

    /// <summary>
    /// Hook for subclasses to add entries through CreateProductEntry; the base adds none.
    /// </summary>
    protected virtual void CreateItemEntries()
    {
    }

    private void Clear()
    {
      foreach (AvatarItemUIEntry currentEntry in this.currentEntries)
        UnityEngine.Object.Destroy((UnityEngine.Object) currentEntry.gameObject);
      this.currentEntries.Clear();
    }

    protected void CreateProductEntry(Item i)
    {
      AvatarItemUIEntry avatarItemUiEntry = UnityEngine.Object.Instantiate<AvatarItemUIEntry>(this.entryOriginal);
      avatarItemUiEntry.gameObject.SetActive(true);
      // The clone is parented beside the template, then its local scale is reset to one, since
      // SetParent keeps world scale by default.
      avatarItemUiEntry.transform.SetParent(this.entryOriginal.transform.parent);
      avatarItemUiEntry.transform.localScale = UnityEngine.Vector3.one;
      avatarItemUiEntry.Setup(i, this.currentCat, this.SelectedItem);
      avatarItemUiEntry.OnItemSelected += new Action<AvatarItemUIEntry, bool>(this.OnItemToggled);
      this.currentEntries.Add(avatarItemUiEntry);
    }

    private void SetColorPanelVisible()
    {
      bool flag = this.SelectedItem != null && (UnityEngine.Object) this.currentEntries.Find((Predicate<AvatarItemUIEntry>) (i => i.Item.Id == this.SelectedItem.Id)) != (UnityEngine.Object) null;
      // Eye and Skin always show the colour panel; other categories show it only when the selected
      // item has an entry on screen.
      if (this.currentEntries.Count >= 1 && flag || (this.currentCat == Categories.Eye || this.currentCat == Categories.Skin))
        this.colorPanel.Show(this.SelectedItem);
      else
        this.colorPanel.Hide();
    }

    private void OnItemColorSelected(ItemColorEntry itemColor)
    {
      if (this.OnColorSelected == null)
        return;
      this.OnColorSelected(itemColor.Color);
    }

    private void OnItemToggled(AvatarItemUIEntry i, bool toggled)
    {
      // The selection is read from the entries, not from the event. If any entry is toggled, it is
      // reported as selected with toggled true, even when another entry raised the event. If none
      // is, SelectedItem becomes null and the raising entry is reported with its own state.
      AvatarItemUIEntry avatarItemUiEntry = this.currentEntries.Find((Predicate<AvatarItemUIEntry>) (e => e.IsToggled));
      if ((UnityEngine.Object) avatarItemUiEntry != (UnityEngine.Object) null)
      {
        this.SelectedItem = avatarItemUiEntry.Item;
        i = avatarItemUiEntry;
        toggled = true;
      }
      else
        this.SelectedItem = (Item) null;
      // Only a change from the last reported pair is raised. The pair is stored only when a
      // listener exists, so a later subscriber still gets the next report.
      if ((UnityEngine.Object) this.lastToggledItem != (UnityEngine.Object) i || this.lastToggled != toggled)
      {
        if (this.OnItemSelected != null)
        {
          this.lastToggledItem = i;
          this.lastToggled = toggled;
          this.OnItemSelected(i.Item, toggled);
        }
      }
      this.SetColorPanelVisible();
    }
  }
}
