/*
 * Records one barbarian movement step: a nested Barbar struct, an incoming flag, and optional
 * outcome data (whether the barbarians were defeated, the ids of affected players, and a total
 * knight strength). Barbar and Incoming are required on read. The other three fields are nullable
 * and are written only when non-null, so Read leaves them null when they are absent. The nested
 * Barbar is handled through its own Read and Write, so its wire form sits inside this struct's.
 * Equals, GetHashCode and ToString cover all five fields.
 */
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
  [System.Serializable]
  public class MoveBarbarians_GameActionState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public Barbar Barbar;
    public bool Incoming;
    public bool? BarbariansDefeated;
    public System.Collections.Generic.List<int> PlayersAffected;
    public int? TotalKnightStrenght;
    
    public MoveBarbarians_GameActionState() {
    }
    
    /// <summary>
    /// Sets only the required pair; the optional fields stay null, and Write will leave them out.
    /// </summary>
    public MoveBarbarians_GameActionState(Barbar barbar
    , bool incoming) : this() {
      this.Barbar = barbar;
      this.Incoming = incoming;
    }
    
    
    /// <summary>
    /// Unlike the parameterless constructor, this fills Barbar with an empty instance, so Write and
    /// GetHashCode have an object to call into straight away.
    /// </summary>
    public static MoveBarbarians_GameActionState CreateEmpty() {
      MoveBarbarians_GameActionState ret = new MoveBarbarians_GameActionState();
      ret.Barbar = Cyrevio.GameLogic.Model.Barbar.CreateEmpty();
      return ret;
    }

    public MoveBarbarians_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    public MoveBarbarians_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }
    
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_barbar = false;
      bool isset_incoming = false;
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
            if (field.Type == TType.Struct) {
              // A fresh Barbar replaces any existing one, and its own Read then consumes the
              // nested struct up to that struct's Stop marker.
              Barbar = new Barbar();
              Barbar.Read(iprot);
              isset_barbar = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              Incoming = iprot.ReadBool();
              isset_incoming = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool) {
              // This optional field keeps no isset flag. As with the other optional fields, Read
              // never resets it, so a reused instance keeps its earlier value when field 3 is
              // absent.
              BarbariansDefeated = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                // A new list is built on every read and replaces the previous reference. A header
                // with a count of zero yields an empty list rather than null, so "empty" and
                // "absent" stay distinct.
                PlayersAffected = new System.Collections.Generic.List<int>();
                TList playersList = iprot.ReadListBegin();
                // Reads exactly as many 32-bit ids as the header announces, keeping their order
                // and any duplicates.
                for( int index = 0; index < playersList.Count; ++index)
                {
                  int playerId;
                  playerId = iprot.ReadI32();
                  PlayersAffected.Add(playerId);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              TotalKnightStrenght = iprot.ReadI32();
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
      // Only Barbar and Incoming are checked here; the three optional fields may be missing
      // without error.
      if (!isset_barbar)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_incoming)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      TStruct struc = new TStruct("MoveBarbarians_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "barbar";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Barbar writes its own nested struct here, so it must be non-null at this point;
      // CreateEmpty, the two-argument constructor or Read supply it.
      Barbar.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "incoming";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Incoming);
      oprot.WriteFieldEnd();
      if (BarbariansDefeated != null) {
        field.Name = "barbariansDefeated";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(BarbariansDefeated.Value);
        oprot.WriteFieldEnd();
      }
      // An empty list is still written, as a zero-length list, so it reads back as empty rather
      // than null.
      if (PlayersAffected != null) {
        field.Name = "playersAffected";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, PlayersAffected.Count));
          foreach (int playerId in PlayersAffected)
          {
            oprot.WriteI32(playerId);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (TotalKnightStrenght != null) {
        field.Name = "totalKnightStrenght";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalKnightStrenght.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as MoveBarbarians_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // The list goes through TCollections.Equals while the other fields use Object.Equals, under
      // which two null nullable values count as equal.
      return System.Object.Equals(Barbar, other.Barbar)
        && System.Object.Equals(Incoming, other.Incoming)
        && System.Object.Equals(BarbariansDefeated, other.BarbariansDefeated)
        && Thrift.Collections.TCollections.Equals(PlayersAffected, other.PlayersAffected)
        && System.Object.Equals(TotalKnightStrenght, other.TotalKnightStrenght);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Barbar.GetHashCode();
        hashcode = (hashcode * 397) ^ Incoming.GetHashCode();
        hashcode = (hashcode * 397) ^ (BarbariansDefeated == null ? 0 : BarbariansDefeated.GetHashCode());
        // Null optional fields contribute 0 at their position in the fold; a non-null list
        // contributes the value from TCollections.GetHashCode.
        hashcode = (hashcode * 397) ^ (PlayersAffected == null ? 0 : Thrift.Collections.TCollections.GetHashCode(PlayersAffected));
        hashcode = (hashcode * 397) ^ (TotalKnightStrenght == null ? 0 : TotalKnightStrenght.GetHashCode());
      }
      return hashcode;
    }
    
    public override string ToString() {
      var __sb = new System.Text.StringBuilder( "MoveBarbarians_GameActionState(");
      __sb.Append(", Barbar: ");
      // Barbar is printed as "<null>" when unset instead of failing, and the optional fields below
      // appear only when they are non-null.
      __sb.Append(Barbar == null ? "<null>" : Barbar.ToString());
      __sb.Append(", Incoming: ");
      __sb.Append(Incoming);
      if (BarbariansDefeated != null) {
        __sb.Append(", BarbariansDefeated: ");
        __sb.Append(BarbariansDefeated);
      }
      if (PlayersAffected != null) {
        __sb.Append(", PlayersAffected: ");
        __sb.Append(PlayersAffected);
      }
      if (TotalKnightStrenght != null) {
        __sb.Append(", TotalKnightStrenght: ");
        __sb.Append(TotalKnightStrenght);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
