using System;
using System.Linq;
using Common.AvatarSetup;
using Common.Net;
using Common.Shop;
using Common.Unity.Utilities;
using Cyrevio.GamePieceManagement;
using GameHub.Misc;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;

namespace GameHub.Screens
{
    public class PlayerStatisticsScreen : BaseMainMenuScreen
    {
        private PlayerStatisticsReferences refs;
        private BasePanel currentPanel;
        private PlayerDetails player;
        private Categories currentCat;

        bool tempEquip;
        bool tempSetColor;
        private static Predicate<Item> bli;

        PlayerDetails LocalPlayer { get { return CommonNetworking.Instance.LocalPlayer.Details; } }

        public static event Action achievementButtonClickedEvent;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<PlayerStatisticsReferences>();
            ResetTogglesAndPanels();
            refs.statisticToggle.onValueChanged.AddListener(OnStatisticToggleChanged);
            refs.expansionToggle.onValueChanged.AddListener(OnExpansionToggleChanged);
            refs.achievementToggle.onValueChanged.AddListener(OnAchievementToggleChanged);
            refs.sexMaleToggle.onValueChanged.AddListener(OnMale);
            refs.sexFemaleToggle.onValueChanged.AddListener(OnFemale);
            SetTogglesState();
            refs.eyeColorToggle.onValueChanged.AddListener(OnEyeColorToggleChanged);
            refs.skinColorToggle.onValueChanged.AddListener(OnSkinColorToggleChanged);
            refs.headItemsToggle.onValueChanged.AddListener(OnHeadItemsToggleChanged);
            refs.beardsItemsToggle.onValueChanged.AddListener(OnBeardsItemsToggleChanged);
            refs.backItemsToggle.onValueChanged.AddListener(OnBackItemsToggleChanged);
            refs.dressItemsToggle.onValueChanged.AddListener(OnDressItemsToggleChanged);
            refs.collectionItemsToggle.onValueChanged.AddListener(OnCollectionItemsToggleChanged);
            refs.tableItemsToggle.onValueChanged.AddListener(OnTableItemsToggleChanged);
            refs.gamePieceItemsToggle.onValueChanged.AddListener(OnGamePieceItemsToggleChanged);

            refs.playerStatisticsAchievementsPanel.OnCancelledEvent += ResetTogglesAndPanels;
            refs.playerStatisticsExpansionPanel.OnCancelledEvent += ResetTogglesAndPanels;
            refs.playerStatisticsPanel.OnCancelledEvent += ResetTogglesAndPanels;
            refs.playerStatisticsItemsPanel.OnCancelledEvent += ResetTogglesAndPanels;
            refs.playerStatisticsItemsPanel.OnItemSelected += OnItemSelected;
            refs.playerStatisticsItemsPanel.OnColorSelected += OnColorSelected;

            refs.purchaseButton.onClick.AddListener(GotoShop);
            SetButtonActive(false, refs.purchaseButton, refs.purchaseAnimationController);

            if (GameRoot.IsMobile())
            {
                refs.gotoAchievementsButton.onClick.AddListener(OnGotoAchievements);
                string text = "Goto Achievements";
                #if UNITY_IOS
                    text = "Game Center";
                #elif UNITY_ANDROID
                    text = "Google Play";
                #endif
                refs.gotoAchievementsText.text = text;
            }

            SetPlayerName();
            CheckTempEquipReset();
        }

