/*
 * Bundles 22 optional pieces of game state with their Thrift encoding; no field is required. Read
 * walks fields until Stop and fills each ID from 1 to 22 only when its wire type matches. It skips
 * unknown or mistyped fields, while nested structs are built fresh and read by their own Read,
 * whose exceptions propagate. Write emits only the non-null fields in ID order, so null means
 * absent on both sides. Equals and GetHashCode cover all 22 fields, the list by content, and Copy
 * clones through the Thrift serializer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class CyrevioIntermediateState : TAbstractBase, TBase
  {
    /// <summary>
    /// Every field is a reference or a nullable value, and null means the field is absent from the
    /// encoding; a new or CreateEmpty instance has all 22 null.
    /// </summary>
    public TradeState Trade;
    public IntermediateDevCardState DevCardState;
    public IntermediateProgressState ProgressCardState;
    public PositionedGamePiece LastPlacedPathPiece;
    public HexGridPosition SecondSettlementPosition;
    public PositionedGamePiece ToReplacedKnight;
    public PositionedGamePiece FirstSelectedValueChip;
    public int? SelectedPlayerToRob;
    /// <summary>
    /// Enum-typed fields like this one travel on the wire as I32 and are cast back on read.
    /// </summary>
    public GamePieceType? RobberType;
    /// <summary>
    /// Null and 0 differ: 0 is written as field 10, while null is left out.
    /// </summary>
    public int? FreeRoadCount;
    public CyrevioGameActionContextId? ContextToReturn;
    public bool? NeedToCheckLongestRoad;
    public bool? NeedToCheckHarborMaster;
    public bool? NeedToReplaceRobber;
    public CityImprovementType? BuildMetropolType;
    public BarbarArrivedResult BarbarArrivedResult;
    public TreasureType? ActiveTreasure;
    public int? DiplomatRemovedRoadPlayerId;
    public GamePieceType? DiplomatPathType;
    /// <summary>
    /// Null and empty differ: an empty list is written with count 0, while null is omitted.
    /// </summary>
    public List<ResourceModifyer> CostModifyerList;
    public bool? WasPlayedOnce;
    /// <summary>
    /// As with the other flags, false is encoded and null is not, so readers can tell an explicit
    /// false from unset.
    /// </summary>
    public bool? QuitGame;

    public CyrevioIntermediateState() {
    }

    /// <summary>
    /// Returns an all-null instance, the same as the constructor.
    /// </summary>
    public static CyrevioIntermediateState CreateEmpty() {
      CyrevioIntermediateState ret = new CyrevioIntermediateState();
      return ret;
    }

    public CyrevioIntermediateState Copy()
    {
      // Delegates to the Thrift serializer's Clone; CopyMeasured also passes memoryConsumption by
      // reference.
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public CyrevioIntermediateState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Fields absent from the input keep their prior values, because Read only assigns what it
    /// finds.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      // Each pass reads one field header and dispatches on its numeric ID.
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop ends the loop; input field order does not matter because each case is keyed by ID.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              // A fresh TradeState is created for each occurrence and fills itself from the same
              // protocol, consuming its nested fields up to its own Stop.
              Trade = new TradeState();
              Trade.Read(iprot);
            } else { 
              // TProtocolUtil skips a mistyped field whole, leaving Trade unchanged and the stream
              // aligned on the next field.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              DevCardState = new IntermediateDevCardState();
              DevCardState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              ProgressCardState = new IntermediateProgressState();
              ProgressCardState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              // Fields 6 and 7 use the same PositionedGamePiece type; each gets its own instance.
              LastPlacedPathPiece = new PositionedGamePiece();
              LastPlacedPathPiece.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              SecondSettlementPosition = new HexGridPosition();
              SecondSettlementPosition.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              ToReplacedKnight = new PositionedGamePiece();
              ToReplacedKnight.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              FirstSelectedValueChip = new PositionedGamePiece();
              FirstSelectedValueChip.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              // Assigning a read int makes the nullable present, so player 0 is a real value.
              SelectedPlayerToRob = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              // The I32 is cast straight to GamePieceType; field 19 uses the same type.
              RobberType = (GamePieceType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              // A count of 0 is a present value and is written back, unlike null.
              FreeRoadCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              // Stored as its int and cast back, so the enum's numbers must match on both sides.
              ContextToReturn = (CyrevioGameActionContextId)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Bool) {
              // Any bool, including false, counts as present once read.
              NeedToCheckLongestRoad = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Bool) {
              NeedToCheckHarborMaster = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Bool) {
              NeedToReplaceRobber = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              // CityImprovementType is cast from its int, which is 0 to 2 for the named members.
              BuildMetropolType = (CityImprovementType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Struct) {
              BarbarArrivedResult = new BarbarArrivedResult();
              // BarbarArrivedResult.Read throws when its required field 1 is missing, so a
              // malformed nested result aborts this whole Read.
              BarbarArrivedResult.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              // TreasureType is also carried as an int and cast.
              ActiveTreasure = (TreasureType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32) {
              DiplomatRemovedRoadPlayerId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I32) {
              DiplomatPathType = (GamePieceType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier one; each element is then created and fills
                // itself in header order.
                CostModifyerList = new List<ResourceModifyer>();
                TList _list1 = iprot.ReadListBegin();
                // The loop runs exactly the announced count; for example, a header of Struct × 3
                // reads three ResourceModifyer structs.
                for( int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  ResourceModifyer _elem1;
                  _elem1 = new ResourceModifyer();
                  _elem1.Read(iprot);
                  CostModifyerList.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Bool) {
              WasPlayedOnce = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Bool) {
              QuitGame = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown IDs, such as 23, are skipped, so data with extra fields still loads.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      // No required-field check follows, unlike Barbar, because every field here is optional.
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes only the non-null fields, in ID order from 1 to 22, then Stop; an all-null instance
    /// writes just an empty struct.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CyrevioIntermediateState");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field, so each block sets name, type and ID before
      // WriteFieldBegin.
      TField field = new TField();
      // Every optional field follows the same pattern: skip it when null, otherwise write begin,
      // payload and end.
      if (Trade != null) {
        field.Name = "trade";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // Nested structs write their own begin, fields and Stop between this field's begin and
        // end.
        Trade.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (DevCardState != null) {
        field.Name = "devCardState";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        DevCardState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ProgressCardState != null) {
        field.Name = "progressCardState";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        ProgressCardState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (LastPlacedPathPiece != null) {
        field.Name = "lastPlacedPathPiece";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        LastPlacedPathPiece.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (SecondSettlementPosition != null) {
        field.Name = "secondSettlementPosition";
        field.Type = TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        SecondSettlementPosition.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ToReplacedKnight != null) {
        field.Name = "toReplacedKnight";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        ToReplacedKnight.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FirstSelectedValueChip != null) {
        field.Name = "firstSelectedValueChip";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        FirstSelectedValueChip.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (SelectedPlayerToRob != null) {
        field.Name = "selectedPlayerToRob";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        // Value unwraps the nullable; the null check above guarantees it is set.
        oprot.WriteI32(SelectedPlayerToRob.Value);
        oprot.WriteFieldEnd();
      }
      if (RobberType != null) {
        field.Name = "robberType";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        // Enums are written as their int value, matching the cast in Read.
        oprot.WriteI32((int)RobberType.Value);
        oprot.WriteFieldEnd();
      }
      if (FreeRoadCount != null) {
        field.Name = "freeRoadCount";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FreeRoadCount.Value);
        oprot.WriteFieldEnd();
      }
      if (ContextToReturn != null) {
        field.Name = "contextToReturn";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ContextToReturn.Value);
        oprot.WriteFieldEnd();
      }
      if (NeedToCheckLongestRoad != null) {
        field.Name = "needToCheckLongestRoad";
        field.Type = TType.Bool;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(NeedToCheckLongestRoad.Value);
        oprot.WriteFieldEnd();
      }
      if (NeedToCheckHarborMaster != null) {
        field.Name = "needToCheckHarborMaster";
        field.Type = TType.Bool;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(NeedToCheckHarborMaster.Value);
        oprot.WriteFieldEnd();
      }
      if (NeedToReplaceRobber != null) {
        field.Name = "needToReplaceRobber";
        field.Type = TType.Bool;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(NeedToReplaceRobber.Value);
        oprot.WriteFieldEnd();
      }
      if (BuildMetropolType != null) {
        field.Name = "buildMetropolType";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)BuildMetropolType.Value);
        oprot.WriteFieldEnd();
      }
      if (BarbarArrivedResult != null) {
        field.Name = "barbarArrivedResult";
        field.Type = TType.Struct;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        // A nested BarbarArrivedResult always writes its required flag, so it passes its own check
        // on reading back.
        BarbarArrivedResult.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ActiveTreasure != null) {
        field.Name = "activeTreasure";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ActiveTreasure.Value);
        oprot.WriteFieldEnd();
      }
      if (DiplomatRemovedRoadPlayerId != null) {
        field.Name = "diplomatRemovedRoadPlayerId";
        field.Type = TType.I32;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DiplomatRemovedRoadPlayerId.Value);
        oprot.WriteFieldEnd();
      }
      if (DiplomatPathType != null) {
        field.Name = "diplomatPathType";
        field.Type = TType.I32;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)DiplomatPathType.Value);
        oprot.WriteFieldEnd();
      }
      if (CostModifyerList != null) {
        field.Name = "costModifyerList";
        field.Type = TType.List;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        {
          // The header gives element type Struct and the count; for example, two modifiers write
          // Struct × 2, then each struct in list order.
          oprot.WriteListBegin(new TList(TType.Struct, CostModifyerList.Count));
          foreach (ResourceModifyer _iter2 in CostModifyerList)
          {
            _iter2.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (WasPlayedOnce != null) {
        field.Name = "wasPlayedOnce";
        field.Type = TType.Bool;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        // False is written when set, so it reads back as false, not null.
        oprot.WriteBool(WasPlayedOnce.Value);
        oprot.WriteFieldEnd();
      }
      if (QuitGame != null) {
        field.Name = "quitGame";
        field.Type = TType.Bool;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(QuitGame.Value);
        oprot.WriteFieldEnd();
      }
      // Stop marks the end of this struct for Read's loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Two states are equal when all 22 fields match: null equals only null, nested structs use
    /// their own Equals, and the cost list compares by content through TCollections.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as CyrevioIntermediateState;
      if (other == null)
        return false;
      // The same reference returns true without comparing fields.
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals handles null on either side before calling Equals, so unset fields compare
      // without a separate check.
      return System.Object.Equals(Trade, other.Trade)
        && System.Object.Equals(DevCardState, other.DevCardState)
        && System.Object.Equals(ProgressCardState, other.ProgressCardState)
        && System.Object.Equals(LastPlacedPathPiece, other.LastPlacedPathPiece)
        && System.Object.Equals(SecondSettlementPosition, other.SecondSettlementPosition)
        && System.Object.Equals(ToReplacedKnight, other.ToReplacedKnight)
        && System.Object.Equals(FirstSelectedValueChip, other.FirstSelectedValueChip)
        && System.Object.Equals(SelectedPlayerToRob, other.SelectedPlayerToRob)
        && System.Object.Equals(RobberType, other.RobberType)
        && System.Object.Equals(FreeRoadCount, other.FreeRoadCount)
        && System.Object.Equals(ContextToReturn, other.ContextToReturn)
        && System.Object.Equals(NeedToCheckLongestRoad, other.NeedToCheckLongestRoad)
        && System.Object.Equals(NeedToCheckHarborMaster, other.NeedToCheckHarborMaster)
        && System.Object.Equals(NeedToReplaceRobber, other.NeedToReplaceRobber)
        && System.Object.Equals(BuildMetropolType, other.BuildMetropolType)
        && System.Object.Equals(BarbarArrivedResult, other.BarbarArrivedResult)
        && System.Object.Equals(ActiveTreasure, other.ActiveTreasure)
        && System.Object.Equals(DiplomatRemovedRoadPlayerId, other.DiplomatRemovedRoadPlayerId)
        && System.Object.Equals(DiplomatPathType, other.DiplomatPathType)
        && TCollections.Equals(CostModifyerList, other.CostModifyerList)
        && System.Object.Equals(WasPlayedOnce, other.WasPlayedOnce)
        && System.Object.Equals(QuitGame, other.QuitGame);
    }

    /// <summary>
    /// Folds each field's hash into an accumulator by multiplying by 397 and XORing, in the same
    /// field order as Equals, so equal states hash equally.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      // unchecked lets the multiplications wrap on overflow instead of throwing in a checked
      // build.
      unchecked {
        // A null field adds 0; for example, if only Trade were set, the result would be Trade's
        // hash times 397 to the 21st power, wrapped.
        hashcode = (hashcode * 397) ^ (Trade == null ? 0 : Trade.GetHashCode());
        hashcode = (hashcode * 397) ^ (DevCardState == null ? 0 : DevCardState.GetHashCode());
        hashcode = (hashcode * 397) ^ (ProgressCardState == null ? 0 : ProgressCardState.GetHashCode());
        hashcode = (hashcode * 397) ^ (LastPlacedPathPiece == null ? 0 : LastPlacedPathPiece.GetHashCode());
        hashcode = (hashcode * 397) ^ (SecondSettlementPosition == null ? 0 : SecondSettlementPosition.GetHashCode());
        hashcode = (hashcode * 397) ^ (ToReplacedKnight == null ? 0 : ToReplacedKnight.GetHashCode());
        hashcode = (hashcode * 397) ^ (FirstSelectedValueChip == null ? 0 : FirstSelectedValueChip.GetHashCode());
        hashcode = (hashcode * 397) ^ (SelectedPlayerToRob == null ? 0 : SelectedPlayerToRob.GetHashCode());
        hashcode = (hashcode * 397) ^ (RobberType == null ? 0 : RobberType.GetHashCode());
        hashcode = (hashcode * 397) ^ (FreeRoadCount == null ? 0 : FreeRoadCount.GetHashCode());
        hashcode = (hashcode * 397) ^ (ContextToReturn == null ? 0 : ContextToReturn.GetHashCode());
        hashcode = (hashcode * 397) ^ (NeedToCheckLongestRoad == null ? 0 : NeedToCheckLongestRoad.GetHashCode());
        hashcode = (hashcode * 397) ^ (NeedToCheckHarborMaster == null ? 0 : NeedToCheckHarborMaster.GetHashCode());
        hashcode = (hashcode * 397) ^ (NeedToReplaceRobber == null ? 0 : NeedToReplaceRobber.GetHashCode());
        hashcode = (hashcode * 397) ^ (BuildMetropolType == null ? 0 : BuildMetropolType.GetHashCode());
        hashcode = (hashcode * 397) ^ (BarbarArrivedResult == null ? 0 : BarbarArrivedResult.GetHashCode());
        hashcode = (hashcode * 397) ^ (ActiveTreasure == null ? 0 : ActiveTreasure.GetHashCode());
        hashcode = (hashcode * 397) ^ (DiplomatRemovedRoadPlayerId == null ? 0 : DiplomatRemovedRoadPlayerId.GetHashCode());
        hashcode = (hashcode * 397) ^ (DiplomatPathType == null ? 0 : DiplomatPathType.GetHashCode());
        // The list hashes by content through TCollections, consistent with its Equals comparison.
        hashcode = (hashcode * 397) ^ (CostModifyerList == null ? 0 : TCollections.GetHashCode(CostModifyerList));
        hashcode = (hashcode * 397) ^ (WasPlayedOnce == null ? 0 : WasPlayedOnce.GetHashCode());
        hashcode = (hashcode * 397) ^ (QuitGame == null ? 0 : QuitGame.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Builds a one-line text naming every field, with null fields appended as empty text.
    /// </summary>
    public override string ToString() {
      var __sb = new StringBuilder("CyrevioIntermediateState(");
      __sb.Append(", Trade: ");
      __sb.Append(Trade);
      __sb.Append(", DevCardState: ");
      __sb.Append(DevCardState);
      __sb.Append(", ProgressCardState: ");
      __sb.Append(ProgressCardState);
      __sb.Append(", LastPlacedPathPiece: ");
      __sb.Append(LastPlacedPathPiece);
      __sb.Append(", SecondSettlementPosition: ");
      __sb.Append(SecondSettlementPosition);
      __sb.Append(", ToReplacedKnight: ");
      __sb.Append(ToReplacedKnight);
      __sb.Append(", FirstSelectedValueChip: ");
      __sb.Append(FirstSelectedValueChip);
      __sb.Append(", SelectedPlayerToRob: ");
      __sb.Append(SelectedPlayerToRob);
      __sb.Append(", RobberType: ");
      __sb.Append(RobberType);
      __sb.Append(", FreeRoadCount: ");
      __sb.Append(FreeRoadCount);
      __sb.Append(", ContextToReturn: ");
      __sb.Append(ContextToReturn);
      __sb.Append(", NeedToCheckLongestRoad: ");
      __sb.Append(NeedToCheckLongestRoad);
      __sb.Append(", NeedToCheckHarborMaster: ");
      __sb.Append(NeedToCheckHarborMaster);
      __sb.Append(", NeedToReplaceRobber: ");
      __sb.Append(NeedToReplaceRobber);
      __sb.Append(", BuildMetropolType: ");
      __sb.Append(BuildMetropolType);
      __sb.Append(", BarbarArrivedResult: ");
      // Nested structs print through their own ToString.
      __sb.Append(BarbarArrivedResult);
      __sb.Append(", ActiveTreasure: ");
      __sb.Append(ActiveTreasure);
      __sb.Append(", DiplomatRemovedRoadPlayerId: ");
      __sb.Append(DiplomatRemovedRoadPlayerId);
      __sb.Append(", DiplomatPathType: ");
      __sb.Append(DiplomatPathType);
      __sb.Append(", CostModifyerList: ");
      __sb.Append(CostModifyerList);
      __sb.Append(", WasPlayedOnce: ");
      __sb.Append(WasPlayedOnce);
      __sb.Append(", QuitGame: ");
      __sb.Append(QuitGame);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
