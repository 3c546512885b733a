/*
 * Defines the mail record that is passed between players. It serializes as a Thrift struct with
 * field ids 1 to 9, and it can also be built from GameSparks message data. The subject, body and
 * date travel inside the message text as JSON, packed by MailToMessageString and unpacked by
 * CreateFromGSData. Dates are DateTime.ToBinary values, made by GetDateNow and turned back into
 * text by GetDateString. Read rejects any struct that lacks one of the seven required fields, and
 * Write emits To and ToPlayers only when they are non-null. Equals and GetHashCode cover the same
 * nine fields.
 */
using System;
using System.Collections.Generic;

using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using UnityGameBase.Core.Globalization;
using GameSparks.Core;
using Common.Unity.DistributeEntries;

namespace Common.Net.MailSystem
{
    [System.Serializable]
    public class Mail : TAbstractBase, TBase, IEntryDataObject
    {
        public string Subject;
        public string Message;
        public string MessageId;
        /// <summary>
        /// Optional single recipient (Thrift field 4), which Read does not require.
        /// </summary>
        public string To;
        public string From;
        public MailType Type;
        /// <summary>
        /// Encoded with DateTime.ToBinary and decoded by DateTime.FromBinary in GetDateString.
        /// </summary>
        public long Date;
        public bool AlreadyRead;
        /// <summary>
        /// Recipient player ids (Thrift field 9), optional and possibly null.
        /// </summary>
        public List<string> ToPlayers;

        public Mail()
        {
        }

        /// <summary>
        /// Leaves To and ToPlayers unset, so callers assign recipients afterwards.
        /// </summary>
        public Mail(string Subject, string Message, string MessageId, string From, MailType Type, long Date, bool AlreadyRead) : this()
        {
            this.Subject = Subject;
            this.Message = Message;
            this.MessageId = MessageId;
            this.From = From;
            this.Type = Type;
            this.Date = Date;
            this.AlreadyRead = AlreadyRead;
        }

        #region Gamesparks data contract
        /// <summary>
        /// Mails are keyed by their MessageId.
        /// </summary>
        public string EntryId
        {
            get { return MessageId; }
        }
        #endregion

        /// <summary>
        /// Packs subject, body and date into a JSON string under the keys "subject", "message" and
        /// "date", the same keys CreateFromGSData reads back.
        /// </summary>
        public static string MailToMessageString(string subj, string mess, long date)
        {
            var data = new GSData(new Dictionary<string, object>()
            {
                { "subject", subj },
                { "message", mess },
                { "date", date }
            });
            return data.JSON;
        }

        /// <summary>
        /// Reads the "message" text as JSON when it parses. When parsing gives null, the whole text
        /// becomes the body, the subject becomes "No Subject" and the date becomes the current
        /// time.
        /// </summary>
        public static Mail CreateFromGSData(GSData data, string localPlayerId)
        {
            string messageString = data.GetString("message");

            string subject = "No Subject";
            string message = messageString;
            long dateStamp = GetDateNow();

            GSObject messageObject = GSObject.FromJson(messageString);
            if (messageObject != null)
            {
                subject = messageObject.GetString("subject");
                message = messageObject.GetString("message");
                // A JSON body without a date keeps the current-time fallback.
                long? date = messageObject.GetLong("date");
                if (date.HasValue)
                {
                    dateStamp = date.Value;
                }
            }

            string messageId = data.GetString("messageId");
            string fromId = data.GetString("fromId");
            string toId = data.GetString("playerId");

            // GameSparks rows carry one recipient, "playerId", so the recipient list has exactly
            // one id.
            List<string> toIds = new List<string>() { toId };
            bool alreadyRead = false;
            MailType type = MailType.INCOMING;
            // A mail sent by the local player is filed as outgoing and already read, and every
            // other mail is incoming and unread.
            if (fromId == localPlayerId)
            {
                alreadyRead = true;
                type = MailType.OUTGOING;
            }

            return new Mail(subject, message, messageId, fromId, type, dateStamp, alreadyRead) { ToPlayers = toIds };
        }

