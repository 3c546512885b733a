/*
 * Holds Inspector-assigned links from the player statistics screen to its name label, purchase
 * button and its animation, tab and item-category toggles, sub-panels and achievements button, and
 * adds no behaviour of its own.
 */
namespace GameHub.Screens
{
  using GameHub.Misc.ScreenAnimation;
  using UnityEngine;
  using UnityGameBase.Core.XUI;

  public class PlayerStatisticsReferences : BaseMainMenuReferences
  {
    public LocalizedTextComponent playerName;
    public Button purchaseButton;
    public ScreenElementsAnimationController purchaseAnimationController;
    public Toggle statisticToggle;
    public Toggle expansionToggle;
    public Toggle achievementToggle;
    public Toggle sexMaleToggle;
    public Toggle sexFemaleToggle;
    public Toggle eyeColorToggle;
    public Toggle skinColorToggle;
    public Toggle headItemsToggle;
    public Toggle beardsItemsToggle;
    public Toggle backItemsToggle;
    public Toggle dressItemsToggle;
    public Toggle collectionItemsToggle;
    public Toggle tableItemsToggle;
    public Toggle gamePieceItemsToggle;
    public PlayerStatisticsPanel playerStatisticsPanel;
    public PlayerStatisticsExpansionPanel playerStatisticsExpansionPanel;
    public PlayerStatisticsAchievementsPanel playerStatisticsAchievementsPanel;
    /// <summary>
    /// Typed as the base panel, so either the paged desktop variant or the mobile variant can be
    /// assigned here.
    /// </summary>
    public PlayerStatisticsItemsPanelBase playerStatisticsItemsPanel;
    public UnityGameBase.Core.XUI.Button gotoAchievementsButton;
    public GameObject gotoAchievementsButtonContainer;
    public LocalizedTextComponent gotoAchievementsText;
  }
}
