using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// An object that contains the personal statistic of a player for later analysis
  /// </summary>
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class PlayerStatisticState : TAbstractBase, TBase {
    private int _fogfieldsRevealed;
    private int _movePirate;

    /// <summary>
    /// The amount of settlements built by the player
    /// <summary>
    public int SettlementsBuild;

    /// <summary>
    /// The amount of cities built by the player
    /// <summary>
    public int CitiesBuild;

    /// <summary>
    /// The amount of roads built by the player
    /// <summary>
    public int RoadsBuild;
    
    /// <summary>
    /// The amount of knights built by the player
    /// <summary>
    public int KnightsBuild;
    
    /// <summary>
    /// The amount of knights upgraded by the player
    /// <summary>
    public int KnightsUpgrade;
    
    /// <summary>
    /// The amount of successfull offers to trade
    /// <summary>
    public int SuccessfullTrades;
    
    /// <summary>
    /// The amount of denied offers to trade
    /// <summary>
    public int DenyTrade;
    
    /// <summary>
    /// The amount of development cards bought by the player.
    /// <summary>
    public int DevcardBought;

    /// <summary>
    /// The amount of robbed cards by the player.
    /// <summary>
    public int RobbedCount;

    /// <summary>
    /// The amount of rounds without distribution
    /// <summary>
    public int RoundsWithoutDistribution;

    /// <summary>
    /// The amount of fiels which get reveald by the player
    /// <summary>
    public int? FogfieldsRevealed
    {
      get
      {
        return _fogfieldsRevealed;
      }
      set
      {
        __isset.fogfieldsRevealed = value.HasValue;
        if (value.HasValue) this._fogfieldsRevealed = value.Value;
      }
    }

    /// <summary>
    /// The amount of moves which the pirate was moved by the player
    /// <summary>
    public int? MovePirate
    {
      get
      {
        return _movePirate;
      }
      set
      {
        __isset.movePirate = value.HasValue;
        if (value.HasValue) this._movePirate = value.Value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool fogfieldsRevealed;
      public bool movePirate;
    }

    public PlayerStatisticState() {
      this.SettlementsBuild = 0;

      this.CitiesBuild = 0;

      this.RoadsBuild = 0;

      this.KnightsBuild = 0;

      this.KnightsUpgrade = 0;

      this.SuccessfullTrades = 0;

      this.DenyTrade = 0;

      this.DevcardBought = 0;

      this.RobbedCount = 0;

      this.RoundsWithoutDistribution = 0;

      this._fogfieldsRevealed = 0;
      this.__isset.fogfieldsRevealed = true;

      this._movePirate = 0;
      this.__isset.movePirate = true;
    }

    public PlayerStatisticState(int settlementsBuild, int citiesBuild, int roadsBuild, int knightsBuild, int knightsUpgrade, int successfullTrades, int denyTrade, int devcardBought, int robbedCount, int roundsWithoutDistribution) : this() {
      this.SettlementsBuild = settlementsBuild;
      this.CitiesBuild = citiesBuild;
      this.RoadsBuild = roadsBuild;
      this.KnightsBuild = knightsBuild;
      this.KnightsUpgrade = knightsUpgrade;
      this.SuccessfullTrades = successfullTrades;
      this.DenyTrade = denyTrade;
      this.DevcardBought = devcardBought;
      this.RobbedCount = robbedCount;
      this.RoundsWithoutDistribution = roundsWithoutDistribution;
    }
    public static PlayerStatisticState CreateEmpty()
    {
      var emptyStruct = new PlayerStatisticState();
      return emptyStruct;
    }

    public PlayerStatisticState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    public PlayerStatisticState CopyMeasured(ref int memoryConsumption)
    {
        return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_settlementsBuild = false;
      bool isset_citiesBuild = false;
      bool isset_roadsBuild = false;
      bool isset_knightsBuild = false;
      bool isset_knightsUpgrade = false;
      bool isset_successfullTrades = false;
      bool isset_denyTrade = false;
      bool isset_devcardBought = false;
      bool isset_robbedCount = false;
      bool isset_roundsWithoutDistribution = false;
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
              this.SettlementsBuild = iprot.ReadI32();
              isset_settlementsBuild = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              this.CitiesBuild = iprot.ReadI32();
              isset_citiesBuild = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              this.RoadsBuild = iprot.ReadI32();
              isset_roadsBuild = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              this.KnightsBuild = iprot.ReadI32();
              isset_knightsBuild = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              this.KnightsUpgrade = iprot.ReadI32();
              isset_knightsUpgrade = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              this.SuccessfullTrades = iprot.ReadI32();
              isset_successfullTrades = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              this.DenyTrade = iprot.ReadI32();
              isset_denyTrade = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              this.DevcardBought = iprot.ReadI32();
              isset_devcardBought = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              this.RobbedCount = iprot.ReadI32();
              isset_robbedCount = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              this.RoundsWithoutDistribution = iprot.ReadI32();
              isset_roundsWithoutDistribution = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              this.FogfieldsRevealed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              this.MovePirate = iprot.ReadI32();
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
      if (!isset_settlementsBuild)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_citiesBuild)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_roadsBuild)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_knightsBuild)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_knightsUpgrade)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_successfullTrades)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_denyTrade)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_devcardBought)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_robbedCount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_roundsWithoutDistribution)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("PlayerStatisticState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "settlementsBuild";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.SettlementsBuild);
      oprot.WriteFieldEnd();
      field.Name = "citiesBuild";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.CitiesBuild);
      oprot.WriteFieldEnd();
      field.Name = "roadsBuild";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.RoadsBuild);
      oprot.WriteFieldEnd();
      field.Name = "knightsBuild";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.KnightsBuild);
      oprot.WriteFieldEnd();
      field.Name = "knightsUpgrade";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.KnightsUpgrade);
      oprot.WriteFieldEnd();
      field.Name = "successfullTrades";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.SuccessfullTrades);
      oprot.WriteFieldEnd();
      field.Name = "denyTrade";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.DenyTrade);
      oprot.WriteFieldEnd();
      field.Name = "devcardBought";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.DevcardBought);
      oprot.WriteFieldEnd();
      field.Name = "robbedCount";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.RobbedCount);
      oprot.WriteFieldEnd();
      field.Name = "roundsWithoutDistribution";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.RoundsWithoutDistribution);
      oprot.WriteFieldEnd();
      if (__isset.fogfieldsRevealed) {
        field.Name = "fogfieldsRevealed";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(this.FogfieldsRevealed.Value);
        oprot.WriteFieldEnd();
      }
      if (__isset.movePirate) {
        field.Name = "movePirate";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(this.MovePirate.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var another = that as PlayerStatisticState;
      if (another == null)
        return false;
      if (ReferenceEquals(this, another))
        return true;
      return System.Object.Equals(SettlementsBuild, another.SettlementsBuild)
        && System.Object.Equals(CitiesBuild, another.CitiesBuild)
        && System.Object.Equals(RoadsBuild, another.RoadsBuild)
        && System.Object.Equals(KnightsBuild, another.KnightsBuild)
        && System.Object.Equals(KnightsUpgrade, another.KnightsUpgrade)
        && System.Object.Equals(SuccessfullTrades, another.SuccessfullTrades)
        && System.Object.Equals(DenyTrade, another.DenyTrade)
        && System.Object.Equals(DevcardBought, another.DevcardBought)
        && System.Object.Equals(RobbedCount, another.RobbedCount)
        && System.Object.Equals(RoundsWithoutDistribution, another.RoundsWithoutDistribution)
        && ((__isset.fogfieldsRevealed == another.__isset.fogfieldsRevealed) && ((!__isset.fogfieldsRevealed) || (System.Object.Equals(FogfieldsRevealed, another.FogfieldsRevealed))))
        && ((__isset.movePirate == another.__isset.movePirate) && ((!__isset.movePirate) || (System.Object.Equals(MovePirate, another.MovePirate))));
    }

    public override int GetHashCode() {
      int hash = 0;
        hash = (hash * 397) ^ (SettlementsBuild.GetHashCode());
        hash = (hash * 397) ^ (CitiesBuild.GetHashCode());
        hash = (hash * 397) ^ (RoadsBuild.GetHashCode());
        hash = (hash * 397) ^ (KnightsBuild.GetHashCode());
        hash = (hash * 397) ^ (KnightsUpgrade.GetHashCode());
        hash = (hash * 397) ^ (SuccessfullTrades.GetHashCode());
        hash = (hash * 397) ^ (DenyTrade.GetHashCode());
        hash = (hash * 397) ^ (DevcardBought.GetHashCode());
        hash = (hash * 397) ^ (RobbedCount.GetHashCode());
        hash = (hash * 397) ^ (RoundsWithoutDistribution.GetHashCode());
        hash = (hash * 397) ^ (!FogfieldsRevealed.HasValue ? 0 : FogfieldsRevealed.GetHashCode());
        hash = (hash * 397) ^ (!MovePirate.HasValue ? 0 : MovePirate.GetHashCode());
      return hash;
    }

    public override string ToString() {
      var __sb = new StringBuilder("PlayerStatisticState(");
      __sb.Append(", SettlementsBuild: "); __sb.Append(SettlementsBuild);
      __sb.Append(", CitiesBuild: "); __sb.Append(CitiesBuild);
      __sb.Append(", RoadsBuild: "); __sb.Append(RoadsBuild);
      __sb.Append(", KnightsBuild: "); __sb.Append(KnightsBuild);
      __sb.Append(", KnightsUpgrade: "); __sb.Append(KnightsUpgrade);
      __sb.Append(", SuccessfullTrades: "); __sb.Append(SuccessfullTrades);
      __sb.Append(", DenyTrade: "); __sb.Append(DenyTrade);
      __sb.Append(", DevcardBought: "); __sb.Append(DevcardBought);
      __sb.Append(", RobbedCount: "); __sb.Append(RobbedCount);
      __sb.Append(", RoundsWithoutDistribution: "); __sb.Append(RoundsWithoutDistribution);
      if (__isset.fogfieldsRevealed) {
        __sb.Append(", FogfieldsRevealed: "); __sb.Append(FogfieldsRevealed);
      }
      if (__isset.movePirate) {
        __sb.Append(", MovePirate: "); __sb.Append(MovePirate);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
