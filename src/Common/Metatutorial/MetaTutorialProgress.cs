/*
 * Tutorial progress as a Thrift struct with two optional fields: the current tutorial id and a
 * list of step ids. Read and Write handle both by hand, and neither is required. Equality and
 * hashing compare the id and the list contents.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Common.Metatutorial
{
    /// <summary>How far the player is in the meta tutorial: the current step and the steps done, kept on this machine by MetaTutorialProgressSerializer.</summary>
    [Serializable]
    public class MetaTutorialProgress : TAbstractBase, TBase
    {
        public string CurrentTutorialId;

        public List<string> Progress;

        /// <summary>
        /// No field is required, and a field absent from the data keeps its previous value on this
        /// object.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                    break;
                // A field is taken only when both its id and its type match; anything else falls
                // through to Skip.
                if (field.ID == 1 && field.Type == TType.String)
                {
                    CurrentTutorialId = iprot.ReadString();
                }
                else if (field.ID == 2 && field.Type == TType.List)
                {
                    // A fresh list replaces the old one, so if field 2 appears twice only the last
                    // list survives.
                    Progress = new List<string>();
                    TList list = iprot.ReadListBegin();
                    for (int i = 0; i < list.Count; ++i)
                        Progress.Add(iprot.ReadString());
                    iprot.ReadListEnd();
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
            oprot.WriteStructBegin(new TStruct("MetaTutorialProgress"));
            // Null fields are omitted, while an empty list is still written with count 0 and so
            // reads back as an empty list rather than null.
            if (CurrentTutorialId != null)
            {
                oprot.WriteFieldBegin(new TField("CurrentTutorialId", TType.String, 1));
                oprot.WriteString(CurrentTutorialId);
                oprot.WriteFieldEnd();
            }
            if (Progress != null)
            {
                oprot.WriteFieldBegin(new TField("Progress", TType.List, 2));
                oprot.WriteListBegin(new TList(TType.String, Progress.Count));
                foreach (string id in Progress)
                    oprot.WriteString(id);
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as MetaTutorialProgress;
            if (other == null) return false;
            // The id is compared with string ==, which is ordinal, and the lists are compared
            // through TCollections.Equals.
            return CurrentTutorialId == other.CurrentTutorialId && TCollections.Equals(Progress, other.Progress);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null id hashes like an empty one, so null and "" give the same hash even
                // though Equals tells them apart.
                return ((CurrentTutorialId ?? string.Empty).GetHashCode() * 397) ^ TCollections.GetHashCode(Progress);
            }
        }
    }
}
