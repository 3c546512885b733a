/*
 * Holds who has the longest road now and who had it before, plus a flag for showing an overlay,
 * and moves these three values to and from a Thrift protocol stream. Write sends them as field IDs
 * 1 to 3 in that order. Read accepts them in any order and matches them by ID, so the IDs in both
 * methods must stay in step. All three values are required when reading. Equals, GetHashCode and
 * ToString cover the same three values.
 */
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
  [System.Serializable]
  public class LongestRoad_GameActionState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public int CurrentLongestRoadPlayerId;
    public bool NeedToShowOverlay;
    public int PreviousLongestRoadPlayerId;
    
    /// <summary>
    /// Leaves both ids at 0 and the flag false; CreateEmpty returns exactly this state.
    /// </summary>
    public LongestRoad_GameActionState() {
    }
    
    public LongestRoad_GameActionState(int currentLongestRoadPlayerId
    , bool needToShowOverlay
    , int previousLongestRoadPlayerId) : this() {
      this.CurrentLongestRoadPlayerId = currentLongestRoadPlayerId;
      this.NeedToShowOverlay = needToShowOverlay;
      this.PreviousLongestRoadPlayerId = previousLongestRoadPlayerId;
    }
    
    
    public static LongestRoad_GameActionState CreateEmpty() {
      LongestRoad_GameActionState ret = new LongestRoad_GameActionState();
      return ret;
    }

    public LongestRoad_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    public LongestRoad_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }
    
    /// <summary>
    /// Reads fields until the Stop marker and dispatches on field ID. A known ID with the wrong
    /// wire type is skipped and counts as missing, and any ID other than 1 to 3 is skipped
    /// outright. If an ID appears twice, the later value wins.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_currentLongestRoadPlayerId = false;
      bool isset_needToShowOverlay = false;
      bool isset_previousLongestRoadPlayerId = false;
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
              CurrentLongestRoadPlayerId = iprot.ReadI32();
              isset_currentLongestRoadPlayerId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              NeedToShowOverlay = iprot.ReadBool();
              isset_needToShowOverlay = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              PreviousLongestRoadPlayerId = iprot.ReadI32();
              isset_previousLongestRoadPlayerId = true;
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
      // These checks run only after ReadStructEnd, so the whole struct has been consumed first. A
      // missing or mistyped field raises INVALID_DATA, but values already read stay assigned on
      // this instance.
      if (!isset_currentLongestRoadPlayerId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_needToShowOverlay)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_previousLongestRoadPlayerId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      TStruct struc = new TStruct("LongestRoad_GameActionState");
      oprot.WriteStructBegin(struc);
      // One TField object is reused for all three fields, and its name, type and ID are
      // overwritten before each WriteFieldBegin.
      TField field = new TField();
      field.Name = "currentLongestRoadPlayerId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(CurrentLongestRoadPlayerId);
      oprot.WriteFieldEnd();
      field.Name = "needToShowOverlay";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(NeedToShowOverlay);
      oprot.WriteFieldEnd();
      field.Name = "previousLongestRoadPlayerId";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PreviousLongestRoadPlayerId);
      oprot.WriteFieldEnd();
      // This Stop marker is what ends the loop in Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares the three values one by one. A null argument or an object of another type gives
    /// false, and the same reference gives true without any comparison.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as LongestRoad_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(CurrentLongestRoadPlayerId, other.CurrentLongestRoadPlayerId)
        && System.Object.Equals(NeedToShowOverlay, other.NeedToShowOverlay)
        && System.Object.Equals(PreviousLongestRoadPlayerId, other.PreviousLongestRoadPlayerId);
    }
    
    /// <summary>
    /// Folds each field into the running value in declaration order by multiplying by 397 and
    /// XORing. For example, with ids 2 and 1 and the flag true (true hashes to 1): 0*397^2 = 2,
    /// then 2*397^1 = 795, then 795*397^1 = 315614. unchecked lets the multiplication wrap instead
    /// of throwing in a checked context.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ CurrentLongestRoadPlayerId.GetHashCode();
        hashcode = (hashcode * 397) ^ NeedToShowOverlay.GetHashCode();
        hashcode = (hashcode * 397) ^ PreviousLongestRoadPlayerId.GetHashCode();
      }
      return hashcode;
    }
    
    /// <summary>
    /// Lists all three values with their names.
    /// </summary>
    public override string ToString() {
      var __sb = new System.Text.StringBuilder( "LongestRoad_GameActionState(");
      __sb.Append(", CurrentLongestRoadPlayerId: ");
      __sb.Append(CurrentLongestRoadPlayerId);
      __sb.Append(", NeedToShowOverlay: ");
      __sb.Append(NeedToShowOverlay);
      __sb.Append(", PreviousLongestRoadPlayerId: ");
      __sb.Append(PreviousLongestRoadPlayerId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
