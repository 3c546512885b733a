/*
 * Singleton MonoBehaviour holding the AI opponent's state: the chosen RivalsAICharacter, whether
 * it builds expansively or concentrated, and a card memory kept as lists per RivalsAICardLocation.
 * SetAi or LoadFromGameState pick the character, and the strategy methods and FillGameState use
 * currentAI without a null check, so one of them must run first. CheckBuildingStrategy and
 * CheckAdvantageStrategy adjust strategy from principality counts, and GetStrategyClass maps a
 * card id to a class for strategyValueTable. SetCardLocation moves cards between the lists from
 * GetList, FillGameState saves them into the player's AiCardMemory, and LoadFromGameState rebuilds
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Unity.Utilities;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Common.Net;
using Cyrevio.GameLogic.Utilities;
using Rivals.AI;

namespace Rivals.Unity.AI
{
	public class RivalsAIManager : MonoBehaviourSingleton<RivalsAIManager> 
	{
		/// <summary>
		/// Matched by Unity object name in TrySetAi, and used as the pool for the random fallback
		/// in SetAi.
		/// </summary>
		[SerializeField]
		private List<RivalsAICharacter> characters = new List<RivalsAICharacter>();
		/// <summary>
		/// Checked in list order against the AI's hand in SetAi. Every match calls TrySetAi, so the
		/// last matching entry whose name exists in characters wins.
		/// </summary>
		[SerializeField]
		private List<RivalsAICharacterCondition> characterConditions = new List<RivalsAICharacterCondition>();
		public RivalsBrain brain;
        [HideInInspector]
        public RivalsAICharacter currentAI;
        /// <summary>
        /// Flipped by CheckBuildingStrategy. Decides whether City or None/Road gets the C3 class
        /// (C1 in emergencies) in GetStrategyClass and GetStrategyClassEmergency.
        /// </summary>
        private bool usingExpansiveStrategy;
        /// <summary>
        /// True when the character's trade competition value exceeds its strength value. It is
        /// saved to and restored from AiCardMemory.
        /// </summary>
        private bool aimingForTradeAdvantage;

        /// <summary>
        /// Once set, CheckBuildingStrategy uses the second switch value instead of the first
        /// whenever that strategy is active again. Only LoadFromGameState sets these flags back
        /// from saved memory.
        /// </summary>
        private bool firstSwitchDoneExpansive = false;
        private bool firstSwitchDoneConcentrated = false;
        [SerializeField]
        private StrategyClassCardTypeTable strategyValueTable;

        /// <summary>
        /// GetList hands out these lists themselves, so changes made through it edit the memory
        /// directly.
        /// </summary>
        [SerializeField]
        private List<RivalsAICardBase> unknownCards = new List<RivalsAICardBase>();
        [SerializeField]
        private List<RivalsAICardBase> knownCards =new List<RivalsAICardBase>();
        [SerializeField]
        private List<RivalsAICardBase> handcardsAi = new List<RivalsAICardBase>();
        [SerializeField]
        private List<RivalsAICardBase> handcardsHuman = new List<RivalsAICardBase>();
        [SerializeField]
        private List<RivalsAICardBase> principalHuman = new List<RivalsAICardBase>();
        [SerializeField]
        private List<RivalsAICardBase> principalAi = new List<RivalsAICardBase>();
        [SerializeField]
        private List<RivalsAICardBase> discardStack = new List<RivalsAICardBase>();
        /// <summary>
        /// Shared by BuildStack and OpenStack1 to OpenStack4, which is why FillGameState saves it
        /// only under BuildStack.
        /// </summary>
        [SerializeField]
        private List<RivalsAICardBase> buildstacks = new List<RivalsAICardBase>();
        /// <summary>
        /// Holds Stack1 to Stack6 with a sorted flag per stack. GetList(Known) returns its combined
        /// card list.
        /// </summary>
        [SerializeField]
        private RivalsAICardStack stacks =new RivalsAICardStack();

        private int aiPlayerIndex;

        internal Dictionary<CardGridPosition, int> blockedResources;

        /// <summary>
        /// Tries three sources in turn: the name from PlayerCollection's opponent details, then the
        /// hand-card conditions, and finally a random pick. The two strategy lines at the end run
        /// on every call, so they reset usingExpansiveStrategy to the character's start strategy
        /// even when a character was already set. The switch-done flags are left untouched.
        /// </summary>
        public void SetAi(CommonGameState gameState)
		{
            //only execute if not set yet
            if (currentAI == null)
            {
                // Nothing changes when no character carries that name.
                TrySetAi(PlayerCollection.Instance.GetOpponentPlayerDetails()[0].Name);
                if( currentAI== null )
				{
                    //extreme condition cards
                    foreach (RivalsAICharacterCondition condition in this.characterConditions)
                    {
                        // The hand read is the same on every pass; only the condition changes.
                        List<RivalsGameCardState> rivalsAiCards = gameState.RivalsGameState.PlayerState[RivalsAiUtils.GetAiPlayerIndex()].HandCards;


                        // There is no break, so a later matching condition overrides an earlier
                        // one if its name resolves to a character.
                        if (condition.meetsConditions(rivalsAiCards))
                        {
                            TrySetAi(condition.GetName());
                        }
                    }
                }
                
                //if not set do it randomly
                if (currentAI == null)
                {
                    FastRandom rand = gameState.CreateRNG(42);
                    // The index is drawn from the game state's RNG in the range 0 to
                    // characters.Count.
                    currentAI = this.characters[rand.Next(0, characters.Count)];
                }
                Debug.Log("AI charcter set to "+this.currentAI.name);
            }

            usingExpansiveStrategy = this.currentAI.IsStartStrategyExpansive(false);
            // For example, trade 2 and strength 1 sets the trade focus, while equal values leave
            // it false.
            aimingForTradeAdvantage = this.currentAI.GetCompetitionTrade() > this.currentAI.GetCompetitionStrength();
        }
		/// <summary>
		/// The threshold is the active strategy's first switch value, or its second once that
		/// strategy's first switch is done; 0 means no switch. While expansive it counts None cards
		/// in the AI principality, and while concentrated it counts Road cards. Example: expansive
		/// with a first switch of 3 and three None cards gives 3 &gt;= 3. The AI turns concentrated
		/// and marks the expansive switch done, and if it later turns expansive again, the second
		/// expansive value is used.
		/// </summary>
		public void CheckBuildingStrategy(CommonGameState gameState)
		{
            
            // strategy switching is only considered if at leas one switch exists
            bool firstSwitchDone = this.usingExpansiveStrategy? 
                firstSwitchDoneExpansive:firstSwitchDoneConcentrated;
            int strategySwitch = firstSwitchDone?
                 this.currentAI.GetSecondSwitchValueForStrategy(false,this.usingExpansiveStrategy)
                 :this.currentAI.GetFirstSwitchValueForStrategy(false, this.usingExpansiveStrategy);
            if(strategySwitch==0)
			{
                return;
			}

            RivalsCardIds cardIdTocheck = this.usingExpansiveStrategy ?
                RivalsCardIds.None : RivalsCardIds.Road;

            RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForAI();
            int cardCount = RivalsPrincipalityManager.cards.
                GetCardsOfType(principalityState, cardIdTocheck).Count;

            if ( cardCount>= strategySwitch)
            {
                if(this.usingExpansiveStrategy)
				{
                    this.firstSwitchDoneExpansive = true;
                    this.usingExpansiveStrategy = false;
                    Debug.Log("Switching to Concentrated Strategy");
                }
                else
				{
                    this.firstSwitchDoneConcentrated = true;
                    this.usingExpansiveStrategy = true;
                    Debug.Log("Switching to Expansive Strategy");
				}
                
            }
        }

        /// <summary>
        /// Compares strength and trade points of the local player (P) and the AI. It may call
        /// SwitchCompetitions when the character's value for one competition is 2 but the player
        /// leads that competition clearly. The strength case is tested first, so a character with
        /// both values at 2 only ever takes the strength branch.
        /// </summary>
        public void CheckAdvantageStrategy(CommonGameState gameState)
		{
            
            RivalsPrincipalityState principalityStateP = gameState.RivalsGameState.GetPrincipalityStateForLocalPlayer();
            int strengthP = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityStateP, RivalsCardAttribute.StrengthPoint);
            int tradeP = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityStateP, RivalsCardAttribute.TradePoint);

            RivalsPrincipalityState principalityStateAI = gameState.RivalsGameState.GetPrincipalityStateForAI();
            int strengthAI = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityStateAI, RivalsCardAttribute.StrengthPoint);
            int tradeAI = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityStateAI, RivalsCardAttribute.TradePoint);


            if ( this.currentAI.GetCompetitionStrength()==2)
			{
                // FindCardToPlay searches the unknown and known lists as well as the AI hand, and
                // returns null only when none of them holds a Candamir card.
                bool noHandCandamir = FindCardToPlay(RivalsCardIds.Candamir, RivalsAiUtils.GetAiPlayerIndex())==null ;


                // Needs a strength lead of 3 or more: strengthP 5 against strengthAI 2 passes, 4
                // against 2 does not. The player must also not lead in trade.
                if (strengthP-strengthAI >2 && noHandCandamir && tradeP-tradeAI <=0 )
				{
                    //Player has at least two more Strengthpoints, does not have a trade advantage
                    //Check for high trade urgency
                    
                    bool knownCandamirTradeExists = this.GetList(RivalsAICardLocation.Known).Find(
                        c => c.GetDefinition().StaticAttributes.ContainsKey(RivalsCardAttribute.TradePoint) 
                        && c.GetDefinition().StaticAttributes[RivalsCardAttribute.TradePoint]>0)!=null;
                    bool unknownCandmirTradeExists = this.GetList(RivalsAICardLocation.Unknown).Find( 
                        c=> c.GetDefinition().StaticAttributes.ContainsKey(RivalsCardAttribute.TradePoint)
                        && c.GetDefinition().StaticAttributes[RivalsCardAttribute.TradePoint] > 0)!=null;
                    
                    // The switch happens only if some known or unknown card still has a positive
                    // TradePoint static attribute. Hand and principality lists are not searched.
                    bool leadSwitchNeeded = knownCandamirTradeExists || unknownCandmirTradeExists;
                    
                    if( leadSwitchNeeded)
					{
                        this.currentAI.SwitchCompetitions();
					}

				}
			}
            else if( this.currentAI.GetCompetitionTrade()==2)
			{
                // Mirrors the strength case with trade and strength swapped and looks for positive
                // StrengthPoint cards, without any Candamir check. Example: tradeP 6, tradeAI 3
                // and equal strength passes.
                if ( tradeP-tradeAI>2 && strengthP-strengthAI <=0 )
				{
                    bool knownCandamirTradeExists = this.GetList(RivalsAICardLocation.Known).Find(
                        c => c.GetDefinition().StaticAttributes.ContainsKey(RivalsCardAttribute.StrengthPoint)
                        && c.GetDefinition().StaticAttributes[RivalsCardAttribute.StrengthPoint] > 0) != null;
                    bool unknownCandmirTradeExists = this.GetList(RivalsAICardLocation.Unknown).Find(
                        c => c.GetDefinition().StaticAttributes.ContainsKey(RivalsCardAttribute.StrengthPoint)
                        && c.GetDefinition().StaticAttributes[RivalsCardAttribute.StrengthPoint] > 0) != null;

                    bool leadSwitchNeeded = knownCandamirTradeExists || unknownCandmirTradeExists;

                    if (leadSwitchNeeded)
                    {
                        this.currentAI.SwitchCompetitions();
                    }
                }
			}
            
        }



		/// <summary>
		/// City and None/Road trade places with the strategy: expansive gives City C3 and None/Road
		/// C2, and concentrated gives the reverse. Every other id uses the character value minus
		/// one. The cast binds before the subtraction but the underlying number is the same, so a
		/// value of 3 gives the member whose value is 2.
		/// </summary>
		public RivalsAIStrategyClass GetStrategyClass(RivalsCardIds cardId)
		{
            if(cardId.Equals(RivalsCardIds.City))
			{
                return this.usingExpansiveStrategy? RivalsAIStrategyClass.C3 : RivalsAIStrategyClass.C2;
			}
            else if( cardId.Equals(RivalsCardIds.None) || cardId.Equals(RivalsCardIds.Road))
			{
                return this.usingExpansiveStrategy ? RivalsAIStrategyClass.C2 :RivalsAIStrategyClass.C3;
			}
            return (RivalsAIStrategyClass)this.currentAI.GetCharacterValue(cardId)-1;
        }

        /// <summary>
        /// Unlike GetStrategyClass there is no City or Road case. A missing value (0 or less) is
        /// logged, yet the negative number is still cast and returned.
        /// </summary>
        public RivalsAIStrategyClass GetSecoundStrategyClass(RivalsCardIds cardId)
        {
            int secondValue = this.currentAI.GetCharacterValueSpecial(cardId) - 1;
            if (secondValue<0)
			{
                Debug.LogError("#### GetSecoundStrategyClass: There is no value for "+cardId.ToString());
			}
            
            return (RivalsAIStrategyClass)secondValue;
        }

        /// <summary>
        /// Same as GetStrategyClass, but City and None/Road drop to C1 and C0; other ids use the
        /// same character value.
        /// </summary>
        public RivalsAIStrategyClass GetStrategyClassEmergency(RivalsCardIds cardId)
        {
            if (cardId.Equals(RivalsCardIds.City))
            {
                return this.usingExpansiveStrategy ? RivalsAIStrategyClass.C1 : RivalsAIStrategyClass.C0;
            }
            else if ( cardId.Equals(RivalsCardIds.None) || cardId.Equals(RivalsCardIds.Road))
            {
                return this.usingExpansiveStrategy ? RivalsAIStrategyClass.C0 : RivalsAIStrategyClass.C1;
            }
            return (RivalsAIStrategyClass)this.currentAI.GetCharacterValue(cardId)-1;
        }

        /// <summary>
        /// strategyValueTable is set only through serialization here, so it has to be assigned on
        /// the object.
        /// </summary>
        public int GetStrategyValue(RivalsAICardType cardType, RivalsAIStrategyClass strategyClass)
		{

            return strategyValueTable.GetValue(cardType, strategyClass);
        }

        public bool IsExpansiveBehavior()
		{
            return this.usingExpansiveStrategy;
        }

        /// <summary>
        /// Moves a card between memory lists, and the same old and new location is a no-op. A
        /// location with no list is skipped on removal. On insertion it logs an error and returns,
        /// and by then the card has already left the old list.
        /// </summary>
        public void SetCardLocation(RivalsAICardBase card, RivalsAICardLocation oldPos, RivalsAICardLocation newPos)
		{
            //ongoing situation...
            if ( oldPos == newPos)
			{
                return;
			}

            List<RivalsAICardBase> oldStack = this.GetList(oldPos);
            if( null!=oldStack)
			{
                oldStack.Remove(card);
			}
            
            List<RivalsAICardBase> newStack = this.GetList(newPos);
            if( null==newStack)
			{
                Debug.LogError("SetCardLocation -> NewStack is null ("+newPos.ToString()+"/"+card.GetCardId().ToString()+")");
                return;
			}    
            newStack.Add(card);
            Debug.Log("#### Woop woop "+card.GetCardId().ToString()+" - "+ newPos.ToString()+" -> ("+card.GetDecisionValueFromMemory()+")");
        }
        /// <summary>
        /// Several locations share one list: BuildStack and OpenStack1 to OpenStack4 all map to
        /// buildstacks, and Known returns the combined cards of stacks. Any location without a
        /// case, such as INVALID, gives null, which callers check.
        /// </summary>
        public List<RivalsAICardBase> GetList(RivalsAICardLocation location)
		{
            switch (location)
            {
                case RivalsAICardLocation.Unknown:
                    return this.unknownCards;
                case RivalsAICardLocation.Known:
                    return this.stacks.GetAllCards();
                case RivalsAICardLocation.HandcardsAI:
                    return this.handcardsAi;
                case RivalsAICardLocation.HandcardsOpponent:
                    return this.handcardsHuman;
                case RivalsAICardLocation.PrincipalityAI:
                    return this.principalAi;
                case RivalsAICardLocation.PrincipalityOpponent:
                    return this.principalHuman;
                case RivalsAICardLocation.DiscardStack:
                    return this.discardStack;
                case RivalsAICardLocation.BuildStack:
                case RivalsAICardLocation.OpenStack1:
                case RivalsAICardLocation.OpenStack2:
                case RivalsAICardLocation.OpenStack3:
                case RivalsAICardLocation.OpenStack4:
                    return this.buildstacks;
                case RivalsAICardLocation.Stack1:
                case RivalsAICardLocation.Stack2:
                case RivalsAICardLocation.Stack3:
                case RivalsAICardLocation.Stack4:
                case RivalsAICardLocation.Stack5:
                case RivalsAICardLocation.Stack6:
                    return this.stacks.GetCardsFromStack(location);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Only the stacks object is cleared; the other lists keep their cards.
        /// </summary>
        internal void ClearKnownList()
        {
            this.stacks.Clear();
        }

        /// <summary>
        /// Records a game stack whose contents and order are now known. The location is stackNumber
        /// + 1 cast to RivalsAICardLocation, so it depends on the numeric order of that enum. Cards
        /// already filed under that stack are sent back to Unknown. Each game card is then looked
        /// up by id and theme set in Unknown or the opponent's hand and moved to the stack in the
        /// game stack's order, and finally the stack is marked sorted.
        /// </summary>
        internal void SetStackAsKnownWithOrder(List<RivalsGameCardState> rivalsCardStack, int stackNumber)
        {
            
            //add to memory + set as known
            RivalsAICardLocation stackLocation = (RivalsAICardLocation)(1+stackNumber);
            List<RivalsAICardBase> knownBase = this.stacks.GetCardsFromStack(stackLocation);
            
            //remove from stack structure, because these cards are known now
            RivalsAICardBase[] cards = new RivalsAICardBase[knownBase.Count];
            // With the array copy, the loop does not enumerate the stack list that SetLocation may
            // change.
            knownBase.CopyTo(cards);
            foreach (RivalsAICardBase card in cards)
            {
                card.SetLocation(RivalsAICardLocation.Unknown);
            }

            //Should be of count two, if we are on the other stack
            RivalsAICardLocation[] prevLocations = { RivalsAICardLocation.Unknown, RivalsAICardLocation.HandcardsOpponent };

            for (int i =0;i< rivalsCardStack.Count;i++)
            {
                RivalsGameCardState cardState = rivalsCardStack[i];

                //this will localte the card instance of unknowncard and set the "Known" tag.
                RivalsAiUtils.SetLocationForCard(cardState.GetCardId(), cardState.GetThemeSet(), prevLocations, stackLocation);
            }
            this.stacks.SetStackAsSorted(stackLocation, true);
        }

        internal void SetStackAsSorted(RivalsAICardLocation stack, bool isSorted)
        {
            this.stacks.SetStackAsSorted(stack, isSorted);
        }

        /// <summary>
        /// Filters Stack1 to Stack6 by their sorted flag. True returns stacks recorded in order (by
        /// SetStackAsKnownWithOrder or loaded as sorted), and false returns the rest.
        /// </summary>
        internal Dictionary<RivalsAICardLocation, List<RivalsAICardBase>> GetKnownStacks(bool sorted)
        {
            List<RivalsAICardLocation> stackList = new List<RivalsAICardLocation>(new RivalsAICardLocation[]{ RivalsAICardLocation.Stack1, RivalsAICardLocation.Stack2, RivalsAICardLocation.Stack3, RivalsAICardLocation.Stack4, RivalsAICardLocation.Stack5, RivalsAICardLocation.Stack6 });
            
            Dictionary<RivalsAICardLocation, List<RivalsAICardBase>> dict = new Dictionary<RivalsAICardLocation, List<RivalsAICardBase>>();
            foreach (RivalsAICardLocation rivalsAICardLocation in stackList)
            {
                if (this.stacks.IsStackSorted(rivalsAICardLocation) == sorted)
                {
                    dict.Add(rivalsAICardLocation, stacks.GetCardsFromStack(rivalsAICardLocation));
                }
            }

            return dict;
        }

        internal RivalsAICardLocation GetHandCardsLocation(int playerIndex)
        {
            int myPlayerIndex = RivalsAiUtils.GetAiPlayerIndex();
            // Any index other than the AI's maps to the opponent's hand.
            return playerIndex == myPlayerIndex ? 
                RivalsAICardLocation.HandcardsAI: 
                RivalsAICardLocation.HandcardsOpponent;
        }

        /// <summary>
        /// Collects every card with the given id from the unknown list, the known stacks and that
        /// player's hand. It returns null rather than an empty list when nothing matches, which is
        /// what CheckAdvantageStrategy tests for.
        /// </summary>
        internal List<RivalsAICardBase> FindCardToPlay(RivalsCardIds cardId, int playerIndex)
        {
            List<RivalsAICardBase> cards = null;
            List<RivalsAICardBase> unknownCardsTodo = this.GetList(RivalsAICardLocation.Unknown);
            foreach(RivalsAICardBase card in unknownCardsTodo)
			{
                CheckAndAdd(ref cards, card, cardId);
            }
            List<RivalsAICardBase> knownCardsTodo = this.GetList(RivalsAICardLocation.Known);
            foreach (RivalsAICardBase card in knownCardsTodo)
            {
                CheckAndAdd(ref cards, card, cardId);
            }

            //only handcards
            foreach (RivalsAICardBase card in this.GetList(this.GetHandCardsLocation(playerIndex)))
            {
                CheckAndAdd(ref cards, card, cardId);
            }

            return cards;
        }

        internal void AddBlockedField(CardGridPosition cardGridPosition, RivalsCardIds rivalsCardIds)
        {
            this.brain.AddBlockedField(cardGridPosition, rivalsCardIds);
        }

        /// <summary>
        /// Creates the list lazily on the first match, so foundCards stays null when no card
        /// matches.
        /// </summary>
        private void CheckAndAdd(ref List<RivalsAICardBase> foundCards, RivalsAICardBase card, RivalsCardIds cardId)
        {
            if (card.GetCardId() == cardId)
            {
                if (null == foundCards)
                {
                    foundCards = new List<RivalsAICardBase>();
                }
                foundCards.Add(card);
            }
        }
        /// <summary>
        /// Compares with the Unity object name and does not break, so with duplicate names the last
        /// one wins and each match resets competitions. An unknown name leaves currentAI unchanged.
        /// </summary>
        private void TrySetAi(string name)
		{
            foreach(RivalsAICharacter character in this.characters)
			{
                if(name==character.name)
				{
                    this.currentAI = character;
                    this.currentAI.ResetCompetitions();
                }
			}
		}

        /// <summary>
        /// A placeholder card with index -1, empty data and the INVALID location. INVALID has no
        /// case in GetList, so the card belongs to no memory list and FillGameState does not save
        /// it.
        /// </summary>
        internal void GenerateGenericTrade()
        {
            this.generic = new GenericTrade(-1,RivalsCardData.CreateEmpty(), RivalsAICardLocation.INVALID);
        }

        RivalsAICardBase generic = null;

		internal RivalsAICardBase GetGenericTrade()
		{
            return this.generic;
		}

		/// <summary>
		/// Writes the AI's state into its player's AiCardMemory, creating the memory on first use.
		/// Known is skipped because it comes from the same stacks as Stack1 to Stack6. OpenStack1
		/// to OpenStack4 are skipped because they share buildstacks with BuildStack, whose cards
		/// would otherwise be stored five times. Locations whose list is null add nothing.
		/// </summary>
		public void FillGameState(ref CommonGameState gameState, int aiPlayerId )
		{
            //do not overwrite ki used by several players
            if (currentAI == null)
            {
                // Falls back to the character named Candamir when none was chosen.
                TrySetAi("Candamir");
            }

            //Ai Player Information
            RivalsPlayerState rivalsPlayerState = gameState.RivalsGameState.PlayerState[aiPlayerId];
            if( rivalsPlayerState.AiCardMemory == null)
			{
                rivalsPlayerState.AiCardMemory = RivalsAICardMemory.CreateEmpty();
			}
			RivalsAICardMemory aiState = gameState.RivalsGameState.PlayerState[aiPlayerId].AiCardMemory;
            aiState.AiName = currentAI.name;
            aiState.ExpansiveStrategy = this.usingExpansiveStrategy;
            aiState.TradeFocus = aimingForTradeAdvantage;
            aiState.SwitchExpansiveDone = this.firstSwitchDoneExpansive;
            aiState.SwitchConcentratedDone = this.firstSwitchDoneConcentrated;
            // Only the per-stack sorted flags are stored here; stack contents go into CardMap
            // under Stack1 to Stack6.
            aiState.KnownStacks = this.stacks.GetDictForKnownStacks();
            // CardMap is rebuilt from scratch on each save.
            aiState.CardMap = new List<RivalsAICardEntry>();

            foreach (RivalsAICardLocation aiLocation in System.Enum.GetValues(typeof(RivalsAICardLocation)))
			{
                if(aiLocation == RivalsAICardLocation.Known 
                    || aiLocation == RivalsAICardLocation.OpenStack1
                    || aiLocation == RivalsAICardLocation.OpenStack2
                    || aiLocation == RivalsAICardLocation.OpenStack3
                    || aiLocation == RivalsAICardLocation.OpenStack4)
				{
                    continue;
				}
				else
				{
                    List<RivalsAICardBase> aiBaseCardList = this.GetList(aiLocation);
                    if( aiBaseCardList != null)
					{
                        for (int i = 0; i < aiBaseCardList.Count; i++)
                        {
                            aiState.CardMap.Add(new RivalsAICardEntry(aiBaseCardList[i].GetCardData(),aiLocation));
                        }
                    }
                }
			}

            
            
        }
        
        /// <summary>
        /// Restores the AI from saved memory, or builds fresh memory through brain.SetupCards when
        /// there is none. In both cases it then creates the generic trade card and marks the brain
        /// initialized. The saved path restores the strategy flags directly and does not go through
        /// SetAi.
        /// </summary>
        internal void LoadFromGameState(CommonGameState gameState)
        {
            RivalsAICardMemory aiMemory = gameState.RivalsGameState.PlayerState[RivalsAiUtils.GetAiPlayerIndex()].AiCardMemory;
            if (aiMemory != null)
            {
                TrySetAi(aiMemory.AiName);
                this.usingExpansiveStrategy = aiMemory.ExpansiveStrategy;
                this.aimingForTradeAdvantage = aiMemory.TradeFocus;
                this.firstSwitchDoneExpansive = aiMemory.SwitchExpansiveDone;
                this.firstSwitchDoneConcentrated = aiMemory.SwitchConcentratedDone;


                //complicated Stack Map loading:
                ClearMemory();
                foreach(KeyValuePair<RivalsAICardLocation,bool> pair in aiMemory.KnownStacks)
				{
                    this.stacks.SetStackAsSorted(pair.Key, pair.Value);
				}
                int cardIndex = 0;
                for (int i = 0; i < aiMemory.CardMap.Count; i++)
                {
                    // Cards are regenerated in saved order with indices 0, 1, 2 and so on, and the
                    // factory receives each card's saved location.
                    RivalsBrainCardFactory.GenerateCard(cardIndex, aiMemory.CardMap[i].CardData, aiMemory.CardMap[i].CardLocation );

                    cardIndex++;
                }
            }
            else
			{
                if (currentAI == null)
                {
                    TrySetAi("Candamir");
                }
                this.brain.SetupCards(gameState);
            }
            GenerateGenericTrade();
            this.brain.isInitialized = true;
        }

        /// <summary>
        /// Assigns new lists rather than clearing the old ones, so any reference obtained earlier
        /// from GetList keeps the old contents.
        /// </summary>
        private void ClearMemory()
		{
            this.unknownCards = new List<RivalsAICardBase>();
            this.knownCards = new List<RivalsAICardBase>();
            this.handcardsAi = new List<RivalsAICardBase>();
            this.handcardsHuman = new List<RivalsAICardBase>();
            this.principalHuman = new List<RivalsAICardBase>();
            this.principalAi = new List<RivalsAICardBase>();
            this.discardStack = new List<RivalsAICardBase>();
            this.buildstacks = new List<RivalsAICardBase>();
            this.stacks = new RivalsAICardStack();
			

        }

    }
}
