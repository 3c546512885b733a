/*
 * Groups twenty-nine optional values and moves them through a Thrift protocol stream: card
 * structs, grid positions, nullable ints and a nullable bool, int lists, struct lists and one map.
 * Read walks the incoming fields by numeric ID and builds nested structs, lists and the map. Write
 * emits IDs 1 to 29 in ascending order and omits every field that is null or has no value. Since
 * no field is required, an empty struct reads back with every field untouched. Equals, GetHashCode
 * and ToString each cover all twenty-nine fields, so a new field must be added to Read, Write and
 * all three of these.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class RivalsIntermediateState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Struct-typed fields like this one mean absent when null: Write skips them, and Read creates
  /// them only when the stream carries their ID.
  /// </summary>
  public RivalsGameCardState PlayedEventCard;
  public ThemeCardDefinition BuildCardDefinition;
  /// <summary>
  /// Nullable ints keep unset apart from 0. Write emits them only when HasValue is true, so a value
  /// of 0 travels on the wire while null does not.
  /// </summary>
  public int? BuildCardHandIndex;
  /// <summary>
  /// SelectedBuildCandidate, LastBuildSettlement and LastSelectedActiveSkillCard are all
  /// CardGridPosition structs (IDs 4, 5 and 10), each written through its own Write.
  /// </summary>
  public CardGridPosition SelectedBuildCandidate;
  public CardGridPosition LastBuildSettlement;
  public RivalsCardData LastBuildCardData;
  /// <summary>
  /// Wire ID 7. Read builds a fresh list every time the field appears, so entries never accumulate
  /// across reads.
  /// </summary>
  public List<RivalsCardData> FieldsUsedForBuilding;
  public int? StackIndex;
  public int? StartDrawCardsLastSelectedStack;
  public CardGridPosition LastSelectedActiveSkillCard;
  /// <summary>
  /// Keyed by RivalsCardData, so lookups and the way Read handles duplicate keys depend on that
  /// type's Equals and GetHashCode. CreateEmpty is the only member here that preallocates it.
  /// </summary>
  public Dictionary<RivalsCardData, int> ActiveSkillUsedCharges;
  /// <summary>
  /// Wire ID 12, and the only list whose elements are ThemeCardDefinition rather than
  /// RivalsCardData.
  /// </summary>
  public List<ThemeCardDefinition> ScoutSelectedRegions;
  public List<RivalsCardData> SelectedCardsData;
  /// <summary>
  /// The plain int lists (IDs 14, 15, 20 and 21) are written as I32 lists. Equals compares them
  /// through TCollections, so two distinct list objects with the same contents match.
  /// </summary>
  public List<int> PlayerProtectedAgainstNextEventCard;
  public List<int> PlayerHasLostPrincipalityCard;
  /// <summary>
  /// Holds three states: null, true or false. Write sends false as readily as true, and only null
  /// is left out.
  /// </summary>
  public bool? IsEOTActionCardProtectionSuccessful;
  /// <summary>
  /// VictoriousPlayer, LostStrengthAdvantagePlayer and LostTradeAdvantagePlayer (IDs 17 to 19) are
  /// independent nullable ints; nothing in this class ties them to each other or to the int lists.
  /// </summary>
  public int? VictoriousPlayer;
  public int? LostStrengthAdvantagePlayer;
  public int? LostTradeAdvantagePlayer;
  public List<int> BonusCelebrationResourcesByPlayer;
  public List<int> GoldToDistributeManuallyByPlayer;
  /// <summary>
  /// The struct fields with IDs 22 to 25 serialize through their own Read and Write, so their
  /// content and equality come from those types.
  /// </summary>
  public BaseDiceEventTradeAdvanceState BaseDiceEventTradeAdvanceState;
  public EOGActionCardMerchantState ActionCardMerchantState;
  public EOGActionCardTradeMasterState ActionCardTradeMasterState;
  public EOTActionCardVoyageOfPlunderState ActionCardVoyageOfPlunderState;
  /// <summary>
  /// IDs 26 and 27, handled like the other optional ints.
  /// </summary>
  public int? RivalsGudrunGoldAmount;
  public int? RivalsBrigandsAmountToGain;
  /// <summary>
  /// IDs 28 and 29 are the last ones used, so a new field needs an unused ID, 30 or above, to avoid
  /// colliding with an existing case in Read.
  /// </summary>
  public RivalsCardData BrigandsSelectedRegion;
  public RivalsCardData ChosenCard;

  /// <summary>
  /// Leaves every field null, including ActiveSkillUsedCharges; use CreateEmpty when the dictionary
  /// must be ready for use.
  /// </summary>
  public RivalsIntermediateState() {
  }

  /// <summary>
  /// Preallocates only the dictionary and leaves all lists null. After a round trip through Write
  /// and Read, the lists are still null and the dictionary comes back as an empty map.
  /// </summary>
  public static RivalsIntermediateState CreateEmpty()
  {
    RivalsIntermediateState ret = new RivalsIntermediateState();
    ret.ActiveSkillUsedCharges = new Dictionary<RivalsCardData, int>();
    return ret;
  }

  /// <summary>
  /// Delegates to Thrift.Utilities.Serializer.Clone; CopyMeasured calls the same helper with
  /// memoryConsumption passed by ref.
  /// </summary>
  public RivalsIntermediateState Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public RivalsIntermediateState CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  /// <summary>
  /// Reads fields until the Stop marker, dispatching on field ID. An unknown ID, or a known ID
  /// carrying an unexpected wire type, is skipped with TProtocolUtil.Skip instead of failing. No
  /// field is required, so there is no check after the loop, and fields missing from the stream
  /// keep whatever value the object already had.
  /// </summary>
  public void Read (Thrift.Protocol.TProtocol iprot)
  {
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
          // Each struct case allocates a new instance before calling its Read, so an earlier
          // reference is replaced, not merged into.
          if (field.Type == TType.Struct) {
            PlayedEventCard = new RivalsGameCardState();
            PlayedEventCard.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            BuildCardDefinition = new ThemeCardDefinition();
            BuildCardDefinition.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // Assigning the int sets HasValue to true, which is what makes Write emit ID 3 again
            // on the next write.
            BuildCardHandIndex = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            SelectedBuildCandidate = new CardGridPosition();
            SelectedBuildCandidate.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            LastBuildSettlement = new CardGridPosition();
            LastBuildSettlement.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            LastBuildCardData = new RivalsCardData();
            LastBuildCardData.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              // A new list is allocated even when the stream sends count 0, so an empty list on
              // the wire comes back empty, not null.
              FieldsUsedForBuilding = new List<RivalsCardData>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsCardData _elem2;
                _elem2 = new RivalsCardData();
                _elem2.Read(iprot);
                FieldsUsedForBuilding.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            StackIndex = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I32) {
            StartDrawCardsLastSelectedStack = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            LastSelectedActiveSkillCard = new CardGridPosition();
            LastSelectedActiveSkillCard.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Map) {
            {
              // A fresh dictionary replaces whatever CreateEmpty or an earlier read put there.
              ActiveSkillUsedCharges = new Dictionary<RivalsCardData, int>();
              Thrift.Protocol.TMap _map3 = iprot.ReadMapBegin();
              for( int _i4 = 0; _i4 < _map3.Count; ++_i4)
              {
                RivalsCardData _key5;
                int _val6;
                _key5 = new RivalsCardData();
                _key5.Read(iprot);
                // Each entry is read as the key struct first and then its I32 value, the same
                // order Write uses.
                _val6 = iprot.ReadI32();
                // The indexer overwrites. If two keys in the stream are equal by
                // RivalsCardData.Equals, the later value wins and the dictionary holds fewer
                // entries than the map count. Using Add here would throw instead.
                ActiveSkillUsedCharges[_key5] = _val6;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.List) {
            {
              // Elements are read as ThemeCardDefinition, matching the element type Write declares
              // for ID 12.
              ScoutSelectedRegions = new List<ThemeCardDefinition>();
              Thrift.Protocol.TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                ThemeCardDefinition _elem9;
                _elem9 = new ThemeCardDefinition();
                _elem9.Read(iprot);
                ScoutSelectedRegions.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.List) {
            {
              SelectedCardsData = new List<RivalsCardData>();
              Thrift.Protocol.TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                RivalsCardData _elem12;
                _elem12 = new RivalsCardData();
                _elem12.Read(iprot);
                SelectedCardsData.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.List) {
            {
              PlayerProtectedAgainstNextEventCard = new List<int>();
              Thrift.Protocol.TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                int _elem15;
                // Each element is one I32 read straight from the stream with no wrapping struct,
                // matching the TType.I32 header Write uses.
                _elem15 = iprot.ReadI32();
                PlayerProtectedAgainstNextEventCard.Add(_elem15);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.List) {
            {
              PlayerHasLostPrincipalityCard = new List<int>();
              Thrift.Protocol.TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                int _elem18;
                _elem18 = iprot.ReadI32();
                PlayerHasLostPrincipalityCard.Add(_elem18);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.Bool) {
            // Reads the wire bool into the nullable, so a received false is stored as false with
            // HasValue true, not as unset.
            IsEOTActionCardProtectionSuccessful = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.I32) {
            VictoriousPlayer = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.I32) {
            LostStrengthAdvantagePlayer = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.I32) {
            LostTradeAdvantagePlayer = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.List) {
            {
              BonusCelebrationResourcesByPlayer = new List<int>();
              Thrift.Protocol.TList _list19 = iprot.ReadListBegin();
              for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
              {
                int _elem21;
                _elem21 = iprot.ReadI32();
                BonusCelebrationResourcesByPlayer.Add(_elem21);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.List) {
            {
              GoldToDistributeManuallyByPlayer = new List<int>();
              Thrift.Protocol.TList _list22 = iprot.ReadListBegin();
              for( int _i23 = 0; _i23 < _list22.Count; ++_i23)
              {
                int _elem24;
                _elem24 = iprot.ReadI32();
                GoldToDistributeManuallyByPlayer.Add(_elem24);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.Struct) {
            BaseDiceEventTradeAdvanceState = new BaseDiceEventTradeAdvanceState();
            BaseDiceEventTradeAdvanceState.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.Struct) {
            ActionCardMerchantState = new EOGActionCardMerchantState();
            ActionCardMerchantState.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 24:
          if (field.Type == TType.Struct) {
            ActionCardTradeMasterState = new EOGActionCardTradeMasterState();
            ActionCardTradeMasterState.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 25:
          if (field.Type == TType.Struct) {
            ActionCardVoyageOfPlunderState = new EOTActionCardVoyageOfPlunderState();
            ActionCardVoyageOfPlunderState.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 26:
          if (field.Type == TType.I32) {
            RivalsGudrunGoldAmount = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 27:
          if (field.Type == TType.I32) {
            RivalsBrigandsAmountToGain = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 28:
          if (field.Type == TType.Struct) {
            BrigandsSelectedRegion = new RivalsCardData();
            BrigandsSelectedRegion.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 29:
          if (field.Type == TType.Struct) {
            ChosenCard = new RivalsCardData();
            ChosenCard.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs, including any above 29, are skipped, so extra fields in the stream do not
        // stop the read.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called for every field, including skipped ones, so the protocol stays in step before the
      // next ReadFieldBegin.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes present fields in ascending ID order, reusing one TField whose Name, Type and ID are
  /// overwritten before each WriteFieldBegin. The wire names start in lowercase, but Read matches
  /// only on ID and type.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("RivalsIntermediateState");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null struct field is left out entirely rather than written as an empty struct, which is
    // how Read tells absent from present.
    if (PlayedEventCard != null) {
      field.Name = "playedEventCard";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      PlayedEventCard.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (BuildCardDefinition != null) {
      field.Name = "buildCardDefinition";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      BuildCardDefinition.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // HasValue decides, not the value: BuildCardHandIndex = 0 is written as I32 0, while null is
    // not written at all.
    if (BuildCardHandIndex.HasValue) {
      field.Name = "buildCardHandIndex";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(BuildCardHandIndex.Value);
      oprot.WriteFieldEnd();
    }
    if (SelectedBuildCandidate != null) {
      field.Name = "selectedBuildCandidate";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      SelectedBuildCandidate.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (LastBuildSettlement != null) {
      field.Name = "lastBuildSettlement";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      LastBuildSettlement.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (LastBuildCardData != null) {
      field.Name = "lastBuildCardData";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      LastBuildCardData.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (FieldsUsedForBuilding != null) {
      field.Name = "fieldsUsedForBuilding";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        // The header carries element type Struct and the count, then each element writes itself.
        // Read relies on that count to know how many RivalsCardData structs follow.
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, FieldsUsedForBuilding.Count));
        foreach (RivalsCardData _iter25 in FieldsUsedForBuilding)
        {
          _iter25.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (StackIndex.HasValue) {
      field.Name = "stackIndex";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StackIndex.Value);
      oprot.WriteFieldEnd();
    }
    if (StartDrawCardsLastSelectedStack.HasValue) {
      field.Name = "startDrawCardsLastSelectedStack";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StartDrawCardsLastSelectedStack.Value);
      oprot.WriteFieldEnd();
    }
    if (LastSelectedActiveSkillCard != null) {
      field.Name = "lastSelectedActiveSkillCard";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      LastSelectedActiveSkillCard.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ActiveSkillUsedCharges != null) {
      field.Name = "activeSkillUsedCharges";
      field.Type = TType.Map;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      {
        // The map header records key type Struct, value type I32 and the entry count, which Read
        // uses as its loop bound.
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(TType.Struct, TType.I32, ActiveSkillUsedCharges.Count));
        // Iterates the keys and looks each value up again. Entry order follows the dictionary's
        // enumeration, and Read does not depend on it.
        foreach (RivalsCardData _iter26 in ActiveSkillUsedCharges.Keys)
        {
          _iter26.Write(oprot);
          oprot.WriteI32(ActiveSkillUsedCharges[_iter26]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ScoutSelectedRegions != null) {
      field.Name = "scoutSelectedRegions";
      field.Type = TType.List;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, ScoutSelectedRegions.Count));
        foreach (ThemeCardDefinition _iter27 in ScoutSelectedRegions)
        {
          _iter27.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SelectedCardsData != null) {
      field.Name = "selectedCardsData";
      field.Type = TType.List;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, SelectedCardsData.Count));
        foreach (RivalsCardData _iter28 in SelectedCardsData)
        {
          _iter28.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (PlayerProtectedAgainstNextEventCard != null) {
      field.Name = "playerProtectedAgainstNextEventCard";
      field.Type = TType.List;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      {
        // Int lists declare element type I32 so that Read's ReadI32 loop matches the elements.
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.I32, PlayerProtectedAgainstNextEventCard.Count));
        foreach (int _iter29 in PlayerProtectedAgainstNextEventCard)
        {
          oprot.WriteI32(_iter29);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (PlayerHasLostPrincipalityCard != null) {
      field.Name = "playerHasLostPrincipalityCard";
      field.Type = TType.List;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.I32, PlayerHasLostPrincipalityCard.Count));
        foreach (int _iter30 in PlayerHasLostPrincipalityCard)
        {
          oprot.WriteI32(_iter30);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (IsEOTActionCardProtectionSuccessful.HasValue) {
      field.Name = "isEOTActionCardProtectionSuccessful";
      field.Type = TType.Bool;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      // False is sent just like true; only an unset value is left out.
      oprot.WriteBool(IsEOTActionCardProtectionSuccessful.Value);
      oprot.WriteFieldEnd();
    }
    if (VictoriousPlayer.HasValue) {
      field.Name = "victoriousPlayer";
      field.Type = TType.I32;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(VictoriousPlayer.Value);
      oprot.WriteFieldEnd();
    }
    if (LostStrengthAdvantagePlayer.HasValue) {
      field.Name = "lostStrengthAdvantagePlayer";
      field.Type = TType.I32;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(LostStrengthAdvantagePlayer.Value);
      oprot.WriteFieldEnd();
    }
    if (LostTradeAdvantagePlayer.HasValue) {
      field.Name = "lostTradeAdvantagePlayer";
      field.Type = TType.I32;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(LostTradeAdvantagePlayer.Value);
      oprot.WriteFieldEnd();
    }
    if (BonusCelebrationResourcesByPlayer != null) {
      field.Name = "bonusCelebrationResourcesByPlayer";
      field.Type = TType.List;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.I32, BonusCelebrationResourcesByPlayer.Count));
        foreach (int _iter31 in BonusCelebrationResourcesByPlayer)
        {
          oprot.WriteI32(_iter31);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (GoldToDistributeManuallyByPlayer != null) {
      field.Name = "goldToDistributeManuallyByPlayer";
      field.Type = TType.List;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.I32, GoldToDistributeManuallyByPlayer.Count));
        foreach (int _iter32 in GoldToDistributeManuallyByPlayer)
        {
          oprot.WriteI32(_iter32);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (BaseDiceEventTradeAdvanceState != null) {
      field.Name = "baseDiceEventTradeAdvanceState";
      field.Type = TType.Struct;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      BaseDiceEventTradeAdvanceState.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ActionCardMerchantState != null) {
      field.Name = "actionCardMerchantState";
      field.Type = TType.Struct;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      ActionCardMerchantState.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ActionCardTradeMasterState != null) {
      field.Name = "actionCardTradeMasterState";
      field.Type = TType.Struct;
      field.ID = 24;
      oprot.WriteFieldBegin(field);
      ActionCardTradeMasterState.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ActionCardVoyageOfPlunderState != null) {
      field.Name = "actionCardVoyageOfPlunderState";
      field.Type = TType.Struct;
      field.ID = 25;
      oprot.WriteFieldBegin(field);
      ActionCardVoyageOfPlunderState.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (RivalsGudrunGoldAmount.HasValue) {
      field.Name = "rivalsGudrunGoldAmount";
      field.Type = TType.I32;
      field.ID = 26;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RivalsGudrunGoldAmount.Value);
      oprot.WriteFieldEnd();
    }
    if (RivalsBrigandsAmountToGain.HasValue) {
      field.Name = "rivalsBrigandsAmountToGain";
      field.Type = TType.I32;
      field.ID = 27;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RivalsBrigandsAmountToGain.Value);
      oprot.WriteFieldEnd();
    }
    if (BrigandsSelectedRegion != null) {
      field.Name = "brigandsSelectedRegion";
      field.Type = TType.Struct;
      field.ID = 28;
      oprot.WriteFieldBegin(field);
      BrigandsSelectedRegion.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ChosenCard != null) {
      field.Name = "chosenCard";
      field.Type = TType.Struct;
      field.ID = 29;
      oprot.WriteFieldBegin(field);
      ChosenCard.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct; without it, Read's loop would carry on past this struct's
    // fields.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Compares all twenty-nine fields: nested structs and nullables with Object.Equals, collections
  /// with TCollections.Equals. Two unset nullables compare equal, while unset against 0 or false
  /// does not, because a boxed empty nullable is null.
  /// </summary>
  public override bool Equals(object that) {
    var other = that as RivalsIntermediateState;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return System.Object.Equals(PlayedEventCard, other.PlayedEventCard)
      && System.Object.Equals(BuildCardDefinition, other.BuildCardDefinition)
      && System.Object.Equals(BuildCardHandIndex, other.BuildCardHandIndex)
      && System.Object.Equals(SelectedBuildCandidate, other.SelectedBuildCandidate)
      && System.Object.Equals(LastBuildSettlement, other.LastBuildSettlement)
      && System.Object.Equals(LastBuildCardData, other.LastBuildCardData)
      && TCollections.Equals(FieldsUsedForBuilding, other.FieldsUsedForBuilding)
      && System.Object.Equals(StackIndex, other.StackIndex)
      && System.Object.Equals(StartDrawCardsLastSelectedStack, other.StartDrawCardsLastSelectedStack)
      && System.Object.Equals(LastSelectedActiveSkillCard, other.LastSelectedActiveSkillCard)
      && TCollections.Equals(ActiveSkillUsedCharges, other.ActiveSkillUsedCharges)
      && TCollections.Equals(ScoutSelectedRegions, other.ScoutSelectedRegions)
      && TCollections.Equals(SelectedCardsData, other.SelectedCardsData)
      && TCollections.Equals(PlayerProtectedAgainstNextEventCard, other.PlayerProtectedAgainstNextEventCard)
      && TCollections.Equals(PlayerHasLostPrincipalityCard, other.PlayerHasLostPrincipalityCard)
      && System.Object.Equals(IsEOTActionCardProtectionSuccessful, other.IsEOTActionCardProtectionSuccessful)
      && System.Object.Equals(VictoriousPlayer, other.VictoriousPlayer)
      && System.Object.Equals(LostStrengthAdvantagePlayer, other.LostStrengthAdvantagePlayer)
      && System.Object.Equals(LostTradeAdvantagePlayer, other.LostTradeAdvantagePlayer)
      && TCollections.Equals(BonusCelebrationResourcesByPlayer, other.BonusCelebrationResourcesByPlayer)
      && TCollections.Equals(GoldToDistributeManuallyByPlayer, other.GoldToDistributeManuallyByPlayer)
      && System.Object.Equals(BaseDiceEventTradeAdvanceState, other.BaseDiceEventTradeAdvanceState)
      && System.Object.Equals(ActionCardMerchantState, other.ActionCardMerchantState)
      && System.Object.Equals(ActionCardTradeMasterState, other.ActionCardTradeMasterState)
      && System.Object.Equals(ActionCardVoyageOfPlunderState, other.ActionCardVoyageOfPlunderState)
      && System.Object.Equals(RivalsGudrunGoldAmount, other.RivalsGudrunGoldAmount)
      && System.Object.Equals(RivalsBrigandsAmountToGain, other.RivalsBrigandsAmountToGain)
      && System.Object.Equals(BrigandsSelectedRegion, other.BrigandsSelectedRegion)
      && System.Object.Equals(ChosenCard, other.ChosenCard);
  }

  /// <summary>
  /// Folds each field into the running value as hash*397 XOR the field's hash, in declaration
  /// order, under unchecked so overflow wraps. Example: if only StackIndex = 5 is set, the first
  /// seven fields leave 0, StackIndex makes it 5, and each of the 21 later fields multiplies it by
  /// 397.
  /// </summary>
  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (PlayedEventCard == null ? 0 : PlayedEventCard.GetHashCode());
      hashcode = (hashcode * 397) ^ (BuildCardDefinition == null ? 0 : BuildCardDefinition.GetHashCode());
      // An unset value and a value of 0 both contribute 0 here, so they collide in the hash;
      // Equals still tells them apart.
      hashcode = (hashcode * 397) ^ (!BuildCardHandIndex.HasValue ? 0 : BuildCardHandIndex.GetHashCode());
      hashcode = (hashcode * 397) ^ (SelectedBuildCandidate == null ? 0 : SelectedBuildCandidate.GetHashCode());
      hashcode = (hashcode * 397) ^ (LastBuildSettlement == null ? 0 : LastBuildSettlement.GetHashCode());
      hashcode = (hashcode * 397) ^ (LastBuildCardData == null ? 0 : LastBuildCardData.GetHashCode());
      hashcode = (hashcode * 397) ^ (FieldsUsedForBuilding == null ? 0 : TCollections.GetHashCode(FieldsUsedForBuilding));
      hashcode = (hashcode * 397) ^ (!StackIndex.HasValue ? 0 : StackIndex.GetHashCode());
      hashcode = (hashcode * 397) ^ (!StartDrawCardsLastSelectedStack.HasValue ? 0 : StartDrawCardsLastSelectedStack.GetHashCode());
      hashcode = (hashcode * 397) ^ (LastSelectedActiveSkillCard == null ? 0 : LastSelectedActiveSkillCard.GetHashCode());
      hashcode = (hashcode * 397) ^ (ActiveSkillUsedCharges == null ? 0 : TCollections.GetHashCode(ActiveSkillUsedCharges));
      hashcode = (hashcode * 397) ^ (ScoutSelectedRegions == null ? 0 : TCollections.GetHashCode(ScoutSelectedRegions));
      hashcode = (hashcode * 397) ^ (SelectedCardsData == null ? 0 : TCollections.GetHashCode(SelectedCardsData));
      hashcode = (hashcode * 397) ^ (PlayerProtectedAgainstNextEventCard == null ? 0 : TCollections.GetHashCode(PlayerProtectedAgainstNextEventCard));
      hashcode = (hashcode * 397) ^ (PlayerHasLostPrincipalityCard == null ? 0 : TCollections.GetHashCode(PlayerHasLostPrincipalityCard));
      // bool hashes to 1 for true and 0 for false, so false and unset contribute the same 0.
      hashcode = (hashcode * 397) ^ (!IsEOTActionCardProtectionSuccessful.HasValue ? 0 : IsEOTActionCardProtectionSuccessful.GetHashCode());
      hashcode = (hashcode * 397) ^ (!VictoriousPlayer.HasValue ? 0 : VictoriousPlayer.GetHashCode());
      hashcode = (hashcode * 397) ^ (!LostStrengthAdvantagePlayer.HasValue ? 0 : LostStrengthAdvantagePlayer.GetHashCode());
      hashcode = (hashcode * 397) ^ (!LostTradeAdvantagePlayer.HasValue ? 0 : LostTradeAdvantagePlayer.GetHashCode());
      hashcode = (hashcode * 397) ^ (BonusCelebrationResourcesByPlayer == null ? 0 : TCollections.GetHashCode(BonusCelebrationResourcesByPlayer));
      hashcode = (hashcode * 397) ^ (GoldToDistributeManuallyByPlayer == null ? 0 : TCollections.GetHashCode(GoldToDistributeManuallyByPlayer));
      hashcode = (hashcode * 397) ^ (BaseDiceEventTradeAdvanceState == null ? 0 : BaseDiceEventTradeAdvanceState.GetHashCode());
      hashcode = (hashcode * 397) ^ (ActionCardMerchantState == null ? 0 : ActionCardMerchantState.GetHashCode());
      hashcode = (hashcode * 397) ^ (ActionCardTradeMasterState == null ? 0 : ActionCardTradeMasterState.GetHashCode());
      hashcode = (hashcode * 397) ^ (ActionCardVoyageOfPlunderState == null ? 0 : ActionCardVoyageOfPlunderState.GetHashCode());
      hashcode = (hashcode * 397) ^ (!RivalsGudrunGoldAmount.HasValue ? 0 : RivalsGudrunGoldAmount.GetHashCode());
      hashcode = (hashcode * 397) ^ (!RivalsBrigandsAmountToGain.HasValue ? 0 : RivalsBrigandsAmountToGain.GetHashCode());
      hashcode = (hashcode * 397) ^ (BrigandsSelectedRegion == null ? 0 : BrigandsSelectedRegion.GetHashCode());
      hashcode = (hashcode * 397) ^ (ChosenCard == null ? 0 : ChosenCard.GetHashCode());
    }
    return hashcode;
  }

  /// <summary>
  /// Appends only the fields that are non-null or have a value, each preceded by its name.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("RivalsIntermediateState(");
    if (PlayedEventCard != null){
      __sb.Append(", PlayedEventCard: ");
      __sb.Append(PlayedEventCard);
    }
    if (BuildCardDefinition != null){
      __sb.Append(", BuildCardDefinition: ");
      __sb.Append(BuildCardDefinition);
    }
    // Comparing a nullable to null is the same as testing !HasValue. Append then receives the
    // boxed value, so a set 0 prints as 0.
    if (BuildCardHandIndex != null){
      __sb.Append(", BuildCardHandIndex: ");
      __sb.Append(BuildCardHandIndex);
    }
    if (SelectedBuildCandidate != null){
      __sb.Append(", SelectedBuildCandidate: ");
      __sb.Append(SelectedBuildCandidate);
    }
    if (LastBuildSettlement != null){
      __sb.Append(", LastBuildSettlement: ");
      __sb.Append(LastBuildSettlement);
    }
    if (LastBuildCardData != null){
      __sb.Append(", LastBuildCardData: ");
      __sb.Append(LastBuildCardData);
    }
    if (FieldsUsedForBuilding != null){
      __sb.Append(", FieldsUsedForBuilding: ");
      __sb.Append(FieldsUsedForBuilding);
    }
    if (StackIndex != null){
      __sb.Append(", StackIndex: ");
      __sb.Append(StackIndex);
    }
    if (StartDrawCardsLastSelectedStack != null){
      __sb.Append(", StartDrawCardsLastSelectedStack: ");
      __sb.Append(StartDrawCardsLastSelectedStack);
    }
    if (LastSelectedActiveSkillCard != null){
      __sb.Append(", LastSelectedActiveSkillCard: ");
      __sb.Append(LastSelectedActiveSkillCard);
    }
    if (ActiveSkillUsedCharges != null){
      __sb.Append(", ActiveSkillUsedCharges: ");
      __sb.Append(ActiveSkillUsedCharges);
    }
    if (ScoutSelectedRegions != null){
      __sb.Append(", ScoutSelectedRegions: ");
      __sb.Append(ScoutSelectedRegions);
    }
    if (SelectedCardsData != null){
      __sb.Append(", SelectedCardsData: ");
      __sb.Append(SelectedCardsData);
    }
    if (PlayerProtectedAgainstNextEventCard != null){
      __sb.Append(", PlayerProtectedAgainstNextEventCard: ");
      __sb.Append(PlayerProtectedAgainstNextEventCard);
    }
    if (PlayerHasLostPrincipalityCard != null){
      __sb.Append(", PlayerHasLostPrincipalityCard: ");
      __sb.Append(PlayerHasLostPrincipalityCard);
    }
    if (IsEOTActionCardProtectionSuccessful != null){
      __sb.Append(", IsEOTActionCardProtectionSuccessful: ");
      __sb.Append(IsEOTActionCardProtectionSuccessful);
    }
    if (VictoriousPlayer != null){
      __sb.Append(", VictoriousPlayer: ");
      __sb.Append(VictoriousPlayer);
    }
    if (LostStrengthAdvantagePlayer != null){
      __sb.Append(", LostStrengthAdvantagePlayer: ");
      __sb.Append(LostStrengthAdvantagePlayer);
    }
    if (LostTradeAdvantagePlayer != null){
      __sb.Append(", LostTradeAdvantagePlayer: ");
      __sb.Append(LostTradeAdvantagePlayer);
    }
    if (BonusCelebrationResourcesByPlayer != null){
      __sb.Append(", BonusCelebrationResourcesByPlayer: ");
      __sb.Append(BonusCelebrationResourcesByPlayer);
    }
    if (GoldToDistributeManuallyByPlayer != null){
      __sb.Append(", GoldToDistributeManuallyByPlayer: ");
      __sb.Append(GoldToDistributeManuallyByPlayer);
    }
    if (BaseDiceEventTradeAdvanceState != null){
      __sb.Append(", BaseDiceEventTradeAdvanceState: ");
      __sb.Append(BaseDiceEventTradeAdvanceState);
    }
    if (ActionCardMerchantState != null){
      __sb.Append(", ActionCardMerchantState: ");
      __sb.Append(ActionCardMerchantState);
    }
    if (ActionCardTradeMasterState != null){
      __sb.Append(", ActionCardTradeMasterState: ");
      __sb.Append(ActionCardTradeMasterState);
    }
    if (ActionCardVoyageOfPlunderState != null){
      __sb.Append(", ActionCardVoyageOfPlunderState: ");
      __sb.Append(ActionCardVoyageOfPlunderState);
    }
    if (RivalsGudrunGoldAmount != null){
      __sb.Append(", RivalsGudrunGoldAmount: ");
      __sb.Append(RivalsGudrunGoldAmount);
    }
    if (RivalsBrigandsAmountToGain != null){
      __sb.Append(", RivalsBrigandsAmountToGain: ");
      __sb.Append(RivalsBrigandsAmountToGain);
    }
    if (BrigandsSelectedRegion != null){
      __sb.Append(", BrigandsSelectedRegion: ");
      __sb.Append(BrigandsSelectedRegion);
    }
    if (ChosenCard != null){
      __sb.Append(", ChosenCard: ");
      __sb.Append(ChosenCard);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