        public override void Hide(Action onDone = null)
        {
            refs.statisticToggle.onValueChanged.RemoveListener(OnStatisticToggleChanged);
            refs.expansionToggle.onValueChanged.RemoveListener(OnExpansionToggleChanged);
            refs.achievementToggle.onValueChanged.RemoveListener(OnAchievementToggleChanged);

            refs.playerStatisticsAchievementsPanel.OnCancelledEvent -= ResetTogglesAndPanels;
            refs.playerStatisticsExpansionPanel.OnCancelledEvent -= ResetTogglesAndPanels;
            refs.playerStatisticsPanel.OnCancelledEvent -= ResetTogglesAndPanels;
            refs.playerStatisticsItemsPanel.OnCancelledEvent -= ResetTogglesAndPanels;
            refs.sexMaleToggle.onValueChanged.RemoveListener(OnMale);
            refs.sexFemaleToggle.onValueChanged.RemoveListener(OnFemale);
            refs.tableItemsToggle.onValueChanged.RemoveListener(OnTableItemsToggleChanged);
            refs.gamePieceItemsToggle.onValueChanged.RemoveListener(OnGamePieceItemsToggleChanged);
            refs.eyeColorToggle.onValueChanged.RemoveListener(OnEyeColorToggleChanged);
            refs.skinColorToggle.onValueChanged.RemoveListener(OnSkinColorToggleChanged);
            refs.headItemsToggle.onValueChanged.RemoveListener(OnHeadItemsToggleChanged);
            refs.beardsItemsToggle.onValueChanged.RemoveListener(OnBeardsItemsToggleChanged);
            refs.backItemsToggle.onValueChanged.RemoveListener(OnBackItemsToggleChanged);
            refs.dressItemsToggle.onValueChanged.RemoveListener(OnDressItemsToggleChanged);
            refs.collectionItemsToggle.onValueChanged.RemoveListener(OnCollectionItemsToggleChanged);
            refs.playerStatisticsItemsPanel.OnItemSelected -= OnItemSelected;
            refs.playerStatisticsItemsPanel.OnColorSelected -= OnColorSelected;

            refs.purchaseButton.onClick.RemoveListener(GotoShop);

            if (GameRoot.IsMobile())
            {
                refs.gotoAchievementsButton.onClick.RemoveListener(OnGotoAchievements);
            }

            ResetTogglesAndPanels();

            CheckTempEquipReset();
            base.Hide(onDone);
        }

        public void UpdatePlayerDetails(PlayerDetails playerDetails)
        {
            CheckTempEquipReset();
            this.player = playerDetails;
            SetPlayerName();
            SetTogglesState();

            refs.playerStatisticsAchievementsPanel.Setup(player);
        }

        private void SetButtonActive(bool show, Button button, GameHub.Misc.ScreenAnimation.ScreenElementsAnimationController animationController = null)
        {
            if (animationController != null)
            {
                if (show)
                {
                    animationController.Show();
                }
                else
                {
                    animationController.Hide();
                }
            }
            else
            {
                button.gameObject.SetActive(show);
            }
        }

        private void SetPlayerName()
        {
            if (refs != null)
            {
                refs.playerName.text = (player != null) ? player.Name : new LString("mail_unknown").ToString();
            }
        }

        private void ShowPanel(BasePanel panel, bool enableBackground)
        {
            CheckTempEquipReset();

            BasePanel panelBefore = currentPanel;

            Action callback = () =>
            {
                this.currentPanel = panel;
                if (this.currentPanel != null)
                {
                    if (!currentPanel.IsShowing || currentPanel == panelBefore)
                    {
                        currentPanel.Show();
                    }

                    if (panelBefore == null)
                    {
                        MainMenu.Instance.ShowGamesPanelOnDesktop(false);
                        ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(enableBackground);
                    }
                }
                else if (panelBefore != null) //Hide playerStatistics bg + expansion panel if there is no active panel left
                {
                    MainMenu.Instance.ShowGamesPanelOnDesktop(GameRoot.IsDesktop());
                    ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);
                }
            };

