/*
 * Tracks a save's accumulated play time and its first and latest save timestamps, all as DateTime
 * tick counts, and serializes them as a Thrift struct whose fields are all optional.
 * UpdatePlayTimes adds the ticks elapsed since LastSaveTime to PlayTime and then moves
 * LastSaveTime to now, so each call measures from the previous one. Reset clears all three values,
 * so the next UpdatePlayTimes starts a fresh count and records a new InitialSaveTime.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Common.GameLogic.Model
{
  [Serializable]
  public class GameStateInfo : TAbstractBase, TBase
  {
    /// <summary>
    /// Accumulated ticks in 100 ns units; null until the first UpdatePlayTimes call.
    /// </summary>
    public long? PlayTime;

    public long? LastSaveTime;

    public long? InitialSaveTime;

    public GameStateInfo()
    {
    }
        
    /// <summary>
    /// Adds the time since the last save to the play time
    /// and updates the save times.
    /// </summary>
    public void UpdatePlayTimes()
    {
      // With no earlier save, the baseline becomes now, so the first call adds roughly zero
      // instead of the whole tick count since year 1.
      if (!LastSaveTime.HasValue)
        LastSaveTime = DateTime.Now.Ticks;

      var now = new TimeSpan(DateTime.Now.Ticks);
      var lastSaveTime = new TimeSpan(LastSaveTime.Value);
      // Example: LastSaveTime 1,000,000,000 and now 1,600,000,000 ticks give 600,000,000 ticks,
      // which is 60 seconds, added to PlayTime.
      var timeInbetween = now.Subtract(lastSaveTime);
        
      if (PlayTime.HasValue)
        PlayTime += timeInbetween.Ticks;
      else
        PlayTime = timeInbetween.Ticks;

      // Set after the elapsed time is added, so the next call measures from this point.
      LastSaveTime = DateTime.Now.Ticks;
      
      // Set only once, on the first update after construction or Reset.
      if (!InitialSaveTime.HasValue)
        InitialSaveTime = DateTime.Now.Ticks;
    }

    public void Reset()
    {
      // Clearing LastSaveTime makes the next UpdatePlayTimes treat itself as the first save and
      // add about zero.
      InitialSaveTime = null;
      LastSaveTime = null;
      PlayTime = null;
    }

    public static GameStateInfo CreateEmpty()
    {
      var info = new GameStateInfo();
      return info;
    }

    public GameStateInfo Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public GameStateInfo CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Every field is optional, so an empty struct reads without error and leaves all three values
    /// null. Mismatched types and unknown ids are skipped.
    /// </summary>
    public void Read (TProtocol iprot)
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
            if (field.Type == TType.I64) {
              PlayTime = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              LastSaveTime = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64) {
              InitialSaveTime = iprot.ReadI64();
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
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GameStateInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Null fields are omitted, so a reader on the other side leaves them null instead of 0.
      if (PlayTime != null) {
        field.Name = "playTime";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64((long)PlayTime);
        oprot.WriteFieldEnd();
      }
      if (LastSaveTime != null) {
        field.Name = "lastSaveTime";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64((long)LastSaveTime);
        oprot.WriteFieldEnd();
      }
      if (InitialSaveTime != null) {
        field.Name = "initialSaveTime";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64((long)InitialSaveTime);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as GameStateInfo;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(PlayTime, other.PlayTime)
        && System.Object.Equals(LastSaveTime, other.LastSaveTime)
        && System.Object.Equals(InitialSaveTime, other.InitialSaveTime);
    }

    /// <summary>
    /// Same multiply-by-397 and XOR chain as GameActionContextState; null fields count as 0.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (PlayTime == null ? 0 : PlayTime.GetHashCode());
        hashcode = (hashcode * 397) ^ (LastSaveTime == null ? 0 : LastSaveTime.GetHashCode());
        hashcode = (hashcode * 397) ^ (InitialSaveTime == null ? 0 : InitialSaveTime.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GameStateInfo(");
      // Keeps the separator off the first printed field. Example: with only LastSaveTime set to 5,
      // the result is GameStateInfo(LastSaveTime: 5).
      bool __first = true;
      if (PlayTime != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayTime: ");
        __sb.Append(PlayTime);
      }
      if (LastSaveTime != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastSaveTime: ");
        __sb.Append(LastSaveTime);
      }
      if (InitialSaveTime != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("InitialSaveTime: ");
        __sb.Append(InitialSaveTime);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
