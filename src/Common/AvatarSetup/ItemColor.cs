/*
 * Describes a colour that can be applied to avatar items: its hex value, the item categories it is
 * offered for, its lock state and its price. CreateItemColor builds one from a GameSparks
 * catalogue entry, HexToColor turns the stored hex string into a Unity Color, and Read and Write
 * exchange all seven fields as required Thrift fields with ids 1 to 7. Item resolves its Color
 * against lists of these objects and nests one in its own Thrift struct. Equals and GetHashCode
 * cover the same seven fields, and GetHashCode expects Id, Name, HexColor and LockedReason to be
 * non-null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Common.Net;
using GameSparks.Core;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Utilities;
using UnityEngine;

namespace Common.AvatarSetup
{

    [Serializable]
    public class ItemColor : TAbstractBase, TBase
    {
        /// <summary>
        /// Key that Item colour ids are matched against; required Thrift field 1.
        /// </summary>
        public string Id;

        public string Name;

        /// <summary>
        /// Categories this colour may be used with; Write reads its Count, so it must be non-null
        /// before serializing.
        /// </summary>
        public List<Categories> AvailableForCategories;

        /// <summary>
        /// Six hex digits RRGGBB, optionally followed by AA, with an optional 0x or # prefix;
        /// parsed by HexToColor on each GetColor call.
        /// </summary>
        public string HexColor;

        public bool IsLocked;

        public string LockedReason;

        /// <summary>
        /// -1 when the catalogue entry has no Price.
        /// </summary>
        public int Price;

        public ItemColor()
        {
        }

        /// <summary>
        /// Assigns each argument as given; the category list reference is stored, not copied, so
        /// later changes to it show through.
        /// </summary>
        public ItemColor(string Id, string Name, List<Categories> AvailableForCategories, string HexColor, bool IsLocked, string LockedReason, int Price) : this()
        {
            this.Id = Id;
            this.Name = Name;
            this.AvailableForCategories = AvailableForCategories;
            this.HexColor = HexColor;
            this.IsLocked = IsLocked;
            this.LockedReason = LockedReason;
            this.Price = Price;
        }

        /// <summary>
        /// Parses HexColor on every call without caching; a malformed or too short value throws
        /// from HexToColor.
        /// </summary>
        public Color GetColor()
        {
            return HexToColor(HexColor);
        }

        /// <summary>
        /// Returns null when ID is empty. itemDef and equipDef are dereferenced without checks, so
        /// both must be present; the colour falls back to black "000000" and LockedReason stays
        /// empty unless isLocked is true.
        /// </summary>
        public static ItemColor CreateItemColor(GSData json)
        {
            var itemColor = new ItemColor();
            itemColor.Id = json.GetString("ID");

            if (string.IsNullOrEmpty(itemColor.Id))
            {
                return null;
            }
            itemColor.Price = json.GetInt("Price") ?? -1;

            var colorItem = json.GetGSData("itemDef");
            itemColor.Name = colorItem.GetString("displayName");

            itemColor.AvailableForCategories = new List<Categories>();
            var colorCategoryDetails = colorItem.GetStringList("colorCategories");

            foreach (var category in colorCategoryDetails)
            {
                // Each colorCategories string must be a Categories name or number, otherwise
                // Enum.Parse throws and the whole colour fails to build; the int round-trip leaves
                // the value unchanged.
                var parsedCategory = (Categories)(int)Enum.Parse(typeof(Categories), category);
                itemColor.AvailableForCategories.Add(parsedCategory);
            }

            itemColor.HexColor = "000000";
            if (colorItem.ContainsKey("colorValue"))
            {
                itemColor.HexColor = colorItem.GetString("colorValue");
            }

            var equipmentDef = json.GetGSData("equipDef");
            // An absent isLocked flag counts as unlocked.
            itemColor.IsLocked = equipmentDef.GetBoolean("isLocked") ?? false;
            itemColor.LockedReason = string.Empty;
            if (itemColor.IsLocked)
            {
                itemColor.LockedReason = equipmentDef.GetString("lockedReason");
            }

            return itemColor;

        }

        /// <summary>
        /// Example: "#FF8000" strips to "FF8000" and gives r=255, g=128, b=0 with alpha 255, while
        /// "FF800080" also sets alpha to 128. Null becomes white with an error log; fewer than six
        /// hex digits make Substring throw, and any length other than eight leaves alpha at 255.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            if (hex == null)
            {
                hex = "FFFFFF";
                Debug.LogError("Item has no Color ( HexColor == null )");
            }
            // Replace removes every occurrence of "0x" or "#", not only a leading prefix.
            hex = hex.Replace("0x", string.Empty);
            hex = hex.Replace("#", string.Empty);
            byte a = 255;
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            if (hex.Length == 8)
            {
                a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            }
            return new Color32(r, g, b, a);
        }

        #region TBase

        /// <summary>
        /// Unlike the parameterless constructor, returns a non-null empty category list so Write
        /// can take its Count.
        /// </summary>
        public static ItemColor CreateEmpty()
        {
            var itemColor = new ItemColor();

            itemColor.AvailableForCategories = new List<Categories>();

            return itemColor;
        }

        public ItemColor Copy()
        {
            return Serializer.Clone(this);
        }

        public ItemColor CopyMeasured(ref int memoryConsumption)
        {
            return Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// All seven fields are required: once ReadStructEnd has run, any field that never arrived,
        /// including one skipped for having the wrong wire type, throws an InvalidData
        /// TProtocolException.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool Idvalid = false;
            bool Namevalid = false;
            bool AvailableForCategoriesvalid = false;
            bool HexColorvalid = false;
            bool IsLockedvalid = false;
            bool LockedReasonvalid = false;
            bool Pricevalid = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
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
                            this.Id = iprot.ReadString();
                            Idvalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }

                        break;
                    case 2:
                        if (field.Type == TType.String)
                        {
                            this.Name = iprot.ReadString();
                            Namevalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.List)
                        {
                            {
                                // A new list replaces any earlier one; elements are raw I32 values
                                // cast to Categories without a range check.
                                this.AvailableForCategories = new List<Categories>();
                                TList _list16 = iprot.ReadListBegin();
                                for (int _i17 = 0; _i17 < _list16.Count; ++_i17)
                                {
                                    Categories _elem18;
                                    _elem18 = (Categories)iprot.ReadI32();
                                    this.AvailableForCategories.Add(_elem18);
                                }
                                iprot.ReadListEnd();
                            }
                            AvailableForCategoriesvalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.String)
                        {
                            this.HexColor = iprot.ReadString();
                            HexColorvalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.Bool)
                        {
                            this.IsLocked = iprot.ReadBool();
                            IsLockedvalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.String)
                        {
                            this.LockedReason = iprot.ReadString();
                            LockedReasonvalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.I32)
                        {
                            this.Price = iprot.ReadI32();
                            Pricevalid = true;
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
            if (!Idvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!Namevalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!AvailableForCategoriesvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!HexColorvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!IsLockedvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!LockedReasonvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!Pricevalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Writes all seven fields unconditionally in id order 1 to 7, then the Stop marker; the
        /// list is written as an I32 list of the enum values.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("ItemColor");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "Id";
            field.Type = TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Id);
            oprot.WriteFieldEnd();
            field.Name = "Name";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Name);
            oprot.WriteFieldEnd();
            field.Name = "AvailableForCategories";
            field.Type = TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.I32, AvailableForCategories.Count));
                foreach (Categories _iter19 in AvailableForCategories)
                {
                    oprot.WriteI32((int)_iter19);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "HexColor";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(HexColor);
            oprot.WriteFieldEnd();
            field.Name = "IsLocked";
            field.Type = TType.Bool;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(IsLocked);
            oprot.WriteFieldEnd();
            field.Name = "LockedReason";
            field.Type = TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(LockedReason);
            oprot.WriteFieldEnd();
            field.Name = "Price";
            field.Type = TType.I32;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Price);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Value equality on all seven fields; the category list is compared through
        /// TCollections.Equals, and a null field equals only another null.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as ItemColor;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(Id, other.Id)
                   && System.Object.Equals(Name, other.Name)
                   && TCollections.Equals(AvailableForCategories, other.AvailableForCategories)
                   && System.Object.Equals(HexColor, other.HexColor)
                   && System.Object.Equals(IsLocked, other.IsLocked)
                   && System.Object.Equals(LockedReason, other.LockedReason)
                   && System.Object.Equals(Price, other.Price);
        }

        /// <summary>
        /// Same 397-multiply XOR scheme as Item, wrapping on overflow: an Id hash of 2 gives 2, and
        /// a Name hash of 5 then gives 2*397 ^ 5 = 794 ^ 5 = 799. Id, Name, HexColor, LockedReason
        /// and the list are used without null checks.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            unchecked
            {
                hashcode = (hashcode * 397) ^ (Id.GetHashCode());
                hashcode = (hashcode * 397) ^ (Name.GetHashCode());
                hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(AvailableForCategories));
                hashcode = (hashcode * 397) ^ (HexColor.GetHashCode());
                hashcode = (hashcode * 397) ^ (IsLocked.GetHashCode());
                hashcode = (hashcode * 397) ^ (LockedReason.GetHashCode());
                hashcode = (hashcode * 397) ^ (Price.GetHashCode());
            }
            return hashcode;
        }

        /// <summary>
        /// Prints every field unconditionally, in the same order Write emits them.
        /// </summary>
        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("ItemColor(");
            __sb.Append(", Id: ");
            __sb.Append(Id);
            __sb.Append(", Name: ");
            __sb.Append(Name);
            __sb.Append(", AvailableForCategories: ");
            __sb.Append(AvailableForCategories);
            __sb.Append(", HexColor: ");
            __sb.Append(HexColor);
            __sb.Append(", IsLocked: ");
            __sb.Append(IsLocked);
            __sb.Append(", LockedReason: ");
            __sb.Append(LockedReason);
            __sb.Append(", Price: ");
            __sb.Append(Price);
            __sb.Append(")");
            return __sb.ToString();
        }

        #endregion
    }
}
