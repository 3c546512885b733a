/*
 * Lists every item at once as a single unpaged set of entries.
 */
namespace GameHub.Screens
{
  internal class PlayerStatisticsItemsPanelMobile : PlayerStatisticsItemsPanelBase
  {
    protected override void CreateItemEntries()
    {
      foreach (Common.AvatarSetup.Item i in this.allItems)
        this.CreateProductEntry(i);
    }
  }
}
