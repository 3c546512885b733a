/*
 * Gives the trade board's states read-only access to widgets assigned in the Unity inspector, plus
 * a few setters that change them. The setters set the description text, switch the cancel button
 * between its reset and cancel images, and tint the player and opponent color images. Nothing here
 * creates widgets, and some setters tolerate unassigned images or arrays.
 */
using System.Collections.Generic;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI.Trade
{
  /// <summary>
  /// The widgets of the trade board that its states work with: buttons, toggles of the trade types,
  /// title and description, the opponents' buttons and the panels of the mobile layout.
  /// </summary>
  public class TradeBoardUiReferences : MonoBehaviour
  {
    /// <summary>
    /// These private serialized fields are filled in the inspector, and states reach them only
    /// through the getters below.
    /// </summary>
    [SerializeField]
    private Button backButton;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private Button cancelButton;
    [SerializeField]
    private GameObject cancelImage;
    [SerializeField]
    private GameObject resetImage;
    [SerializeField]
    private Toggle bankToggle;
    [SerializeField]
    private Toggle playerToggle;
    [SerializeField]
    private Toggle preferencesToggle;
    [SerializeField]
    private LocalizedTextComponent title;
    [SerializeField]
    private GameObject titleContainer;
    [SerializeField]
    private LocalizedTextComponent descriptionText;
    [SerializeField]
    private GameObject tradeTypePanel;
    [SerializeField]
    private List<PlayerButton> playerButtons;
    [SerializeField]
    private Image[] playerColorImages;
    [SerializeField]
    private Image[] opponentColorImages;
    [SerializeField]
    private RectTransform boundsRectTx;
    [SerializeField]
    private ExpandablePanel mobileExpandPanel;
    [SerializeField]
    private TradeBoardFade tradeboardFade;

    public Button BackButton { get { return backButton; } }
    public Button OkButton { get { return okButton; } }
    public Button CancelButton { get { return cancelButton; } }
    public Toggle BankToggle { get { return bankToggle; } }
    public Toggle PlayerToggle { get { return playerToggle; } }
    public Toggle PreferencesToggle { get { return preferencesToggle; } }
    public LocalizedTextComponent Title { get { return title; } }
    public GameObject TitleContainer { get { return titleContainer; } }
    public GameObject TradeTypePanel { get { return tradeTypePanel; } }
    public RectTransform BoundsRectTx { get { return boundsRectTx; } }
    public ExpandablePanel MobileExpandPanel { get { return mobileExpandPanel; } }
    public TradeBoardFade TradeboardFade { get { return tradeboardFade; } }

    /// <summary>
    /// There is no range check, so an index outside playerButtons throws from the List indexer.
    /// </summary>
    public PlayerButton GetPlayerButton(int index)
    {
      return playerButtons[index];
    }

    public void SetDescriptionText(string text)
    {
      // A null text is shown as an empty string instead of being passed to the text component.
      descriptionText.text = text ?? string.Empty;
    }

    /// <summary>
    /// The cancel button resets the selected cards while there are some, else it cancels: show which.
    /// </summary>
    public void SetResetButton(bool reset)
    {
      // Either image may be unassigned; reset true shows the reset image and hides the cancel
      // image, and false does the reverse.
      if (resetImage != null)
      {
        resetImage.SetActive(reset);
      }

      if (cancelImage != null)
      {
        cancelImage.SetActive(!reset);
      }
    }

    public void SetPlayerColor(Color color)
    {
      // Player and opponent images are separate arrays, so each side is tinted on its own.
      Colorize(playerColorImages, color);
    }

    public void SetOpponentColor(Color color)
    {
      Colorize(opponentColorImages, color);
    }

    private void Colorize(Image[] images, Color color)
    {
      // An unassigned array leaves every color unchanged.
      if (images != null)
      {
        foreach (Image image in images)
        {
          image.color = color;
        }
      }
    }
  }
}
