/*
 * Holds the changing state of one card: its data, its rotation, its passive skills and its
 * effectors, and derives game values from them. The rotation picks which rotation attribute set of
 * the card definition counts. Resource totals, trade checks and attribute sums therefore shift
 * whenever IncreaseRotation, DecreaseRotation or SetRotation runs, and each of those asks the
 * principality manager to refresh a principality if one is given. Passive skills are rebuilt from
 * the card's skill definitions and then handed the principality and card data to distribute
 * effectors. The effectors gathered in EffectorsBoardCard answer robber, plague, arsonist and
 * dice-bonus queries. Instances are made through CreateEmpty or CreateCard so that the
 * dictionaries exist, and the Thrift Read, Write and Copy members move the four members through a
 * protocol, while Equals and GetHashCode compare them by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rivals.GameLogic.Rules;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Card state that is serialized with Thrift as field 1 CardData, 2 RotationState, 3
	/// PassiveSkills and 4 EffectorsBoardCard; Read rejects input that lacks any of them.
	/// </summary>
	[System.Serializable]
	public class RivalsGameCardState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		/// <summary>
		/// Card data, including the theme definition, owner and grid position; most getters here
		/// read the card definition through it.
		/// </summary>
		public RivalsCardData CardData;
		/// <summary>
		/// Selects which entry of the definition's RotationAttributes counts toward this card's
		/// attribute totals.
		/// </summary>
		public RotationStates RotationState;
		/// <summary>
		/// Keyed by each skill's own SkillID, so a card holds at most one passive skill per ID.
		/// </summary>
		public Dictionary<RivalsCardSkillID, RivalsSkillPassive> PassiveSkills;
		/// <summary>
		/// Keyed by effector ID; AddEffector merges repeated IDs instead of replacing them.
		/// </summary>
		public Dictionary<BoardCardEffectorID, RivalsEffectorBoardCard> EffectorsBoardCard;

		/// <summary>
		/// Leaves every member null; use CreateEmpty or CreateCard to get an instance whose
		/// dictionaries can be used.
		/// </summary>
		public RivalsGameCardState()
		{
		}

		/// <summary>
		/// Stores the given objects as they are, so the dictionaries passed in are shared with the
		/// caller.
		/// </summary>
		public RivalsGameCardState(RivalsCardData cardData, RotationStates rotationState, Dictionary<RivalsCardSkillID, RivalsSkillPassive> passiveSkills, Dictionary<BoardCardEffectorID, RivalsEffectorBoardCard> effectorsBoardCard) : this()
		{
			CardData = cardData;
			RotationState = rotationState;
			PassiveSkills = passiveSkills;
			EffectorsBoardCard = effectorsBoardCard;
		}

		/// <summary>
		/// Starts from CreateEmpty so that both dictionaries exist, then fills in definition, owner
		/// and position; skills and effectors stay empty until built separately.
		/// </summary>
		public static RivalsGameCardState CreateCard(ThemeCardDefinition definition, int owner, CardGridPosition position, bool isDummyCard = false)
		{
			RivalsGameCardState cardState = CreateEmpty();
			cardState.CardData.ThemeCardDefinition = definition;
			cardState.CardData.OwnerPlayerID = owner;
			cardState.CardData.GridPosition = position;
			return cardState;
		}

		/// <summary>
		/// Maps the card's resource attribute to its localized display name.
		/// </summary>
		public string GetResourceName()
		{
			RivalsCardAttribute resourceType = CardData.GetResourceType();
			return GetResourceNameForAttributeType(resourceType);
		}

		/// <summary>
		/// Each known resource attribute maps to its own localization key; any other value yields
		/// the literal "[Error]" instead of throwing.
		/// </summary>
		public static string GetResourceNameForAttributeType(RivalsCardAttribute type)
		{
			string attributeName;
			switch (type)
			{
				case RivalsCardAttribute.Brick:
					attributeName = new LString("ingame_labels_brick").ToString();
					break;
				case RivalsCardAttribute.Gold:
					attributeName = new LString("ingame_labels_gold").ToString();
					break;
				case RivalsCardAttribute.Grain:
					attributeName = new LString("ingame_labels_grain").ToString();
					break;
				case RivalsCardAttribute.Lumber:
					attributeName = new LString("ingame_labels_lumber").ToString();
					break;
				case RivalsCardAttribute.Ore:
					attributeName = new LString("ingame_labels_ore").ToString();
					break;
				case RivalsCardAttribute.Wool:
					attributeName = new LString("ingame_labels_wool").ToString();
					break;
				default:
					attributeName = "[Error]";
					break;
			}
			return attributeName;
		}

		/// <summary>
		/// True only for a resource card whose current rotation still carries at least one
		/// attribute point to give up.
		/// </summary>
		public bool IsPossibleToPayResourceTrade()
		{
			if (!CardData.IsResource())
			{
				return false;
			}

			//check if resource has points left in the rotation to pay
			if (GetTotalAttributeAmountFromRotation() <= 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Allows a gain while the rotation total is at most the rule's maximum; a total equal to
		/// that maximum still passes, and only a larger one is refused.
		/// </summary>
		public bool IsPossibleToGainResourceTrade()
		{
			if (!CardData.IsResource())
			{
				return false;
			}

			//check if resource has possible points to buy left in the rotation
			if (GetTotalAttributeAmountFromRotation() > BaseTradeResourceRule.GetMaximumAmountForPossibleGain())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sums every value in the current rotation's attribute set regardless of attribute type,
		/// returning 0 when the definition, its rotation map or the entry for this rotation is
		/// missing.
		/// </summary>
		public int GetTotalAttributeAmountFromRotation()
		{
			RivalsGameCardDefinition cardDefinition = CardData.GetCardDefinition();

			if (cardDefinition == null || cardDefinition.RotationAttributes == null)
			{
				return 0;
			}

			int totalValue = 0;

			// An empty rotation map also yields 0.
			if (cardDefinition.RotationAttributes.Count > 0)
			{
				if (cardDefinition.RotationAttributes.ContainsKey(RotationState))
				{
					//for each attribute definition in the rotation attribute Dictionary Values
					foreach (int value in cardDefinition.RotationAttributes[RotationState].Values)
					{
						totalValue += value;
					}
				}
			}

			return totalValue;
		}

		/// <summary>
		/// Adds the static amount and the current rotation amount for one attribute; for example a
		/// static Brick value of 1 and a rotation Brick value of 2 give 3, and other attributes are
		/// ignored.
		/// </summary>
		public int GetTotalAttributesOfType(RivalsCardAttribute attribute)
		{
			RivalsGameCardDefinition cardDefinition = CardData.GetCardDefinition();

			if (cardDefinition == null)
			{
				return 0;
			}

			int totalValue = 0;

			if (cardDefinition.StaticAttributes != null)
			{
				foreach (KeyValuePair<RivalsCardAttribute, int> attributeDefinition in cardDefinition.StaticAttributes)
				{
					if(attributeDefinition.Key != attribute)
					{
						continue;
					}

					totalValue += attributeDefinition.Value;
				}
			}

			if (cardDefinition.RotationAttributes != null)
			{
				if (cardDefinition.RotationAttributes.ContainsKey(RotationState))
				{
					//for each attribute definition in the rotation attribute Dictionary pairs
					foreach (KeyValuePair<RivalsCardAttribute, int> attributeKvp in cardDefinition.RotationAttributes[RotationState])
					{
						if(attributeKvp.Key != attribute)
						{
							continue;
						}

						totalValue += attributeKvp.Value;
					}
				}
			}

			return totalValue;
		}

		/// <summary>
		/// Moves the rotation forward by value, capped at Fourth, and refreshes the principality
		/// when one is given; the parameter is optional here, unlike in the other two rotation
		/// setters.
		/// </summary>
		public void IncreaseRotation(int value, RivalsPrincipalityState principality = null)
		{
			//set to the next possible rotation on rotating forward
			if ((int)RotationState + value < 3)
			{
				RotationState = (RotationStates)((int)RotationState + value);
			}
			else
			{
				RotationState = RotationStates.Fourth;
			}

			//update principality status
			if (principality != null)
			{
				RivalsPrincipalityManager.UpdatePrincipality(principality);
			}
		}

		/// <summary>
		/// Moves the rotation backward by value, floored at First, then refreshes the principality
		/// if one is passed.
		/// </summary>
		public void DecreaseRotation(int value, RivalsPrincipalityState principality)
		{
			//set to the first possible rotation on rotating backward
			if ((int)RotationState - value > 0)
			{
				RotationState = (RotationStates)((int)RotationState - value);
			}
			else
			{
				RotationState = RotationStates.First;
			}

			//update principality status
			if (principality != null)
			{
				RivalsPrincipalityManager.UpdatePrincipality(principality);
			}
		}

		/// <summary>
		/// Sets an absolute rotation, clamped into the First..Fourth range by their enum values, so
		/// out-of-range input lands on the nearer end.
		/// </summary>
		public void SetRotation(int value, RivalsPrincipalityState principality)
		{
			int convertValue = Mathf.Min(value, (int)RotationStates.Fourth);
			convertValue = Mathf.Max(convertValue, (int)RotationStates.First);
			RotationState = (RotationStates)convertValue;

			//update principality status
			if (principality != null)
			{
				RivalsPrincipalityManager.UpdatePrincipality(principality);
			}
		}

		public int GetDiceProductionNumber()
		{
			// Reads the definition without a null check, so it expects a card definition to exist.
			int productionNumber = CardData.GetCardDefinition().DiceProductionValue;
			return productionNumber;
		}

		/// <summary>
		/// Room left on the card for gaining: a rotation total of 1 leaves 2; the result goes
		/// negative if the total exceeds 3.
		/// </summary>
		public int GetAmountOfPossibleResourceGain()
		{
			int freeValue = 3 - GetTotalAttributeAmountFromRotation();
			return freeValue;
		}

		#region PassiveSkills

		private void ClearSkillDictionary()
		{
			PassiveSkills.Clear();
		}

		/// <summary>
		/// Rebuilds the skill dictionary from scratch, so calling it again drops earlier skills
		/// before adding the current definitions.
		/// </summary>
		public void CreatePassiveSkillsFromCardDefinition()
		{
			ClearSkillDictionary();

			List<RivalsCardSkillDefinition> passiveDefinitions = CardData.GetSkillDefinitionsRaw();

			// A card without skill definitions ends up with an empty dictionary.
			if (passiveDefinitions == null)
			{
				return;
			}

			foreach (RivalsCardSkillDefinition pDef in passiveDefinitions)
			{
				RivalsSkillPassive passiveSkill = new RivalsSkillPassive(pDef);

				// Definitions that produce the None ID are skipped and never stored.
				if (passiveSkill.SkillID == RivalsCardSkillID.None)
				{
					continue;
				}

				// On a duplicate ID the first skill is kept and the later one is logged and
				// dropped.
				if (PassiveSkills.ContainsKey(passiveSkill.SkillID))
				{
					Debug.LogErrorFormat("Passive Skill ID already set: '{0}'", passiveSkill.SkillID);
					continue;
				}

				PassiveSkills.Add(passiveSkill.SkillID, passiveSkill);
			}
		}

		/// <summary>
		/// Hands each passive skill the principality and this card's data so it can place its
		/// effectors; nothing happens when no skills exist.
		/// </summary>
		public void DistributeEffectorsForPassiveSkills(RivalsPrincipalityState principality)
		{
			if (PassiveSkills.Count <= 0)
			{
				return;
			}

			foreach (KeyValuePair<RivalsCardSkillID, RivalsSkillPassive> kvp in PassiveSkills)
			{
				kvp.Value.DistributeEffectors(principality, CardData);
			}
		}

		#endregion

		#region Effectors

		public void ClearAllEffectors()
		{
			EffectorsBoardCard.Clear();
		}

		/// <summary>
		/// Stores the given instance itself for a new ID. For an existing ID with an equal FixValue
		/// it sums AddValue into the stored effector, so two bonuses of 1 become 2. With a
		/// different FixValue it only logs an error and keeps the stored effector unchanged.
		/// </summary>
		public void AddEffector(RivalsEffectorBoardCard newEffector)
		{
			if (EffectorsBoardCard.ContainsKey(newEffector.EffectorID))
			{
				//check if the existing effector has the same fixValue
				if (EffectorsBoardCard[newEffector.EffectorID].FixValue == newEffector.FixValue)
				{
					EffectorsBoardCard[newEffector.EffectorID].AddValue += newEffector.AddValue;
				}
				else
				{
					Debug.LogErrorFormat("No option set to solve conflicting fixValues for effector '{0}'!", EffectorsBoardCard[newEffector.EffectorID].EffectorID);

				}
			}
			else
			{
				EffectorsBoardCard.Add(newEffector.EffectorID, newEffector);
			}
		}

		/// <summary>
		/// Either Storehouse or CompleteRobberProtection excludes this card's resources from the
		/// robber count.
		/// </summary>
		public bool ShouldCountTowardsRobber()
		{
			//Storehouse Effect
			if (EffectorsBoardCard.ContainsKey(BoardCardEffectorID.Storehouse))
			{
				//resources on this card should not be counted towards the robber card
				return false;
			}

			if (EffectorsBoardCard.ContainsKey(BoardCardEffectorID.CompleteRobberProtection))
			{
				//resources on this card should not be counted towards the robber card
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only CompleteRobberProtection counts here; a Storehouse alone keeps the card out of the
		/// robber count but does not protect it.
		/// </summary>
		public bool AreResourcesProtectedFromRobber()
		{
			if (EffectorsBoardCard.ContainsKey(BoardCardEffectorID.CompleteRobberProtection))
			{
				//resources on this card are fully protected from robber effects
				return true;
			}

			return false;
		}

		public bool IsPlagueProtected()
		{
			if (EffectorsBoardCard.ContainsKey(BoardCardEffectorID.PlagueProtection))
			{
				return true;
			}

			return false;
		}

		public bool IsProtectedAgainstArsonist()
		{
			//Fire Brigade Effect
			if (EffectorsBoardCard.ContainsKey(BoardCardEffectorID.FireBrigade))
			{
				return true;
			}

			return false;
		}
		#endregion

		/// <summary>
		/// The base yield is 1 plus the AddValue of a BonusDiceAmount effector; an AddValue of 2
		/// yields 3.
		/// </summary>
		public int GetDiceResourceAmount()
		{
			int diceResourceAmount = 1; //default: each card should return at least 1 resource
			if (EffectorsBoardCard.ContainsKey(BoardCardEffectorID.BonusDiceAmount))
			{
				diceResourceAmount += EffectorsBoardCard[BoardCardEffectorID.BonusDiceAmount].AddValue;
			}
			return diceResourceAmount;
		}

		/// <summary>
		/// Looks up the card state that belongs to this card's data in the given principality and
		/// adds that state's attributes, using that state's rotation rather than this instance's.
		/// </summary>
		public void AddCardAttributesToDictionary(RivalsPrincipalityState principality, Dictionary<RivalsCardAttribute, int> dict)
		{
			RivalsGameCardState card = CardData.GetCardState(principality);

			AddCardAttributesToDictionary(card, dict);
		}

		/// <summary>
		/// Accumulates into dict without clearing it, so callers can total several cards; a null
		/// card or missing definition adds nothing.
		/// </summary>
		private void AddCardAttributesToDictionary(RivalsGameCardState card, Dictionary<RivalsCardAttribute, int> dict)
		{
			if (card == null)
			{
				return;
			}

			RivalsGameCardDefinition cardDefinition = card.CardData.GetCardDefinition();

			if (cardDefinition == null)
			{
				return;
			}

			if (cardDefinition.StaticAttributes != null)
			{
				foreach (KeyValuePair<RivalsCardAttribute, int> attributeDefinition in cardDefinition.StaticAttributes)
				{
					_AddKeyValuePairToDict(attributeDefinition, dict);
				}
			}

			// Uses the looked-up card's rotation, which may differ from this instance's
			// RotationState.
			RotationStates rotState = card.RotationState;
			if (cardDefinition.RotationAttributes != null && cardDefinition.RotationAttributes.ContainsKey(rotState))
			{
				//for each attribute definition in the rotation attribute Dictionary pairs
				foreach (KeyValuePair<RivalsCardAttribute, int> attributeKvp in cardDefinition.RotationAttributes[rotState])
				{
					_AddKeyValuePairToDict(attributeKvp, dict);
				}
			}
		}

		/// <summary>
		/// Adds to an existing key or creates it; for example Ore 1 already in the dictionary plus
		/// a pair of Ore 2 leaves Ore 3.
		/// </summary>
		private void _AddKeyValuePairToDict(KeyValuePair<RivalsCardAttribute, int> pair, Dictionary<RivalsCardAttribute, int> dict)
		{
			if (dict.ContainsKey(pair.Key))
			{
				dict[pair.Key] += pair.Value;
			}
			else
			{
				dict.Add(pair.Key, pair.Value);
			}
		}

		#region IslandGameLogicLibraryProxy getter
		/// <summary>
		/// Both getters dereference ThemeCardDefinition, so they need a card that has one assigned.
		/// </summary>
		public RivalsCardIds GetCardId()
		{
			return CardData.ThemeCardDefinition.Id;
		}

		public RivalsThemeSetTypes GetThemeSet()
		{
			return CardData.ThemeCardDefinition.ThemeSet;
		}
		#endregion

		/// <summary>
		/// Gives a state with empty card data and empty skill and effector dictionaries; the
		/// rotation keeps the enum's default value.
		/// </summary>
		public static RivalsGameCardState CreateEmpty()
		{
			return new RivalsGameCardState
				       {
					       CardData = RivalsCardData.CreateEmpty(),
					       PassiveSkills = new Dictionary<RivalsCardSkillID, RivalsSkillPassive>(),
					       EffectorsBoardCard = new Dictionary<BoardCardEffectorID, RivalsEffectorBoardCard>()
				       };
		}

		
		#region Serialization methods
		/// <summary>
		/// Deep copy made by round-tripping through the Thrift serializer, so the copy shares no
		/// dictionaries with this instance.
		/// </summary>
		public RivalsGameCardState Copy()
		{
		    return Thrift.Utilities.Serializer.Clone<RivalsGameCardState>(this);
		}
		
		/// <summary>
		/// Same clone as Copy, passing memoryConsumption by reference into the serializer's
		/// measuring overload.
		/// </summary>
		public RivalsGameCardState CopyMeasured(ref int memoryConsumption)
		{
		    return Thrift.Utilities.Serializer.Clone<RivalsGameCardState>(this, ref memoryConsumption);
		}
		
		/// <summary>
		/// Reads fields by ID until the Stop marker. Each field is taken only when its wire type
		/// matches, and a wrong type or unknown ID is skipped. Each present field replaces the
		/// current member.
		/// </summary>
		public void Read(Thrift.Protocol.TProtocol iprot)
		{
		    bool isset_cardData = false;
		    bool isset_rotationState = false;
		    bool isset_passiveSkills = false;
		    bool isset_effectorsBoardCard = false;
		    iprot.ReadStructBegin();
		    while (true)
		    {
		        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
		        if (field.Type == Thrift.Protocol.TType.Stop)
		        {
		            break;
		        }
		        switch (field.ID)
		        {
		            case 1:
		                if (field.Type == Thrift.Protocol.TType.Struct)
		                {
		                    CardData = new RivalsCardData();
		                    CardData.Read(iprot);
		                    isset_cardData = true;
		                }
		                else
		                { 
		                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
		                }
		                break;
		            case 2:
		                if (field.Type == Thrift.Protocol.TType.I32)
		                {
		                    RotationState = (RotationStates)iprot.ReadI32();
		                    isset_rotationState = true;
		                }
		                else
		                { 
		                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
		                }
		                break;
		            case 3:
		                if (field.Type == Thrift.Protocol.TType.Map)
		                {
		                    {
		                        // The map is rebuilt from empty, and a key repeated on the wire
		                        // keeps the last value read.
		                        PassiveSkills = new Dictionary<RivalsCardSkillID, RivalsSkillPassive>();
		                        Thrift.Protocol.TMap _map46 = iprot.ReadMapBegin();
		                        for( int _i47 = 0; _i47 < _map46.Count; ++_i47)
		                        {
		                            RivalsCardSkillID _key48;
		                            RivalsSkillPassive _val49;
		                            _key48 = (RivalsCardSkillID)iprot.ReadI32();
		                            _val49 = new RivalsSkillPassive();
		                            _val49.Read(iprot);
		                            PassiveSkills[_key48] = _val49;
		                        }
		                        iprot.ReadMapEnd();
		                    }
		                    isset_passiveSkills = true;
		                }
		                else
		                { 
		                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
		                }
		                break;
		            case 4:
		                if (field.Type == Thrift.Protocol.TType.Map)
		                {
		                    {
		                        // Built the same way as the skill map, with a fresh dictionary
		                        // where the last duplicate key wins.
		                        EffectorsBoardCard = new Dictionary<BoardCardEffectorID, RivalsEffectorBoardCard>();
		                        Thrift.Protocol.TMap _map50 = iprot.ReadMapBegin();
		                        for( int _i51 = 0; _i51 < _map50.Count; ++_i51)
		                        {
		                            BoardCardEffectorID _key52;
		                            RivalsEffectorBoardCard _val53;
		                            _key52 = (BoardCardEffectorID)iprot.ReadI32();
		                            _val53 = new RivalsEffectorBoardCard();
		                            _val53.Read(iprot);
		                            EffectorsBoardCard[_key52] = _val53;
		                        }
		                        iprot.ReadMapEnd();
		                    }
		                    isset_effectorsBoardCard = true;
		                }
		                else
		                { 
		                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
		                }
		                break;
		            default: 
		                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
		                break;
		        }
		        iprot.ReadFieldEnd();
		    }
		    iprot.ReadStructEnd();
		    // All four fields are required; a missing one throws INVALID_DATA after the whole
		    // struct has been read, and any fields already assigned stay assigned.
		    if (!isset_cardData)
		        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
		    if (!isset_rotationState)
		        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
		    if (!isset_passiveSkills)
		        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
		    if (!isset_effectorsBoardCard)
		        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
		}
		
		/// <summary>
		/// Always writes all four fields in ID order, followed by Stop, so CardData and both
		/// dictionaries must be non-null, as CreateEmpty ensures.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot)
		{
		    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("RivalsGameCardState");
		    oprot.WriteStructBegin(struc);
		    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
		    field.Name = "cardData";
		    field.Type = Thrift.Protocol.TType.Struct;
		    field.ID = 1;
		    oprot.WriteFieldBegin(field);
		    CardData.Write(oprot);
		    oprot.WriteFieldEnd();
		    field.Name = "rotationState";
		    field.Type = Thrift.Protocol.TType.I32;
		    field.ID = 2;
		    oprot.WriteFieldBegin(field);
		    oprot.WriteI32((int)RotationState);
		    oprot.WriteFieldEnd();
		    field.Name = "passiveSkills";
		    field.Type = Thrift.Protocol.TType.Map;
		    field.ID = 3;
		    oprot.WriteFieldBegin(field);
		    {
		        // Map entries are written with I32 keys and struct values, which is the layout
		        // that Read expects back.
		        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, PassiveSkills.Count));
		        foreach (RivalsCardSkillID _iter54 in PassiveSkills.Keys)
		        {
		            oprot.WriteI32((int)_iter54);
		            PassiveSkills[_iter54].Write(oprot);
		        }
		        oprot.WriteMapEnd();
		    }
		    oprot.WriteFieldEnd();
		    field.Name = "effectorsBoardCard";
		    field.Type = Thrift.Protocol.TType.Map;
		    field.ID = 4;
		    oprot.WriteFieldBegin(field);
		    {
		        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EffectorsBoardCard.Count));
		        foreach (BoardCardEffectorID _iter55 in EffectorsBoardCard.Keys)
		        {
		            oprot.WriteI32((int)_iter55);
		            EffectorsBoardCard[_iter55].Write(oprot);
		        }
		        oprot.WriteMapEnd();
		    }
		    oprot.WriteFieldEnd();
		    oprot.WriteFieldStop();
		    oprot.WriteStructEnd();
		}

		/// <summary>
		/// Value equality over all four members, with dictionaries compared by content through
		/// TCollections rather than by reference.
		/// </summary>
		public override bool Equals(object that)
		{
		    RivalsGameCardState other = that as RivalsGameCardState;
		    if (other == null)
		        return false;
		    if (ReferenceEquals(this, other))
		        return true;
		    return System.Object.Equals(CardData, other.CardData)
		        && System.Object.Equals(RotationState, other.RotationState)
		        && Thrift.Collections.TCollections.Equals(PassiveSkills, other.PassiveSkills)
		        && Thrift.Collections.TCollections.Equals(EffectorsBoardCard, other.EffectorsBoardCard);
		}
		
		/// <summary>
		/// Mixes the member hashes with the multiplier 397 inside unchecked so that overflow wraps
		/// instead of throwing; CardData must be non-null here.
		/// </summary>
		public override int GetHashCode() {
		    int hashcode = 0;
		    unchecked {
		        hashcode = (hashcode * 397) ^ (CardData.GetHashCode());
		        hashcode = (hashcode * 397) ^ (RotationState.GetHashCode());
		        hashcode = (hashcode * 397) ^ (Thrift.Collections.TCollections.GetHashCode(PassiveSkills));
		        hashcode = (hashcode * 397) ^ (Thrift.Collections.TCollections.GetHashCode(EffectorsBoardCard));
		    }
		    return hashcode;
		}
		
		/// <summary>
		/// Debug text listing the four members, with each dictionary shown through its own
		/// ToString.
		/// </summary>
		public override string ToString()
		{
		    StringBuilder builder = new StringBuilder("RivalsGameCardState(");
		    builder.Append(", CardData: ");
		    builder.Append(CardData);
		    builder.Append(", RotationState: ");
		    builder.Append(RotationState);
		    builder.Append(", PassiveSkills: ");
		    builder.Append(PassiveSkills);
		    builder.Append(", EffectorsBoardCard: ");
		    builder.Append(EffectorsBoardCard);
		    builder.Append(")");
		    return builder.ToString();
		}
		#endregion
		
	}

}
