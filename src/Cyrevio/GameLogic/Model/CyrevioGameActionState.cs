/*
 * Holds one game action as a required identifier plus many optional payload slots, and moves that
 * record across a Thrift protocol. Write emits the identifier and every non-null slot under its
 * own numeric field ID, and Read walks the incoming fields until the stop marker, filling the
 * matching slot and skipping any field whose ID or wire type it does not expect. Equals,
 * GetHashCode and ToString treat a null slot as absent and compare, hash or print each set slot
 * through its own type. Static helpers find an action by identifier in a list or make a blank one,
 * and the copy methods pass the instance to the library's serializer clone routine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    /// <summary>
    /// helper container class that can hold all actions that are possible within the cyrevio game
    /// </summary>
    [Serializable]
	public class CyrevioGameActionState : TAbstractBase, TBase
	{
		/// <summary>
		/// Required field 1 on the wire. Write emits it unconditionally, and Read throws if a
		/// stream lacks it. Until it is assigned it holds the enum's default value, which is still
		/// written as an integer.
		/// </summary>
		public CyrevioGameActionId Id;

		/// <summary>
		/// Nullable so that "not sent" can be told apart from false. Write skips it when null, Read
		/// sets it only when field 2 arrives as a Bool, and ToString prints it only when it has a
		/// value.
		/// </summary>
		public bool? AsGameFinished;

		/// <summary>
		/// Optional Bool field 3, handled exactly like AsGameFinished: null means the field is left
		/// off the wire entirely, while true and false are both written.
		/// </summary>
		public bool? IsAutoBotAction;

		/// <summary>
		/// First of the nested struct slots. Each one is null unless its field appeared in the
		/// stream or a caller assigned it. Read replaces the slot with a freshly constructed object
		/// each time its field ID is seen, so a repeated field leaves only the last copy.
		/// </summary>
		public Base_RollDice_GameActionState AsBaseRollDice;

		public CandidateSelection_GameActionState AsCandidates;

		public ResourceDistribution_GameActionState AsResourceDistribution;

		public Base_PlayCard_GameActionState AsPlayCard;

		public Base_BuyDevelopmentCard_GameActionState AsBuyDevelopmentCard;

		public Base_ShuffleDevelopmentCard_GameActionState AsShuffleDevelopmentCards;

		public HandOverResourcesToRobber_GameActionState AsRobbedResources;

		public SelectPlayer_GameActionState AsSelectAblePlayers;

		public ResourceTypeToChoose_GameActionState AsResourceTypeToChoose;

		public ResourcesFromPlayers_GameActionState AsResourcesFromPlayers;

		public ResourcesToChoose_GameActionState AsResourcesToChoose;

		/// <summary>
		/// Slot for field 1013. Its type is read and written through its own Read and Write, just
		/// like the slots whose type names end in _GameActionState.
		/// </summary>
		public ResourceDistributionFromBank AsResourceDistributionFromBank;

		public LargestArmy_GameActionState AsLargestArmy;

		public LongestRoad_GameActionState AsLongestRoad;

		public HarborMaster_GameActionState AsHarborMaster;

		public GameSettings_GameActionState AsGameSettings;

		public WinLose_GameActionState AsWinLosePlayers;

		public Trade_Init_GameActionState AsTradeInit;

		public Trade_Finish_GameActionState AsTradeFinish;

		public Trade_Offer_GameActionState AsTradeOffer;

		public BuyCityImprovement_GameActionState AsImprovementCost;

		public Shuffle_ProgressCards_GameActionState AsShuffleProgressCards;

		public Using_Knight_GameActionState AsUsingKnight;

		public ProgressCardDistribution_GameActionState AsProgressCardDistribution;

		public ProgressCardDiscard_GameActionState AsProgressCardDiscard;

		public MoveBarbarians_GameActionState AsMoveBarbarians;

		public DefeatedBarbarians_GameActionState AsDefeatBarbarians;

		public LoseCityFromBarbarians_GameAction AsLoseCityFromBarbarians;

		public SelectDiceValue_GameAction AsSelectDices;

		/// <summary>
		/// Field 3009, typed ResourceModifyer. It serializes as a nested struct like its
		/// neighbours. ToString prints it through an explicit ToString call rather than
		/// Append(object), with the same visible result.
		/// </summary>
		public ResourceModifyer AsReductCosts;

		/// <summary>
		/// Field 3010, a CardBundleModel nested struct. Equality and hashing delegate to
		/// CardBundleModel's own Equals and GetHashCode.
		/// </summary>
		public CardBundleModel AsResourceCosts;

		public ProgressCardMasterMerchant_GameActionState AsMasterMerchant;

		public ProgressCardCommercialHarbor_GameActionState AsCommercialHarbor;

		public ProgressCardSaboteur_GameActionState AsSaboteur;

		public ProgressCardWedding_GameActionState AsWedding;

		public ProgressCardMerchantFleet_GameActionState AsMerchantFleet;

		public ProgressCardSpy_GameActionState AsSpy;

		public Seafarer_MoveShip_GameActionState AsMoveShip;

		public Seafarer_SelectLandOrWaterTile_GameActionState AsSelectPositionOnTile;

		public GoldfieldChooseResources_GameActionState AsGoldfield;

		public FogField_GameActionState AsFogField;

		public ShuffleFogField_GameActionState AsShuffleFogField;

		public ShuffleTreasures_GameActionState AsShuffleTreasures;

		public Treasures_GameActionState AsTreasures;

		public ShuffledIslands_GameActionState AsShuffledIslands;

		public ReductionInResources_GameActionState AsReductionInResources;

		public ChooseProgresscard_GameActionState AsChooseProgressCard;

		/// <summary>
		/// The type is written fully qualified because it comes from the Cheating sub-namespace,
		/// which the using directives do not import. It travels as struct field 9000.
		/// </summary>
		public Cyrevio.GameLogic.Model.Cheating.CheatingGameActionState AsCheatingState;

		/// <summary>
		/// The only optional non-struct slot besides the two booleans. It is written as an I32
		/// under field 10000 by casting the enum's value to int, and read back by casting the
		/// integer to ProgressCardType.
		/// </summary>
		public ProgressCardType? AsProgressCardType;

		/// <summary>
		/// Leaves Id at its default and every optional slot null. Read relies on this constructor
		/// to make the empty instance that it then fills, and CreateEmpty returns exactly this
		/// state.
		/// </summary>
		public CyrevioGameActionState()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so every optional slot stays null and
		/// only the identifier is set.
		/// </summary>
		public CyrevioGameActionState(CyrevioGameActionId id) : this()
		{
			this.Id = id;
		}

        /// <summary>
        /// Linear search that returns the first element in list order whose Id equals actionId. For
        /// a list holding actions with ids A, B, A, a search for A returns the element at index 0.
        /// Passing a null list throws from the foreach, and an empty list yields null.
        /// </summary>
        public static CyrevioGameActionState GetActionOfType(CyrevioGameActionId actionId, List<CyrevioGameActionState> actions)
		{
            foreach (var action in actions)
			{
				// Compares only the identifier. Payload slots play no part in the match, so two
				// actions with the same Id but different contents are treated alike here.
				if (action.Id == actionId)
                    return action;
			}
			
            // Reached when no element matched. Callers must test for null before using the result.
            return null;
		}

        /// <summary>
        /// Produces the same object as the parameterless constructor: default Id and no payload.
        /// Writing it still emits field 1 with that default value.
        /// </summary>
        public static CyrevioGameActionState CreateEmpty()
        {
            var ret = new CyrevioGameActionState();

            return ret;
        }

        /// <summary>
        /// performs deep copying of the instance using binary serialization
        /// </summary>
        public CyrevioGameActionState Copy() {
            // Delegates to Thrift.Utilities.Serializer.Clone with this instance. The returned
            // object, not this one, is the copy callers should modify.
            return Thrift.Utilities.Serializer.Clone(this);
        }


        /// <summary>
        /// performs deep copying of the instance using binary serialization; also returns the size if the serialized object measured by its size in bytes
        /// </summary>
        public CyrevioGameActionState CopyMeasured(ref int memoryConsumption) {
            // The size is passed by ref so that the value computed by Serializer.Clone lands in
            // the caller's variable. The caller's starting value is handed in as well.
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

		/// <summary>
		/// Decodes one struct from the protocol into this instance. Slots whose fields are absent
		/// from the stream keep whatever value they already had, so reading into a reused object
		/// can mix old and new data. Only a new or blank instance gives a pure result.
		/// </summary>
		public void Read (TProtocol iprot)
		{
			TField field;
			// Tracks whether field 1 was seen with the right wire type. A field 1 that arrives
			// with any other type is skipped and leaves this flag false, which makes the final
			// check throw.
			bool isset_id = false;
			iprot.ReadStructBegin();
			// Field order on the wire is not assumed. The loop accepts fields in any order and
			// ends only on a Stop field. A stream that never sends Stop keeps the loop reading
			// until the protocol itself fails.
			while (true)
			{
				field = iprot.ReadFieldBegin();
				// Stop marks the end of this struct. Breaking here, before ReadFieldEnd, matches
				// the Stop that Write emits through WriteFieldStop.
				if (field.Type == TType.Stop) { 
					break;
				}
				// Dispatches on the numeric field ID. The IDs must match the ones Write uses,
				// because names are not consulted when reading.
				switch (field.ID)
				{
					// Each case checks the wire type as well as the ID. A matching ID with the
					// wrong type is skipped rather than cast, so mismatched data never reaches a
					// field.
					case 1:
						if (field.Type == TType.I32) {
							Id = (CyrevioGameActionId)iprot.ReadI32();
							isset_id = true;
						} else { 
							// Skip consumes the whole value of the given type, including any
							// nested content, so the stream stays aligned for the next
							// ReadFieldBegin.
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						// Assigning a bool to the nullable field marks it as present, so Write
						// will emit it again on a round trip.
						if (field.Type == TType.Bool) {
							AsGameFinished = iprot.ReadBool();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == TType.Bool) {
							IsAutoBotAction = iprot.ReadBool();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Struct fields are decoded by allocating the nested type and calling its Read
					// on the same protocol. The nested Read consumes everything up to its own
					// Stop, leaving the stream positioned at this struct's next field.
					case 1000:
						if (field.Type == TType.Struct) {
							AsBaseRollDice = new Base_RollDice_GameActionState();
							AsBaseRollDice.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1001:
						if (field.Type == TType.Struct) {
							AsCandidates = new CandidateSelection_GameActionState();
							AsCandidates.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1002:
						if (field.Type == TType.Struct) {
							AsResourceDistribution = new ResourceDistribution_GameActionState();
							AsResourceDistribution.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// IDs 1003 and 1004 have no case, so fields with those IDs fall to the default
					// branch and are skipped.
					case 1005:
						if (field.Type == TType.Struct) {
							AsPlayCard = new Base_PlayCard_GameActionState();
							AsPlayCard.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1006:
						if (field.Type == TType.Struct) {
							AsBuyDevelopmentCard = new Base_BuyDevelopmentCard_GameActionState();
							AsBuyDevelopmentCard.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1007:
						if (field.Type == TType.Struct) {
							AsShuffleDevelopmentCards = new Base_ShuffleDevelopmentCard_GameActionState();
							AsShuffleDevelopmentCards.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1008:
						if (field.Type == TType.Struct) {
							AsRobbedResources = new HandOverResourcesToRobber_GameActionState();
							AsRobbedResources.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1009:
						if (field.Type == TType.Struct) {
							AsSelectAblePlayers = new SelectPlayer_GameActionState();
							AsSelectAblePlayers.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1010:
						if (field.Type == TType.Struct) {
							AsResourceTypeToChoose = new ResourceTypeToChoose_GameActionState();
							AsResourceTypeToChoose.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1011:
						if (field.Type == TType.Struct) {
							AsResourcesFromPlayers = new ResourcesFromPlayers_GameActionState();
							AsResourcesFromPlayers.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1012:
						if (field.Type == TType.Struct) {
							AsResourcesToChoose = new ResourcesToChoose_GameActionState();
							AsResourcesToChoose.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1013:
						if (field.Type == TType.Struct) {
							AsResourceDistributionFromBank = new ResourceDistributionFromBank();
							AsResourceDistributionFromBank.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1014:
						if (field.Type == TType.Struct) {
							AsLargestArmy = new LargestArmy_GameActionState();
							AsLargestArmy.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1015:
						if (field.Type == TType.Struct) {
							AsLongestRoad = new LongestRoad_GameActionState();
							AsLongestRoad.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1016:
						if (field.Type == TType.Struct) {
							AsHarborMaster = new HarborMaster_GameActionState();
							AsHarborMaster.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1017:
						if (field.Type == TType.Struct) {
							AsGameSettings = new GameSettings_GameActionState();
							AsGameSettings.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 1018:
						if (field.Type == TType.Struct) {
							AsWinLosePlayers = new WinLose_GameActionState();
							AsWinLosePlayers.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Any ID between 1019 and 2000 likewise has no case and is skipped by the
					// default branch. The struct slots resume at 2001.
					case 2001:
						if (field.Type == TType.Struct) {
							AsTradeInit = new Trade_Init_GameActionState();
							AsTradeInit.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2002:
						if (field.Type == TType.Struct) {
							AsTradeFinish = new Trade_Finish_GameActionState();
							AsTradeFinish.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2003:
						if (field.Type == TType.Struct) {
							AsTradeOffer = new Trade_Offer_GameActionState();
							AsTradeOffer.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3000:
						if (field.Type == TType.Struct) {
							AsImprovementCost = new BuyCityImprovement_GameActionState();
							AsImprovementCost.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3001:
						if (field.Type == TType.Struct) {
							AsShuffleProgressCards = new Shuffle_ProgressCards_GameActionState();
							AsShuffleProgressCards.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3002:
						if (field.Type == TType.Struct) {
							AsUsingKnight = new Using_Knight_GameActionState();
							AsUsingKnight.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3003:
						if (field.Type == TType.Struct) {
							AsProgressCardDistribution = new ProgressCardDistribution_GameActionState();
							AsProgressCardDistribution.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3004:
						if (field.Type == TType.Struct) {
							AsProgressCardDiscard = new ProgressCardDiscard_GameActionState();
							AsProgressCardDiscard.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3005:
						if (field.Type == TType.Struct) {
							AsMoveBarbarians = new MoveBarbarians_GameActionState();
							AsMoveBarbarians.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3006:
						if (field.Type == TType.Struct) {
							AsDefeatBarbarians = new DefeatedBarbarians_GameActionState();
							AsDefeatBarbarians.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3007:
						if (field.Type == TType.Struct) {
							AsLoseCityFromBarbarians = new LoseCityFromBarbarians_GameAction();
							AsLoseCityFromBarbarians.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3008:
						if (field.Type == TType.Struct) {
							AsSelectDices = new SelectDiceValue_GameAction();
							AsSelectDices.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3009:
						if (field.Type == TType.Struct) {
							AsReductCosts = new ResourceModifyer();
							AsReductCosts.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3010:
						if (field.Type == TType.Struct) {
							AsResourceCosts = new CardBundleModel();
							AsResourceCosts.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3011:
						if (field.Type == TType.Struct) {
							AsMasterMerchant = new ProgressCardMasterMerchant_GameActionState();
							AsMasterMerchant.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3012:
						if (field.Type == TType.Struct) {
							AsCommercialHarbor = new ProgressCardCommercialHarbor_GameActionState();
							AsCommercialHarbor.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3013:
						if (field.Type == TType.Struct) {
							AsSaboteur = new ProgressCardSaboteur_GameActionState();
							AsSaboteur.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3014:
						if (field.Type == TType.Struct) {
							AsWedding = new ProgressCardWedding_GameActionState();
							AsWedding.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3015:
						if (field.Type == TType.Struct) {
							AsMerchantFleet = new ProgressCardMerchantFleet_GameActionState();
							AsMerchantFleet.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3016:
						if (field.Type == TType.Struct) {
							AsSpy = new ProgressCardSpy_GameActionState();
							AsSpy.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4000:
						if (field.Type == TType.Struct) {
							AsMoveShip = new Seafarer_MoveShip_GameActionState();
							AsMoveShip.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4001:
						if (field.Type == TType.Struct) {
							AsSelectPositionOnTile = new Seafarer_SelectLandOrWaterTile_GameActionState();
							AsSelectPositionOnTile.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4002:
						if (field.Type == TType.Struct) {
							AsGoldfield = new GoldfieldChooseResources_GameActionState();
							AsGoldfield.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4003:
						if (field.Type == TType.Struct) {
							AsFogField = new FogField_GameActionState();
							AsFogField.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4004:
						if (field.Type == TType.Struct) {
							AsShuffleFogField = new ShuffleFogField_GameActionState();
							AsShuffleFogField.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4005:
						if (field.Type == TType.Struct) {
							AsShuffleTreasures = new ShuffleTreasures_GameActionState();
							AsShuffleTreasures.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4006:
						if (field.Type == TType.Struct) {
							AsTreasures = new Treasures_GameActionState();
							AsTreasures.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4007:
						if (field.Type == TType.Struct) {
							AsShuffledIslands = new ShuffledIslands_GameActionState();
							AsShuffledIslands.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4008:
						if (field.Type == TType.Struct) {
							AsReductionInResources = new ReductionInResources_GameActionState();
							AsReductionInResources.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5000:
						if (field.Type == TType.Struct) {
							AsChooseProgressCard = new ChooseProgresscard_GameActionState();
							AsChooseProgressCard.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Uses the fully qualified name, matching the field declaration, to construct
					// the nested cheating state before reading it.
					case 9000:
						if (field.Type == TType.Struct) {
							AsCheatingState = new Cyrevio.GameLogic.Model.Cheating.CheatingGameActionState();
							AsCheatingState.Read(iprot);
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Unlike the struct slots, this expects an I32. The cast accepts any 32-bit
					// value, including values that have no named member in ProgressCardType.
					case 10000:
						if (field.Type == TType.I32) {
							AsProgressCardType = (ProgressCardType)iprot.ReadI32();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Unknown field IDs are consumed and ignored. This lets a stream that carries
					// extra fields still be read, with those fields dropped.
					default: 
						TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				// Closes each field after its case, whether the field was read or skipped, keeping
				// the protocol's begin/end pairing balanced.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
			// Enforced only after the whole struct has been consumed. A missing Id therefore
			// surfaces as INVALID_DATA even though every other slot may already have been filled
			// in.
			if (!isset_id)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Encodes this instance as one Thrift struct. Id comes first, then each non-null slot in
		/// ascending field-ID order, then a Stop marker. The struct and field names are written as
		/// given, while Read identifies fields by ID and type only.
		/// </summary>
		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("CyrevioGameActionState");
			oprot.WriteStructBegin(struc);
			// A single TField is reused for every field. Name, Type and ID are all overwritten
			// before each WriteFieldBegin, so each block must set all three.
			TField field = new TField();
			field.Name = "id";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			// The enum is cast to int to match the I32 type that Read requires for field 1.
			oprot.WriteI32((int)Id);
			oprot.WriteFieldEnd();
			// Absent nullable fields are left out entirely rather than written as false. This is
			// what lets Read leave them null on the other side.
			if (AsGameFinished != null) {
				field.Name = "asGameFinished";
				field.Type = TType.Bool;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				// Value is safe to read here because the enclosing null check guarantees the
				// nullable has a value.
				oprot.WriteBool(AsGameFinished.Value);
				oprot.WriteFieldEnd();
			}
			if (IsAutoBotAction != null) {
				field.Name = "isAutoBotAction";
				field.Type = TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsAutoBotAction.Value);
				oprot.WriteFieldEnd();
			}
			// Each nested struct is framed by WriteFieldBegin and WriteFieldEnd with type Struct.
			// Its own Write supplies the content and its own Stop.
			if (AsBaseRollDice != null) {
				field.Name = "asBaseRollDice";
				field.Type = TType.Struct;
				field.ID = 1000;
				oprot.WriteFieldBegin(field);
				AsBaseRollDice.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsCandidates != null) {
				field.Name = "asCandidates";
				field.Type = TType.Struct;
				field.ID = 1001;
				oprot.WriteFieldBegin(field);
				AsCandidates.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsResourceDistribution != null) {
				field.Name = "asResourceDistribution";
				field.Type = TType.Struct;
				field.ID = 1002;
				oprot.WriteFieldBegin(field);
				AsResourceDistribution.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsPlayCard != null) {
				field.Name = "asPlayCard";
				field.Type = TType.Struct;
				field.ID = 1005;
				oprot.WriteFieldBegin(field);
				AsPlayCard.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsBuyDevelopmentCard != null) {
				field.Name = "asBuyDevelopmentCard";
				field.Type = TType.Struct;
				field.ID = 1006;
				oprot.WriteFieldBegin(field);
				AsBuyDevelopmentCard.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsShuffleDevelopmentCards != null) {
				field.Name = "asShuffleDevelopmentCards";
				field.Type = TType.Struct;
				field.ID = 1007;
				oprot.WriteFieldBegin(field);
				AsShuffleDevelopmentCards.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsRobbedResources != null) {
				field.Name = "asRobbedResources";
				field.Type = TType.Struct;
				field.ID = 1008;
				oprot.WriteFieldBegin(field);
				AsRobbedResources.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsSelectAblePlayers != null) {
				field.Name = "asSelectAblePlayers";
				field.Type = TType.Struct;
				field.ID = 1009;
				oprot.WriteFieldBegin(field);
				AsSelectAblePlayers.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsResourceTypeToChoose != null) {
				field.Name = "asResourceTypeToChoose";
				field.Type = TType.Struct;
				field.ID = 1010;
				oprot.WriteFieldBegin(field);
				AsResourceTypeToChoose.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsResourcesFromPlayers != null) {
				field.Name = "asResourcesFromPlayers";
				field.Type = TType.Struct;
				field.ID = 1011;
				oprot.WriteFieldBegin(field);
				AsResourcesFromPlayers.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsResourcesToChoose != null) {
				field.Name = "asResourcesToChoose";
				field.Type = TType.Struct;
				field.ID = 1012;
				oprot.WriteFieldBegin(field);
				AsResourcesToChoose.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsResourceDistributionFromBank != null) {
				field.Name = "asResourceDistributionFromBank";
				field.Type = TType.Struct;
				field.ID = 1013;
				oprot.WriteFieldBegin(field);
				AsResourceDistributionFromBank.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsLargestArmy != null) {
				field.Name = "asLargestArmy";
				field.Type = TType.Struct;
				field.ID = 1014;
				oprot.WriteFieldBegin(field);
				AsLargestArmy.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsLongestRoad != null) {
				field.Name = "asLongestRoad";
				field.Type = TType.Struct;
				field.ID = 1015;
				oprot.WriteFieldBegin(field);
				AsLongestRoad.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsHarborMaster != null) {
				field.Name = "asHarborMaster";
				field.Type = TType.Struct;
				field.ID = 1016;
				oprot.WriteFieldBegin(field);
				AsHarborMaster.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsGameSettings != null) {
				field.Name = "asGameSettings";
				field.Type = TType.Struct;
				field.ID = 1017;
				oprot.WriteFieldBegin(field);
				AsGameSettings.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsWinLosePlayers != null) {
				field.Name = "asWinLosePlayers";
				field.Type = TType.Struct;
				field.ID = 1018;
				oprot.WriteFieldBegin(field);
				AsWinLosePlayers.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsTradeInit != null) {
				field.Name = "asTradeInit";
				field.Type = TType.Struct;
				field.ID = 2001;
				oprot.WriteFieldBegin(field);
				AsTradeInit.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsTradeFinish != null) {
				field.Name = "asTradeFinish";
				field.Type = TType.Struct;
				field.ID = 2002;
				oprot.WriteFieldBegin(field);
				AsTradeFinish.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsTradeOffer != null) {
				field.Name = "asTradeOffer";
				field.Type = TType.Struct;
				field.ID = 2003;
				oprot.WriteFieldBegin(field);
				AsTradeOffer.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsImprovementCost != null) {
				field.Name = "asImprovementCost";
				field.Type = TType.Struct;
				field.ID = 3000;
				oprot.WriteFieldBegin(field);
				AsImprovementCost.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsShuffleProgressCards != null) {
				field.Name = "asShuffleProgressCards";
				field.Type = TType.Struct;
				field.ID = 3001;
				oprot.WriteFieldBegin(field);
				AsShuffleProgressCards.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsUsingKnight != null) {
				field.Name = "asUsingKnight";
				field.Type = TType.Struct;
				field.ID = 3002;
				oprot.WriteFieldBegin(field);
				AsUsingKnight.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsProgressCardDistribution != null) {
				field.Name = "asProgressCardDistribution";
				field.Type = TType.Struct;
				field.ID = 3003;
				oprot.WriteFieldBegin(field);
				AsProgressCardDistribution.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsProgressCardDiscard != null) {
				field.Name = "asProgressCardDiscard";
				field.Type = TType.Struct;
				field.ID = 3004;
				oprot.WriteFieldBegin(field);
				AsProgressCardDiscard.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsMoveBarbarians != null) {
				field.Name = "asMoveBarbarians";
				field.Type = TType.Struct;
				field.ID = 3005;
				oprot.WriteFieldBegin(field);
				AsMoveBarbarians.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsDefeatBarbarians != null) {
				field.Name = "asDefeatBarbarians";
				field.Type = TType.Struct;
				field.ID = 3006;
				oprot.WriteFieldBegin(field);
				AsDefeatBarbarians.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsLoseCityFromBarbarians != null) {
				field.Name = "asLoseCityFromBarbarians";
				field.Type = TType.Struct;
				field.ID = 3007;
				oprot.WriteFieldBegin(field);
				AsLoseCityFromBarbarians.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsSelectDices != null) {
				field.Name = "asSelectDices";
				field.Type = TType.Struct;
				field.ID = 3008;
				oprot.WriteFieldBegin(field);
				AsSelectDices.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsReductCosts != null) {
				field.Name = "asReductCosts";
				field.Type = TType.Struct;
				field.ID = 3009;
				oprot.WriteFieldBegin(field);
				AsReductCosts.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsResourceCosts != null) {
				field.Name = "asResourceCosts";
				field.Type = TType.Struct;
				field.ID = 3010;
				oprot.WriteFieldBegin(field);
				AsResourceCosts.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsMasterMerchant != null) {
				field.Name = "asMasterMerchant";
				field.Type = TType.Struct;
				field.ID = 3011;
				oprot.WriteFieldBegin(field);
				AsMasterMerchant.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsCommercialHarbor != null) {
				field.Name = "asCommercialHarbor";
				field.Type = TType.Struct;
				field.ID = 3012;
				oprot.WriteFieldBegin(field);
				AsCommercialHarbor.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsSaboteur != null) {
				field.Name = "asSaboteur";
				field.Type = TType.Struct;
				field.ID = 3013;
				oprot.WriteFieldBegin(field);
				AsSaboteur.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsWedding != null) {
				field.Name = "asWedding";
				field.Type = TType.Struct;
				field.ID = 3014;
				oprot.WriteFieldBegin(field);
				AsWedding.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsMerchantFleet != null) {
				field.Name = "asMerchantFleet";
				field.Type = TType.Struct;
				field.ID = 3015;
				oprot.WriteFieldBegin(field);
				AsMerchantFleet.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsSpy != null) {
				field.Name = "asSpy";
				field.Type = TType.Struct;
				field.ID = 3016;
				oprot.WriteFieldBegin(field);
				AsSpy.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsMoveShip != null) {
				field.Name = "asMoveShip";
				field.Type = TType.Struct;
				field.ID = 4000;
				oprot.WriteFieldBegin(field);
				AsMoveShip.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsSelectPositionOnTile != null) {
				field.Name = "asSelectPositionOnTile";
				field.Type = TType.Struct;
				field.ID = 4001;
				oprot.WriteFieldBegin(field);
				AsSelectPositionOnTile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsGoldfield != null) {
				field.Name = "asGoldfield";
				field.Type = TType.Struct;
				field.ID = 4002;
				oprot.WriteFieldBegin(field);
				AsGoldfield.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsFogField != null) {
				field.Name = "asFogField";
				field.Type = TType.Struct;
				field.ID = 4003;
				oprot.WriteFieldBegin(field);
				AsFogField.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsShuffleFogField != null) {
				field.Name = "asShuffleFogField";
				field.Type = TType.Struct;
				field.ID = 4004;
				oprot.WriteFieldBegin(field);
				AsShuffleFogField.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsShuffleTreasures != null) {
				field.Name = "asShuffleTreasures";
				field.Type = TType.Struct;
				field.ID = 4005;
				oprot.WriteFieldBegin(field);
				AsShuffleTreasures.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsTreasures != null) {
				field.Name = "asTreasures";
				field.Type = TType.Struct;
				field.ID = 4006;
				oprot.WriteFieldBegin(field);
				AsTreasures.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsShuffledIslands != null) {
				field.Name = "asShuffledIslands";
				field.Type = TType.Struct;
				field.ID = 4007;
				oprot.WriteFieldBegin(field);
				AsShuffledIslands.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsReductionInResources != null) {
				field.Name = "asReductionInResources";
				field.Type = TType.Struct;
				field.ID = 4008;
				oprot.WriteFieldBegin(field);
				AsReductionInResources.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsChooseProgressCard != null) {
				field.Name = "asChooseProgressCard";
				field.Type = TType.Struct;
				field.ID = 5000;
				oprot.WriteFieldBegin(field);
				AsChooseProgressCard.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (AsCheatingState != null) {
				field.Name = "asCheatingState";
				field.Type = TType.Struct;
				field.ID = 9000;
				oprot.WriteFieldBegin(field);
				AsCheatingState.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Written with type I32, the type Read's field-10000 case requires, and with the enum
			// cast to int.
			if (AsProgressCardType != null) {
				field.Name = "asProgressCardType";
				field.Type = TType.I32;
				field.ID = 10000;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)AsProgressCardType.Value);
				oprot.WriteFieldEnd();
			}
			// Terminates the field list. Without it, Read's loop on the other side would never see
			// Stop and would run past this struct.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Value equality over Id and every slot. Any object that is not a CyrevioGameActionState,
		/// including null, compares unequal.
		/// </summary>
		public override bool Equals(object that)
		{
            // The as-cast yields null for unrelated types, which the next check turns into false.
            var other = that as CyrevioGameActionState;
			if (other == null)
				return false;
			// Shortcut for the same reference, which skips the field-by-field comparison.
			if (ReferenceEquals(this, other))
				return true;
			// The static Object.Equals treats two nulls as equal and a null versus non-null as
			// unequal, and otherwise calls the first argument's Equals. Nested slots therefore
			// compare by whatever equality their types define. Nullable values compare by their
			// underlying value.
			return System.Object.Equals(Id, other.Id)
				&& System.Object.Equals(AsGameFinished, other.AsGameFinished)
				&& System.Object.Equals(IsAutoBotAction, other.IsAutoBotAction)
				&& System.Object.Equals(AsBaseRollDice, other.AsBaseRollDice)
				&& System.Object.Equals(AsCandidates, other.AsCandidates)
				&& System.Object.Equals(AsResourceDistribution, other.AsResourceDistribution)
				&& System.Object.Equals(AsPlayCard, other.AsPlayCard)
				&& System.Object.Equals(AsBuyDevelopmentCard, other.AsBuyDevelopmentCard)
				&& System.Object.Equals(AsShuffleDevelopmentCards, other.AsShuffleDevelopmentCards)
				&& System.Object.Equals(AsRobbedResources, other.AsRobbedResources)
				&& System.Object.Equals(AsSelectAblePlayers, other.AsSelectAblePlayers)
				&& System.Object.Equals(AsResourceTypeToChoose, other.AsResourceTypeToChoose)
				&& System.Object.Equals(AsResourcesFromPlayers, other.AsResourcesFromPlayers)
				&& System.Object.Equals(AsResourcesToChoose, other.AsResourcesToChoose)
				&& System.Object.Equals(AsResourceDistributionFromBank, other.AsResourceDistributionFromBank)
				&& System.Object.Equals(AsLargestArmy, other.AsLargestArmy)
				&& System.Object.Equals(AsLongestRoad, other.AsLongestRoad)
				&& System.Object.Equals(AsHarborMaster, other.AsHarborMaster)
				&& System.Object.Equals(AsGameSettings, other.AsGameSettings)
				&& System.Object.Equals(AsWinLosePlayers, other.AsWinLosePlayers)
				&& System.Object.Equals(AsTradeInit, other.AsTradeInit)
				&& System.Object.Equals(AsTradeFinish, other.AsTradeFinish)
				&& System.Object.Equals(AsTradeOffer, other.AsTradeOffer)
				&& System.Object.Equals(AsImprovementCost, other.AsImprovementCost)
				&& System.Object.Equals(AsShuffleProgressCards, other.AsShuffleProgressCards)
				&& System.Object.Equals(AsUsingKnight, other.AsUsingKnight)
				&& System.Object.Equals(AsProgressCardDistribution, other.AsProgressCardDistribution)
				&& System.Object.Equals(AsProgressCardDiscard, other.AsProgressCardDiscard)
				&& System.Object.Equals(AsMoveBarbarians, other.AsMoveBarbarians)
				&& System.Object.Equals(AsDefeatBarbarians, other.AsDefeatBarbarians)
				&& System.Object.Equals(AsLoseCityFromBarbarians, other.AsLoseCityFromBarbarians)
				&& System.Object.Equals(AsSelectDices, other.AsSelectDices)
				&& System.Object.Equals(AsReductCosts, other.AsReductCosts)
				&& System.Object.Equals(AsResourceCosts, other.AsResourceCosts)
				&& System.Object.Equals(AsMasterMerchant, other.AsMasterMerchant)
				&& System.Object.Equals(AsCommercialHarbor, other.AsCommercialHarbor)
				&& System.Object.Equals(AsSaboteur, other.AsSaboteur)
				&& System.Object.Equals(AsWedding, other.AsWedding)
				&& System.Object.Equals(AsMerchantFleet, other.AsMerchantFleet)
				&& System.Object.Equals(AsSpy, other.AsSpy)
				&& System.Object.Equals(AsMoveShip, other.AsMoveShip)
				&& System.Object.Equals(AsSelectPositionOnTile, other.AsSelectPositionOnTile)
				&& System.Object.Equals(AsGoldfield, other.AsGoldfield)
				&& System.Object.Equals(AsFogField, other.AsFogField)
				&& System.Object.Equals(AsShuffleFogField, other.AsShuffleFogField)
				&& System.Object.Equals(AsShuffleTreasures, other.AsShuffleTreasures)
				&& System.Object.Equals(AsTreasures, other.AsTreasures)
				&& System.Object.Equals(AsShuffledIslands, other.AsShuffledIslands)
				&& System.Object.Equals(AsReductionInResources, other.AsReductionInResources)
				&& System.Object.Equals(AsChooseProgressCard, other.AsChooseProgressCard)
				&& System.Object.Equals(AsCheatingState, other.AsCheatingState)
				&& System.Object.Equals(AsProgressCardType, other.AsProgressCardType);
		}

		/// <summary>
		/// Folds Id and every slot into one integer, in the same order Equals checks them. Two
		/// equal instances hash alike as long as the nested types' hash codes agree with their
		/// Equals.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			// Repeated multiplication overflows a 32-bit int quickly. Unchecked lets it wrap
			// instead of throwing in builds that check overflow.
			unchecked {
				// Starting from zero, the first step reduces to Id's hash. If Id hashes to h and
				// every other slot is null, the 51 later steps each multiply by 397 and XOR zero,
				// giving h times 397 to the 51st power, wrapped to 32 bits.
				hashcode = (hashcode * 397) ^ Id.GetHashCode();
            	// A null slot contributes 0 but the running value is still multiplied. Position
            	// still matters: the same nested value set in a different slot yields a different
            	// hash.
            	hashcode = (hashcode * 397) ^ (AsGameFinished == null ? 0 : AsGameFinished.GetHashCode());
            	hashcode = (hashcode * 397) ^ (IsAutoBotAction == null ? 0 : IsAutoBotAction.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsBaseRollDice == null ? 0 : AsBaseRollDice.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsCandidates == null ? 0 : AsCandidates.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsResourceDistribution == null ? 0 : AsResourceDistribution.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsPlayCard == null ? 0 : AsPlayCard.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsBuyDevelopmentCard == null ? 0 : AsBuyDevelopmentCard.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsShuffleDevelopmentCards == null ? 0 : AsShuffleDevelopmentCards.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsRobbedResources == null ? 0 : AsRobbedResources.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsSelectAblePlayers == null ? 0 : AsSelectAblePlayers.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsResourceTypeToChoose == null ? 0 : AsResourceTypeToChoose.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsResourcesFromPlayers == null ? 0 : AsResourcesFromPlayers.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsResourcesToChoose == null ? 0 : AsResourcesToChoose.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsResourceDistributionFromBank == null ? 0 : AsResourceDistributionFromBank.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsLargestArmy == null ? 0 : AsLargestArmy.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsLongestRoad == null ? 0 : AsLongestRoad.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsHarborMaster == null ? 0 : AsHarborMaster.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsGameSettings == null ? 0 : AsGameSettings.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsWinLosePlayers == null ? 0 : AsWinLosePlayers.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsTradeInit == null ? 0 : AsTradeInit.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsTradeFinish == null ? 0 : AsTradeFinish.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsTradeOffer == null ? 0 : AsTradeOffer.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsImprovementCost == null ? 0 : AsImprovementCost.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsShuffleProgressCards == null ? 0 : AsShuffleProgressCards.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsUsingKnight == null ? 0 : AsUsingKnight.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsProgressCardDistribution == null ? 0 : AsProgressCardDistribution.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsProgressCardDiscard == null ? 0 : AsProgressCardDiscard.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsMoveBarbarians == null ? 0 : AsMoveBarbarians.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsDefeatBarbarians == null ? 0 : AsDefeatBarbarians.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsLoseCityFromBarbarians == null ? 0 : AsLoseCityFromBarbarians.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsSelectDices == null ? 0 : AsSelectDices.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsReductCosts == null ? 0 : AsReductCosts.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsResourceCosts == null ? 0 : AsResourceCosts.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsMasterMerchant == null ? 0 : AsMasterMerchant.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsCommercialHarbor == null ? 0 : AsCommercialHarbor.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsSaboteur == null ? 0 : AsSaboteur.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsWedding == null ? 0 : AsWedding.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsMerchantFleet == null ? 0 : AsMerchantFleet.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsSpy == null ? 0 : AsSpy.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsMoveShip == null ? 0 : AsMoveShip.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsSelectPositionOnTile == null ? 0 : AsSelectPositionOnTile.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsGoldfield == null ? 0 : AsGoldfield.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsFogField == null ? 0 : AsFogField.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsShuffleFogField == null ? 0 : AsShuffleFogField.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsShuffleTreasures == null ? 0 : AsShuffleTreasures.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsTreasures == null ? 0 : AsTreasures.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsShuffledIslands == null ? 0 : AsShuffledIslands.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsReductionInResources == null ? 0 : AsReductionInResources.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsChooseProgressCard == null ? 0 : AsChooseProgressCard.GetHashCode());
            	hashcode = (hashcode * 397) ^ (AsCheatingState == null ? 0 : AsCheatingState.GetHashCode());
            	// The last slot in the chain. A slot added to the class without a step here would
            	// be ignored by the hash while possibly being checked by Equals.
            	hashcode = (hashcode * 397) ^ (AsProgressCardType == null ? 0 : AsProgressCardType.GetHashCode());
			}
			return hashcode;
		}

        /// <summary>
        /// Builds a readable one-line description: the type name, Id, and then each set optional
        /// slot as a name-value pair in field-ID order.
        /// </summary>
        public override string ToString()
		{
			var __sb = new StringBuilder("CyrevioGameActionState(");
			__sb.Append(", Id: ");
			// Id is appended unconditionally. Append(object) uses the enum's ToString, which
			// prints a member name or, for a value with no named member, the number.
			__sb.Append(Id);
			// Optional slots appear only when set, so the text shows which payloads an action
			// actually carries.
			if (AsGameFinished != null)
			{
				__sb.Append(", AsGameFinished: ");
				__sb.Append(AsGameFinished);
			}
			if (IsAutoBotAction != null)
			{
				__sb.Append(", IsAutoBotAction: ");
				__sb.Append(IsAutoBotAction);
			}
			if (AsBaseRollDice != null)
			{
				__sb.Append(", AsBaseRollDice: ");
				// Nested slots are appended through Append(object), which calls each nested type's
				// own ToString. Their rendering therefore depends on those types.
				__sb.Append(AsBaseRollDice);
			}
			if (AsCandidates != null)
			{
				__sb.Append(", AsCandidates: ");
				__sb.Append(AsCandidates);
			}
			if (AsResourceDistribution != null)
			{
				__sb.Append(", AsResourceDistribution: ");
				__sb.Append(AsResourceDistribution);
			}
			if (AsPlayCard != null)
			{
				__sb.Append(", AsPlayCard: ");
				__sb.Append(AsPlayCard);
			}
			if (AsBuyDevelopmentCard != null)
			{
				__sb.Append(", AsBuyDevelopmentCard: ");
				__sb.Append(AsBuyDevelopmentCard);
			}
			if (AsShuffleDevelopmentCards != null)
			{
				__sb.Append(", AsShuffleDevelopmentCards: ");
				__sb.Append(AsShuffleDevelopmentCards);
			}
			if (AsRobbedResources != null)
			{
				__sb.Append(", AsRobbedResources: ");
				__sb.Append(AsRobbedResources);
			}
			if (AsSelectAblePlayers != null)
			{
				__sb.Append(", AsSelectAblePlayers: ");
				__sb.Append(AsSelectAblePlayers);
			}
			if (AsResourceTypeToChoose != null)
			{
				__sb.Append(", AsResourceTypeToChoose: ");
				__sb.Append(AsResourceTypeToChoose);
			}
			if (AsResourcesFromPlayers != null)
			{
				__sb.Append(", AsResourcesFromPlayers: ");
				__sb.Append(AsResourcesFromPlayers);
			}
			if (AsResourcesToChoose != null)
			{
				__sb.Append(", AsResourcesToChoose: ");
				__sb.Append(AsResourcesToChoose);
			}
			if (AsResourceDistributionFromBank != null)
			{
				__sb.Append(", AsResourceDistributionFromBank: ");
				__sb.Append(AsResourceDistributionFromBank);
			}
			if (AsLargestArmy != null)
			{
				__sb.Append(", AsLargestArmy: ");
				__sb.Append(AsLargestArmy);
			}
			if (AsLongestRoad != null)
			{
				__sb.Append(", AsLongestRoad: ");
				__sb.Append(AsLongestRoad);
			}
			if (AsHarborMaster != null)
			{
				__sb.Append(", AsHarborMaster: ");
				__sb.Append(AsHarborMaster);
			}
			if (AsGameSettings != null)
			{
				__sb.Append(", AsGameSettings: ");
				__sb.Append(AsGameSettings);
			}
			if (AsWinLosePlayers != null)
			{
				__sb.Append(", AsWinLosePlayers: ");
				__sb.Append(AsWinLosePlayers);
			}
			if (AsTradeInit != null)
			{
				__sb.Append(", AsTradeInit: ");
				__sb.Append(AsTradeInit);
			}
			if (AsTradeFinish != null)
			{
				__sb.Append(", AsTradeFinish: ");
				__sb.Append(AsTradeFinish);
			}
			if (AsTradeOffer != null)
			{
				__sb.Append(", AsTradeOffer: ");
				__sb.Append(AsTradeOffer);
			}
			if (AsImprovementCost != null)
			{
				__sb.Append(", AsImprovementCost: ");
				__sb.Append(AsImprovementCost);
			}
			if (AsShuffleProgressCards != null)
			{
				__sb.Append(", AsShuffleProgressCards: ");
				__sb.Append(AsShuffleProgressCards);
			}
			if (AsUsingKnight != null)
			{
				__sb.Append(", AsUsingKnight: ");
				__sb.Append(AsUsingKnight);
			}
			if (AsProgressCardDistribution != null)
			{
				__sb.Append(", AsProgressCardDistribution: ");
				__sb.Append(AsProgressCardDistribution);
			}
			if (AsProgressCardDiscard != null)
			{
				__sb.Append(", AsProgressCardDiscard: ");
				__sb.Append(AsProgressCardDiscard);
			}
			if (AsMoveBarbarians != null)
			{
				__sb.Append(", AsMoveBarbarians: ");
				__sb.Append(AsMoveBarbarians);
			}
			if (AsDefeatBarbarians != null)
			{
				__sb.Append(", AsDefeatBarbarians: ");
				__sb.Append(AsDefeatBarbarians);
			}
			if (AsLoseCityFromBarbarians != null)
			{
				__sb.Append(", AsLoseCityFromBarbarians: ");
				__sb.Append(AsLoseCityFromBarbarians);
			}
			if (AsSelectDices != null)
			{
				__sb.Append(", AsSelectDices: ");
				__sb.Append(AsSelectDices);
			}
			if (AsReductCosts != null)
			{
				__sb.Append(", AsReductCosts: ");
				__sb.Append(AsReductCosts == null ? "<null>" : AsReductCosts.ToString());
			}
			if (AsResourceCosts != null)
			{
				__sb.Append(", AsResourceCosts: ");
				__sb.Append(AsResourceCosts == null ? "<null>" : AsResourceCosts.ToString());
			}
			if (AsMasterMerchant != null)
			{
				__sb.Append(", AsMasterMerchant: ");
				__sb.Append(AsMasterMerchant);
			}
			if (AsCommercialHarbor != null)
			{
				__sb.Append(", AsCommercialHarbor: ");
				__sb.Append(AsCommercialHarbor);
			}
			if (AsSaboteur != null)
			{
				__sb.Append(", AsSaboteur: ");
				__sb.Append(AsSaboteur);
			}
			if (AsWedding != null)
			{
				__sb.Append(", AsWedding: ");
				__sb.Append(AsWedding);
			}
			if (AsMerchantFleet != null)
			{
				__sb.Append(", AsMerchantFleet: ");
				__sb.Append(AsMerchantFleet);
			}
			if (AsSpy != null)
			{
				__sb.Append(", AsSpy: ");
				__sb.Append(AsSpy);
			}
			if (AsMoveShip != null)
			{
				__sb.Append(", AsMoveShip: ");
				__sb.Append(AsMoveShip);
			}
			if (AsSelectPositionOnTile != null)
			{
				__sb.Append(", AsSelectPositionOnTile: ");
				__sb.Append(AsSelectPositionOnTile);
			}
			if (AsGoldfield != null)
			{
				__sb.Append(", AsGoldfield: ");
				__sb.Append(AsGoldfield);
			}
			if (AsFogField != null)
			{
				__sb.Append(", AsFogField: ");
				__sb.Append(AsFogField);
			}
			if (AsShuffleFogField != null)
			{
				__sb.Append(", AsShuffleFogField: ");
				__sb.Append(AsShuffleFogField);
			}
			if (AsShuffleTreasures != null)
			{
				__sb.Append(", AsShuffleTreasures: ");
				__sb.Append(AsShuffleTreasures);
			}
			if (AsTreasures != null)
			{
				__sb.Append(", AsTreasures: ");
				__sb.Append(AsTreasures);
			}
			if (AsShuffledIslands != null)
			{
				__sb.Append(", AsShuffledIslands: ");
				__sb.Append(AsShuffledIslands);
			}
			if (AsReductionInResources != null)
			{
				__sb.Append(", AsReductionInResources: ");
				__sb.Append(AsReductionInResources);
			}
			if (AsChooseProgressCard != null)
			{
				__sb.Append(", AsChooseProgressCard: ");
				__sb.Append(AsChooseProgressCard);
			}
			if (AsCheatingState != null)
			{
				__sb.Append(", AsCheatingState: ");
				__sb.Append(AsCheatingState == null ? "<null>" : AsCheatingState.ToString());
			}
			if (AsProgressCardType != null)
			{
				__sb.Append(", AsProgressCardType: ");
				// The nullable enum is boxed and printed through the enum's ToString, so the
				// output shows its name or, if it has no named member, its number.
				__sb.Append(AsProgressCardType);
			}
			// Closes the parenthesis opened in the StringBuilder's initial text.
			__sb.Append(")");
			return __sb.ToString();
		}
	}
}
