/*
 * Serializable record of how the player logged in, the player's details, and an optional email,
 * read and written by hand with the Thrift protocol. On the wire field 1 is AuthType as i32, field
 * 2 is Details as a struct, and field 3 is Email as a string, written only when set.
 * CreateAuthenticationBase turns a loaded record back into the matching login strategy, and Copy
 * clones through the Thrift serializer.
 */
using System;
using System.Text;
using Thrift.Protocol;

namespace Common.Net
{
    /// <summary>
    /// Structure to serialize and save necessary authentication information.
    /// </summary>
    [global::System.Serializable]
    public class AuthenticationDetails : TAbstractBase, TBase
    {
        /// <summary>
        /// Indicates how the player has authenticated.
        /// </summary>
        public AuthenticationType AuthType;

        /// <summary>
        /// The players known information, like name, email etc. 
        /// </summary>
        public PlayerDetails Details;

        /// <summary>
        /// The email address. Only set, if logged in with email.
        /// </summary>
        public string Email;

        public AuthenticationDetails()
        {
        }

        /// <summary>
        /// Instantiate the information, by using an existing authentication.
        /// </summary>
        public AuthenticationDetails(AuthenticationType AuthType, PlayerDetails Details)
            : this()
        {
            this.AuthType = AuthType;
            this.Details = Details;
        }

        /// <summary>
        /// Credentials gets the stored Email and Device gets a device strategy; every other value,
        /// including none, invalid or an undeclared number, falls back to AuthenticationNone.
        /// </summary>
        public AuthenticationBase CreateAuthenticationBase()
        {
            AuthenticationBase auth;
            switch (AuthType)
            {
                case AuthenticationType.Credentials:
                    auth = new AuthenticationCredentials(Email);
                    break;
                case AuthenticationType.Device:
                    auth = new AuthenticationDevice();
                    break;
                default:
                    auth = new AuthenticationNone();
                    break;
            }

            return auth;
        }

        /// <summary>
        /// Details is filled because Write and GetHashCode call into it without a null check.
        /// </summary>
        public static AuthenticationDetails CreateEmpty()
        {
            return new AuthenticationDetails()
            {
                Details = PlayerDetails.CreateEmpty()
            };
        }

        public AuthenticationDetails Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public AuthenticationDetails CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fields are read until a Stop marker. Unknown IDs, or a known ID with the wrong type, are
        /// skipped, so extra fields do not break loading. Email is optional, but a record missing
        /// AuthType or Details throws TProtocolException with INVALID_DATA after the whole struct
        /// has been consumed.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool isSetAuthType = false;
            bool isSetDetails = false;
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32)
                        {
                            // The cast is unchecked, so any stored integer becomes an
                            // AuthenticationType; CreateAuthenticationBase maps unrecognised
                            // values to AuthenticationNone.
                            AuthType = (AuthenticationType)iprot.ReadI32();
                            isSetAuthType = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Struct)
                        {
                            Details = new PlayerDetails();
                            Details.Read(iprot);
                            isSetDetails = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.String)
                        {
                            Email = iprot.ReadString();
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
            if (!isSetAuthType)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isSetDetails)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Details is written unconditionally and must be non-null. Email is omitted when null,
        /// which Read accepts because field 3 is optional.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct structure = new TStruct("AuthenticationDetails");
            oprot.WriteStructBegin(structure);
            TField field = new TField();
            field.Name = "AuthType";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)AuthType);
            oprot.WriteFieldEnd();
            field.Name = "Details";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            Details.Write(oprot);
            oprot.WriteFieldEnd();
            if (Email != null)
            {
                field.Name = "email";
                field.Type = TType.String;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(Email);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Uses static object.Equals for each field, so two records with null Details or null Email
        /// compare equal on that field.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as AuthenticationDetails;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(AuthType, other.AuthType)
                && Equals(Details, other.Details)
                && Equals(Email, other.Email);
        }

        /// <summary>
        /// Requires non-null Details. Each step multiplies by 397 and XORs the next field, with
        /// overflow wrapping: the result is ((AuthType.GetHashCode() * 397) ^
        /// Details.GetHashCode()) * 397 ^ emailHash, where a null Email counts as 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ AuthType.GetHashCode();
            hashcode = (hashcode * 397) ^ Details.GetHashCode();
            hashcode = (hashcode * 397) ^ (Email == null ? 0 : Email.GetHashCode());
            return hashcode;
        }

        public override string ToString()
        {
            var builder = new StringBuilder("AuthenticationDetails(");
            builder.Append(", AuthType: ");
            builder.Append(AuthType);
            builder.Append(", Details: ");
            builder.Append(Details == null ? "<null>" : Details.ToString());
            // Email is printed only when set, matching Write's optional field.
            if (Email != null)
            {
                builder.Append(", Email: ");
                builder.Append(Email);
            }
            builder.Append(")");
            return builder.ToString();
        }
    }
}
