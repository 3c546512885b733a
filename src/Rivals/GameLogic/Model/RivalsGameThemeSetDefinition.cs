/*
 * Describes a theme set as six required lists of ThemeCardDefinition plus an optional
 * victory-point count, and converts it to and from a Thrift struct. Read walks the fields until
 * Stop, filling each list from nested struct reads under IDs 1 to 6 and the count from ID 7, then
 * throws if any of the six lists never arrived. Write emits the six lists in ID order and adds
 * field 7 only when a count is set, so a value with no count reads back with the count still null.
 * Equals and GetHashCode cover all seven fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
namespace  Rivals.GameLogic.Model
{

  [Serializable]
  public class RivalsGameThemeSetDefinition : TAbstractBase, TBase
  {
    public List<ThemeCardDefinition> CardList;

    public List<ThemeCardDefinition> CardExcludedDuelList;

    public List<ThemeCardDefinition> OpenCardList;

    public List<ThemeCardDefinition> OpenCardExcludedDuelList;

    public List<ThemeCardDefinition> CardEventList;

    public List<ThemeCardDefinition> CardEventExcludedDuelList;

    /// <summary>
    /// Optional: null means absent, both on the wire and in ToString, and the six-list constructor
    /// leaves it null.
    /// </summary>
    public int? ThemeGameVictoryPoints;

    public RivalsGameThemeSetDefinition() {
    }

    /// <summary>
    /// Assigns the six lists as given, with no copying and no null checks, so the instance shares
    /// those lists with the caller.
    /// </summary>
    public RivalsGameThemeSetDefinition(List<ThemeCardDefinition> cardList, List<ThemeCardDefinition> cardExcludedDuelList, List<ThemeCardDefinition> openCardList, List<ThemeCardDefinition> openCardExcludedDuelList, List<ThemeCardDefinition> cardEventList, List<ThemeCardDefinition> cardEventExcludedDuelList) : this() {
      this.CardList = cardList;
      this.CardExcludedDuelList = cardExcludedDuelList;
      this.OpenCardList = openCardList;
      this.OpenCardExcludedDuelList = openCardExcludedDuelList;
      this.CardEventList = cardEventList;
      this.CardEventExcludedDuelList = cardEventExcludedDuelList;
    }

    /// <summary>
    /// All six lists start empty and non-null, which Write needs because it reads each Count, while
    /// the victory-point count stays null.
    /// </summary>
    public static RivalsGameThemeSetDefinition CreateEmpty() {
      return new  RivalsGameThemeSetDefinition() {
        CardList = new List<ThemeCardDefinition>(),
        CardExcludedDuelList = new List<ThemeCardDefinition>(),
        OpenCardList = new List<ThemeCardDefinition>(),
        OpenCardExcludedDuelList = new List<ThemeCardDefinition>(),
        CardEventList = new List<ThemeCardDefinition>(),
        CardEventExcludedDuelList = new List<ThemeCardDefinition>(),
      };
    }

    /// <summary>
    /// Copy and CopyMeasured both delegate to the Thrift serializer's Clone, and the measured form
    /// also passes the caller's memoryConsumption counter by reference.
    /// </summary>
    public RivalsGameThemeSetDefinition Copy() {
      return Thrift.Utilities.Serializer.Clone<RivalsGameThemeSetDefinition>(this);
    }

    public RivalsGameThemeSetDefinition CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone<RivalsGameThemeSetDefinition>(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // There is one flag per required list, and field 7 has none because it is optional.
      bool isset_cardList = false;
      bool isset_cardExcludedDuelList = false;
      bool isset_openCardList = false;
      bool isset_openCardExcludedDuelList = false;
      bool isset_cardEventList = false;
      bool isset_cardEventExcludedDuelList = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Dispatch uses only the numeric ID, and the field name sent on the wire is never
        // consulted.
        switch (field.ID)
        {
          case 1:
            // Cases 1 to 6 share one shape: on type List, build a new list and read each element
            // as a nested struct; on any other type, skip the field and leave its flag false.
            if (field.Type == TType.List) {
              {
                // Replacing the list rather than appending to it means a repeated field 1 keeps
                // only its last occurrence.
                CardList = new List<ThemeCardDefinition>();
                TList _list148 = iprot.ReadListBegin();
                // The count from the list header alone bounds the loop, so an empty list yields an
                // empty, non-null list and still sets the flag.
                for( int _i149 = 0; _i149 < _list148.Count; ++_i149)
                {
                  ThemeCardDefinition _elem150;
                  // Each element gets its own instance, which consumes its nested struct from the
                  // same protocol before the next element begins.
                  _elem150 = new ThemeCardDefinition();
                  _elem150.Read(iprot);
                  CardList.Add(_elem150);
                }
                iprot.ReadListEnd();
              }
              isset_cardList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                CardExcludedDuelList = new List<ThemeCardDefinition>();
                TList _list151 = iprot.ReadListBegin();
                for( int _i152 = 0; _i152 < _list151.Count; ++_i152)
                {
                  ThemeCardDefinition _elem153;
                  _elem153 = new ThemeCardDefinition();
                  _elem153.Read(iprot);
                  CardExcludedDuelList.Add(_elem153);
                }
                iprot.ReadListEnd();
              }
              isset_cardExcludedDuelList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                OpenCardList = new List<ThemeCardDefinition>();
                TList _list154 = iprot.ReadListBegin();
                for( int _i155 = 0; _i155 < _list154.Count; ++_i155)
                {
                  ThemeCardDefinition _elem156;
                  _elem156 = new ThemeCardDefinition();
                  _elem156.Read(iprot);
                  OpenCardList.Add(_elem156);
                }
                iprot.ReadListEnd();
              }
              isset_openCardList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                OpenCardExcludedDuelList = new List<ThemeCardDefinition>();
                TList _list157 = iprot.ReadListBegin();
                for( int _i158 = 0; _i158 < _list157.Count; ++_i158)
                {
                  ThemeCardDefinition _elem159;
                  _elem159 = new ThemeCardDefinition();
                  _elem159.Read(iprot);
                  OpenCardExcludedDuelList.Add(_elem159);
                }
                iprot.ReadListEnd();
              }
              isset_openCardExcludedDuelList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              {
                CardEventList = new List<ThemeCardDefinition>();
                TList _list160 = iprot.ReadListBegin();
                for( int _i161 = 0; _i161 < _list160.Count; ++_i161)
                {
                  ThemeCardDefinition _elem162;
                  _elem162 = new ThemeCardDefinition();
                  _elem162.Read(iprot);
                  CardEventList.Add(_elem162);
                }
                iprot.ReadListEnd();
              }
              isset_cardEventList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              {
                CardEventExcludedDuelList = new List<ThemeCardDefinition>();
                TList _list163 = iprot.ReadListBegin();
                for( int _i164 = 0; _i164 < _list163.Count; ++_i164)
                {
                  ThemeCardDefinition _elem165;
                  _elem165 = new ThemeCardDefinition();
                  _elem165.Read(iprot);
                  CardEventExcludedDuelList.Add(_elem165);
                }
                iprot.ReadListEnd();
              }
              isset_cardEventExcludedDuelList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              // An absent or mistyped field 7 leaves the count untouched, so it keeps whatever
              // value it had before Read.
              ThemeGameVictoryPoints = (int?)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skipping unknown IDs lets input with additional fields still parse.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      // ReadStructEnd runs before the checks, so the whole struct is consumed even when validation
      // then fails.
      iprot.ReadStructEnd();
      // The checks run in ID order and all throw the same INVALID_DATA error, so the exception
      // does not name the missing list; for example, input with lists 1 to 5 but not 6 passes five
      // checks and fails the sixth.
      if (!isset_cardList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_cardExcludedDuelList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_openCardList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_openCardExcludedDuelList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_cardEventList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_cardEventExcludedDuelList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// All six lists must be non-null here because each Count is read without a guard, and one
    /// TField object is reused and rewritten for every field.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsGameThemeSetDefinition");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
        field.Name = "cardList";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The header declares element type Struct and the count, and each element then writes
          // its own nested struct.
          oprot.WriteListBegin(new TList(TType.Struct, CardList.Count));
          foreach (ThemeCardDefinition _iter166 in CardList)
          {
            _iter166.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        field.Name = "cardExcludedDuelList";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, CardExcludedDuelList.Count));
          foreach (ThemeCardDefinition _iter167 in CardExcludedDuelList)
          {
            _iter167.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        field.Name = "openCardList";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, OpenCardList.Count));
          foreach (ThemeCardDefinition _iter168 in OpenCardList)
          {
            _iter168.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        field.Name = "openCardExcludedDuelList";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, OpenCardExcludedDuelList.Count));
          foreach (ThemeCardDefinition _iter169 in OpenCardExcludedDuelList)
          {
            _iter169.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        field.Name = "cardEventList";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, CardEventList.Count));
          foreach (ThemeCardDefinition _iter170 in CardEventList)
          {
            _iter170.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        field.Name = "cardEventExcludedDuelList";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, CardEventExcludedDuelList.Count));
          foreach (ThemeCardDefinition _iter171 in CardEventExcludedDuelList)
          {
            _iter171.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        // Field 7 is written only when set, which matches Read leaving it null when absent.
        if (ThemeGameVictoryPoints != null) {
          field.Name = "themeGameVictoryPoints";
          field.Type = TType.I32;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)ThemeGameVictoryPoints);
          oprot.WriteFieldEnd();
        }
      // The Stop marker ends the field sequence that Read's loop waits for.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Null or another type gives false, and the same reference returns true before any list is
    /// compared.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as RivalsGameThemeSetDefinition;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // The nullable counts compare by value through Object.Equals, and two nulls count as equal.
      return
        TCollections.Equals(CardList, other.CardList) && 
        TCollections.Equals(CardExcludedDuelList, other.CardExcludedDuelList) && 
        TCollections.Equals(OpenCardList, other.OpenCardList) && 
        TCollections.Equals(OpenCardExcludedDuelList, other.OpenCardExcludedDuelList) && 
        TCollections.Equals(CardEventList, other.CardEventList) && 
        TCollections.Equals(CardEventExcludedDuelList, other.CardEventExcludedDuelList) && 
        System.Object.Equals(ThemeGameVictoryPoints, other.ThemeGameVictoryPoints);
    }

    /// <summary>
    /// Fields are folded in a fixed order, multiplying by 397 and then XOR-ing, so position
    /// matters; for example, hashes 1 and 2 for the first two fields give (0 * 397 XOR 1) * 397 XOR
    /// 2 = 397 XOR 2 = 399.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(CardList));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(CardExcludedDuelList));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(OpenCardList));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(OpenCardExcludedDuelList));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(CardEventList));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(CardEventExcludedDuelList));
        // A null count contributes 0, the same as a count of 0, whose int hash is 0.
        hashcode = (hashcode * 397) ^ (ThemeGameVictoryPoints == null ? 0 : ThemeGameVictoryPoints.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("RivalsGameThemeSetDefinition(");
      // Each list is appended through StringBuilder.Append(object), which uses that list's own
      // ToString.
      __sb.Append(", CardList: ");
      __sb.Append(CardList);
      __sb.Append(", CardExcludedDuelList: ");
      __sb.Append(CardExcludedDuelList);
      __sb.Append(", OpenCardList: ");
      __sb.Append(OpenCardList);
      __sb.Append(", OpenCardExcludedDuelList: ");
      __sb.Append(OpenCardExcludedDuelList);
      __sb.Append(", CardEventList: ");
      __sb.Append(CardEventList);
      __sb.Append(", CardEventExcludedDuelList: ");
      __sb.Append(CardEventExcludedDuelList);
      // The count appears only when set, which mirrors Write.
      if (ThemeGameVictoryPoints != null) {
        __sb.Append(", ThemeGameVictoryPoints: ");
        __sb.Append(ThemeGameVictoryPoints);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
