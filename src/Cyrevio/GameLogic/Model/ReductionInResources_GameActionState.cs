/*
 * Holds a required HexGridPosition and ValueChipTypes value, plus an optional list of positions
 * and an optional selected position, and serializes them as Thrift fields 1 to 4. Write always
 * emits the first two and only those optional fields that are non-null, so EmptyField must be set
 * beforehand; CreateEmpty fills it with HexGridPosition.CreateEmpty() and leaves the optional
 * fields null. Read throws INVALID_DATA when either required field is absent and skips unknown or
 * mistyped fields. Equals and GetHashCode cover all four fields, treating two null optional fields
 * as equal and hashing a null one as 0.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  	public class ReductionInResources_GameActionState : TAbstractBase, TBase
  {
  	
  		/// <summary>
  		/// Field ID 1, required. Write and GetHashCode dereference it without a null check, while
  		/// ToString prints &lt;null&gt; for it.
  		/// </summary>
  		public HexGridPosition EmptyField;

  		/// <summary>
  		/// Field ID 2, required; it travels on the wire as its underlying 32-bit integer.
  		/// </summary>
  		public ValueChipTypes ValueChipNumber;

  		/// <summary>
  		/// Field ID 3, optional. A null list is omitted from Write and ToString, while an empty
  		/// list is still written with count 0.
  		/// </summary>
  		public List<HexGridPosition> PossibleValueChips;

  		/// <summary>
  		/// Field ID 4, optional, and omitted when null.
  		/// </summary>
  		public HexGridPosition SelectedValueChip;

  	public ReductionInResources_GameActionState() {
  	}

  	/// <summary>
  	/// Sets the two required fields; the optional list and selection stay null.
  	/// </summary>
  	public ReductionInResources_GameActionState(HexGridPosition emptyField, ValueChipTypes valueChipNumber) : this() {
  		this.EmptyField = emptyField;
  		this.ValueChipNumber = valueChipNumber;
  	}

    public static ReductionInResources_GameActionState CreateEmpty() {
  		return new ReductionInResources_GameActionState {
  			EmptyField = HexGridPosition.CreateEmpty(),
  		};
  	}

    public ReductionInResources_GameActionState Copy() {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ReductionInResources_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

  	public void Read (TProtocol iprot)
  	{
  		bool isset_emptyField = false;
  		bool isset_valueChipNumber = false;

  		iprot.ReadStructBegin();
  		while (true)
  		{
  			TField field = iprot.ReadFieldBegin();
  			if (field.Type == TType.Stop) { 
  				break;
  			}
  			switch (field.ID)
  			{
  				case 1:
  					if (field.Type == TType.Struct) {
  						// A fresh position is allocated for each occurrence rather than filling an
  						// existing one.
  						EmptyField = new HexGridPosition();
  						EmptyField.Read(iprot);
  						isset_emptyField = true;
  					} else { 
  						TProtocolUtil.Skip(iprot, field.Type);
  					}
  					break;
  				case 2:
  					if (field.Type == TType.I32) {
  						// The cast does not validate, so any 32-bit integer is accepted, including
  						// one that matches no ValueChipTypes member.
  						ValueChipNumber = (ValueChipTypes)iprot.ReadI32();
  						isset_valueChipNumber = true;
  					} else { 
  						TProtocolUtil.Skip(iprot, field.Type);
  					}
  					break;
  				case 3:
  					if (field.Type == TType.List) {
  						{
  							// There is no isset flag here because the list is optional. If field 3
  							// never arrives, PossibleValueChips keeps its previous value.
  							PossibleValueChips = new List<HexGridPosition>();
  							TList _list32 = iprot.ReadListBegin();
  							for( int _i33 = 0; _i33 < _list32.Count; ++_i33)
  							{
  								HexGridPosition _elem34;
  								_elem34 = new HexGridPosition();
  								_elem34.Read(iprot);
  								PossibleValueChips.Add(_elem34);
  							}
  							iprot.ReadListEnd();
  						}
  					} else { 
  						TProtocolUtil.Skip(iprot, field.Type);
  					}
  					break;
  				case 4:
  					if (field.Type == TType.Struct) {
  						// Like the list, the selection is only replaced when field 4 is present.
  						SelectedValueChip = new HexGridPosition();
  						SelectedValueChip.Read(iprot);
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
  		// These checks run only after the whole struct has been consumed; fields 3 and 4 are never
  		// required.
  		if (!isset_emptyField)
  			throw new TProtocolException(TProtocolException.INVALID_DATA);
  		if (!isset_valueChipNumber)
  			throw new TProtocolException(TProtocolException.INVALID_DATA);
  	}

  	public void Write(TProtocol oprot) {
  		TStruct struc = new TStruct("ReductionInResources_GameActionState");
  		oprot.WriteStructBegin(struc);
  		TField field = new TField();
  		field.Name = "emptyField";
  		field.Type = TType.Struct;
  		field.ID = 1;
  		oprot.WriteFieldBegin(field);
  		EmptyField.Write(oprot);
  		oprot.WriteFieldEnd();
  		field.Name = "valueChipNumber";
  		field.Type = TType.I32;
  		field.ID = 2;
  		oprot.WriteFieldBegin(field);
  		// Cast back to int so the enum travels as a plain I32, matching the cast on the read side.
  		oprot.WriteI32((int)ValueChipNumber);
  		oprot.WriteFieldEnd();
  		// Written only when present, so a null list (field absent) and an empty list (count 0)
  		// look different on the wire.
  		if (PossibleValueChips != null) {
  			field.Name = "possibleValueChips";
  			field.Type = TType.List;
  			field.ID = 3;
  			oprot.WriteFieldBegin(field);
  			{
  				oprot.WriteListBegin(new TList(TType.Struct, PossibleValueChips.Count));
  				foreach (HexGridPosition _iter35 in PossibleValueChips)
  				{
  					_iter35.Write(oprot);
  				}
  				oprot.WriteListEnd();
  			}
  			oprot.WriteFieldEnd();
  		}
  		if (SelectedValueChip != null) {
  			field.Name = "selectedValueChip";
  			field.Type = TType.Struct;
  			field.ID = 4;
  			oprot.WriteFieldBegin(field);
  			SelectedValueChip.Write(oprot);
  			oprot.WriteFieldEnd();
  		}
  		oprot.WriteFieldStop();
  		oprot.WriteStructEnd();
  	}

  	public override bool Equals(object that) {
  		var other = that as ReductionInResources_GameActionState;
  		if (other == null) return false;
  		if (ReferenceEquals(this, other)) return true;
  		// The position fields use their own Equals through Object.Equals, which also treats two
  		// nulls as equal; the list goes through TCollections.
  		return System.Object.Equals(EmptyField, other.EmptyField)
  			&& System.Object.Equals(ValueChipNumber, other.ValueChipNumber)
  			&& TCollections.Equals(PossibleValueChips, other.PossibleValueChips)
  			&& System.Object.Equals(SelectedValueChip, other.SelectedValueChip);
  	}

  	public override int GetHashCode() {
  		int hashcode = 0;
  		unchecked {
  			// Worked example: with EmptyField hash a, ValueChipNumber hash b and both optional
  			// fields null, the result is ((a*397^b)*397^0)*397^0, which is (a*397^b)*158809,
  			// wrapping on overflow.
  			hashcode = (hashcode * 397) ^ (EmptyField.GetHashCode());
  			hashcode = (hashcode * 397) ^ (ValueChipNumber.GetHashCode());
  			hashcode = (hashcode * 397) ^ ((PossibleValueChips == null) ? 0 : TCollections.GetHashCode(PossibleValueChips));
  			hashcode = (hashcode * 397) ^ ((SelectedValueChip == null) ? 0 : SelectedValueChip.GetHashCode());
  		}
  		return hashcode;
  	}

  	public override string ToString() {
  		StringBuilder __sb = new StringBuilder("ReductionInResources_GameActionState(");
  		__sb.Append(", EmptyField: ");
  		__sb.Append(EmptyField== null ? "<null>" : EmptyField.ToString());
  		__sb.Append(", ValueChipNumber: ");
  		__sb.Append(ValueChipNumber);
  		if (PossibleValueChips != null) {
  			__sb.Append(", PossibleValueChips: ");
  			__sb.Append(PossibleValueChips);
  		}
  		if (SelectedValueChip != null) {
  			__sb.Append(", SelectedValueChip: ");
  			__sb.Append(SelectedValueChip== null ? "<null>" : SelectedValueChip.ToString());
  		}
  		__sb.Append(")");
  		return __sb.ToString();
  	}

  }

}
