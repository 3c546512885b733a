/*
 * Defines the achievement ids, a per-player progress record, and a record of an achievement just
 * earned. Achievement can be built from a GameSparks GSData map of id to progress, or be read and
 * written as a Thrift struct whose two fields are optional. EarnedAchievement is filled only by
 * Create, from the short code and name in an AchievementEarnedMessage.
 */
using System.Collections.Generic;
using System.Text;
using GameSparks.Api.Messages;
using GameSparks.Core;
using Thrift.Protocol;

namespace Common.Net
{
    /// <summary>
    /// The achievements the game counts; their names are the ids the server keeps the progress under.
    /// </summary>
    public enum AchievementId
    {
        CYREVIO_FIRST_STEPS,
        COMMON_ROAD_BUILDER,
        COMMON_VILLAGER,
        GENERAL_DOMINANCE,
        CAK_MASON,
        CAK_WEDDING_CRASHER,
        CAK_WIN_5_GAMES,
        SEAFARER_EMPIRE,
        SEAFARER_PIRATE,
        SEAFARER_DISCOVERER,
        SEAFARER_WIN_5_GAMES,
        RIVALS_FIRST_GAME,
    }

    /// <summary>
    /// A player's progress on one achievement, kept with his PlayerDetails.
    /// </summary>
    public class Achievement : TAbstractBase, TBase
    {
        /// <summary>
        /// A plain string rather than an AchievementId, so ids the enum does not list still load.
        /// </summary>
        public string Id;

        public int Progress;

        public Achievement()
        {
        }

        /// <summary>
        /// The arguments come progress first, then id.
        /// </summary>
        public Achievement(int progress, string id)
        {
            Progress = progress;
            Id = id;
        }

        /// <summary>
        /// Reads the progress of each achievement from data[key], a map of achievement id to progress.
        /// </summary>
        public static List<Achievement> CreateAchievementsFromGSData(GSData data, string key)
        {
            // The result is never null: a null data object or a missing key yields an empty list.
            // Each key in the map becomes one entry, and a value for which GetInt returns null
            // counts as 0. For example, {"A": 3, "B": null} gives (A, 3) and (B, 0).
            List<Achievement> achievements = new List<Achievement>();
            GSData progressData = data != null ? data.GetGSData(key) : null;
            if (progressData != null)
            {
                foreach (string id in progressData.BaseData.Keys)
                {
                    achievements.Add(new Achievement(progressData.GetInt(id) ?? 0, id));
                }
            }
            return achievements;
        }

        /// <summary>
        /// There are no required fields, so a struct without field 2 leaves Progress as it was,
        /// which is 0 on a new object.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                // A field is taken only when both its id and its type match; anything else is
                // skipped.
                if (field.ID == 1 && field.Type == TType.String)
                {
                    Id = iprot.ReadString();
                }
                else if (field.ID == 2 && field.Type == TType.I32)
                {
                    Progress = iprot.ReadI32();
                }
                else
                {
                    TProtocolUtil.Skip(iprot, field.Type);
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("Achievement");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            // Id is left out when null, while Progress is always written.
            if (Id != null)
            {
                field.Name = "Id";
                field.Type = TType.String;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(Id);
                oprot.WriteFieldEnd();
            }
            field.Name = "Progress";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Progress);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            Achievement other = that as Achievement;
            // Returns false for null or any other type, and otherwise compares both fields by
            // value.
            return other != null && Id == other.Id && Progress == other.Progress;
        }

        public override int GetHashCode()
        {
            // Progress serves as its own hash. For example, a null Id with Progress 5 hashes to 5.
            return ((Id == null ? 0 : Id.GetHashCode()) * 397) ^ Progress;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Achievement(");
            sb.Append("Id: ").Append(Id).Append(", Progress: ").Append(Progress).Append(")");
            return sb.ToString();
        }
    }

    /// <summary>
    /// An achievement the server has just awarded (AchievementEarnedMessage).
    /// </summary>
    public class EarnedAchievement
    {
        public string Id { get; private set; }

        public string Name { get; private set; }

        public static EarnedAchievement Create(AchievementEarnedMessage message)
        {
            // The setters are private, so Create is the only place these values are filled, and
            // both come straight from the message's BaseData.
            return new EarnedAchievement { Id = message.BaseData.GetString("achievementShortCode"), Name = message.BaseData.GetString("achievementName") };
        }
    }
}
