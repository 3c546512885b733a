/*
 * Defines a set of serializable Thrift structs for game state: card definitions with a flag, lists
 * of grid positions, optional selected positions, a nullable cancel flag, an attribute-to-int map,
 * and stack and index values. Every struct follows the same pattern. Read consumes tagged fields
 * from a TProtocol until the Stop marker, dispatching on field ID and skipping unknown IDs or
 * mismatched wire types. After the struct is fully consumed, Read throws INVALID_DATA if a
 * required field never arrived. Write emits required fields unconditionally and optional ones only
 * when non-null, then ends with the Stop marker that Read's loop needs in order to finish. Copy
 * and CopyMeasured hand the instance to Serializer.Clone, while Equals and GetHashCode walk the
 * same fields in the same order.
 */
namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Pairs a ThemeCardDefinition with a bool. Both fields are required on the wire, so Read
	/// rejects input lacking either one and Write always emits both.
	/// </summary>
	[System.Serializable]
	public class BaseBuildCard : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		/// <summary>
		/// Sets PlayCard explicitly to false, which matches the bool default; CardDefinition stays
		/// null until it is assigned or read.
		/// </summary>
		public BaseBuildCard()
		{
			this.PlayCard = false;
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so its defaults apply before the
		/// arguments overwrite both fields.
		/// </summary>
		public BaseBuildCard(ThemeCardDefinition cardDefinition, bool playCard) : this()
		{
			this.CardDefinition = cardDefinition;
			this.PlayCard = playCard;
		}
		
		/// <summary>
		/// Produces an instance whose CardDefinition is non-null, since Write and GetHashCode both
		/// dereference it without a check; PlayCard stays false.
		/// </summary>
		public static BaseBuildCard CreateEmpty()
		{
			return new BaseBuildCard()
			{
				CardDefinition = ThemeCardDefinition.CreateEmpty(),
			};
		}

		/// <summary>
		/// Delegates copying to Serializer.Clone, typed to this class, so the result needs no cast.
		/// </summary>
		public BaseBuildCard Copy()
		{
			return Thrift.Utilities.Serializer.Clone<BaseBuildCard>(this);
		}

		/// <summary>
		/// Behaves like Copy, but passes memoryConsumption by reference so Clone can update the
		/// caller's running tally.
		/// </summary>
		public BaseBuildCard CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<BaseBuildCard>(this, ref memoryConsumption);
		}

		/// <summary>
		/// Field ID 1, wire type Struct, required by Read.
		/// </summary>
		public ThemeCardDefinition CardDefinition;

		/// <summary>
		/// Field ID 2, wire type Bool, required by Read.
		/// </summary>
		public bool PlayCard;

		/// <summary>
		/// Field order on the wire does not matter: the loop accepts IDs in any sequence, and a
		/// repeated ID overwrites the earlier value.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			// These flags record which required fields arrived with the right wire type; a field
			// skipped for a type mismatch leaves its flag false.
			bool isset_CardDefinition = false;
			bool isset_PlayCard = false;
			iprot.ReadStructBegin ();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin ();
				// The Stop marker that Write appends is the loop's only exit.
				if (field.Type == Thrift.Protocol.TType.Stop)
					break;
				switch (field.ID)
				{
					case 1:
						// A struct-typed ID 1 is read into a fresh ThemeCardDefinition; any other
						// wire type is skipped so the stream stays aligned for the next field
						// header.
						if (field.Type == Thrift.Protocol.TType.Struct)
						{
							CardDefinition = new ThemeCardDefinition();
							CardDefinition.Read (iprot);
							isset_CardDefinition = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.Bool)
						{
							PlayCard = iprot.ReadBool ();
							isset_PlayCard = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					// Unknown IDs are skipped rather than rejected, so a stream carrying extra
					// fields still reads.
					default: 
						Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
			// These checks run after ReadStructEnd, so the whole struct is consumed first; fields
			// already read stay assigned on this object even when the exception is thrown.
			if (!isset_CardDefinition)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_PlayCard)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// One TField instance is mutated and reused for every field; each ID and Type must match
		/// the cases in Read for a round trip to succeed.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseBuildCard");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			field.Name = "cardDefinition";
			field.Type = Thrift.Protocol.TType.Struct;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			// The nested struct writes its own framing inside this field, including its own Stop
			// marker.
			CardDefinition.Write(oprot);
			oprot.WriteFieldEnd();
			field.Name = "playCard";
			field.Type = Thrift.Protocol.TType.Bool;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteBool(PlayCard);
			oprot.WriteFieldEnd();
			// Terminates the field sequence so that Read's loop sees Stop.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// An object that is neither this class nor derived from it fails the as-cast and yields
		/// false, as does null; the same reference short-circuits to true before any field is
		/// compared.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as BaseBuildCard;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Object.Equals covers a null CardDefinition on either side and otherwise defers to
			// its Equals; PlayCard is boxed and compared by value.
			return System.Object.Equals(CardDefinition, other.CardDefinition)
				&& System.Object.Equals(PlayCard, other.PlayCard);
		}

		/// <summary>
		/// Starts at 0 and folds in each field as hash*397 XOR fieldHash, unchecked so that
		/// overflow wraps. Example: if CardDefinition hashes to 5 and PlayCard is true (hash 1),
		/// the steps give 0*397^5 = 5, then 5*397^1 = 1985^1 = 1984.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ CardDefinition.GetHashCode();
				hashcode = (hashcode * 397) ^ PlayCard.GetHashCode();
			}
			return hashcode;
		}

		/// <summary>
		/// Produces text of the form "BaseBuildCard(, CardDefinition: ..., PlayCard: True)", with
		/// "&lt;null&gt;" in place of a missing definition.
		/// </summary>
		public override string ToString()
		{
			var __sb = new System.Text.StringBuilder("BaseBuildCard(");
			__sb.Append(", CardDefinition: ");
			__sb.Append(CardDefinition== null ? "<null>" : CardDefinition.ToString());
			__sb.Append(", PlayCard: ");
			__sb.Append(PlayCard);
			__sb.Append(")");
			return __sb.ToString();
		}

	}
}
namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Holds two required lists, grid positions and card definitions, each written as a Thrift list
	/// of structs.
	/// </summary>
	[System.Serializable]
	public class BaseBuildRegions : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		public BaseBuildRegions()
		{
		}

		/// <summary>
		/// Stores the given list references directly with no copy, so later changes the caller
		/// makes to those lists show up here.
		/// </summary>
		public BaseBuildRegions(System.Collections.Generic.List<CardGridPosition> candidates, System.Collections.Generic.List<ThemeCardDefinition> regions) : this()
		{
			this.Candidates = candidates;
			this.Regions = regions;
		}
		
		/// <summary>
		/// Both lists start empty rather than null because Write reads their Count unconditionally.
		/// </summary>
		public static BaseBuildRegions CreateEmpty()
		{
			return new BaseBuildRegions()
			{
				Candidates = new System.Collections.Generic.List<CardGridPosition>(),
				Regions = new System.Collections.Generic.List<ThemeCardDefinition>(),
			};
		}

		public BaseBuildRegions Copy()
		{
			return Thrift.Utilities.Serializer.Clone<BaseBuildRegions>(this);
		}

		public BaseBuildRegions CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<BaseBuildRegions>(this, ref memoryConsumption);
		}

		public System.Collections.Generic.List<CardGridPosition> Candidates;

		public System.Collections.Generic.List<ThemeCardDefinition> Regions;

		/// <summary>
		/// Each list field replaces any previous list with a new one, so a repeated field ID leaves
		/// only the last list and never merges them.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			bool isset_Candidates = false;
			bool isset_Regions = false;
			iprot.ReadStructBegin ();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin ();
				if (field.Type == Thrift.Protocol.TType.Stop)
					break;
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.List)
						{
							{
								Candidates = new System.Collections.Generic.List<CardGridPosition>();
								// The list header supplies the element count; each element is then
								// created and reads itself from the stream in order.
								Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
								for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
								{
									CardGridPosition _elem2;
									_elem2 = new CardGridPosition();
									_elem2.Read(iprot);
									Candidates.Add(_elem2);
								}
								iprot.ReadListEnd();
							}
							// This flag is set even when the list had zero elements, because Read
							// requires the field's presence, not any content.
							isset_Candidates = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List)
						{
							{
								Regions = new System.Collections.Generic.List<ThemeCardDefinition>();
								Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
								for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
								{
									ThemeCardDefinition _elem5;
									_elem5 = new ThemeCardDefinition();
									_elem5.Read(iprot);
									Regions.Add(_elem5);
								}
								iprot.ReadListEnd();
							}
							isset_Regions = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
			// A list field that was missing or sent under another wire type ends in INVALID_DATA
			// here, after the struct is fully consumed.
			if (!isset_Candidates)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_Regions)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Each list is written header first (element type Struct plus Count), then each element's
		/// own Write, so Read can size its loop from the header.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseBuildRegions");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			field.Name = "candidates";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Candidates.Count));
				foreach (CardGridPosition _iter6 in Candidates)
				{
					_iter6.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "regions";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Regions.Count));
				foreach (ThemeCardDefinition _iter7 in Regions)
				{
					_iter7.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as BaseBuildRegions;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Both lists are compared through TCollections.Equals, not by list reference.
			return Thrift.Collections.TCollections.Equals(Candidates, other.Candidates)
				&& Thrift.Collections.TCollections.Equals(Regions, other.Regions);
		}

		/// <summary>
		/// Uses the same 397 fold as the other structs, with each list hashed through
		/// TCollections.GetHashCode rather than by List identity.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(Candidates);
				hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(Regions);
			}
			return hashcode;
		}

		/// <summary>
		/// The lists are appended directly, so their text is whatever List&lt;T&gt;.ToString
		/// returns, which in .NET is the type name rather than the elements.
		/// </summary>
		public override string ToString()
		{
			var __sb = new System.Text.StringBuilder("BaseBuildRegions(");
			__sb.Append(", Candidates: ");
			__sb.Append(Candidates);
			__sb.Append(", Regions: ");
			__sb.Append(Regions);
			__sb.Append(")");
			return __sb.ToString();
		}

	}
}
namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Carries a required candidate list plus two optional values, a chosen position and a nullable
	/// flag; null means the optional field is absent.
	/// </summary>
	[System.Serializable]
	public class BaseCandidateSelection : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		public BaseCandidateSelection()
		{
		}

		/// <summary>
		/// Takes only the required list; Selected and ActionCancelled stay null.
		/// </summary>
		public BaseCandidateSelection(System.Collections.Generic.List<CardGridPosition> candidates) : this()
		{
			this.Candidates = candidates;
		}
		
		public static BaseCandidateSelection CreateEmpty()
		{
			return new BaseCandidateSelection()
			{
				Candidates = new System.Collections.Generic.List<CardGridPosition>(),
			};
		}

		public BaseCandidateSelection Copy()
		{
			return Thrift.Utilities.Serializer.Clone<BaseCandidateSelection>(this);
		}

		public BaseCandidateSelection CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<BaseCandidateSelection>(this, ref memoryConsumption);
		}

		public System.Collections.Generic.List<CardGridPosition> Candidates;

		/// <summary>
		/// Optional field ID 2; it stays null unless present in the stream and is written only when
		/// non-null.
		/// </summary>
		public CardGridPosition Selected;

		/// <summary>
		/// Optional field ID 3, declared as bool? so that absent (null) is distinct from an
		/// explicit false.
		/// </summary>
		public bool? ActionCancelled;

		/// <summary>
		/// Only Candidates is tracked. Selected and ActionCancelled may be missing without error,
		/// and because Read never resets them, they keep whatever values this object already held.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			bool isset_Candidates = false;
			iprot.ReadStructBegin ();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin ();
				if (field.Type == Thrift.Protocol.TType.Stop)
					break;
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.List)
						{
							{
								Candidates = new System.Collections.Generic.List<CardGridPosition>();
								Thrift.Protocol.TList _list8 = iprot.ReadListBegin();
								for( int _i9 = 0; _i9 < _list8.Count; ++_i9)
								{
									CardGridPosition _elem10;
									_elem10 = new CardGridPosition();
									_elem10.Read(iprot);
									Candidates.Add(_elem10);
								}
								iprot.ReadListEnd();
							}
							isset_Candidates = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.Struct)
						{
							Selected = new CardGridPosition();
							Selected.Read (iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.Bool)
						{
							ActionCancelled = iprot.ReadBool();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
			// The optional fields have no check, so only a missing candidate list makes Read
			// throw.
			if (!isset_Candidates)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Optional fields are framed only when set, so a null Selected or ActionCancelled produces
		/// no bytes at all and reads back as absent.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseCandidateSelection");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			field.Name = "candidates";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Candidates.Count));
				foreach (CardGridPosition _iter11 in Candidates)
				{
					_iter11.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			if (Selected != null) {
				field.Name = "selected";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				Selected.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (ActionCancelled != null) {
				field.Name = "actionCancelled";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				// Only .Value is written; the guard above excludes the null case.
				oprot.WriteBool(ActionCancelled.Value);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Object.Equals on two nullable bools treats two nulls as equal and treats null versus
		/// false as different.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as BaseCandidateSelection;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return Thrift.Collections.TCollections.Equals(Candidates, other.Candidates)
				&& System.Object.Equals(Selected, other.Selected)
				&& System.Object.Equals(ActionCancelled, other.ActionCancelled);
		}

		/// <summary>
		/// An absent optional field contributes 0 before the fold, so a null Selected and a null
		/// ActionCancelled hash alike; ActionCancelled contributes 1 when true and 0 when false.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(Candidates);
				hashcode = (hashcode * 397) ^ (Selected == null ? 0 : Selected.GetHashCode());
				hashcode = (hashcode * 397) ^ (ActionCancelled == null ? 0 : ActionCancelled.GetHashCode());
			}
			return hashcode;
		}

		/// <summary>
		/// Optional parts appear only when set; with neither set, the output is
		/// "BaseCandidateSelection(, Candidates: ...)".
		/// </summary>
		public override string ToString()
		{
			var __sb = new System.Text.StringBuilder("BaseCandidateSelection(");
			__sb.Append(", Candidates: ");
			__sb.Append(Candidates);
			if (Selected != null) {
				__sb.Append(", Selected: ");
				__sb.Append(Selected== null ? "<null>" : Selected.ToString());
			}
			if (ActionCancelled != null) {
				__sb.Append(", ActionCancelled: ");
				__sb.Append(ActionCancelled);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}
}
namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Holds two required position lists and two optional selected positions under IDs 3 and 4,
	/// each read and written independently of the other.
	/// </summary>
	[System.Serializable]
	public class BaseCardExchange : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		public BaseCardExchange()
		{
		}

		/// <summary>
		/// Takes only the required lists; both selections start null.
		/// </summary>
		public BaseCardExchange(System.Collections.Generic.List<CardGridPosition> candidatesRegions, System.Collections.Generic.List<CardGridPosition> candidatesNonRegions) : this()
		{
			this.CandidatesRegions = candidatesRegions;
			this.CandidatesNonRegions = candidatesNonRegions;
		}
		
		/// <summary>
		/// Both lists start empty because Write reads their Count unconditionally, while the
		/// selections stay null and are therefore omitted on write.
		/// </summary>
		public static BaseCardExchange CreateEmpty()
		{
			return new BaseCardExchange()
			{
				CandidatesRegions = new System.Collections.Generic.List<CardGridPosition>(),
				CandidatesNonRegions = new System.Collections.Generic.List<CardGridPosition>(),
			};
		}

		public BaseCardExchange Copy()
		{
			return Thrift.Utilities.Serializer.Clone<BaseCardExchange>(this);
		}

		public BaseCardExchange CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<BaseCardExchange>(this, ref memoryConsumption);
		}

		public System.Collections.Generic.List<CardGridPosition> CandidatesRegions;

		public System.Collections.Generic.List<CardGridPosition> CandidatesNonRegions;

		public CardGridPosition SelectedFirst;

		public CardGridPosition SelectedSecond;

		/// <summary>
		/// The required flags cover only the two lists, so either selection can arrive without the
		/// other.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			bool isset_CandidatesRegions = false;
			bool isset_CandidatesNonRegions = false;
			iprot.ReadStructBegin ();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin ();
				if (field.Type == Thrift.Protocol.TType.Stop)
					break;
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.List)
						{
							{
								CandidatesRegions = new System.Collections.Generic.List<CardGridPosition>();
								Thrift.Protocol.TList _list12 = iprot.ReadListBegin();
								for( int _i13 = 0; _i13 < _list12.Count; ++_i13)
								{
									CardGridPosition _elem14;
									_elem14 = new CardGridPosition();
									_elem14.Read(iprot);
									CandidatesRegions.Add(_elem14);
								}
								iprot.ReadListEnd();
							}
							isset_CandidatesRegions = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List)
						{
							{
								CandidatesNonRegions = new System.Collections.Generic.List<CardGridPosition>();
								Thrift.Protocol.TList _list15 = iprot.ReadListBegin();
								for( int _i16 = 0; _i16 < _list15.Count; ++_i16)
								{
									CardGridPosition _elem17;
									_elem17 = new CardGridPosition();
									_elem17.Read(iprot);
									CandidatesNonRegions.Add(_elem17);
								}
								iprot.ReadListEnd();
							}
							isset_CandidatesNonRegions = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					// IDs 3 and 4 each build a fresh CardGridPosition, so a stream carrying only
					// ID 4 leaves SelectedFirst as it was before Read.
					case 3:
						if (field.Type == Thrift.Protocol.TType.Struct)
						{
							SelectedFirst = new CardGridPosition();
							SelectedFirst.Read (iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.Struct)
						{
							SelectedSecond = new CardGridPosition();
							SelectedSecond.Read (iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
			if (!isset_CandidatesRegions)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_CandidatesNonRegions)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Writes the lists in ID order, then each selection only if it is non-null.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseCardExchange");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			field.Name = "candidatesRegions";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, CandidatesRegions.Count));
				foreach (CardGridPosition _iter18 in CandidatesRegions)
				{
					_iter18.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "candidatesNonRegions";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, CandidatesNonRegions.Count));
				foreach (CardGridPosition _iter19 in CandidatesNonRegions)
				{
					_iter19.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			if (SelectedFirst != null) {
				field.Name = "selectedFirst";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				SelectedFirst.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (SelectedSecond != null) {
				field.Name = "selectedSecond";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				SelectedSecond.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// All four fields must match; the selections compare through Object.Equals, so two nulls
		/// count as equal.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as BaseCardExchange;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return Thrift.Collections.TCollections.Equals(CandidatesRegions, other.CandidatesRegions)
				&& Thrift.Collections.TCollections.Equals(CandidatesNonRegions, other.CandidatesNonRegions)
				&& System.Object.Equals(SelectedFirst, other.SelectedFirst)
				&& System.Object.Equals(SelectedSecond, other.SelectedSecond);
		}

		/// <summary>
		/// The fold is order-sensitive: if both list hashes fold to 0, SelectedFirst hashing to 5
		/// with SelectedSecond null gives 5, then 5*397^0 = 1985, whereas the swap gives 0, then
		/// 0*397^5 = 5.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(CandidatesRegions);
				hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(CandidatesNonRegions);
				hashcode = (hashcode * 397) ^ (SelectedFirst == null ? 0 : SelectedFirst.GetHashCode());
				hashcode = (hashcode * 397) ^ (SelectedSecond == null ? 0 : SelectedSecond.GetHashCode());
			}
			return hashcode;
		}

		/// <summary>
		/// The lists always print, and each selection prints only when non-null.
		/// </summary>
		public override string ToString()
		{
			var __sb = new System.Text.StringBuilder("BaseCardExchange(");
			__sb.Append(", CandidatesRegions: ");
			__sb.Append(CandidatesRegions);
			__sb.Append(", CandidatesNonRegions: ");
			__sb.Append(CandidatesNonRegions);
			if (SelectedFirst != null) {
				__sb.Append(", SelectedFirst: ");
				__sb.Append(SelectedFirst== null ? "<null>" : SelectedFirst.ToString());
			}
			if (SelectedSecond != null) {
				__sb.Append(", SelectedSecond: ");
				__sb.Append(SelectedSecond== null ? "<null>" : SelectedSecond.ToString());
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}
}
namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Wraps one optional map from RivalsCardAttribute to int. With no required fields, Read
	/// accepts an empty struct and Write may emit nothing but the Stop marker.
	/// </summary>
	[System.Serializable]
	public class BaseDiceEventTradeAdvanceState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{

		/// <summary>
		/// Unlike the other CreateEmpty methods, this one leaves the map null, which Write treats
		/// as absent.
		/// </summary>
		public static BaseDiceEventTradeAdvanceState CreateEmpty()
		{
			return new BaseDiceEventTradeAdvanceState()
			{
			};
		}

		public BaseDiceEventTradeAdvanceState Copy()
		{
			return Thrift.Utilities.Serializer.Clone<BaseDiceEventTradeAdvanceState>(this);
		}

		public BaseDiceEventTradeAdvanceState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<BaseDiceEventTradeAdvanceState>(this, ref memoryConsumption);
		}

		/// <summary>
		/// Optional field ID 1, a Thrift map with I32 keys and I32 values.
		/// </summary>
		public System.Collections.Generic.Dictionary<RivalsCardAttribute, int> ListGainResources;

		/// <summary>
		/// There is no isset tracking because every field is optional, so this Read never throws
		/// INVALID_DATA itself.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin ();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin ();
				if (field.Type == Thrift.Protocol.TType.Stop)
					break;
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.Map)
						{
							{
								ListGainResources = new System.Collections.Generic.Dictionary<RivalsCardAttribute, int>();
								Thrift.Protocol.TMap _map20 = iprot.ReadMapBegin();
								for( int _i21 = 0; _i21 < _map20.Count; ++_i21)
								{
									RivalsCardAttribute _key22;
									int _val23;
									// Keys come off the wire as raw ints and are cast to the enum;
									// a C# enum cast accepts any int, including values no enum
									// member names.
									_key22 = (RivalsCardAttribute)iprot.ReadI32();
									_val23 = iprot.ReadI32();
									// Indexer assignment means a repeated key overwrites the
									// earlier value instead of throwing, so the last entry wins;
									// for example, pairs (2,3) then (2,7) leave key 2 mapped to 7.
									ListGainResources[_key22] = _val23;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseDiceEventTradeAdvanceState");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (ListGainResources != null) {
				field.Name = "listGainResources";
				field.Type = Thrift.Protocol.TType.Map;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					// The map header declares I32 for both key and value plus the entry count,
					// matching the paired ReadI32 calls in Read.
					oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.I32, ListGainResources.Count));
					// Iterates Keys and looks each value up again; the dictionary must not change
					// during this loop, because altering it invalidates the enumerator.
					foreach (RivalsCardAttribute _iter24 in ListGainResources.Keys)
					{
						oprot.WriteI32((int)_iter24);
						oprot.WriteI32(ListGainResources[_iter24]);
					}
					oprot.WriteMapEnd();
				}
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as BaseDiceEventTradeAdvanceState;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// The map is compared through TCollections.Equals rather than by reference.
			return Thrift.Collections.TCollections.Equals(ListGainResources, other.ListGainResources);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				// A null map contributes 0, so an instance with no map hashes to 0.
				hashcode = (hashcode * 397) ^ (ListGainResources == null ? 0 : Thrift.Collections.TCollections.GetHashCode(ListGainResources));
			}
			return hashcode;
		}

		/// <summary>
		/// The __first flag decides whether a separator precedes each field; with one field this
		/// yields "BaseDiceEventTradeAdvanceState(ListGainResources: ...)", or
		/// "BaseDiceEventTradeAdvanceState()" when the map is null.
		/// </summary>
		public override string ToString()
		{
			var __sb = new System.Text.StringBuilder("BaseDiceEventTradeAdvanceState(");
			bool __first = true;
			if (ListGainResources != null) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ListGainResources: ");
				__sb.Append(ListGainResources);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}
}
namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Records a stack index, a list of selected int indices and a target amount, all three
	/// required on the wire.
	/// </summary>
	[System.Serializable]
	public class BaseDrawSelectedCardsGameActionState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		public BaseDrawSelectedCardsGameActionState()
		{
		}

		/// <summary>
		/// The list reference is stored as given, not copied.
		/// </summary>
		public BaseDrawSelectedCardsGameActionState(int drawStackIndex, System.Collections.Generic.List<int> selectedCardIndices, int targetAmount) : this()
		{
			this.DrawStackIndex = drawStackIndex;
			this.SelectedCardIndices = selectedCardIndices;
			this.TargetAmount = targetAmount;
		}
		
		/// <summary>
		/// The ints default to 0 and the list starts empty so that Write can read its Count.
		/// </summary>
		public static BaseDrawSelectedCardsGameActionState CreateEmpty()
		{
			return new BaseDrawSelectedCardsGameActionState()
			{
				SelectedCardIndices = new System.Collections.Generic.List<int>(),
			};
		}

		public BaseDrawSelectedCardsGameActionState Copy()
		{
			return Thrift.Utilities.Serializer.Clone<BaseDrawSelectedCardsGameActionState>(this);
		}

		public BaseDrawSelectedCardsGameActionState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<BaseDrawSelectedCardsGameActionState>(this, ref memoryConsumption);
		}

		public int DrawStackIndex;

		public System.Collections.Generic.List<int> SelectedCardIndices;

		public int TargetAmount;

		/// <summary>
		/// Three flags gate the result: if any of the I32 or list fields is missing or sent under
		/// another wire type, Read throws after the struct ends.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			bool isset_DrawStackIndex = false;
			bool isset_SelectedCardIndices = false;
			bool isset_TargetAmount = false;
			iprot.ReadStructBegin ();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin ();
				if (field.Type == Thrift.Protocol.TType.Stop)
					break;
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							DrawStackIndex = iprot.ReadI32 ();
							isset_DrawStackIndex = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List)
						{
							{
								// Elements are plain I32 values appended in stream order, so the
								// indices keep their order and duplicates are kept.
								SelectedCardIndices = new System.Collections.Generic.List<int>();
								Thrift.Protocol.TList _list25 = iprot.ReadListBegin();
								for( int _i26 = 0; _i26 < _list25.Count; ++_i26)
								{
									int _elem27;
									_elem27 = iprot.ReadI32();
									SelectedCardIndices.Add(_elem27);
								}
								iprot.ReadListEnd();
							}
							isset_SelectedCardIndices = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							TargetAmount = iprot.ReadI32 ();
							isset_TargetAmount = true;
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip (iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
			if (!isset_DrawStackIndex)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_SelectedCardIndices)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_TargetAmount)
				throw new Thrift.Protocol.TProtocolException (Thrift.Protocol.TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Fields go out in ID order 1, 2, 3, each one unconditionally; the list header declares
		/// I32 elements and the count.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseDrawSelectedCardsGameActionState");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			field.Name = "drawStackIndex";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(DrawStackIndex);
			oprot.WriteFieldEnd();
			field.Name = "selectedCardIndices";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, SelectedCardIndices.Count));
				foreach (int _iter28 in SelectedCardIndices)
				{
					oprot.WriteI32(_iter28);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "targetAmount";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(TargetAmount);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// The ints are boxed for Object.Equals and compared by value, and the list goes through
		/// TCollections.Equals.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as BaseDrawSelectedCardsGameActionState;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return System.Object.Equals(DrawStackIndex, other.DrawStackIndex)
				&& Thrift.Collections.TCollections.Equals(SelectedCardIndices, other.SelectedCardIndices)
				&& System.Object.Equals(TargetAmount, other.TargetAmount);
		}

		/// <summary>
		/// int.GetHashCode returns the value itself. With DrawStackIndex 2, a list hash of 0 and
		/// TargetAmount 3, the fold gives 2, then 2*397^0 = 794, then 794*397^3 = 315218^3 =
		/// 315217.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ DrawStackIndex.GetHashCode();
				hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(SelectedCardIndices);
				hashcode = (hashcode * 397) ^ TargetAmount.GetHashCode();
			}
			return hashcode;
		}

		/// <summary>
		/// All three fields are always printed, and the list again shows as its type name.
		/// </summary>
		public override string ToString()
		{
			var __sb = new System.Text.StringBuilder("BaseDrawSelectedCardsGameActionState(");
			__sb.Append(", DrawStackIndex: ");
			__sb.Append(DrawStackIndex);
			__sb.Append(", SelectedCardIndices: ");
			__sb.Append(SelectedCardIndices);
			__sb.Append(", TargetAmount: ");
			__sb.Append(TargetAmount);
			__sb.Append(")");
			return __sb.ToString();
		}

	}
}
