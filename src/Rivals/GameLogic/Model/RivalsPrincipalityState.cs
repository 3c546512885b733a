/*
 * Holds one player's principality snapshot and moves it to and from a Thrift protocol. The
 * snapshot covers placed cards per grid position, two advantage flags, attribute totals,
 * per-dice-value region amounts, effectors, active skills and several card lists. Read consumes
 * fields by numeric ID until the stop marker, building each collection from scratch, and rejects
 * the struct if any of the twelve fields never arrived with its expected type. Write emits the
 * same IDs in a fixed order, followed by a stop marker, and needs every collection to be non-null,
 * which CreateEmpty provides. Equals and GetHashCode cover every field in the same order, with
 * collections going through TCollections.
 */
namespace Rivals.GameLogic.Model
{
  using System;
  using System.Collections.Generic;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Rivals.GameLogic.Model;

  /// <summary>
  /// Every field is required on read; the wire IDs are 1 and 3 through 13, and no field uses ID 2.
  /// </summary>
  [Serializable]
  public class RivalsPrincipalityState : TAbstractBase, TBase {
    /// <summary>
    /// Wire field 1, an I32.
    /// </summary>
    public int PlayerId;
    /// <summary>
    /// Wire field 3: a map from CardGridPosition structs to lists of card states, so several card
    /// states can sit under one position.
    /// </summary>
    public Dictionary<CardGridPosition, List<RivalsGameCardState>> PlacedCards;
    /// <summary>
    /// Wire field 4; Read needs it even when false.
    /// </summary>
    public bool HasStrengthAdvantage;
    public bool HasTradeAdvantage;
    /// <summary>
    /// Wire field 6; enum keys travel as I32 through casts in both directions.
    /// </summary>
    public Dictionary<RivalsCardAttribute, int> AttributeAmounts;
    /// <summary>
    /// Wire field 7; the outer key is a plain int, not an enum, and each value is a nested
    /// attribute map.
    /// </summary>
    public Dictionary<int, Dictionary<RivalsCardAttribute, int>> RegionCardAmountsByDiceValue;
    /// <summary>
    /// Wire field 8; enum key to effector struct.
    /// </summary>
    public Dictionary<PrincipalityEffectorID, RivalsEffectorPrincipality> EffectorsPrincipality;
    /// <summary>
    /// Wire field 9; one skill ID can map to several active skill entries.
    /// </summary>
    public Dictionary<RivalsCardSkillID, List<RivalsSkillActive>> ActiveCardSkills;
    /// <summary>
    /// Wire fields 10 through 13 are the four card collections: the three lists on this line and
    /// the next line and at TopPlacedCards, plus one map keyed by category.
    /// </summary>
    public List<RivalsCardData> HashedCardsAny;
    public List<RivalsCardData> HashedSpecialResourceFields;
    public Dictionary<RivalsCardCategory, List<RivalsCardData>> HashedCardsByCategory;
    public List<RivalsCardData> TopPlacedCards;

    /// <summary>
    /// Leaves every collection null, PlayerId at 0 and both flags false, so Write fails on this
    /// instance until the collections are assigned; use CreateEmpty or the full constructor for
    /// anything that will be written.
    /// </summary>
    public RivalsPrincipalityState() {
    }

    /// <summary>
    /// Stores the given references as they are, without copying, so the caller's collections are
    /// shared with this object; a null collection here carries the same Write precondition as the
    /// default constructor.
    /// </summary>
    public RivalsPrincipalityState(
        int playerId,
        Dictionary<CardGridPosition, List<RivalsGameCardState>> placedCards,
        bool hasStrengthAdvantage,
        bool hasTradeAdvantage,
        Dictionary<RivalsCardAttribute, int> attributeAmounts,
        Dictionary<int, Dictionary<RivalsCardAttribute, int>> regionCardAmountsByDiceValue,
        Dictionary<PrincipalityEffectorID, RivalsEffectorPrincipality> effectorsPrincipality,
        Dictionary<RivalsCardSkillID, List<RivalsSkillActive>> activeCardSkills,
        List<RivalsCardData> hashedCardsAny,
        List<RivalsCardData> hashedSpecialResourceFields,
        Dictionary<RivalsCardCategory, List<RivalsCardData>> hashedCardsByCategory,
        List<RivalsCardData> topPlacedCards)
      : this() {
      this.PlayerId = playerId;
      this.PlacedCards = placedCards;
      this.HasStrengthAdvantage = hasStrengthAdvantage;
      this.HasTradeAdvantage = hasTradeAdvantage;
      this.AttributeAmounts = attributeAmounts;
      this.RegionCardAmountsByDiceValue = regionCardAmountsByDiceValue;
      this.EffectorsPrincipality = effectorsPrincipality;
      this.ActiveCardSkills = activeCardSkills;
      this.HashedCardsAny = hashedCardsAny;
      this.HashedSpecialResourceFields = hashedSpecialResourceFields;
      this.HashedCardsByCategory = hashedCardsByCategory;
      this.TopPlacedCards = topPlacedCards;
    }

