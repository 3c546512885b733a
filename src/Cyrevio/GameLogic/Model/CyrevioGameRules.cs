/*
 * Holds game setup data keyed by rule id: action sets, build costs, starting pieces and resources,
 * development cards, city improvements and progress cards. It converts this data to and from the
 * Thrift wire format. Fields 1 to 6 are required: Read throws unless each arrived, and Write emits
 * them without null checks. Fields 8 to 10 are optional: Read may leave them null, and Write,
 * GetHashCode and ToString include each one only when it is non-null. Values of struct type
 * delegate to their own Read and Write, so the whole tree streams through one protocol in field
 * order.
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
  public class CyrevioGameRules : TAbstractBase, TBase
  {

    /// <summary>
    /// Required field 1: for each rule id, a set of action ids, all sent as 32-bit integers. It
    /// must be non-null before Write.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, THashSet<CyrevioGameActionId>> GameRules;

    /// <summary>
    /// Required field 2. Each value is a nested struct that writes itself through its own Write.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, CyrevioBuildCosts> BuildCosts;

    /// <summary>
    /// Required field 3: for each rule id, an inner map from piece type to an integer. Keys and
    /// values are all sent as 32-bit integers.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, Dictionary<GamePieceType, int>> InitialGamePieces;

    /// <summary>
    /// Required field 4. Its values are nested structs.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, CardBundleModel> InitialResources;

    /// <summary>
    /// Required field 5. Its values are nested structs read and written by their own methods.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition> DevCardStack;

    /// <summary>
    /// Required field 6. It has the same value type as field 5 but a separate wire id.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition> InitialDevCards;

    /// <summary>
    /// Optional field 8. No constructor and not CreateEmpty assign it, so it stays null unless Read
    /// sees it or a caller sets it.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, Dictionary<CityImprovementType, int>> InitialCityImprovements;

    /// <summary>
    /// Optional field 9. The field has the same name as its value type; inside a new expression in
    /// Read, that name refers to the type.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, ProgressCardStacks> ProgressCardStacks;

    /// <summary>
    /// Optional field 10. It stays null unless it is read or assigned.
    /// </summary>
    public Dictionary<CyrevioGameRuleId, ProgressCard> InitialProgressCards;

    public CyrevioGameRules()
    {
    }

    /// <summary>
    /// Stores the six given dictionary references as they are. The three optional fields stay null,
    /// so Write will leave them out.
    /// </summary>
    public CyrevioGameRules(Dictionary<CyrevioGameRuleId, THashSet<CyrevioGameActionId>> gameRules, Dictionary<CyrevioGameRuleId, CyrevioBuildCosts> buildCosts, Dictionary<CyrevioGameRuleId, Dictionary<GamePieceType, int>> initialGamePieces, Dictionary<CyrevioGameRuleId, CardBundleModel> initialResources, Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition> devCardStack, Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition> initialDevCards) : this ()
    {
      this.GameRules = gameRules;
      this.BuildCosts = buildCosts;
      this.InitialGamePieces = initialGamePieces;
      this.InitialResources = initialResources;
      this.DevCardStack = devCardStack;
      this.InitialDevCards = initialDevCards;
    }

    /// <summary>
    /// Gives every required field an empty dictionary so that Write can run at once. The optional
    /// fields stay null and are therefore absent from the output.
    /// </summary>
    public static CyrevioGameRules CreateEmpty()
    {
      return new CyrevioGameRules
      {
        GameRules = new Dictionary<CyrevioGameRuleId, THashSet<CyrevioGameActionId>>(),
        BuildCosts = new Dictionary<CyrevioGameRuleId, CyrevioBuildCosts>(),
        InitialGamePieces = new Dictionary<CyrevioGameRuleId, Dictionary<GamePieceType, int>>(),
        InitialResources = new Dictionary<CyrevioGameRuleId, CardBundleModel>(),
        DevCardStack = new Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition>(),
        InitialDevCards = new Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition>(),
      };
    }

    public CyrevioGameRules Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// Same as Copy, but the counter goes to Serializer.Clone by reference, so the callee can
    /// update the caller's variable.
    /// </summary>
    public CyrevioGameRules CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads fields until a Stop marker and dispatches on the field id. Unknown ids, and known ids
    /// with an unexpected wire type, are skipped. A required field that appears is replaced by a
    /// fresh dictionary. An optional field that does not appear keeps whatever value the instance
    /// already held.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // There is one flag per required field. Fields 8 to 10 have none, so their absence is
      // accepted.
      bool isset_gameRules = false;
      bool isset_buildCosts = false;
      bool isset_initialGamePieces = false;
      bool isset_initialResources = false;
      bool isset_devCardStack = false;
      bool isset_initialDevCards = false;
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
            if (field.Type == TType.Map) {
              {
                // Each entry's value is a set read inline, so the set's begin and end must nest
                // inside the map's begin and end, in that order.
                GameRules = new Dictionary<CyrevioGameRuleId, THashSet<CyrevioGameActionId>>();
                TMap _map142 = iprot.ReadMapBegin();
                for( int _i143 = 0; _i143 < _map142.Count; ++_i143)
                {
                  CyrevioGameRuleId _key144;
                  THashSet<CyrevioGameActionId> _val145;
                  _key144 = (CyrevioGameRuleId)iprot.ReadI32();
                  {
                    _val145 = new THashSet<CyrevioGameActionId>();
                    TSet _set146 = iprot.ReadSetBegin();
                    for( int _i147 = 0; _i147 < _set146.Count; ++_i147)
                    {
                      CyrevioGameActionId _elem148;
                      _elem148 = (CyrevioGameActionId)iprot.ReadI32();
                      _val145.Add(_elem148);
                    }
                    iprot.ReadSetEnd();
                  }
                  // Indexer assignment means a rule id repeated on the wire keeps its last value
                  // instead of throwing, as Add would.
                  GameRules[_key144] = _val145;
                }
                iprot.ReadMapEnd();
              }
              isset_gameRules = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                BuildCosts = new Dictionary<CyrevioGameRuleId, CyrevioBuildCosts>();
                TMap _map149 = iprot.ReadMapBegin();
                for( int _i150 = 0; _i150 < _map149.Count; ++_i150)
                {
                  CyrevioGameRuleId _key151;
                  CyrevioBuildCosts _val152;
                  _key151 = (CyrevioGameRuleId)iprot.ReadI32();
                  // The nested struct reads its own fields from the same protocol, consuming
                  // exactly its part of the stream before the next key is read.
                  _val152 = new CyrevioBuildCosts();
                  _val152.Read(iprot);
                  BuildCosts[_key151] = _val152;
                }
                iprot.ReadMapEnd();
              }
              isset_buildCosts = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              {
                InitialGamePieces = new Dictionary<CyrevioGameRuleId, Dictionary<GamePieceType, int>>();
                TMap _map153 = iprot.ReadMapBegin();
                for( int _i154 = 0; _i154 < _map153.Count; ++_i154)
                {
                  CyrevioGameRuleId _key155;
                  Dictionary<GamePieceType, int> _val156;
                  _key155 = (CyrevioGameRuleId)iprot.ReadI32();
                  {
                    // Entries are read in pairs, key then value. For example, an inner map of two
                    // entries consumes four 32-bit integers, in the order key, value, key, value.
                    _val156 = new Dictionary<GamePieceType, int>();
                    TMap _map157 = iprot.ReadMapBegin();
                    for( int _i158 = 0; _i158 < _map157.Count; ++_i158)
                    {
                      GamePieceType _key159;
                      int _val160;
                      _key159 = (GamePieceType)iprot.ReadI32();
                      _val160 = iprot.ReadI32();
                      _val156[_key159] = _val160;
                    }
                    iprot.ReadMapEnd();
                  }
                  InitialGamePieces[_key155] = _val156;
                }
                iprot.ReadMapEnd();
              }
              isset_initialGamePieces = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                InitialResources = new Dictionary<CyrevioGameRuleId, CardBundleModel>();
                TMap _map161 = iprot.ReadMapBegin();
                for( int _i162 = 0; _i162 < _map161.Count; ++_i162)
                {
                  CyrevioGameRuleId _key163;
                  CardBundleModel _val164;
                  _key163 = (CyrevioGameRuleId)iprot.ReadI32();
                  _val164 = new CardBundleModel();
                  _val164.Read(iprot);
                  InitialResources[_key163] = _val164;
                }
                iprot.ReadMapEnd();
              }
              isset_initialResources = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Map) {
              {
                DevCardStack = new Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition>();
                TMap _map165 = iprot.ReadMapBegin();
                for( int _i166 = 0; _i166 < _map165.Count; ++_i166)
                {
                  CyrevioGameRuleId _key167;
                  DevelopmentCardDefinition _val168;
                  _key167 = (CyrevioGameRuleId)iprot.ReadI32();
                  _val168 = new DevelopmentCardDefinition();
                  _val168.Read(iprot);
                  DevCardStack[_key167] = _val168;
                }
                iprot.ReadMapEnd();
              }
              isset_devCardStack = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Map) {
              {
                InitialDevCards = new Dictionary<CyrevioGameRuleId, DevelopmentCardDefinition>();
                TMap _map169 = iprot.ReadMapBegin();
                for( int _i170 = 0; _i170 < _map169.Count; ++_i170)
                {
                  CyrevioGameRuleId _key171;
                  DevelopmentCardDefinition _val172;
                  _key171 = (CyrevioGameRuleId)iprot.ReadI32();
                  _val172 = new DevelopmentCardDefinition();
                  _val172.Read(iprot);
                  InitialDevCards[_key171] = _val172;
                }
                iprot.ReadMapEnd();
              }
              isset_initialDevCards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // There is no case 7, so a field with id 7 falls to default and is skipped.
          case 8:
            if (field.Type == TType.Map) {
              {
                // Unlike cases 1 to 6, this case sets no flag, because the field is optional.
                InitialCityImprovements = new Dictionary<CyrevioGameRuleId, Dictionary<CityImprovementType, int>>();
                TMap _map173 = iprot.ReadMapBegin();
                for( int _i174 = 0; _i174 < _map173.Count; ++_i174)
                {
                  CyrevioGameRuleId _key175;
                  Dictionary<CityImprovementType, int> _val176;
                  _key175 = (CyrevioGameRuleId)iprot.ReadI32();
                  {
                    _val176 = new Dictionary<CityImprovementType, int>();
                    TMap _map177 = iprot.ReadMapBegin();
                    for( int _i178 = 0; _i178 < _map177.Count; ++_i178)
                    {
                      CityImprovementType _key179;
                      int _val180;
                      _key179 = (CityImprovementType)iprot.ReadI32();
                      _val180 = iprot.ReadI32();
                      _val176[_key179] = _val180;
                    }
                    iprot.ReadMapEnd();
                  }
                  InitialCityImprovements[_key175] = _val176;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map) {
              {
                ProgressCardStacks = new Dictionary<CyrevioGameRuleId, ProgressCardStacks>();
                TMap _map181 = iprot.ReadMapBegin();
                for( int _i182 = 0; _i182 < _map181.Count; ++_i182)
                {
                  CyrevioGameRuleId _key183;
                  ProgressCardStacks _val184;
                  _key183 = (CyrevioGameRuleId)iprot.ReadI32();
                  _val184 = new ProgressCardStacks();
                  _val184.Read(iprot);
                  ProgressCardStacks[_key183] = _val184;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Map) {
              {
                // A key repeated in this map keeps its last value, the same as in the required
                // maps.
                InitialProgressCards = new Dictionary<CyrevioGameRuleId, ProgressCard>();
                TMap _map185 = iprot.ReadMapBegin();
                for( int _i186 = 0; _i186 < _map185.Count; ++_i186)
                {
                  CyrevioGameRuleId _key187;
                  ProgressCard _val188;
                  _key187 = (CyrevioGameRuleId)iprot.ReadI32();
                  _val188 = new ProgressCard();
                  _val188.Read(iprot);
                  InitialProgressCards[_key187] = _val188;
                }
                iprot.ReadMapEnd();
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
      // These checks run only after the whole struct is consumed. A required field that is
      // missing, or that was skipped for having the wrong type, throws INVALID_DATA.
      if (!isset_gameRules)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_buildCosts)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_initialGamePieces)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_initialResources)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_devCardStack)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_initialDevCards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Emits fields 1 to 6, then 8 to 10, in id order. The six required dictionaries and every
    /// nested value are used without checks, so each must be non-null. CreateEmpty gives a valid
    /// starting point.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CyrevioGameRules");
      oprot.WriteStructBegin(struc);
      // A single TField is reused: its Name, Type and ID are all reset before every
      // WriteFieldBegin.
      TField field = new TField();
      field.Name = "gameRules";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares i32 keys, set values and the entry count. The loop below must
        // therefore write exactly that many key and value pairs.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Set, GameRules.Count));
        // Entries follow Dictionary enumeration order, not sorted rule-id order. Each value is
        // then looked up again by key.
        foreach (CyrevioGameRuleId _iter189 in GameRules.Keys)
        {
          oprot.WriteI32((int)_iter189);
          {
            // Each value set gets its own header carrying its own count, followed by its ids.
            oprot.WriteSetBegin(new TSet(TType.I32, GameRules[_iter189].Count));
            foreach (CyrevioGameActionId _iter190 in GameRules[_iter189])
            {
              oprot.WriteI32((int)_iter190);
            }
            oprot.WriteSetEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "buildCosts";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, BuildCosts.Count));
        foreach (CyrevioGameRuleId _iter191 in BuildCosts.Keys)
        {
          oprot.WriteI32((int)_iter191);
          BuildCosts[_iter191].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "initialGamePieces";
      field.Type = TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, InitialGamePieces.Count));
        foreach (CyrevioGameRuleId _iter192 in InitialGamePieces.Keys)
        {
          oprot.WriteI32((int)_iter192);
          {
            // Inner map: each entry writes two 32-bit integers, the piece type and then its value.
            oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, InitialGamePieces[_iter192].Count));
            foreach (GamePieceType _iter193 in InitialGamePieces[_iter192].Keys)
            {
              oprot.WriteI32((int)_iter193);
              oprot.WriteI32(InitialGamePieces[_iter192][_iter193]);
            }
            oprot.WriteMapEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "initialResources";
      field.Type = TType.Map;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, InitialResources.Count));
        foreach (CyrevioGameRuleId _iter194 in InitialResources.Keys)
        {
          oprot.WriteI32((int)_iter194);
          InitialResources[_iter194].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "devCardStack";
      field.Type = TType.Map;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, DevCardStack.Count));
        foreach (CyrevioGameRuleId _iter195 in DevCardStack.Keys)
        {
          oprot.WriteI32((int)_iter195);
          DevCardStack[_iter195].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "initialDevCards";
      field.Type = TType.Map;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, InitialDevCards.Count));
        foreach (CyrevioGameRuleId _iter196 in InitialDevCards.Keys)
        {
          oprot.WriteI32((int)_iter196);
          InitialDevCards[_iter196].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      // An optional field is written only when it is non-null. An empty dictionary is still
      // written as an empty map, so on reading back it becomes empty rather than null.
      if (InitialCityImprovements != null)
      {
        field.Name = "initialCityImprovements";
        field.Type = TType.Map;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, InitialCityImprovements.Count));
          foreach (CyrevioGameRuleId _iter197 in InitialCityImprovements.Keys)
          {
            oprot.WriteI32((int)_iter197);
            {
              oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, InitialCityImprovements[_iter197].Count));
              foreach (CityImprovementType _iter198 in InitialCityImprovements[_iter197].Keys)
              {
                oprot.WriteI32((int)_iter198);
                oprot.WriteI32(InitialCityImprovements[_iter197][_iter198]);
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // This follows the same rule as field 8: null means the field is left out.
      if (ProgressCardStacks != null)
      {
        field.Name = "progressCardStacks";
        field.Type = TType.Map;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, ProgressCardStacks.Count));
          foreach (CyrevioGameRuleId _iter199 in ProgressCardStacks.Keys)
          {
            oprot.WriteI32((int)_iter199);
            ProgressCardStacks[_iter199].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (InitialProgressCards != null)
      {
        field.Name = "initialProgressCards";
        field.Type = TType.Map;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, InitialProgressCards.Count));
          foreach (CyrevioGameRuleId _iter200 in InitialProgressCards.Keys)
          {
            oprot.WriteI32((int)_iter200);
            InitialProgressCards[_iter200].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares all nine fields with TCollections.Equals, optional ones included, and stops at the
    /// first pair that differs.
    /// </summary>
    public override bool Equals(object that)
    {
      var other = that as CyrevioGameRules;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return TCollections.Equals(GameRules, other.GameRules)
        && TCollections.Equals(BuildCosts, other.BuildCosts)
        && TCollections.Equals(InitialGamePieces, other.InitialGamePieces)
        && TCollections.Equals(InitialResources, other.InitialResources)
        && TCollections.Equals(DevCardStack, other.DevCardStack)
        && TCollections.Equals(InitialDevCards, other.InitialDevCards)
        && TCollections.Equals(InitialCityImprovements, other.InitialCityImprovements)
        && TCollections.Equals(ProgressCardStacks, other.ProgressCardStacks)
        && TCollections.Equals(InitialProgressCards, other.InitialProgressCards);
    }

    /// <summary>
    /// Each step computes h * 397 ^ part, and unchecked lets the product wrap on overflow. For
    /// example, parts 1 and then 2 give 1, and then 397 ^ 2 = 399.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(GameRules));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(BuildCosts));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(InitialGamePieces));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(InitialResources));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(DevCardStack));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(InitialDevCards));
        // A null optional field contributes 0, so at that step the running hash is only multiplied
        // by 397.
        hashcode = (hashcode * 397) ^ (InitialCityImprovements == null ? 0 : TCollections.GetHashCode(InitialCityImprovements));
        hashcode = (hashcode * 397) ^ (ProgressCardStacks == null ? 0 : TCollections.GetHashCode(ProgressCardStacks));
        hashcode = (hashcode * 397) ^ (InitialProgressCards == null ? 0 : TCollections.GetHashCode(InitialProgressCards));
      }
      return hashcode;
    }

    /// <summary>
    /// The six required fields are always appended. The optional ones are appended only when they
    /// are non-null, in the same order as on the wire.
    /// </summary>
    public override string ToString()
    {
      var __sb = new StringBuilder("CyrevioGameRules(");
      __sb.Append(", GameRules: ");
      __sb.Append(GameRules);
      __sb.Append(", BuildCosts: ");
      __sb.Append(BuildCosts);
      __sb.Append(", InitialGamePieces: ");
      __sb.Append(InitialGamePieces);
      __sb.Append(", InitialResources: ");
      __sb.Append(InitialResources);
      __sb.Append(", DevCardStack: ");
      __sb.Append(DevCardStack);
      __sb.Append(", InitialDevCards: ");
      __sb.Append(InitialDevCards);
      if (InitialCityImprovements != null)
      {
        __sb.Append(", InitialCityImprovements: ");
        __sb.Append(InitialCityImprovements);
      }
      if (ProgressCardStacks != null)
      {
        __sb.Append(", ProgressCardStacks: ");
        __sb.Append(ProgressCardStacks);
      }
      if (InitialProgressCards != null)
      {
        __sb.Append(", InitialProgressCards: ");
        __sb.Append(InitialProgressCards);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