        public static long GetDateNow()
        {
            // DateTime.Now already has Local kind, and ToBinary keeps that kind, so FromBinary
            // gives back local time.
            var now = DateTime.Now.ToLocalTime();
            long dateBinary = now.ToBinary();
            return dateBinary;
        }

        public string GetDateString()
        {
            return DateTime.FromBinary(Date).ToString();
        }

        /// <summary>
        /// Only Subject and Message are lowercased, so callers must pass search in lowercase for it
        /// to match, and both fields must be non-null.
        /// </summary>
        public bool EntryContains(string search)
        {
            bool contains = this.Subject.ToLower().Contains(search) ||
                this.Message.ToLower().Contains(search);
            return contains;
        }

        /// <summary>
        /// Resolves each recipient id to a friend's name, or to the localized unknown text when the
        /// id isn't a friend. For example, ids ["a","b"] where only "a" is a friend named Ann give
        /// "Ann, " followed by the unknown text. A null or empty list gives an empty string.
        /// </summary>
        public string GetToPlayerNames()
        {
            string unknown = new LString("mail_unknown").ToString();
            Net.Friends.FriendsCollection fc = Common.Net.CommonNetworking.Instance.LocalPlayer.Friends;

            string toString = string.Empty;
            for (int i = 0; ToPlayers != null && i < ToPlayers.Count; ++i)
            {
                string toId = ToPlayers[i];
                PlayerDetails fd = fc.GetFriendWithId(toId);

                string name = (fd != null) ? fd.Name : unknown;

                toString += name;
                if (i < ToPlayers.Count - 1)
                {
                    toString += ", ";
                }
            }

            return toString;
        }

        public static Mail CreateEmpty()
        {
            Mail m = new Mail();
            return m;
        }

        public Mail Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// Same as Copy, but also passes memoryConsumption by reference to Serializer.Clone.
        /// </summary>
        public Mail CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Reads fields until a Stop marker. An unknown id, or a known id with the wrong wire type,
        /// is skipped rather than failing. Seven fields set flags, and the checks after the loop
        /// throw INVALID_DATA if any of them was not read. To (id 4) and ToPlayers (id 9) are
        /// optional.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool isset_Subject = false;
            bool isset_Message = false;
            bool isset_MessageId = false;
            bool isset_From = false;
            bool isset_Type = false;
            bool isset_Date = false;
            bool isset_AlreadyRead = false;

            // This placeholder is replaced on every pass by ReadFieldBegin.
            TField field = new TField();

            iprot.ReadStructBegin();

