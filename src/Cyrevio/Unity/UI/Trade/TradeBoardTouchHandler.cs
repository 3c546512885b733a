/*
 * Wires serialized groups of CardTouchHandler to one click handler. Each group tags its handlers
 * with a card category. A click raises CardSelected with the card and its category, then raises
 * BoardUpdated.
 */
using System;
using System.Collections.Generic;
using Cyrevio.Unity.Components;
using UnityGameBase;
using UnityEngine;

namespace Cyrevio.Unity.UI.Trade
{
  public class TradeBoardTouchHandler : GameComponent<GameRoot>
  {
    [SerializeField]
    private List<TouchHandlers> touchHandlers;

    public event Action<CyrevioGameCardComponent, SelectedCardType> CardSelected;
    public event Action BoardUpdated;

    void Start()
    {
      foreach (TouchHandlers type in touchHandlers)
      {
        foreach (CardTouchHandler cardHandlers in type.cardTouchHandlers)
        {
          cardHandlers.Setup(type.cardType, OnCardClicked);
        }
      }
    }

    private void OnCardClicked(SelectedCardType selectedType, CyrevioGameCardComponent gameCard)
    {
      if (CardSelected != null)
      {
        CardSelected(gameCard, selectedType);
      }

      if (BoardUpdated != null)
      {
        BoardUpdated();
      }
    }

    #region Serialized Classes
    /// <summary>
    /// Serialized so that the Unity inspector can fill one list of handlers per card category.
    /// </summary>
    [Serializable]
    class TouchHandlers
    {
      public SelectedCardType cardType;
      public List<CardTouchHandler> cardTouchHandlers;
    }
    #endregion
  }
}
