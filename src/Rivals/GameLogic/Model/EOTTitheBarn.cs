/*
 * Holds a wool target, a grain target, a chosen RivalsCardAttribute and three optional lists of
 * RivalsCardData. The two integers and the attribute are the required fields, and Read throws only
 * when field 1, 2 or 3 is missing. Write always emits those three but emits each list only when it
 * is non-null. GetHashCode and ToString also test each list for null, so an object from
 * CreateEmpty, with every list null, can be written, read back, hashed and printed. Copy and
 * CopyMeasured go through Serializer.Clone.
 */
namespace Rivals.GameLogic.Model
{
  using System;
  using Thrift.Collections;
  using System.Collections.Generic;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Thrift.Utilities;

  [Serializable]
  public class EOTTitheBarn : TAbstractBase, TBase
  {
    /// <summary>
    /// Field 1, required. As an int it is always written, with 0 if never set.
    /// </summary>
    public int TargetAmountWool;

    /// <summary>
    /// Field 2, required, with the same rules as TargetAmountWool.
    /// </summary>
    public int TargetAmountGrain;

    /// <summary>
    /// Field 3, required and sent as its int value. Read casts any int back without a range check,
    /// so a value with no named member passes through unchanged.
    /// </summary>
    public RivalsCardAttribute ChosenResourceType;

    /// <summary>
    /// Field 4, optional. Null means absent on the wire, and a Read that does not see the field
    /// leaves it as it was.
    /// </summary>
    public List<RivalsCardData> PossibleRegionsWool;

    /// <summary>
    /// Field 5, optional, with the same null handling as PossibleRegionsWool.
    /// </summary>
    public List<RivalsCardData> PossibleRegionsGrain;

    /// <summary>
    /// Field 6, optional, with the same null handling as the other two lists.
    /// </summary>
    public List<RivalsCardData> ChosenRegions;

    public EOTTitheBarn() {
    }

    /// <summary>
    /// Sets only the three required fields; all lists stay null.
    /// </summary>
    public EOTTitheBarn(int targetAmountWool, int targetAmountGrain, RivalsCardAttribute chosenResourceType) : this() {
      this.TargetAmountWool = targetAmountWool;
      this.TargetAmountGrain = targetAmountGrain;
      this.ChosenResourceType = chosenResourceType;
    }

    /// <summary>
    /// The empty initializer leaves both targets at 0, ChosenResourceType at the enum's zero value
    /// and every list null. Write still succeeds because each list is guarded.
    /// </summary>
    public static EOTTitheBarn CreateEmpty() {
      EOTTitheBarn ret = new EOTTitheBarn {
      };
      return ret;
    }