            if (panel != currentPanel && currentPanel != null)
            {
                currentPanel.Hide(callback, false);
            }
            else
            {
                callback();
            }
        }

        private void SetTogglesState()
        {
            bool isLocalPlayer = player == null || player.Id == LocalPlayer.Id;
            refs.beardsItemsToggle.transform.parent.gameObject.SetActive(isLocalPlayer && LocalPlayer.AvatarData.Sex == Sex.Male);
            refs.eyeColorToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.skinColorToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.backItemsToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.dressItemsToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.sexFemaleToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.sexMaleToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.headItemsToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.tableItemsToggle.transform.parent.gameObject.SetActive(isLocalPlayer);
            refs.collectionItemsToggle.transform.parent.gameObject.SetActive(false);
            refs.gamePieceItemsToggle.transform.parent.gameObject.SetActive(isLocalPlayer);

            if (currentPanel == refs.playerStatisticsItemsPanel)
            {
                if (currentCat == Categories.Beard && LocalPlayer.AvatarData.Sex == Sex.Female)
                {
                    HideCurrentPanel();
                }
                else
                {
                    CommonNetworking.Instance.LocalPlayer.AvatarContent.GetItems(currentCat, LocalPlayer.AvatarData.Sex, (items, colors) =>
                    {
                        Item equippedItem = LocalPlayer.AvatarData.EquippedItems.FirstOrDefault(i => i.Category == currentCat);
                        refs.playerStatisticsItemsPanel.Setup(LocalPlayer, currentCat, items, colors, equippedItem);
                    });
                }
            }
        }

        private void CheckToggleOnPanel(Categories cat, PlayerStatisticsItemsPanelBase panel, Toggle toggle)
        {
            SetButtonActive(false, refs.purchaseButton, refs.purchaseAnimationController);
            CheckTempEquipReset();

            if (toggle.isOn)
            {
                currentCat = cat;
                CommonNetworking.Instance.LocalPlayer.AvatarContent.GetItems(currentCat, LocalPlayer.AvatarData.Sex, (items, colors) =>
                {
                    Item equippedItem = LocalPlayer.AvatarData.EquippedItems.FirstOrDefault(i => i.Category == currentCat);

                    panel.Setup(LocalPlayer, currentCat, items, colors, equippedItem);
                    CheckToggleOnPanel(panel, toggle, false);
                });
            }
            else
            {
                CheckToggleOnPanel(panel, toggle, false);
            }
        }

        private void CheckToggleOnPanel(BasePanel panel, Toggle toggle, bool enableBackground = true)
        {
            CheckTempEquipReset();

            //Show current panel
            if (toggle.isOn)
            {
                ShowPanel(panel, enableBackground);
            }
            //Hide current panel
            else if (currentPanel == panel)
            {
                HideCurrentPanel();
            }
        }

        private void HideCurrentPanel()
        {
            if (currentPanel != null)
            {
                ScreenBackgroundPanel.ShowSmallCenteredPanel(false);
                currentPanel.Hide(null, false);
                currentPanel = null;
                currentCat = Categories.None;
            }
        }

        private void ResetTogglesAndPanels()
        {
            MainMenu.Instance.ShowGamesPanelOnDesktop(GameRoot.IsDesktop());
            ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);

            refs.playerStatisticsAchievementsPanel.Hide(null, false);
            refs.playerStatisticsExpansionPanel.Hide(null, false);
            refs.playerStatisticsPanel.Hide(null, false);
            refs.playerStatisticsItemsPanel.Hide(null, false);
            refs.statisticToggle.SetToggleIsOn(false, true);
            refs.expansionToggle.SetToggleIsOn(false, true);
            refs.achievementToggle.SetToggleIsOn(false, true);
            refs.skinColorToggle.SetToggleIsOn(false, true);
            refs.eyeColorToggle.SetToggleIsOn(false, true);
            refs.backItemsToggle.SetToggleIsOn(false, true);
            refs.beardsItemsToggle.SetToggleIsOn(false, true);
            refs.dressItemsToggle.SetToggleIsOn(false, true);
            refs.headItemsToggle.SetToggleIsOn(false, true);
            refs.gamePieceItemsToggle.SetToggleIsOn(false, true);
            refs.collectionItemsToggle.SetToggleIsOn(false, true);
            refs.tableItemsToggle.SetToggleIsOn(false, true);
            refs.sexMaleToggle.SetToggleIsOn(LocalPlayer.AvatarData.Sex == Sex.Male, true);
            refs.sexFemaleToggle.SetToggleIsOn(LocalPlayer.AvatarData.Sex == Sex.Female, true);
            SetButtonActive(false, refs.purchaseButton, refs.purchaseAnimationController);
            currentPanel = null;
        }

        private void OnGotoAchievements()
        {
            if (achievementButtonClickedEvent != null) achievementButtonClickedEvent();
        }

        private void GotoShop()
        {
            ShopController.Instance.shopExitCallback += UpdateAfterShopBuy;
            ShopController.Instance.GotoSetCollection(refs.playerStatisticsItemsPanel.SelectedItem, UpdateAfterShopBuy);
        }

        private void UpdateAfterShopBuy()
        {
            ShopController.Instance.shopExitCallback -= UpdateAfterShopBuy;
            OnUpdatePlayer(true);

            //Reset purchased asset
            if (refs.playerStatisticsItemsPanel.SelectedItem != null)
            {
                OnItemSelected(refs.playerStatisticsItemsPanel.SelectedItem, true);
            }
        }

        private void CheckTempEquipReset(bool forceUpdate = false)
        {
            if (tempEquip || tempSetColor)
            {
                LocalPlayer.AvatarData.ResetToOriginal();
                UpdateAvatar();
            }
            tempEquip = false;
            tempSetColor = false;
        }

        private bool IsEquippingAvatar()
        {
            return currentCat != Categories.BoardPieces && currentCat != Categories.BoardTable;
        }

        private void OnColorSelected(ItemColor color)
        {
            // Buy Group Item if new color selected
            if (color.IsLocked)
            {
                tempSetColor = true;
            }

            if (tempEquip || tempSetColor)
            {
                LocalPlayer.AvatarData.SetItemColorTemporarily(refs.playerStatisticsItemsPanel.SelectedItem, color);
                UpdateAvatar(true);
                OnUpdatePlayer(true);
            }
            else
            {
                CommonNetworking.Instance.LocalPlayer.AvatarContent.SetColor(currentCat, refs.playerStatisticsItemsPanel.SelectedItem, color, true);
                OnUpdatePlayer(true);
            }
        }

        private void OnItemSelected(Item item, bool toggled)
        {
            if (tempEquip || tempSetColor)
            {
                LocalPlayer.AvatarData.ResetToOriginal();
            }

            bool showPurchaseButton = ShouldShowPurchaseButton(item, toggled);
            SetButtonActive(showPurchaseButton, refs.purchaseButton, refs.purchaseAnimationController);

            if (item != null)
            {
                CheckItemWasBoardPieceColorSwitch(item);

                if (item.IsOwnedByLocalPlayer())
                {
                    tempEquip = false;
                    tempSetColor = false;

                    if (!item.IsEquippedByLocalPlayer() && toggled)
                    {
                        CommonNetworking.Instance.LocalPlayer.AvatarContent.EquipItem(currentCat, item, false);
                        OnUpdatePlayer(false);
                    }
                    else if (item.IsEquippedByLocalPlayer() && !toggled)
                    {
                        CommonNetworking.Instance.LocalPlayer.AvatarContent.UnequipItem(currentCat, item, false);
                        OnUpdatePlayer(false);
                    }
                    else
                    {
                        UpdateAvatar();
                        SetTogglesState();
                    }
                }
                else
                {
                    tempEquip = true;
                    LocalPlayer.AvatarData.EquipItemTemporarily(item);
                    UpdateAvatar();
                    SetTogglesState();
                }
            }
            else
            {
                CheckTempEquipReset();
            }
        }

        private bool ShouldShowPurchaseButton(Item item, bool toggled = true)
        {
            return toggled && item != null && !item.IsOwnedByLocalPlayer() && !string.IsNullOrEmpty(item.SetCollectionId);
        }

        private void CheckItemWasBoardPieceColorSwitch(Item item)
        {
            if (item.Category == Categories.BoardPieces)
            {
                Item equippedpiece = LocalPlayer.AvatarData.EquippedItems.Find(i => i.Category == Categories.BoardPieces);
                if (equippedpiece != null)
                {
                    item.ColorId = equippedpiece.ColorId;
                    item.Color = equippedpiece.Color;
                }
            }
        }

		private void UpdateAvatar(bool immediately = false)
		{
			if (IsEquippingAvatar())
			{
            MainMenu.Instance.AvatarDisplay.UpdateAvatar(immediately);
			}
		}

        private void OnFemale(bool toggled)
        {
            OnToggelGender(toggled, Sex.Male, Sex.Female);
        }

        private void OnMale(bool toggled)
        {
            OnToggelGender(toggled, Sex.Female, Sex.Male);
        }

        private void OnToggelGender(bool toggled, Sex currentSex, Sex newSex)
        {
            if (!MainMenu.Instance.AvatarDisplay.IsAvatarVisible)
            {
                CommonNetworking.Instance.LocalPlayer.AvatarContent.SendSetSex(newSex, false);
                HideCurrentPanel();
                MainMenu.Instance.BoardPiecePreview.HideBoardItem(() =>
                {
                    MainMenu.Instance.AvatarDisplay.ShowAvatar(LocalPlayer);
                });
            }
            else
            {
                CheckTempEquipReset();

                if (toggled && LocalPlayer.AvatarData.Sex == currentSex)
                {
                    CommonNetworking.Instance.LocalPlayer.AvatarContent.SendSetSex(newSex, false);
                    OnUpdatePlayer(false);
                    HideCurrentPanel();
                }
            }
        }

        private void OnUpdatePlayer(bool updateImmediately)
        {
            SetTogglesState();
            if (refs.playerStatisticsItemsPanel.IsShowing)
            {
                refs.playerStatisticsItemsPanel.UpdatePanel();
            }

            // check purchase button after session player setup
            Item item = refs.playerStatisticsItemsPanel.SelectedItem;
            bool showPurchaseButton = ShouldShowPurchaseButton(item, true);
            SetButtonActive(showPurchaseButton, refs.purchaseButton, refs.purchaseAnimationController);

            if (item != null && item.IsOwnedByLocalPlayer())
            {
                CyrevioBoardPieceReferenceManager.Instance.UpdateAssetSetsFromItem(item);
            }


            UpdateAvatar(updateImmediately);
        }

        private void OnStatisticToggleChanged(bool toggled)
        {
            CheckTempEquipReset();
            CheckToggleOnPanel(refs.playerStatisticsPanel, refs.statisticToggle);
        }

        private void OnExpansionToggleChanged(bool toggled)
        {
                CheckTempEquipReset();
                CheckToggleOnPanel(refs.playerStatisticsExpansionPanel, refs.expansionToggle);
        }

        private void OnAchievementToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(refs.playerStatisticsAchievementsPanel, refs.achievementToggle);
            if (toggled) refs.playerStatisticsAchievementsPanel.Setup(player);
        }

        private void OnEyeColorToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.Eye, refs.playerStatisticsItemsPanel, refs.eyeColorToggle);
        }

        private void OnSkinColorToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.Skin, refs.playerStatisticsItemsPanel, refs.skinColorToggle);
        }

        private void OnHeadItemsToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.Hair, refs.playerStatisticsItemsPanel, refs.headItemsToggle);
        }

        private void OnBeardsItemsToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.Beard, refs.playerStatisticsItemsPanel, refs.beardsItemsToggle);
        }

        private void OnBackItemsToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.Back, refs.playerStatisticsItemsPanel, refs.backItemsToggle);
        }

        private void OnDressItemsToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.Cloth, refs.playerStatisticsItemsPanel, refs.dressItemsToggle);
        }

        private void OnCollectionItemsToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.Collection, refs.playerStatisticsItemsPanel, refs.collectionItemsToggle);
        }

        private void OnTableItemsToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.BoardTable, refs.playerStatisticsItemsPanel, refs.tableItemsToggle);
        }

        private void OnGamePieceItemsToggleChanged(bool toggled)
        {
            CheckToggleOnPanel(Categories.BoardPieces, refs.playerStatisticsItemsPanel, refs.gamePieceItemsToggle);
        }
    }
}