    /// <summary>
    /// Allocates a fresh empty collection for each of the nine collection fields, leaving PlayerId
    /// at 0 and both flags false, so Write on the result emits empty maps and lists instead of
    /// failing.
    /// </summary>
    public static RivalsPrincipalityState CreateEmpty()
    {
      return new RivalsPrincipalityState()
      {
        PlacedCards = new Dictionary<CardGridPosition, List<RivalsGameCardState>>(),
        AttributeAmounts = new Dictionary<RivalsCardAttribute, int>(),
        RegionCardAmountsByDiceValue = new Dictionary<int, Dictionary<RivalsCardAttribute, int>>(),
        EffectorsPrincipality = new Dictionary<PrincipalityEffectorID, RivalsEffectorPrincipality>(),
        ActiveCardSkills = new Dictionary<RivalsCardSkillID, List<RivalsSkillActive>>(),
        HashedCardsAny = new List<RivalsCardData>(),
        HashedSpecialResourceFields = new List<RivalsCardData>(),
        HashedCardsByCategory = new Dictionary<RivalsCardCategory, List<RivalsCardData>>(),
        TopPlacedCards = new List<RivalsCardData>(),
      };
    }

    /// <summary>
    /// Returns whatever Thrift.Utilities.Serializer.Clone produces for this instance; how deep the
    /// copy goes is decided by that helper, not here.
    /// </summary>
    public RivalsPrincipalityState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// Same as Copy, but memoryConsumption is passed by reference, so the clone helper can update
    /// the caller's counter in place.
    /// </summary>
    public RivalsPrincipalityState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Fields may arrive in any order. Each isset flag records that its field was read with the
    /// expected wire type, and the checks after ReadStructEnd throw TProtocolException with
    /// INVALID_DATA if any of the twelve flags is still false.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // A field sent with an unexpected type is skipped and leaves its flag false, so that case
      // also ends in the INVALID_DATA throw.
      bool isset_playerId = false;
      bool isset_placedCards = false;
      bool isset_hasStrengthAdvantage = false;
      bool isset_hasTradeAdvantage = false;
      bool isset_attributeAmounts = false;
      bool isset_regionCardAmountsByDiceValue = false;
      bool isset_effectorsPrincipality = false;
      bool isset_activeCardSkills = false;
      bool isset_hashedCardsAny = false;
      bool isset_hashedSpecialResourceFields = false;
      bool isset_hashedCardsByCategory = false;
      bool isset_topPlacedCards = false;
      iprot.ReadStructBegin();
      // The loop ends only at a Stop field; each pass reads one field header, dispatches on its ID
      // and closes the field with ReadFieldEnd.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // IDs without a case, including 2, fall to the default branch and are consumed and
        // ignored, so extra fields do not break parsing.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              PlayerId = iprot.ReadI32();
              isset_playerId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              {
                // If ID 3 appears more than once, the later occurrence replaces the whole
                // dictionary instead of merging into it.
                PlacedCards = new Dictionary<CardGridPosition, List<RivalsGameCardState>>();
                TMap _map0 = iprot.ReadMapBegin();
                for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                {
                  CardGridPosition _key2;
                  List<RivalsGameCardState> _val3;
                  // Each key is a full struct read by its own Read, so matching keys in the
                  // dictionary relies on CardGridPosition's Equals and GetHashCode.
                  _key2 = new CardGridPosition();
                  _key2.Read(iprot);
                  {
                    _val3 = new List<RivalsGameCardState>();
                    TList _list4 = iprot.ReadListBegin();
                    for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
                    {
                      RivalsGameCardState _elem6;
                      _elem6 = new RivalsGameCardState();
                      _elem6.Read(iprot);
                      _val3.Add(_elem6);
                    }
                    iprot.ReadListEnd();
                  }
                  // Indexer assignment lets a repeated key overwrite rather than throw: two
                  // entries for the same position keep only the second list.
                  PlacedCards[_key2] = _val3;
                }
                iprot.ReadMapEnd();
              }
              isset_placedCards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Bool) {
              HasStrengthAdvantage = iprot.ReadBool();
              isset_hasStrengthAdvantage = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Bool) {
              HasTradeAdvantage = iprot.ReadBool();
              isset_hasTradeAdvantage = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Map) {
              {
                AttributeAmounts = new Dictionary<RivalsCardAttribute, int>();
                TMap _map7 = iprot.ReadMapBegin();
                for( int _i8 = 0; _i8 < _map7.Count; ++_i8)
                {
                  RivalsCardAttribute _key9;
                  int _val10;
                  // The key is cast from I32 without a range check, so a number outside the
                  // defined enum members is stored as it is.
                  _key9 = (RivalsCardAttribute)iprot.ReadI32();
                  _val10 = iprot.ReadI32();
                  AttributeAmounts[_key9] = _val10;
                }
                iprot.ReadMapEnd();
              }
              isset_attributeAmounts = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Map) {
              {
                RegionCardAmountsByDiceValue = new Dictionary<int, Dictionary<RivalsCardAttribute, int>>();
                TMap _map11 = iprot.ReadMapBegin();
                for( int _i12 = 0; _i12 < _map11.Count; ++_i12)
                {
                  int _key13;
                  Dictionary<RivalsCardAttribute, int> _val14;
                  _key13 = iprot.ReadI32();
                  {
                    _val14 = new Dictionary<RivalsCardAttribute, int>();
                    // The nested map has its own ReadMapBegin and ReadMapEnd pair, which must
                    // close before the next outer key is read.
                    TMap _map15 = iprot.ReadMapBegin();
                    for( int _i16 = 0; _i16 < _map15.Count; ++_i16)
                    {
                      RivalsCardAttribute _key17;
                      int _val18;
                      _key17 = (RivalsCardAttribute)iprot.ReadI32();
                      _val18 = iprot.ReadI32();
                      _val14[_key17] = _val18;
                    }
                    iprot.ReadMapEnd();
                  }
                  RegionCardAmountsByDiceValue[_key13] = _val14;
                }
                iprot.ReadMapEnd();
              }
              isset_regionCardAmountsByDiceValue = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Map) {
              {
                EffectorsPrincipality = new Dictionary<PrincipalityEffectorID, RivalsEffectorPrincipality>();
                TMap _map19 = iprot.ReadMapBegin();
                for( int _i20 = 0; _i20 < _map19.Count; ++_i20)
                {
                  PrincipalityEffectorID _key21;
                  RivalsEffectorPrincipality _val22;
                  // Each effector value is read by the struct's own Read immediately after its
                  // key, matching the key-then-struct layout that Write produces.
                  _key21 = (PrincipalityEffectorID)iprot.ReadI32();
                  _val22 = new RivalsEffectorPrincipality();
                  _val22.Read(iprot);
                  EffectorsPrincipality[_key21] = _val22;
                }
                iprot.ReadMapEnd();
              }
              isset_effectorsPrincipality = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map) {
              {
                ActiveCardSkills = new Dictionary<RivalsCardSkillID, List<RivalsSkillActive>>();
                TMap _map23 = iprot.ReadMapBegin();
                for( int _i24 = 0; _i24 < _map23.Count; ++_i24)
                {
                  RivalsCardSkillID _key25;
                  List<RivalsSkillActive> _val26;
                  _key25 = (RivalsCardSkillID)iprot.ReadI32();
                  {
                    _val26 = new List<RivalsSkillActive>();
                    TList _list27 = iprot.ReadListBegin();
                    for( int _i28 = 0; _i28 < _list27.Count; ++_i28)
                    {
                      RivalsSkillActive _elem29;
                      _elem29 = new RivalsSkillActive();
                      _elem29.Read(iprot);
                      _val26.Add(_elem29);
                    }
                    iprot.ReadListEnd();
                  }
                  ActiveCardSkills[_key25] = _val26;
                }
                iprot.ReadMapEnd();
              }
              isset_activeCardSkills = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.List) {
              {
                // List fields are also replaced wholesale, and Add keeps wire order, so element
                // order after Read matches the order Write emitted.
                HashedCardsAny = new List<RivalsCardData>();
                TList _list30 = iprot.ReadListBegin();
                for( int _i31 = 0; _i31 < _list30.Count; ++_i31)
                {
                  RivalsCardData _elem32;
                  _elem32 = new RivalsCardData();
                  _elem32.Read(iprot);
                  HashedCardsAny.Add(_elem32);
                }
                iprot.ReadListEnd();
              }
              isset_hashedCardsAny = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List) {
              {
                HashedSpecialResourceFields = new List<RivalsCardData>();
                TList _list33 = iprot.ReadListBegin();
                for( int _i34 = 0; _i34 < _list33.Count; ++_i34)
                {
                  RivalsCardData _elem35;
                  _elem35 = new RivalsCardData();
                  _elem35.Read(iprot);
                  HashedSpecialResourceFields.Add(_elem35);
                }
                iprot.ReadListEnd();
              }
              isset_hashedSpecialResourceFields = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Map) {
              {
                // This map is keyed by category, with each value a list of card structs in wire
                // order.
                HashedCardsByCategory = new Dictionary<RivalsCardCategory, List<RivalsCardData>>();
                TMap _map36 = iprot.ReadMapBegin();
                for( int _i37 = 0; _i37 < _map36.Count; ++_i37)
                {
                  RivalsCardCategory _key38;
                  List<RivalsCardData> _val39;
                  _key38 = (RivalsCardCategory)iprot.ReadI32();
                  {
                    _val39 = new List<RivalsCardData>();
                    TList _list40 = iprot.ReadListBegin();
                    for( int _i41 = 0; _i41 < _list40.Count; ++_i41)
                    {
                      RivalsCardData _elem42;
                      _elem42 = new RivalsCardData();
                      _elem42.Read(iprot);
                      _val39.Add(_elem42);
                    }
                    iprot.ReadListEnd();
                  }
                  HashedCardsByCategory[_key38] = _val39;
                }
                iprot.ReadMapEnd();
              }
              isset_hashedCardsByCategory = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.List) {
              {
                TopPlacedCards = new List<RivalsCardData>();
                TList _list43 = iprot.ReadListBegin();
                for( int _i44 = 0; _i44 < _list43.Count; ++_i44)
                {
                  RivalsCardData _elem45;
                  _elem45 = new RivalsCardData();
                  _elem45.Read(iprot);
                  TopPlacedCards.Add(_elem45);
                }
                iprot.ReadListEnd();
              }
              isset_topPlacedCards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Skip consumes the whole unknown value, whatever its type, so the next ReadFieldBegin
            // lands on a field header.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run only after ReadStructEnd, so a rejected struct has still been fully
      // consumed from the stream.
      if (!isset_playerId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_placedCards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_hasStrengthAdvantage)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_hasTradeAdvantage)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_attributeAmounts)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_regionCardAmountsByDiceValue)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_effectorsPrincipality)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_activeCardSkills)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_hashedCardsAny)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_hashedSpecialResourceFields)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_hashedCardsByCategory)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_topPlacedCards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Counts and Write calls are taken directly from every collection, nested list and element, so
    /// none of them may be null. The field IDs and types here must stay in step with the cases in
    /// Read, or Read will skip the field and then throw.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsPrincipalityState");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused, with Name, Type and ID overwritten before each
      // WriteFieldBegin.
      TField field = new TField();
      field.Name = "playerId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PlayerId);
      oprot.WriteFieldEnd();
      field.Name = "placedCards";
      field.Type = TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header declares struct keys, list values and PlacedCards.Count entries; the loop
        // must then write exactly that many pairs, each key followed immediately by its list.
        oprot.WriteMapBegin(new TMap(TType.Struct, TType.List, PlacedCards.Count));
        // Wire order follows the dictionary's enumeration order, which is not a sorted order.
        foreach (CardGridPosition _iter46 in PlacedCards.Keys)
        {
          _iter46.Write(oprot);
          {
            oprot.WriteListBegin(new TList(TType.Struct, PlacedCards[_iter46].Count));
            foreach (RivalsGameCardState _iter47 in PlacedCards[_iter46])
            {
              _iter47.Write(oprot);
            }
            oprot.WriteListEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "hasStrengthAdvantage";
      field.Type = TType.Bool;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(HasStrengthAdvantage);
      oprot.WriteFieldEnd();
      field.Name = "hasTradeAdvantage";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(HasTradeAdvantage);
      oprot.WriteFieldEnd();
      field.Name = "attributeAmounts";
      field.Type = TType.Map;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, AttributeAmounts.Count));
        foreach (RivalsCardAttribute _iter48 in AttributeAmounts.Keys)
        {
          // The enum key is cast back to int to match the I32 key type declared in the header,
          // mirroring the cast in Read.
          oprot.WriteI32((int)_iter48);
          oprot.WriteI32(AttributeAmounts[_iter48]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "regionCardAmountsByDiceValue";
      field.Type = TType.Map;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        // The outer header declares map values, so each value below opens its own inner map header
        // with its own count.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, RegionCardAmountsByDiceValue.Count));
        foreach (int _iter49 in RegionCardAmountsByDiceValue.Keys)
        {
          oprot.WriteI32(_iter49);
          {
            oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, RegionCardAmountsByDiceValue[_iter49].Count));
            foreach (RivalsCardAttribute _iter50 in RegionCardAmountsByDiceValue[_iter49].Keys)
            {
              oprot.WriteI32((int)_iter50);
              // The value is found by two indexer lookups, outer then inner, using keys taken from
              // the enumeration itself.
              oprot.WriteI32(RegionCardAmountsByDiceValue[_iter49][_iter50]);
            }
            oprot.WriteMapEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "effectorsPrincipality";
      field.Type = TType.Map;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, EffectorsPrincipality.Count));
        foreach (PrincipalityEffectorID _iter51 in EffectorsPrincipality.Keys)
        {
          oprot.WriteI32((int)_iter51);
          // Each effector struct writes itself straight after its I32 key.
          EffectorsPrincipality[_iter51].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "activeCardSkills";
      field.Type = TType.Map;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, ActiveCardSkills.Count));
        foreach (RivalsCardSkillID _iter52 in ActiveCardSkills.Keys)
        {
          oprot.WriteI32((int)_iter52);
          {
            oprot.WriteListBegin(new TList(TType.Struct, ActiveCardSkills[_iter52].Count));
            foreach (RivalsSkillActive _iter53 in ActiveCardSkills[_iter52])
            {
              _iter53.Write(oprot);
            }
            oprot.WriteListEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "hashedCardsAny";
      field.Type = TType.List;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      {
        // The element count written in the header must equal the number of structs that follow,
        // because Read loops exactly that many times.
        oprot.WriteListBegin(new TList(TType.Struct, HashedCardsAny.Count));
        foreach (RivalsCardData _iter54 in HashedCardsAny)
        {
          _iter54.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "hashedSpecialResourceFields";
      field.Type = TType.List;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, HashedSpecialResourceFields.Count));
        foreach (RivalsCardData _iter55 in HashedSpecialResourceFields)
        {
          _iter55.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "hashedCardsByCategory";
      field.Type = TType.Map;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      {
        // This field has the same layout as ActiveCardSkills: an I32 enum key, then a list of
        // structs for that key.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, HashedCardsByCategory.Count));
        foreach (RivalsCardCategory _iter56 in HashedCardsByCategory.Keys)
        {
          oprot.WriteI32((int)_iter56);
          {
            oprot.WriteListBegin(new TList(TType.Struct, HashedCardsByCategory[_iter56].Count));
            foreach (RivalsCardData _iter57 in HashedCardsByCategory[_iter56])
            {
              _iter57.Write(oprot);
            }
            oprot.WriteListEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "topPlacedCards";
      field.Type = TType.List;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, TopPlacedCards.Count));
        foreach (RivalsCardData _iter58 in TopPlacedCards)
        {
          _iter58.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // The stop marker ends Read's loop on the receiving side; without it the reader would take
      // the following bytes as another field header.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Returns false for null or any object the as-cast rejects, and true at once for the same
    /// reference. Otherwise it compares fields in declaration order and stops at the first
    /// difference, using Object.Equals for scalars and TCollections.Equals for collections.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as RivalsPrincipalityState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(PlayerId, other.PlayerId)
        && Thrift.Collections.TCollections.Equals(PlacedCards, other.PlacedCards)
        && System.Object.Equals(HasStrengthAdvantage, other.HasStrengthAdvantage)
        && System.Object.Equals(HasTradeAdvantage, other.HasTradeAdvantage)
        && Thrift.Collections.TCollections.Equals(AttributeAmounts, other.AttributeAmounts)
        && Thrift.Collections.TCollections.Equals(RegionCardAmountsByDiceValue, other.RegionCardAmountsByDiceValue)
        && Thrift.Collections.TCollections.Equals(EffectorsPrincipality, other.EffectorsPrincipality)
        && Thrift.Collections.TCollections.Equals(ActiveCardSkills, other.ActiveCardSkills)
        && Thrift.Collections.TCollections.Equals(HashedCardsAny, other.HashedCardsAny)
        && Thrift.Collections.TCollections.Equals(HashedSpecialResourceFields, other.HashedSpecialResourceFields)
        && Thrift.Collections.TCollections.Equals(HashedCardsByCategory, other.HashedCardsByCategory)
        && Thrift.Collections.TCollections.Equals(TopPlacedCards, other.TopPlacedCards);
    }

    /// <summary>
    /// Folds the fields in the same order as Equals: multiply the running value by 397, then XOR in
    /// the next hash. Starting from 0, the first step yields PlayerId's own hash; for PlayerId 5
    /// that is 5, and the next step gives 5 * 397 = 1985 XOR the PlacedCards hash. The flags hash
    /// as 1 for true and 0 for false. Under C#'s default unchecked arithmetic, overflow wraps
    /// instead of throwing.
    /// </summary>
    public override int GetHashCode() {
      int hash = 0;
      hash = (hash * 397) ^ PlayerId.GetHashCode();
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(PlacedCards);
      hash = (hash * 397) ^ HasStrengthAdvantage.GetHashCode();
      hash = (hash * 397) ^ HasTradeAdvantage.GetHashCode();
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(AttributeAmounts);
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(RegionCardAmountsByDiceValue);
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(EffectorsPrincipality);
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(ActiveCardSkills);
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(HashedCardsAny);
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(HashedSpecialResourceFields);
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(HashedCardsByCategory);
      hash = (hash * 397) ^ Thrift.Collections.TCollections.GetHashCode(TopPlacedCards);
      return hash;
    }

    /// <summary>
    /// Collections go through StringBuilder.Append(object), which calls their ToString, so
    /// Dictionary and List fields show their type name rather than their contents, and a null field
    /// appends nothing.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("RivalsPrincipalityState(");
      __sb.Append(", PlayerId: ");
      __sb.Append(PlayerId);
      __sb.Append(", PlacedCards: ");
      __sb.Append(PlacedCards);
      __sb.Append(", HasStrengthAdvantage: ");
      __sb.Append(HasStrengthAdvantage);
      __sb.Append(", HasTradeAdvantage: ");
      __sb.Append(HasTradeAdvantage);
      __sb.Append(", AttributeAmounts: ");
      __sb.Append(AttributeAmounts);
      __sb.Append(", RegionCardAmountsByDiceValue: ");
      __sb.Append(RegionCardAmountsByDiceValue);
      __sb.Append(", EffectorsPrincipality: ");
      __sb.Append(EffectorsPrincipality);
      __sb.Append(", ActiveCardSkills: ");
      __sb.Append(ActiveCardSkills);
      __sb.Append(", HashedCardsAny: ");
      __sb.Append(HashedCardsAny);
      __sb.Append(", HashedSpecialResourceFields: ");
      __sb.Append(HashedSpecialResourceFields);
      __sb.Append(", HashedCardsByCategory: ");
      __sb.Append(HashedCardsByCategory);
      __sb.Append(", TopPlacedCards: ");
      __sb.Append(TopPlacedCards);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