            while (true)
            {
                // The Stop type marks the end of the struct's fields, as written by
                // WriteFieldStop.
                field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }

                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.String)
                        {
                            Subject = iprot.ReadString();
                            isset_Subject = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 2:
                        if (field.Type == TType.String)
                        {
                            Message = iprot.ReadString();
                            isset_Message = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 3:
                        if (field.Type == TType.String)
                        {
                            MessageId = iprot.ReadString();
                            isset_MessageId = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 4:
                        if (field.Type == TType.String)
                        {
                            To = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 5:
                        if (field.Type == TType.String)
                        {
                            From = iprot.ReadString();
                            isset_From = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 6:
                        if (field.Type == TType.I32)
                        {
                            Type = (MailType)iprot.ReadI32();
                            isset_Type = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 7:
                        if (field.Type == TType.I64)
                        {
                            Date = iprot.ReadI64();
                            isset_Date = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 8:
                        if (field.Type == TType.Bool)
                        {
                            AlreadyRead = iprot.ReadBool();
                            isset_AlreadyRead = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;

                    case 9:
                        if (field.Type == TType.List)
                        {
                            {
                                // A list field replaces any existing ToPlayers rather than adding
                                // to it.
                                ToPlayers = new List<string>();
                                TList _list24 = iprot.ReadListBegin();
                                for (int _i25 = 0; _i25 < _list24.Count; ++_i25)
                                {
                                    string _elem26 = null;
                                    _elem26 = iprot.ReadString();
                                    ToPlayers.Add(_elem26);
                                }
                                iprot.ReadListEnd();
                            }
                        }
                        else
                        {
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

            // The required fields are checked only after the whole struct is consumed, so the
            // protocol stays aligned even when this throws.
            if (!isset_Subject)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Message)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_MessageId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_From)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Type)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Date)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_AlreadyRead)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Writes the fields in id order under the same ids and types that Read expects. The
        /// optional To and ToPlayers are left out when null, matching Read's lack of a required
        /// flag for them. The final field stop ends Read's loop.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("Mail");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "Subject";
            field.Type = TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Subject);
            oprot.WriteFieldEnd();
            field.Name = "Message";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Message);
            oprot.WriteFieldEnd();
            field.Name = "MessageId";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(MessageId);
            oprot.WriteFieldEnd();
            if (To != null)
            {
                field.Name = "To";
                field.Type = TType.String;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(To);
                oprot.WriteFieldEnd();
            }
            field.Name = "From";
            field.Type = TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(From);
            oprot.WriteFieldEnd();
            field.Name = "Type";
            field.Type = TType.I32;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Type);
            oprot.WriteFieldEnd();
            field.Name = "Date";
            field.Type = TType.I64;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(Date);
            oprot.WriteFieldEnd();
            field.Name = "AlreadyRead";
            field.Type = TType.Bool;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(AlreadyRead);
            oprot.WriteFieldEnd();
            if (ToPlayers != null)
            {
                field.Name = "ToPlayers";
                field.Type = TType.List;
                field.ID = 9;
                oprot.WriteFieldBegin(field);
                {
                    // The list header records the element type and count so Read knows how many
                    // strings follow.
                    oprot.WriteListBegin(new TList(TType.String, ToPlayers.Count));
                    foreach (string _iter31 in ToPlayers)
                    {
                        oprot.WriteString(_iter31);
                    }
                    oprot.WriteListEnd();
                }
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Compares every serialized field, using TCollections.Equals for ToPlayers rather than
        /// reference equality on the list.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as Mail;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return System.Object.Equals(Subject, other.Subject)
                && System.Object.Equals(Message, other.Message)
                && System.Object.Equals(MessageId, other.MessageId)
                && System.Object.Equals(To, other.To)
                && System.Object.Equals(From, other.From)
                && System.Object.Equals(Type, other.Type)
                && System.Object.Equals(Date, other.Date)
                && System.Object.Equals(AlreadyRead, other.AlreadyRead)
                && TCollections.Equals(ToPlayers, other.ToPlayers);
        }

        /// <summary>
        /// Mixes the same nine fields as Equals by multiplying by 397 and XORing, with overflow
        /// allowed inside unchecked. Only the optional To and ToPlayers are null-guarded, so the
        /// required strings must be non-null here.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            unchecked
            {
                hashcode = (hashcode * 397) ^ (Subject.GetHashCode());
                hashcode = (hashcode * 397) ^ (Message.GetHashCode());
                hashcode = (hashcode * 397) ^ (MessageId.GetHashCode());
                hashcode = (hashcode * 397) ^ (To == null ? 0 : To.GetHashCode());
                hashcode = (hashcode * 397) ^ (From.GetHashCode());
                hashcode = (hashcode * 397) ^ (Type.GetHashCode());
                hashcode = (hashcode * 397) ^ (Date.GetHashCode());
                hashcode = (hashcode * 397) ^ (AlreadyRead.GetHashCode());
                hashcode = (hashcode * 397) ^ ((ToPlayers == null) ? 0 : TCollections.GetHashCode(ToPlayers));
            }
            return hashcode;
        }

        /// <summary>
        /// Appends To and ToPlayers only when set, mirroring Write.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder __sb = new System.Text.StringBuilder("Mail(");
            __sb.Append(", Subject: "); __sb.Append(Subject);
            __sb.Append(", Message: "); __sb.Append(Message);
            __sb.Append(", MessageId: "); __sb.Append(MessageId);
            if (To != null)
            {
                __sb.Append(", To: ");
                __sb.Append(To);
            }
            __sb.Append(", From: "); __sb.Append(From);
            __sb.Append(", Type: "); __sb.Append(Type);
            __sb.Append(", Date: "); __sb.Append(Date);
            __sb.Append(", AlreadyRead: "); __sb.Append(AlreadyRead);
            if (ToPlayers != null)
            {
                __sb.Append(", ToPlayers: "); __sb.Append(this.ToPlayers);
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
