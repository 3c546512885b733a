	/*
	 * Holds the state of paying a card build cost: the amount required per attribute, the grid
	 * positions the player has chosen with an amount for each, the resource amounts already
	 * chosen, an optional cancel flag and a reduction count. GetResourcesNotYetPayed subtracts the
	 * chosen resources from the cost. GetTotalAttributesBySelectedFields sums the amounts offered
	 * by chosen resource cards in a player's principality, capped by what each card holds. The
	 * three maps start null unless CreateEmpty or the full constructor supplies them, and Write
	 * and the two payment methods read them directly. Read and Write carry the object over a
	 * Thrift protocol as fields 1 to 5, with only field 4 optional.
	 */
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Thrift;
	using Thrift.Collections;
	using Thrift.Protocol;

	namespace Rivals.GameLogic.Model
	{
		[Serializable]
		public class BaseCardBuildResourceCosts : TAbstractBase, TBase
		{		  
			/// <summary>
			/// Amount required per attribute; an attribute missing here is never reported as unpaid
			/// by GetResourcesNotYetPayed.
			/// </summary>
			public Dictionary<RivalsCardAttribute, int> Cost;
		  
			/// <summary>
			/// Amount offered per chosen grid position in the paying player's principality;
			/// GetTotalAttributesBySelectedFields caps each amount by what the card there holds and
			/// skips non-resource cards.
			/// </summary>
			public Dictionary<CardGridPosition, int> SelectedFields;
		  
			/// <summary>
			/// Amount already put toward each attribute; subtracted from Cost in
			/// GetResourcesNotYetPayed, where entries for attributes absent from Cost are ignored.
			/// </summary>
			public Dictionary<RivalsCardAttribute, int> SelectedResources;
		  
			/// <summary>
			/// Optional: when null, Write leaves out field 4 and ToString omits it.
			/// </summary>
			public bool? ActionCancelled;
		  
			/// <summary>
			/// Required as field 5 in Read, so a message lacking it is rejected.
			/// </summary>
			public int CostsReduction;
			/// <summary>
			/// Leaves all three maps null; use CreateEmpty or the four-argument constructor before
			/// calling methods that iterate them.
			/// </summary>
			public BaseCardBuildResourceCosts()
			{
			}
		  
			/// <summary>
			/// Stores the given maps by reference, so later changes the caller makes to them show
			/// up here; ActionCancelled stays null.
			/// </summary>
			public BaseCardBuildResourceCosts(Dictionary<RivalsCardAttribute, int> cost, Dictionary<CardGridPosition, int> selectedFields, Dictionary<RivalsCardAttribute, int> selectedResources, int costsReduction) : this()
			{
				Cost = cost;
				SelectedFields = selectedFields;
				SelectedResources = selectedResources;
				CostsReduction = costsReduction;
			}

			/// <summary>
			/// Returns amounts of attributes that are still left to pay after all selected resources were removed.
			/// </summary>
			public Dictionary<RivalsCardAttribute, int> GetResourcesNotYetPayed() 
			{
				// Walks Cost only and keeps positive differences; an attribute paid in full or
				// overpaid is left out, so an empty result means nothing is owed.
				Dictionary<RivalsCardAttribute, int> notPaid = new Dictionary<RivalsCardAttribute, int>();
				foreach (KeyValuePair<RivalsCardAttribute, int> kvp in this.Cost)
				{
					// get selected resoureces
					int selected = 0;
					if (this.SelectedResources.ContainsKey (kvp.Key)) 
					{
						selected = this.SelectedResources[kvp.Key];
					}

					// Example: Cost {A: 3, B: 2} and SelectedResources {A: 1, B: 5} give 3 - 1 = 2
					// for A and 2 - 5 = -3 for B, so the result is {A: 2}.
					int notPayed = kvp.Value - selected;
					if (notPayed > 0) 
					{
						notPaid.Add (kvp.Key, notPayed);
					}


				}
				return notPaid;
			}


			/// <summary>
			/// Sums the amounts in SelectedFields for cards in the principality at playerID on the
			/// game state's board, counting only resource cards and capping each amount at the
			/// card's total attribute amount for its rotation. Example: amounts 3 and 1 on resource
			/// cards holding 2 and 4 give 2 + 1 = 3.
			/// </summary>
			public int GetTotalAttributesBySelectedFields(RivalsGameState gameState, int playerID)
			{
				int total = 0;
				RivalsPrincipalityState ownerPrincipality = gameState.BoardState.Principalities[playerID];
				foreach (KeyValuePair<CardGridPosition, int> fieldValue in this.SelectedFields)
				{
					int rotationBet = fieldValue.Value;;

					RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(ownerPrincipality, fieldValue.Key); 
					// A position holding a non-resource card adds nothing, whatever amount was
					// chosen for it.
					if (!card.CardData.IsResource() )
					{
						continue;
					}
					int cardContentValue = card.GetTotalAttributeAmountFromRotation();
					if (rotationBet > cardContentValue)
					{
						rotationBet = cardContentValue; //bet can not exced the amount of resources available on card
					}
					total += rotationBet; 
				}
				return total;
			}

			/// <summary>
			/// Unlike the parameterless constructor, this sets all three maps to empty dictionaries
			/// so the payment methods and Write can run at once; CostsReduction is 0 and
			/// ActionCancelled is null.
			/// </summary>
			public static BaseCardBuildResourceCosts CreateEmpty()
			{
				return new BaseCardBuildResourceCosts
				{
					Cost = new Dictionary<RivalsCardAttribute, int> (),
					SelectedFields = new Dictionary<CardGridPosition, int>(),
					SelectedResources = new Dictionary<RivalsCardAttribute, int> (),
				};
			}
				
			public BaseCardBuildResourceCosts Copy()
			{
				return Thrift.Utilities.Serializer.Clone(this);
			}

			/// <summary>
			/// Same as Copy, but passes memoryConsumption by reference to the Thrift clone helper
			/// so the helper can update the count.
			/// </summary>
			public BaseCardBuildResourceCosts CopyMeasured(ref int memoryConsumption)
			{
				return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
			}

			/// <summary>
			/// Reads fields by ID until the stop marker; a field with an unknown ID or an
			/// unexpected wire type is skipped, and each map is rebuilt from scratch when its field
			/// appears.
			/// </summary>
			public void Read (TProtocol iprot)
			{
				bool isset_Cost = false;
				bool isset_SelectedFields = false;
				bool isset_SelectedResources = false;
				bool isset_CostsReduction = false;
				TField field;

				iprot.ReadStructBegin();
				while (true)
				{
					field = iprot.ReadFieldBegin();
					if (field.Type == TType.Stop)
					{ 
						break;
					}
					switch(field.ID)
					{
					case (short)1:
						if (field.Type == TType.Map) {
							Cost = new Dictionary<RivalsCardAttribute, int>();
							TMap _map62 = iprot.ReadMapBegin();
							for( int _i63 = 0; _i63 < _map62.Count; ++_i63)
							{
								RivalsCardAttribute _key64;
								int _val65;
								_key64 = (RivalsCardAttribute)iprot.ReadI32();
								_val65 = iprot.ReadI32();
								// Indexer assignment, so a key repeated on the wire keeps its last
								// value instead of throwing.
								Cost[_key64] = _val65;
							}
							iprot.ReadMapEnd();
							isset_Cost = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case (short)2:
						if (field.Type == TType.Map) {
							SelectedFields = new Dictionary<CardGridPosition, int>();
							TMap _map66 = iprot.ReadMapBegin();
							for( int _i67 = 0; _i67 < _map66.Count; ++_i67)
							{
								CardGridPosition _key68;
								int _val69;
								_key68 = new CardGridPosition();
								_key68.Read(iprot);
								_val69 = iprot.ReadI32();
								SelectedFields[_key68] = _val69;
							}
							iprot.ReadMapEnd();
							isset_SelectedFields = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case (short)3:
						if (field.Type == TType.Map) {
							SelectedResources = new Dictionary<RivalsCardAttribute, int>();
							TMap _map70 = iprot.ReadMapBegin();
							for( int _i71 = 0; _i71 < _map70.Count; ++_i71)
							{
								RivalsCardAttribute _key72;
								int _val73;
								_key72 = (RivalsCardAttribute)iprot.ReadI32();
								_val73 = iprot.ReadI32();
								SelectedResources[_key72] = _val73;
							}
							iprot.ReadMapEnd();
							isset_SelectedResources = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case (short)4:
						if (field.Type == TType.Bool) {
							ActionCancelled = iprot.ReadBool();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case (short)5:
						if (field.Type == TType.I32) {
							CostsReduction = iprot.ReadI32();
							isset_CostsReduction = true;
						} else { 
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
				// Fields 1, 2, 3 and 5 are required, and a missing one throws only after the whole
				// struct has been consumed. Field 4 may be absent, which leaves ActionCancelled as
				// it was before the read.
				if (!isset_Cost)
					throw new TProtocolException(TProtocolException.INVALID_DATA);
				if (!isset_SelectedFields)
					throw new TProtocolException(TProtocolException.INVALID_DATA);
				if (!isset_SelectedResources)
					throw new TProtocolException(TProtocolException.INVALID_DATA);
				if (!isset_CostsReduction)
					throw new TProtocolException(TProtocolException.INVALID_DATA);
			}

			/// <summary>
			/// Writes fields 1, 2, 3 and 5 every time, so the three maps must be non-null; field 4
			/// is written only when ActionCancelled has a value, matching its optional status in
			/// Read.
			/// </summary>
			public void Write(TProtocol oprot) {
				TStruct struc = new TStruct("BaseCardBuildResourceCosts");
				oprot.WriteStructBegin(struc);
				TField field = new TField();
				field.Name = "cost";
				field.Type = TType.Map;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, Cost.Count));
					foreach (RivalsCardAttribute _iter74 in Cost.Keys)
					{
						oprot.WriteI32((int)_iter74);
						oprot.WriteI32(Cost[_iter74]);
					}
					oprot.WriteMapEnd();
				}
				oprot.WriteFieldEnd();
				field.Name = "selectedFields";
				field.Type = TType.Map;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteMapBegin(new TMap(TType.Struct, TType.I32, SelectedFields.Count));
					foreach (CardGridPosition _iter75 in SelectedFields.Keys)
					{
						_iter75.Write(oprot);
						oprot.WriteI32(SelectedFields[_iter75]);
					}
					oprot.WriteMapEnd();
				}
				oprot.WriteFieldEnd();
				field.Name = "selectedResources";
				field.Type = TType.Map;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, SelectedResources.Count));
					foreach (RivalsCardAttribute _iter76 in SelectedResources.Keys)
					{
						oprot.WriteI32((int)_iter76);
						oprot.WriteI32(SelectedResources[_iter76]);
					}
					oprot.WriteMapEnd();
				}
				oprot.WriteFieldEnd();
				if (ActionCancelled != null)
				{
					field.Name = "actionCancelled";
					field.Type = TType.Bool;
					field.ID = 4;
					oprot.WriteFieldBegin(field);
					oprot.WriteBool(ActionCancelled.Value);
					oprot.WriteFieldEnd();
				}
				field.Name = "costsReduction";
				field.Type = TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(CostsReduction);
				oprot.WriteFieldEnd();
				oprot.WriteFieldStop();
				oprot.WriteStructEnd();
			}

			/// <summary>
			/// Value equality over all five fields; a null ActionCancelled and a false one count as
			/// different.
			/// </summary>
			public override bool Equals(object that) {
				var other = that as BaseCardBuildResourceCosts;
				if (other == null) return false;
				if (ReferenceEquals(this, other)) return true;
				return TCollections.Equals(Cost, other.Cost)
					&& TCollections.Equals(SelectedFields, other.SelectedFields)
					&& TCollections.Equals(SelectedResources, other.SelectedResources)
					&& System.Object.Equals(ActionCancelled, other.ActionCancelled)
					&& System.Object.Equals(CostsReduction, other.CostsReduction);
			}

			public override int GetHashCode() {
				int hashcode = 0;
				unchecked {
					hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Cost);
					hashcode = (hashcode * 397) ^ TCollections.GetHashCode(SelectedFields);
					hashcode = (hashcode * 397) ^ TCollections.GetHashCode(SelectedResources);
					// A null ActionCancelled hashes as 0 through Nullable<bool>.
					hashcode = (hashcode * 397) ^ ActionCancelled.GetHashCode();
					hashcode = (hashcode * 397) ^ CostsReduction.GetHashCode();
				}
				return hashcode;
			}

			public override string ToString() {
				StringBuilder __sb = new StringBuilder("BaseCardBuildResourceCosts(");
				__sb.Append(", Cost: ");
				__sb.Append(Cost);
				__sb.Append(", SelectedFields: ");
				__sb.Append(SelectedFields);
				__sb.Append(", SelectedResources: ");
				__sb.Append(SelectedResources);
				if (ActionCancelled != null) {
					__sb.Append(", ActionCancelled: ");
					__sb.Append(ActionCancelled);
				}
				__sb.Append(", CostsReduction: ");
				__sb.Append(CostsReduction);
				__sb.Append(")");
				return __sb.ToString();
			}

		}

	}