    public EOTTitheBarn Copy()
    {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// The counter is passed by reference so Serializer.Clone can update the caller's variable.
    /// </summary>
    public EOTTitheBarn CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // Only fields 1 to 3 get flags; the lists are optional, so no flag is kept for them.
      bool isset_targetAmountWool = false;
      bool isset_targetAmountGrain = false;
      bool isset_chosenResourceType = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              TargetAmountWool = iprot.ReadI32();
              isset_targetAmountWool = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              TargetAmountGrain = iprot.ReadI32();
              isset_targetAmountGrain = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              // The enum arrives as I32 and is cast back to RivalsCardAttribute, mirroring the int
              // cast in Write.
              ChosenResourceType = (RivalsCardAttribute)iprot.ReadI32();
              isset_chosenResourceType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier one, so a reused object does not keep old
                // regions.
                PossibleRegionsWool = new List<RivalsCardData>();
                TList _list133 = iprot.ReadListBegin();
                for( int _i134 = 0; _i134 < _list133.Count; ++_i134)
                {
                  RivalsCardData _elem135;
                  _elem135 = new RivalsCardData();
                  _elem135.Read(iprot);
                  PossibleRegionsWool.Add(_elem135);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              {
                PossibleRegionsGrain = new List<RivalsCardData>();
                TList _list136 = iprot.ReadListBegin();
                for( int _i137 = 0; _i137 < _list136.Count; ++_i137)
                {
                  RivalsCardData _elem138;
                  _elem138 = new RivalsCardData();
                  _elem138.Read(iprot);
                  PossibleRegionsGrain.Add(_elem138);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              {
                // Same pattern as fields 4 and 5. No flag is set, so an absent ChosenRegions is
                // accepted.
                ChosenRegions = new List<RivalsCardData>();
                TList _list139 = iprot.ReadListBegin();
                for( int _i140 = 0; _i140 < _list139.Count; ++_i140)
                {
                  RivalsCardData _elem141;
                  _elem141 = new RivalsCardData();
                  _elem141.Read(iprot);
                  ChosenRegions.Add(_elem141);
                }
                iprot.ReadListEnd();
              }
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
      // These checks run only after ReadStructEnd and cover just the three scalar fields; missing
      // lists never cause an exception here.
      if (!isset_targetAmountWool)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_targetAmountGrain)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_chosenResourceType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOTTitheBarn");
      oprot.WriteStructBegin(struc);
      // One TField is reused, with Name, Type and ID reassigned before each WriteFieldBegin.
      TField field = new TField();
      field.Name = "targetAmountWool";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TargetAmountWool);
      oprot.WriteFieldEnd();
      field.Name = "targetAmountGrain";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TargetAmountGrain);
      oprot.WriteFieldEnd();
      field.Name = "chosenResourceType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // The cast to int matches the I32 wire type that Read expects for field 3.
      oprot.WriteI32((int)ChosenResourceType);
      oprot.WriteFieldEnd();
      // A null list is left off the wire entirely rather than written as empty. A Read of that
      // output leaves the field unset, not empty.
      if (PossibleRegionsWool != null) {
        field.Name = "possibleRegionsWool";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, PossibleRegionsWool.Count));
          foreach (RivalsCardData _iter142 in PossibleRegionsWool)
          {
            _iter142.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PossibleRegionsGrain != null) {
        field.Name = "possibleRegionsGrain";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, PossibleRegionsGrain.Count));
          foreach (RivalsCardData _iter143 in PossibleRegionsGrain)
          {
            _iter143.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ChosenRegions != null) {
        field.Name = "chosenRegions";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, ChosenRegions.Count));
          foreach (RivalsCardData _iter144 in ChosenRegions)
          {
            _iter144.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as EOTTitheBarn;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Compares the three required values with Object.Equals, which boxes them but compares by
      // value, then compares the lists through TCollections.Equals.
      return System.Object.Equals(TargetAmountWool, other.TargetAmountWool)
          && System.Object.Equals(TargetAmountGrain, other.TargetAmountGrain)
          && System.Object.Equals(ChosenResourceType, other.ChosenResourceType)
          && TCollections.Equals(PossibleRegionsWool, other.PossibleRegionsWool)
          && TCollections.Equals(PossibleRegionsGrain, other.PossibleRegionsGrain)
          && TCollections.Equals(ChosenRegions, other.ChosenRegions);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each step multiplies by 397 and XORs in the next hash under unchecked, so overflow
        // wraps. A null list contributes 0 instead of throwing.
        hashcode = (hashcode * 397) ^ TargetAmountWool.GetHashCode();
        hashcode = (hashcode * 397) ^ TargetAmountGrain.GetHashCode();
        hashcode = (hashcode * 397) ^ ChosenResourceType.GetHashCode();
        hashcode = (hashcode * 397) ^ (PossibleRegionsWool == null ? 0 : TCollections.GetHashCode(PossibleRegionsWool));
        hashcode = (hashcode * 397) ^ (PossibleRegionsGrain == null ? 0 : TCollections.GetHashCode(PossibleRegionsGrain));
        hashcode = (hashcode * 397) ^ (ChosenRegions == null ? 0 : TCollections.GetHashCode(ChosenRegions));
      }
      return hashcode;
    }

    public override string ToString() {
      var sb = new System.Text.StringBuilder("EOTTitheBarn(");
      sb.Append(", TargetAmountWool: ");
      sb.Append(TargetAmountWool);
      sb.Append(", TargetAmountGrain: ");
      sb.Append(TargetAmountGrain);
      sb.Append(", ChosenResourceType: ");
      sb.Append(ChosenResourceType);
      // Null lists are left out of the text rather than printed as null.
      if (PossibleRegionsWool != null) {
        sb.Append(", PossibleRegionsWool: ");
        sb.Append(PossibleRegionsWool);
      }
      if (PossibleRegionsGrain != null) {
        sb.Append(", PossibleRegionsGrain: ");
        sb.Append(PossibleRegionsGrain);
      }
      if (ChosenRegions != null) {
        sb.Append(", ChosenRegions: ");
        sb.Append(ChosenRegions);
      }
      sb.Append(")");
      return sb.ToString();
    }

  }
}
