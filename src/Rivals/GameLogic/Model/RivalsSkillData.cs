/*
 * Describes card skills as two Thrift-serializable records. RivalsSkillActive ties a skill to a
 * player, a grid position and a starting charge count. RivalsSkillPassive carries a skill ID, a
 * target resource and two numbers, FixValue and AddValue, which it hands to each effector it
 * creates. DistributeEffectors on a passive skill runs CheckSkillIDForEffectorIDs, which fills in
 * a principality effector ID, or a board card effector ID with its target cards, or both, through
 * ref parameters. It then attaches the effectors to the principality and to each target card's
 * state. Both types read and write fields 1 to 4 and reject a struct that lacks any of them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using UnityXDebug = UnityEngine.Debug;
using Rivals.GameLogic.Utilities;

namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// A skill bound to one player and one card slot; two instances with the same skill, player,
	/// position and charges are equal under Equals and hash alike.
	/// </summary>
	[Serializable]
	public class RivalsSkillActive : TAbstractBase, TBase
	{
		public RivalsCardSkillID SkillID;
		public int PlayerID;
		public CardGridPosition GridPosition;
		/// <summary>
		/// Charge count taken from the definition's SkillAddValue, or -1 when the definition has
		/// none.
		/// </summary>
		public int DefaultCharges;

		/// <summary>
		/// Builds from a skill definition, reading only its SkillAddValue; the argument order here
		/// is grid position then player, the reverse of the four-value constructor below.
		/// </summary>
		public RivalsSkillActive(RivalsCardSkillID _skillID, CardGridPosition cardGridPosition, int _playerID, RivalsCardSkillDefinition skillDef)
		{
			this.SkillID = _skillID;
			this.GridPosition = cardGridPosition;
			this.PlayerID = _playerID;
			this.DefaultCharges = skillDef.SkillAddValue ?? -1;
		}

		/// <summary>
		/// True only for LargeTradeShip and TradeGoldOncePerRound; every other skill ID, including
		/// None, gives false.
		/// </summary>
		public static bool IsSkillIDActive(RivalsCardSkillID skillID)
		{
			if (skillID == RivalsCardSkillID.LargeTradeShip || 
				skillID == RivalsCardSkillID.TradeGoldOncePerRound)
				return true;
			else
				return false;
		}

		/// <summary>
		/// SkillID, PlayerID and DefaultCharges stay at their zero defaults; GridPosition gets an
		/// empty position instead of null because Write and GetHashCode call methods on it.
		/// </summary>
		public static RivalsSkillActive CreateEmpty()
		{
			return new RivalsSkillActive()
			{
				GridPosition = CardGridPosition.CreateEmpty(),
			};
		}

		/// <summary>
		/// Leaves GridPosition null, so it must be set before the instance is written or hashed.
		/// </summary>
		public RivalsSkillActive()
		{
		}

		public RivalsSkillActive(RivalsCardSkillID skillID, int playerID, CardGridPosition gridPosition, int defaultCharges) : this()
		{
			this.SkillID = skillID;
			this.PlayerID = playerID;
			this.GridPosition = gridPosition;
			this.DefaultCharges = defaultCharges;
		}

		/// <summary>
		/// Delegates to Thrift.Utilities.Serializer.Clone; CopyMeasured below does the same but
		/// also passes a memory counter to it by reference.
		/// </summary>
		public RivalsSkillActive Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);
		}

		public RivalsSkillActive CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
		}

		/// <summary>
		/// Reads fields in any order until the Stop marker: ID 1 SkillID, 2 PlayerID, 3
		/// GridPosition, 4 DefaultCharges. A known ID with the wrong wire type, or an unknown ID,
		/// is skipped without being marked as set, so a struct missing any of the four ends in
		/// TProtocolException INVALID_DATA. Fields read before that throw stay assigned on this
		/// instance.
		/// </summary>
		public void Read(TProtocol iprot)
		{
			bool isset_skillID = false;
			bool isset_playerID = false;
			bool isset_gridPosition = false;
			bool isset_defaultCharges = false;
			TField field;
			iprot.ReadStructBegin();

			while (true)
			{
				field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop)
				{
					break;
				}

				switch (field.ID)
				{
					case 1:
					if (field.Type == TType.I32)
					{
						// The integer is cast without a range check, so a value with no matching
						// enum member is kept as a raw number.
						SkillID = (RivalsCardSkillID)iprot.ReadI32();
						isset_skillID = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					case 2:
					if (field.Type == TType.I32)
					{
						PlayerID = iprot.ReadI32();
						isset_playerID = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					case 3:
					if (field.Type == TType.Struct)
					{
						// A new CardGridPosition is created on every read, so the object this
						// instance held before is replaced, not overwritten.
						GridPosition = new CardGridPosition();
						GridPosition.Read(iprot);
						isset_gridPosition = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					case 4:
					if (field.Type == TType.I32)
					{
						DefaultCharges = iprot.ReadI32();
						isset_defaultCharges = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				// ReadFieldEnd is called for skipped fields too, keeping the protocol aligned for
				// the next ReadFieldBegin.
				iprot.ReadFieldEnd();
			}
		iprot.ReadStructEnd();
		// The checks run only after ReadStructEnd, so the whole struct is consumed from the stream
		// even when it is then rejected.
		if (!isset_skillID)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		if (!isset_playerID)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		if (!isset_gridPosition)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		if (!isset_defaultCharges)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Writes all four fields every time, with the IDs and wire types Read expects; one TField
		/// object is reused and only its name, type and ID change between fields. GridPosition must
		/// be non-null here, since its own Write is called.
		/// </summary>
		public void Write(TProtocol oprot)
		{
			TStruct struc = new TStruct("RivalsSkillActive");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "skillID";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)SkillID);
			oprot.WriteFieldEnd();
			field.Name = "playerID";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(PlayerID);
			oprot.WriteFieldEnd();
			field.Name = "gridPosition";
			field.Type = TType.Struct;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			GridPosition.Write(oprot);
			oprot.WriteFieldEnd();
			field.Name = "defaultCharges";
			field.Type = TType.I32;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(DefaultCharges);
			oprot.WriteFieldEnd();
			// The Stop field is what ends the while loop in Read.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Value equality over the four fields; GridPosition goes through Object.Equals, so it uses
		/// CardGridPosition's own Equals and treats two nulls as equal.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as RivalsSkillActive;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(SkillID, other.SkillID)
				&& System.Object.Equals(PlayerID, other.PlayerID)
				&& System.Object.Equals(GridPosition, other.GridPosition)
				&& System.Object.Equals(DefaultCharges, other.DefaultCharges);
		}

		/// <summary>
		/// Folds each field in turn as hash * 397 ^ fieldHash starting from 0, so field order
		/// changes the result; with field hashes 1, 2 and 3 the running value goes 1, then 397 ^ 2
		/// = 399, then 399 * 397 = 158403 ^ 3 = 158400.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;
			hash = hash * 397 ^ SkillID.GetHashCode();
			hash = hash * 397 ^ PlayerID.GetHashCode();
			hash = hash * 397 ^ GridPosition.GetHashCode();
			hash = hash * 397 ^ DefaultCharges.GetHashCode();
			return hash;
		}

		/// <summary>
		/// Lists the four fields, printing &lt;null&gt; when GridPosition is missing.
		/// </summary>
		public override string ToString()
		{
			StringBuilder __sb = new StringBuilder("RivalsSkillActive(");
			 __sb.Append(", SkillID: ");
			__sb.Append(SkillID);
			__sb.Append(", PlayerID: ");
			__sb.Append(PlayerID);
			__sb.Append(", GridPosition: ");
			__sb.Append(GridPosition == null ? "<null>" : GridPosition.ToString());
			__sb.Append(", DefaultCharges: ");
			__sb.Append(DefaultCharges);
			__sb.Append(")");
			return __sb.ToString();
		}

	}
	/// <summary>
	/// A skill that acts through effectors instead of charges; FixValue and AddValue are copied
	/// into every effector it creates.
	/// </summary>
	[Serializable]
	public class RivalsSkillPassive : TAbstractBase, TBase
	{
		public RivalsCardSkillID SkillID;
		public RivalsCardSkillTargetResource TargetResource;
		/// <summary>
		/// Set to 2 for TradeShipForTargetResource and 0 for every other skill when built from a
		/// definition.
		/// </summary>
		public int FixValue;
		public int AddValue;

		/// <summary>
		/// Missing definition values fall back to None, Invalid and 0. FixValue is derived from
		/// this.SkillID, so it must be computed after SkillID is assigned; a
		/// TradeShipForTargetResource definition gives FixValue 2.
		/// </summary>
		public RivalsSkillPassive(RivalsCardSkillDefinition skillDef)
		{
			this.SkillID = skillDef.SkillID ?? RivalsCardSkillID.None;
			this.TargetResource = skillDef.SkillTargetResource ?? RivalsCardSkillTargetResource.Invalid;
			this.FixValue = GetFixValueForSkillID(this.SkillID);
			this.AddValue = skillDef.SkillAddValue ?? 0;
		}


		public RivalsSkillPassive()
		{
		}

		public RivalsSkillPassive(RivalsCardSkillID skillID, RivalsCardSkillTargetResource targetResource, int fixValue, int addValue) : this()
		{
			this.SkillID = skillID;
			this.TargetResource = targetResource;
			this.FixValue = fixValue;
			this.AddValue = addValue;
		}

		private int GetFixValueForSkillID(RivalsCardSkillID targetSkillID)
		{
			if (targetSkillID == RivalsCardSkillID.TradeShipForTargetResource)
			{
				return 2;
			}
			else
				return 0;
		}

		/// <summary>
		/// Maps the six concrete resources to the matching card attributes; Any, Invalid and
		/// anything else map to invalide, which is why the BonusDiceAmount case tests for Any
		/// before comparing attributes.
		/// </summary>
		private RivalsCardAttribute GetAttributeFromTargetResource()
		{
			switch(TargetResource)
			{
				case RivalsCardSkillTargetResource.Brick:
					return RivalsCardAttribute.Brick;
				case RivalsCardSkillTargetResource.Gold:
					return RivalsCardAttribute.Gold;
				case RivalsCardSkillTargetResource.Grain:
					return RivalsCardAttribute.Grain;
				case RivalsCardSkillTargetResource.Lumber:
					return RivalsCardAttribute.Lumber;
				case RivalsCardSkillTargetResource.Ore:
					return RivalsCardAttribute.Ore;
				case RivalsCardSkillTargetResource.Wool:
					return RivalsCardAttribute.Wool;
				default:
					return RivalsCardAttribute.invalide;
			}
		}

		/// <summary>
		/// Returns Invalid unless the skill is TradeShipForTargetResource; then each concrete
		/// resource picks its Trade2For1 effector, e.g. Ore gives Trade2For1Ore, while Any or
		/// Invalid still give Invalid.
		/// </summary>
		private PrincipalityEffectorID GetTradeShipEffectorID()
		{
			if(SkillID != RivalsCardSkillID.TradeShipForTargetResource)
				return PrincipalityEffectorID.Invalid;
			switch(TargetResource)
			{
				case RivalsCardSkillTargetResource.Brick:
					return PrincipalityEffectorID.Trade2For1Brick;
				case RivalsCardSkillTargetResource.Gold:
					return PrincipalityEffectorID.Trade2For1Gold;
				case RivalsCardSkillTargetResource.Grain:
					return PrincipalityEffectorID.Trade2For1Grain;
				case RivalsCardSkillTargetResource.Lumber:
					return PrincipalityEffectorID.Trade2For1Lumber;
				case RivalsCardSkillTargetResource.Ore:
					return PrincipalityEffectorID.Trade2For1Ore;
				case RivalsCardSkillTargetResource.Wool:
					return PrincipalityEffectorID.Trade2For1Wool;
				default:
					return PrincipalityEffectorID.Invalid;
			}
		}

		/// <summary>
		/// Resolves this skill's effectors for sourceCardData in the given principality. Both IDs
		/// start as Invalid and the target set as null, so a skill the helper does not handle adds
		/// nothing. One skill can yield both kinds at once, as GoldCache does.
		/// </summary>
		public void DistributeEffectors(RivalsPrincipalityState principality, RivalsCardData sourceCardData)
		{
			HashSet<RivalsCardData> targetBoardCardData = null;
			BoardCardEffectorID boardCardEffectorID = BoardCardEffectorID.Invalid;
			PrincipalityEffectorID principalityEffectorID = PrincipalityEffectorID.Invalid;
			this.CheckSkillIDForEffectorIDs
			(
				principality, 
				sourceCardData, 
				ref principalityEffectorID,
				ref boardCardEffectorID,
				ref targetBoardCardData
			);

			// The principality effector is added through the shared skillEffector of
			// RivalsPrincipalityManager.
			if(principalityEffectorID != PrincipalityEffectorID.Invalid)
			{
				RivalsEffectorPrincipality newPrincipalityEffector = new RivalsEffectorPrincipality(principalityEffectorID, FixValue, AddValue);
				RivalsPrincipalityManager.skillEffector.AddEffector(principality, newPrincipalityEffector);
			}
			// A board effector needs both a valid ID and at least one target; a null or empty set
			// adds nothing.
			if(boardCardEffectorID != BoardCardEffectorID.Invalid && targetBoardCardData != null)
				if(targetBoardCardData.Count > 0)
				{
					foreach(RivalsCardData cardData in targetBoardCardData)
					{
						// A separate effector object is built for each target card and added to
						// that card's state for this principality, fetched with GetCardState.
						RivalsEffectorBoardCard newBoardCardEffector = new RivalsEffectorBoardCard(boardCardEffectorID, FixValue, AddValue);
						RivalsGameCardState currentCardState = cardData.GetCardState(principality);
						currentCardState.AddEffector(newBoardCardEffector);
					}
				}
		}

		/// <summary>
		/// Switches on SkillID and writes only the outputs that apply to that skill; None and any
		/// unlisted ID leave all three untouched, and the early returns for an Invalid target
		/// resource likewise leave them at their incoming values.
		/// </summary>
		private void CheckSkillIDForEffectorIDs(RivalsPrincipalityState principality, RivalsCardData cardData, 
			ref PrincipalityEffectorID principalityEffectorID, ref BoardCardEffectorID boardCardEffectorID, ref HashSet<RivalsCardData> targetBoardCardData)
		{
			switch(SkillID)
			{
				case RivalsCardSkillID.None:
					break;
				// Targets horizontal neighbours of the source card: with Any, all of them;
				// otherwise only those whose resource type equals the mapped attribute, so a Grain
				// skill keeps only Grain neighbours.
				case RivalsCardSkillID.BonusDiceAmountForTargetResource:
				{
					if(TargetResource == RivalsCardSkillTargetResource.Invalid)
						return;
					boardCardEffectorID = BoardCardEffectorID.BonusDiceAmount;
					HashSet<RivalsCardData> possibleTargetCards = RivalsPrincipalityManager.cards.GetHorizontalNeighborFieldData(principality, cardData.GridPosition);
					targetBoardCardData = new HashSet<RivalsCardData>();
					RivalsCardAttribute targetResource = GetAttributeFromTargetResource();
					foreach(RivalsCardData possibleCardData in possibleTargetCards)
					{
						if(TargetResource == RivalsCardSkillTargetResource.Any)
							targetBoardCardData.Add(possibleCardData);
						else if(possibleCardData.GetResourceType() == targetResource)
							targetBoardCardData.Add(possibleCardData);
					}
					break;
				}
				// Every horizontal neighbour is a target, with no resource filter.
				case RivalsCardSkillID.Storehouse:
				{
					boardCardEffectorID = BoardCardEffectorID.Storehouse;
					targetBoardCardData = RivalsPrincipalityManager.cards.GetHorizontalNeighborFieldData(principality, cardData.GridPosition);
					break;
				}
				// Finds the city adjacent to the source card, then targets the cards at that
				// city's corner neighbour positions, not the source's own neighbours.
				case RivalsCardSkillID.BathHouse:
				{
					boardCardEffectorID = BoardCardEffectorID.PlagueProtection;
					RivalsCardData targetCityCard = RivalsPrincipalityManager.cards.GetAdjacentCity(principality, cardData);
					targetBoardCardData = RivalsPrincipalityManager.cards.GetCornerNeighborFieldData(principality, targetCityCard.GridPosition);
					break;
				}
				// Targets every Building-category card whose PositionX equals the source card's,
				// whatever its row.
				case RivalsCardSkillID.FireBrigade:
				{
					boardCardEffectorID = BoardCardEffectorID.FireBrigade;
					List<RivalsCardData> allBuildings = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principality, RivalsCardCategory.Building);
					targetBoardCardData = new HashSet<RivalsCardData>();
					foreach(RivalsCardData building in allBuildings)
					{
						if(building.GridPosition.PositionX != cardData.GridPosition.PositionX)
							continue;
						targetBoardCardData.Add(building);
					}
					break;
				}
				// Only a principality effector; the resource picks the Trade2For1 variant, and Any
				// yields Invalid, so nothing is added for it.
				case RivalsCardSkillID.TradeShipForTargetResource:
				{
					if(TargetResource == RivalsCardSkillTargetResource.Invalid)
						return;
					principalityEffectorID = GetTradeShipEffectorID();
					break;
				}
				// From here down to DiceEventTradeAdvanceIncreaseAmount, each skill sets exactly
				// one principality effector and no board targets.
				case RivalsCardSkillID.GoldOnPlentifulHarvest:
				{
					principalityEffectorID = PrincipalityEffectorID.PlentifulHarvestGainGold;
					break;
				}
				case RivalsCardSkillID.Pharmacy:
				{
					principalityEffectorID = PrincipalityEffectorID.Pharmacy;
					break;
				}
				case RivalsCardSkillID.Irmgard:
				{
					principalityEffectorID = PrincipalityEffectorID.Irmgard;
					break;
				}
				case RivalsCardSkillID.Chapel123:
				{
					principalityEffectorID = PrincipalityEffectorID.Chapel123;
					break;
				}
				case RivalsCardSkillID.Chapel456:
				{
					principalityEffectorID = PrincipalityEffectorID.Chapel456;
					break;
				}
				case RivalsCardSkillID.TradingBase:
				{
					principalityEffectorID = PrincipalityEffectorID.TradingBase;
					break;
				}
				case RivalsCardSkillID.Marketplace:
				{
					principalityEffectorID = PrincipalityEffectorID.Marketplace;
					break;
				}
				case RivalsCardSkillID.ParishHall:
				{
					principalityEffectorID = PrincipalityEffectorID.ReduceCardSearchCost;
					break;
				}
				case RivalsCardSkillID.BuildingCrane:
				{
					principalityEffectorID = PrincipalityEffectorID.ReduceBuildCostsForExpansiveCityExpansions;
					break;
				}
				case RivalsCardSkillID.DrillGround:
				{
					principalityEffectorID = PrincipalityEffectorID.ReduceBuildCostsForHeroes;
					break;
				}
				case RivalsCardSkillID.Harbor:
				{
					principalityEffectorID = PrincipalityEffectorID.Harbor;
					break;
				}
				case RivalsCardSkillID.SaltSilo:
				{
					principalityEffectorID = PrincipalityEffectorID.SaltSilo;
					break;
				}
				case RivalsCardSkillID.ProtectionAgainstEOTActionCards_12:
				{
					principalityEffectorID = PrincipalityEffectorID.ProtectionAgainstEOTActionCards_12;
					break;
				}
				case RivalsCardSkillID.ProtectionAgainstEOTActionCards_345:
				{
					principalityEffectorID = PrincipalityEffectorID.ProtectionAgainstEOTActionCards_345;
					break;
				}
				case RivalsCardSkillID.DiceEventTradeAdvanceIncreaseAmount:
				{
					principalityEffectorID = PrincipalityEffectorID.DiceEventTradeAdvanceIncreaseAmount;
					break;
				}
				// Sets both outputs: robber protection on the source card itself, plus a
				// principality effector.
				case RivalsCardSkillID.GoldCache:
				{
					boardCardEffectorID = BoardCardEffectorID.CompleteRobberProtection;
					targetBoardCardData = new HashSet<RivalsCardData>();
					targetBoardCardData.Add(cardData);
					principalityEffectorID = PrincipalityEffectorID.GoldCacheDontDistributeGoldAutomatically;
					break;
				}
				default:
					break;
			}
		}

		/// <summary>
		/// All four fields stay at their type defaults, enum value 0 and integers 0.
		/// </summary>
		public static RivalsSkillPassive CreateEmpty()
		{
			RivalsSkillPassive returnSkillPassive = new RivalsSkillPassive();
			return returnSkillPassive;
		}

		public RivalsSkillPassive Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);
		}

		public RivalsSkillPassive CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
		}

		/// <summary>
		/// Same loop and rules as RivalsSkillActive.Read, with ID 1 SkillID, 2 TargetResource, 3
		/// FixValue and 4 AddValue, all 32-bit integers; FixValue comes from the stream as stored
		/// and is not recomputed from SkillID.
		/// </summary>
		public void Read(TProtocol iprot)
		{
			bool isset_skillID = false;
			bool isset_targetResource = false;
			bool isset_fixValue = false;
			bool isset_addValue = false;
			TField field;
			iprot.ReadStructBegin();

			while (true)
			{
				field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop)
				{
					break;
				}

				switch (field.ID)
				{
					case 1:
					if (field.Type == TType.I32)
					{
						SkillID = (RivalsCardSkillID)iprot.ReadI32();
						isset_skillID = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					case 2:
					if (field.Type == TType.I32)
					{
						TargetResource = (RivalsCardSkillTargetResource)iprot.ReadI32();
						isset_targetResource = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					case 3:
					if (field.Type == TType.I32)
					{
						FixValue = iprot.ReadI32();
						isset_fixValue = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					case 4:
					if (field.Type == TType.I32)
					{
						AddValue = iprot.ReadI32();
						isset_addValue = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
					default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
		iprot.ReadStructEnd();
		if (!isset_skillID)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		if (!isset_targetResource)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		if (!isset_fixValue)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		if (!isset_addValue)
			throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Writes the four fields with the IDs Read expects, then the Stop field.
		/// </summary>
		public void Write(TProtocol oprot)
		{
			TStruct struc = new TStruct("RivalsSkillPassive");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "skillID";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)SkillID);
			oprot.WriteFieldEnd();
			field.Name = "targetResource";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)TargetResource);
			oprot.WriteFieldEnd();
			field.Name = "fixValue";
			field.Type = TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(FixValue);
			oprot.WriteFieldEnd();
			field.Name = "addValue";
			field.Type = TType.I32;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(AddValue);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Value equality over all four fields; each is a value type, so the only null case is the
		/// argument itself.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as RivalsSkillPassive;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(SkillID, other.SkillID)
				&& System.Object.Equals(TargetResource, other.TargetResource)
				&& System.Object.Equals(FixValue, other.FixValue)
				&& System.Object.Equals(AddValue, other.AddValue);
		}

		/// <summary>
		/// Same 397 multiply-and-XOR fold as in RivalsSkillActive, over SkillID, TargetResource,
		/// FixValue and AddValue.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;
			hash = hash * 397 ^ SkillID.GetHashCode();
			hash = hash * 397 ^ TargetResource.GetHashCode();
			hash = hash * 397 ^ FixValue.GetHashCode();
			hash = hash * 397 ^ AddValue.GetHashCode();
			return hash;
		}

		public override string ToString()
		{
			StringBuilder __sb = new StringBuilder("RivalsSkillPassive(");
			 __sb.Append(", SkillID: ");
			__sb.Append(SkillID);
			__sb.Append(", TargetResource: ");
			__sb.Append(TargetResource);
			__sb.Append(", FixValue: ");
			__sb.Append(FixValue);
			__sb.Append(", AddValue: ");
			__sb.Append(AddValue);
			__sb.Append(")");
			return __sb.ToString();
		}

	}
}
