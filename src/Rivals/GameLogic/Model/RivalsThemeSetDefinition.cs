/*
 * Wraps a single map from theme set type to its definition and moves it to and from a Thrift
 * protocol as field ID 1. Read rebuilds the map from the stream and throws if the field never
 * arrives with map type. Write needs ThemeSets to be non-null, which CreateEmpty and a non-null
 * argument to the full constructor provide but the default constructor does not.
 */
namespace Rivals.GameLogic.Model
{
  using System;
  using System.Collections.Generic;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Rivals.GameLogic.Model;

  [Serializable]
  public class RivalsThemeSetDefinition : TAbstractBase, TBase {
    /// <summary>
    /// Wire field 1, required on read; the full constructor stores the caller's dictionary without
    /// copying it.
    /// </summary>
    public Dictionary<RivalsThemeSetTypes, RivalsGameThemeSetDefinition> ThemeSets;

    public RivalsThemeSetDefinition() {
    }

    public RivalsThemeSetDefinition(
        Dictionary<RivalsThemeSetTypes, RivalsGameThemeSetDefinition> themeSets)
      : this() {
      this.ThemeSets = themeSets;
    }

    public static RivalsThemeSetDefinition CreateEmpty()
    {
      return new RivalsThemeSetDefinition()
      {
        ThemeSets = new Dictionary<RivalsThemeSetTypes, RivalsGameThemeSetDefinition>(),
      };
    }

    public RivalsThemeSetDefinition Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public RivalsThemeSetDefinition CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Any other ID is skipped. If field 1 arrives with a non-map type it is skipped too, the flag
    /// stays false and the method throws INVALID_DATA after ReadStructEnd.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_themeSets = false;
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
            if (field.Type == TType.Map) {
              {
                ThemeSets = new Dictionary<RivalsThemeSetTypes, RivalsGameThemeSetDefinition>();
                TMap _map117 = iprot.ReadMapBegin();
                for( int _i118 = 0; _i118 < _map117.Count; ++_i118)
                {
                  RivalsThemeSetTypes _key119;
                  RivalsGameThemeSetDefinition _val120;
                  // Keys are cast from I32 without range checks, and a repeated key overwrites the
                  // earlier definition.
                  _key119 = (RivalsThemeSetTypes)iprot.ReadI32();
                  _val120 = new RivalsGameThemeSetDefinition();
                  _val120.Read(iprot);
                  ThemeSets[_key119] = _val120;
                }
                iprot.ReadMapEnd();
              }
              isset_themeSets = true;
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
      if (!isset_themeSets)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsThemeSetDefinition");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "themeSets";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // Entries follow the dictionary's enumeration order, and each I32 key is followed directly
        // by its definition struct.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, ThemeSets.Count));
        foreach (RivalsThemeSetTypes _iter121 in ThemeSets.Keys)
        {
          oprot.WriteI32((int)_iter121);
          ThemeSets[_iter121].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsThemeSetDefinition;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return Thrift.Collections.TCollections.Equals(ThemeSets, other.ThemeSets);
    }

    /// <summary>
    /// Starting from 0, the single step 0 * 397 XOR the map hash leaves just the map hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = 0;
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(ThemeSets);
      return hash;
    }

    /// <summary>
    /// ThemeSets is appended as an object, so a Dictionary shows its type name, not its entries.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("RivalsThemeSetDefinition(");
      __sb.Append(", ThemeSets: ");
      __sb.Append(ThemeSets);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
