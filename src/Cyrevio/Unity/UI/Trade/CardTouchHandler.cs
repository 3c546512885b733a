using System;
using Cyrevio.Unity.Components;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Cyrevio.Unity.UI.Trade
{
  /// <summary>
  /// Sits on a card slot of the trade board and tells which card of which line was clicked.
  /// </summary>
  public class CardTouchHandler : MonoBehaviour, IPointerClickHandler
  {
    /// <summary>
    /// Recorded once in Setup and passed with every click.
    /// </summary>
    private SelectedCardType cardType;
    private Action<SelectedCardType, CyrevioGameCardComponent> onCardClicked;

    public void Setup(SelectedCardType type, Action<SelectedCardType, CyrevioGameCardComponent> onClicked)
    {
      cardType = type;
      onCardClicked = onClicked;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      // The card is looked up at click time, so the slot's card may change. Clicks on an empty
      // slot or before Setup do nothing.
      CyrevioGameCardComponent gameCard = GetComponentInChildren<CyrevioGameCardComponent>();
      if (gameCard != null && onCardClicked != null)
      {
        onCardClicked(cardType, gameCard);
      }
    }
  }
}
