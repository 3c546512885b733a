/*
 * Wraps one card for the AI's scoring. It keeps the card's build costs, AI card type, strategy
 * class and board location, and turns the game state into one integer decision value that other AI
 * code compares between cards. CalculateDecisionValue takes the highest of seven component scores
 * and then adjusts it by build cost. Four of those components are virtual hooks that return 0
 * here. The three competition scores rely on virtual class hooks that default to StrategyClass4.
 * The result is cached in decisionValue and reused until a caller asks for an update or the cached
 * value is not positive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Common.GameLogic.Model;
using UnityEngine;
using Rivals.Helper;
using Common.Unity.Utilities;
using Rivals.Unity.AI;

namespace Rivals.AI
{
  [Serializable]
  public class RivalsAICardBase
  {
    [SerializeField]
    protected int uniqueId;

    [SerializeField]
    protected RivalsAICardType cardType;

    /// <summary>
    /// Holds the result of CalculateDecisionValue or GetDecisionValueForDuplicatedCard;
    /// GetDecisionValue treats zero or below as not yet computed.
    /// </summary>
    [SerializeField]
    protected int decisionValue;

    [SerializeField]
    protected RivalsResourceModel costs;

    /// <summary>
    /// Read by GetAvailableTrades; the public constructor does not fill it, so it stays null unless
    /// serialization or a derived type sets it.
    /// </summary>
    [SerializeField]
    protected List<RivalsResourceModel> tradeResources;

    [SerializeField]
    protected RivalsTradePriority tradePriority;

    [SerializeField]
    protected RivalsCardData cardData;

    /// <summary>
    /// Starts as INVALID, so the SetLocation call made from the constructor reports INVALID as the
    /// previous location to the manager.
    /// </summary>
    [SerializeField]
    protected RivalsAICardLocation location = RivalsAICardLocation.INVALID;

    [SerializeField]
    protected RivalsAIStrategyClass strategyClass = RivalsAIStrategyClass.INVALID;

    protected RivalsAICardBase()
    {
    }

    /// <summary>
    /// Needs card data with a definition and an initialized RivalsAIManager.Instance, because
    /// costs, card type and strategy class are all derived from them here.
    /// </summary>
    public RivalsAICardBase(int uid, RivalsCardData _cardData, RivalsAICardLocation loc)
    {
      this.uniqueId = uid;
      this.cardData = _cardData;
      this.tradePriority = RivalsTradePriority.NoPriority;
      this.costs = new RivalsResourceModel(this.cardData.GetCardDefinition().Costs);
      this.cardType = RivalsAiUtils.GetCardType(_cardData.GetCardDefinition());
      this.strategyClass = RivalsAIManager.Instance.GetStrategyClass(this.cardData.ThemeCardDefinition.Id);
      // Uses SetLocation instead of assigning the field, so the manager also hears about the
      // starting location.
      this.SetLocation(loc);
    }

    public RivalsCardIds GetCardId()
    {
      return this.cardData.ThemeCardDefinition.Id;
    }

    public RivalsThemeSetTypes GetThemeSet()
    {
      return this.cardData.ThemeCardDefinition.ThemeSet;
    }

    public RivalsCardData GetCardData()
    {
      return cardData;
    }

    /// <summary>
    /// Replaces only the card data; costs, card type and strategy class keep the values computed in
    /// the constructor.
    /// </summary>
    public void UpdateCardData(RivalsCardData data)
    {
      cardData = data;
    }

    public RivalsGameCardDefinition GetDefinition()
    {
      return this.cardData.GetCardDefinition();
    }

    public RivalsAICardType GetCardType()
    {
      return this.cardType;
    }

    public RivalsTradePriority GetTradePriority()
    {
      return this.tradePriority;
    }

    /// <summary>
    /// Example: a cached 14 is returned as is unless shouldUpdate is true, while a cached 0 or
    /// negative value is recomputed on every call.
    /// </summary>
    public int GetDecisionValue(CommonGameState gameState, int playerIndex, bool shouldUpdate = false)
    {
      if (shouldUpdate || this.decisionValue <= 0)
      {
        this.decisionValue = this.CalculateDecisionValue(gameState, playerIndex);
      }
      return this.decisionValue;
    }

    /// <summary>
    /// A unique card is unplayable once any card with the same definition id is in the player's
    /// principality; every card must also pass the hand-card requirement rule.
    /// </summary>
    public virtual bool IsCardPlayable(CommonGameState gameState, int playerIndex)
    {
        RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
        if (this.GetDefinition().Unique)
        {
            List<RivalsCardData> cards = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, GetDefinition().Id);
            if (cards != null &&
                cards.Count > 0)
            {
                return false;
            }
        }

        if (!BaseHandCardRequirementRule.AreCardRequirementsFulfilled(GetDefinition(), gameState, playerIndex))
        {
            return false;
        }

      return true;
    }

    /// <summary>
    /// Looks for any AI hand card with the same card id, and this object itself matches when it is
    /// in the AI hand. On a match the duplicate scoring runs and shouldUpdate is ignored, since
    /// that path always recomputes.
    /// </summary>
    public int GetDecisionValueConsideringHandCards(CommonGameState gameState, int playerIndex, bool shouldUpdate = false)
    {
      List<RivalsAICardBase> handCardList = RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI);
      if (handCardList.Find(c => { return c.GetCardId() == this.GetCardId(); }) != null)
      {
        return this.GetDecisionValueForDuplicatedCard(gameState, playerIndex);
      }
      return this.GetDecisionValue(gameState, playerIndex, shouldUpdate);
    }

    public int GetDecisionValueFromMemory()
    {
      return this.decisionValue;
    }

    public RivalsResourceModel GetBuildCosts()
    {
      return costs;
    }

    public RivalsAICardLocation GetLocation()
    {
      return location;
    }

    /// <summary>
    /// The manager receives both the old and the new location before the field is overwritten, so
    /// it still sees the previous value.
    /// </summary>
    public void SetLocation(RivalsAICardLocation newLocation)
    {
      RivalsAIManager.Instance.SetCardLocation(this, location, newLocation);
      this.location = newLocation;
    }

    public bool IsVisibleOntheBoard()
    {
      return location == RivalsAICardLocation.DiscardStack ||
             location == RivalsAICardLocation.PrincipalityAI ||
             location == RivalsAICardLocation.PrincipalityOpponent;
    }

    /// <summary>
    /// An unplayable card gets its type's StrategyClass4 value directly. Otherwise the maximum of
    /// the components is taken, and for a positive total cost 9 minus that total is added. A
    /// maximum of 12 with cost 3 gives 18, and with cost 11 it gives 10. A free card keeps the bare
    /// maximum, and a result of zero or below only logs a warning.
    /// </summary>
    private int CalculateDecisionValue(CommonGameState gameState, int playerIndex)
    {
      if (!this.IsCardPlayable(gameState, playerIndex))
      {
        return RivalsAIManager.Instance.GetStrategyValue(this.cardType, RivalsAIStrategyClass.StrategyClass4);
      }

      int[] result =
        {
          GetRelationAI(gameState, playerIndex),
          GetRelationOpponent(gameState, playerIndex),
          GetCompetitionStrength(gameState, playerIndex),
          GetCompetitionSkill(gameState, playerIndex),
          GetCompetitionTrade(gameState, playerIndex),
          GetSpecial(gameState, playerIndex),
          GetSpecialCharacterNumber2(gameState, playerIndex)
        };

      int decisionValue = Mathf.Max(result);
      int val1 = costs.GetTotal();
      if (val1 > 0) decisionValue = decisionValue + (9 - costs.GetTotal());

      if (decisionValue <= 0) Debug.LogWarning("Entscheidungszahl für " + this.cardData.GetCardDefinition().Id.ToString() + " ist " + decisionValue);

      return decisionValue;
    }

    public virtual List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
    {
      return null;
    }

    /// <summary>
    /// Returns 0 here, as do GetRelationOpponent, GetSpecial and GetSpecialCharacterNumber2; each
    /// only raises the maximum in CalculateDecisionValue when a derived card overrides it with a
    /// positive score.
    /// </summary>
    protected virtual int GetRelationAI(CommonGameState gameState, int playerIndex)
    {
      return 0;
    }

    protected virtual int GetRelationOpponent(CommonGameState gameState, int playerIndex)
    {
      return 0;
    }

    /// <summary>
    /// If the player is within one victory point of RequiredVictoryPoints and the card can bring a
    /// strength advantage, it scores StrategyClass1. If HasMoreOfAttribute holds for strength with
    /// argument 2, it scores StrategyClass4. Otherwise the character's strength setting decides. 0
    /// gives StrategyClass4, and 2 uses GetCompetitionStrengthClass as is. 1 does the same but
    /// increments StrategyClass1 or StrategyClass2 by one enum value. Any other setting yields 0.
    /// </summary>
    protected int GetCompetitionStrength(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
    {
        if (gameState.RivalsGameState.MatchState.RequiredVictoryPoints - RivalsInformationBridge.GetVictoryPoints(gameState, playerIndex) <= 1 &&
            RivalsAiUtils.CanGetAdvantage(gameState, RivalsCardAttribute.StrengthPoint, cardData.GetCardDefinition()))
        {
            return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), RivalsAIStrategyClass.StrategyClass1);
        }
        if (RivalsInformationBridge.HasMoreOfAttribute(gameState, 2, RivalsCardAttribute.StrengthPoint, playerIndex))
        {
            return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), RivalsAIStrategyClass.StrategyClass4);
        }
      switch (RivalsAIManager.Instance.currentAI.GetCompetitionStrength())
      {
        case 0:
          return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), RivalsAIStrategyClass.StrategyClass4);
        case 1:
          {
            RivalsAIStrategyClass Class = this.GetCompetitionStrengthClass(gameState, playerIndex, useSpecialHandling);
            if (Class == RivalsAIStrategyClass.StrategyClass1 || Class == RivalsAIStrategyClass.StrategyClass2)
            {
              ++Class;
            }
            return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), Class);
          }
        case 2:
          return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), this.GetCompetitionStrengthClass(gameState, playerIndex, useSpecialHandling));
        default:
          return 0;
      }
    }

    /// <summary>
    /// Hook for derived cards; with this default, settings 1 and 2 give the same result for cards
    /// that do not override it.
    /// </summary>
    protected virtual RivalsAIStrategyClass GetCompetitionStrengthClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
    {
      return RivalsAIStrategyClass.StrategyClass4;
    }

    /// <summary>
    /// Same flow as GetCompetitionStrength without the victory-point shortcut, except that a skill
    /// setting of 0 returns the fixed value 10 instead of a strategy-table value.
    /// </summary>
    protected int GetCompetitionSkill(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
    {
        if (RivalsInformationBridge.HasMoreOfAttribute(gameState, 2, RivalsCardAttribute.SkillPoint, playerIndex))
        {
            return RivalsAIManager.Instance.GetStrategyValue(GetCardType(), RivalsAIStrategyClass.StrategyClass4);
        }
        switch (RivalsAIManager.Instance.currentAI.GetCompetitionSkill())
      {
        case 0:
          return 10;
        case 1:
          {
            RivalsAIStrategyClass Class = this.GetCompetitionSkillClass(gameState, playerIndex, useSpecialHandling);
            if (Class == RivalsAIStrategyClass.StrategyClass1 || Class == RivalsAIStrategyClass.StrategyClass2)
            {
              ++Class;
            }
            return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), Class);
          }
        case 2:
          return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), this.GetCompetitionSkillClass(gameState, playerIndex, useSpecialHandling));
        default:
          return 0;
      }
    }

    protected virtual RivalsAIStrategyClass GetCompetitionSkillClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
    {
      return RivalsAIStrategyClass.StrategyClass4;
    }

    /// <summary>
    /// Mirrors GetCompetitionStrength for trade points, including the shortcut within one victory
    /// point of the required total, but a trade setting of 0 returns the fixed value 10.
    /// </summary>
    protected int GetCompetitionTrade(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
    {
        if (gameState.RivalsGameState.MatchState.RequiredVictoryPoints - RivalsInformationBridge.GetVictoryPoints(gameState, playerIndex) <= 1 &&
            RivalsAiUtils.CanGetAdvantage(gameState, RivalsCardAttribute.TradePoint, this.cardData.GetCardDefinition()))
        {
            return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), RivalsAIStrategyClass.StrategyClass1);
        }
        if (RivalsInformationBridge.HasMoreOfAttribute(gameState, 2, RivalsCardAttribute.TradePoint, playerIndex))
        {
            return RivalsAIManager.Instance.GetStrategyValue(GetCardType(), RivalsAIStrategyClass.StrategyClass4);
        }

      switch (RivalsAIManager.Instance.currentAI.GetCompetitionTrade())
      {
        case 0:
          return 10;
        case 1:
          {
            RivalsAIStrategyClass Class = this.GetCompetitionTradeClass(gameState, playerIndex, useSpecialHandling);
            if (Class == RivalsAIStrategyClass.StrategyClass1 || Class == RivalsAIStrategyClass.StrategyClass2)
            {
              ++Class;
            }
            return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), Class);
          }
        case 2:
          return RivalsAIManager.Instance.GetStrategyValue(this.GetCardType(), this.GetCompetitionTradeClass(gameState, playerIndex, useSpecialHandling));
        default:
          return 0;
      }
    }

    protected virtual RivalsAIStrategyClass GetCompetitionTradeClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
    {
      return RivalsAIStrategyClass.StrategyClass4;
    }

    protected virtual int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
    {
      return 0;
    }

    protected virtual int GetSpecialCharacterNumber2(CommonGameState gameState, int playerIndex)
    {
      return 0;
    }

    /// <summary>
    /// Action cards are rescored as the maximum of the strength, skill, special and trade scores
    /// with useSpecialHandling set, and every other type gets its StrategyClass4 value. Either
    /// result overwrites the cache, so GetDecisionValueFromMemory then returns the duplicate score.
    /// </summary>
    protected virtual int GetDecisionValueForDuplicatedCard(CommonGameState gameState, int playerIndex)
    {
      if (this.cardType == RivalsAICardType.ActionCard)
      {
        int[] result =
        {
        this.GetCompetitionStrength(gameState, playerIndex, true),
        this.GetCompetitionSkill(gameState, playerIndex, true),
        this.GetSpecial(gameState, playerIndex, true),
        this.GetCompetitionTrade(gameState, playerIndex, true)
        };
        this.decisionValue = Mathf.Max(result);
        return this.decisionValue;
      }
      this.decisionValue = RivalsAIManager.Instance.GetStrategyValue(this.cardType, RivalsAIStrategyClass.StrategyClass4);
      return this.decisionValue;
    }

    public virtual RivalsGameActionId GetBuildAction()
    {
      return RivalsGameActionId.Base_GameEnd;
    }

    /// <summary>
    /// Each negative amount in an offer is divided into the matching available amount, and the
    /// offer is added once per time the smallest quotient allows. Costs of 2 and 1 with 5 and 1
    /// available give min(2, 1) = 1 copy. Attributes missing from availableResources are skipped,
    /// an offer with no counted negative amount is left out, and the same model object is added for
    /// every copy.
    /// </summary>
    public virtual List<RivalsResourceModel> GetAvailableTrades(RivalsResourceModel availableResources, CommonGameState gameState)
    {
      if (this.tradeResources == null)
      {
        return null;
      }

      List<RivalsResourceModel> tradeOptions = new List<RivalsResourceModel>();


      foreach (RivalsResourceModel tradeResource in this.tradeResources)
      {
        int tradeAmount = int.MaxValue;

        foreach (KeyValuePair<RivalsCardAttribute, int> pair in tradeResource.GetResources())
        {
          if (pair.Value < 0)
          {
            int tradeOption;
            if (availableResources.GetResources().TryGetValue(pair.Key, out tradeOption))
            {
              tradeAmount = Mathf.Min(tradeAmount, Mathf.Abs(tradeOption / pair.Value));
            }
          }
        }

        if (tradeAmount != int.MaxValue)
        {
          for (int i = 0; i < tradeAmount; i++)
          {
            tradeOptions.Add(tradeResource);
          }
        }
      }
      return tradeOptions;
    }

    public virtual RivalsAITradeData GetTradeData(CommonGameState gameState, RivalsResourceModel currentResource, RivalsResourceModel ratio)
    {
      return null;
    }

    public virtual CommonGameActionState GetFilledAction(CommonGameState gameState, List<CommonGameActionState> actionList)
    {
      return null;
    }

    public virtual bool AbleToPlay(CommonGameState gameState, List<CommonGameActionState> actionList)
    {
      return false;
    }

    /// <summary>
    /// True only when the opponent is ahead now and this card's static value would at least tie.
    /// Owner 2, opponent 3 and a card worth 1 give true, while an owner already equal to the
    /// opponent gives false; cards without the attribute return false.
    /// </summary>
    public bool HasSameOrMoreAfterBuild(int ownerValue, int opponentValue, RivalsCardAttribute attribute)
    {
      if (!this.cardData.GetCardDefinition().StaticAttributes.ContainsKey(attribute))
      {
        return false;
      }
      return opponentValue > ownerValue && !(ownerValue + this.cardData.GetCardDefinition().StaticAttributes[attribute] < opponentValue);
    }

    /// <summary>
    /// The hand and the six numbered stacks count as known; the board locations checked by
    /// IsVisibleOntheBoard return false here.
    /// </summary>
    public bool IsLocationKnown()
    {
      return location == RivalsAICardLocation.HandcardsAI ||
             location == RivalsAICardLocation.Stack1 ||
             location == RivalsAICardLocation.Stack2 ||
             location == RivalsAICardLocation.Stack3 ||
             location == RivalsAICardLocation.Stack4 ||
             location == RivalsAICardLocation.Stack5 ||
             location == RivalsAICardLocation.Stack6;
    }
  }

}
