/*
 * Reads and writes a list of player details in the Thrift struct format, handing each element to
 * PlayerDetails.Read or Write on the same protocol. The list travels as field 1 and is the only
 * field written.
 */
using System.Collections.Generic;
using Thrift.Protocol;

namespace Common.Net
{
    /// <summary>
    /// The AI players' details as the server gave them, saved on this machine by AiPlayerCollectionSerializer.
    /// </summary>
    public class AiPlayerCollection : TAbstractBase, TBase
    {
        public List<PlayerDetails> AiPlayerTemplates = new List<PlayerDetails>();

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
                if (field.ID == 1 && field.Type == TType.List)
                {
                    // A fresh list replaces whatever was held, so a second field 1 in the stream
                    // overwrites the first instead of appending to it.
                    AiPlayerTemplates = new List<PlayerDetails>();
                    TList list = iprot.ReadListBegin();
                    for (int i = 0; i < list.Count; i++)
                    {
                        PlayerDetails details = new PlayerDetails();
                        details.Read(iprot);
                        AiPlayerTemplates.Add(details);
                    }
                    iprot.ReadListEnd();
                }
                else
                {
                    // Skipping consumes the value and keeps the stream aligned, so unknown fields,
                    // or field 1 with a type other than list, are ignored rather than breaking the
                    // read.
                    TProtocolUtil.Skip(iprot, field.Type);
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        public void Write(TProtocol oprot)
        {
            oprot.WriteStructBegin(new TStruct("AiPlayerCollection"));
            // With a null list only the stop marker is written; reading that into a new instance
            // leaves the initial empty list.
            if (AiPlayerTemplates != null)
            {
                TField field = new TField();
                field.Name = "AiPlayerTemplates";
                field.Type = TType.List;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                // The header declares the element type and count; the count must match the number
                // of details written below.
                oprot.WriteListBegin(new TList(TType.Struct, AiPlayerTemplates.Count));
                foreach (PlayerDetails details in AiPlayerTemplates)
                {
                    details.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }
    }
}
