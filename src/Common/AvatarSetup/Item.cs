/*
 * Represents one avatar equipment item and builds it from several sources: a GameSparks listing of
 * equipped items (CreateAvatarItemsFromGSData), a catalogue entry paired with a list of known
 * colours (CreateItem), plain arguments, or a Thrift stream through Read. The equipped-items
 * factory and the ownership and equip checks consult CommonNetworking.Instance.LocalPlayer, so the
 * local player and its avatar content must exist before they run. Write and Read exchange Id,
 * Category and Url3Dmodel as required Thrift fields and eight others as optional ones, and Equals,
 * GetHashCode and ToString cover those same eleven fields. The icon Sprite can arrive later
 * through SetSprite, which raises ItemUpdatedEvent so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using Bundles;
using Common.Net;
using UnityEngine;
using GameSparks.Core;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;
using UnityGameBase;

namespace Common.AvatarSetup
{

    /// <summary>
    /// IsLocked, LockedReason, Sprite, Price and SetCollectionId have private setters, are filled
    /// by the factories, SetSprite or CopyWithLocalProperties, and take no part in Write, Read,
    /// Equals or GetHashCode.
    /// </summary>
    [Serializable]
    public class Item : TAbstractBase, TBase
    {
        /// <summary>
        /// Raised by SetSprite after the Sprite is assigned; handlers receive no arguments, so they
        /// must keep a reference to the item they subscribed to.
        /// </summary>
        public event Action ItemUpdatedEvent;

        /// <summary>
        /// Required Thrift field 2; Write, Equals and GetHashCode use it without a null check, so
        /// it must be set before any of them runs.
        /// </summary>
        public string Id;

        public string Name;

        public string Description;

        /// <summary>
        /// Required Thrift field 5, written as its int value; when CreateAvatarItemsFromGSData
        /// cannot parse the category key it leaves this at the enum's default value.
        /// </summary>
        public Categories Category;

        /// <summary>
        /// Set from the catalogue's isLocked flag in CreateItem, false when the flag is absent;
        /// LockedReason is read from the JSON only when this is true.
        /// </summary>
        public bool IsLocked { get; private set; }
        public string LockedReason { get; private set; }

        /// <summary>
        /// Set once the item's icon has been loaded
        /// </summary>
        public Sprite Sprite { get; private set; }

        /// <summary>
        /// Carried over by CopyWithLocalProperties but never written by Write or compared by
        /// Equals.
        /// </summary>
        public int Price { get; private set; }

        /// <summary>
        /// Nullable so Write can omit Thrift field 6 when unset; CreateItem(GSData, ...) always
        /// stores a value, defaulting to false when consumable is missing.
        /// </summary>
        public bool? Consumable;

        /// <summary>
        /// Required Thrift field 7; ItemSpriteLoader also uses it as the bundle path and derives
        /// the icon asset name from its last path segment.
        /// </summary>
        public string Url3Dmodel;

        public string Url2Dsprite;

        /// <summary>
        /// Starts null, in which case Write omits field 10; both GSData factories replace it and
        /// fall back to ItemsSex.Both.
        /// </summary>
        public ItemsSex? ForSex = null;

        /// <summary>
        /// Resolved from a colour id against a colour list by the factories; stays null when no
        /// ItemColor with that id is found.
        /// </summary>
        public ItemColor Color;

        public string DefaultHexColor;

        /// <summary>
        /// Set by CreateAvatarItemsFromGSData and Read; CreateItem(GSData, ...) resolves Color from
        /// the JSON colour id but leaves this field unset.
        /// </summary>
        public string ColorId;

        /// <summary>
        /// Empty string, not null, when the catalogue definition has no setCollection key.
        /// </summary>
        public string SetCollectionId { get; private set; }

        public Item()
        {
        }

        /// <summary>
        /// Takes exactly the three fields that Read requires, so an item built this way can be
        /// written and read back.
        /// </summary>
        public Item(string Id, Categories Category, string Url3Dmodel) : this()
        {
            this.Id = Id;
            this.Category = Category;
            this.Url3Dmodel = Url3Dmodel;
        }


        /// <summary>
        /// Each property name under key is taken as a Categories name and its value must carry
        /// itemId and url3d, optionally colorId. A missing key, null object or null BaseData gives
        /// an empty list, never null.
        /// </summary>
        public static List<Item> CreateAvatarItemsFromGSData(GSData json, string key = "equipmentItems")
        {
            var equipmentItems = new List<Item>();
            if (json.ContainsKey(key)) {

                var avatarContent = json.GetGSData(key);
                if ((avatarContent != null) && (avatarContent.BaseData != null)) {
                    foreach (string jsonKey in avatarContent.BaseData.Keys) {
                        var avatarItemData = avatarContent.GetGSData(jsonKey);

                        var equipItem = new Item();

                        // Entries without an itemId are dropped silently rather than reported.
                        equipItem.Id = avatarItemData.GetString("itemId");
                        if (string.IsNullOrEmpty(equipItem.Id)) {
                            continue;
                        }

                        // A key that is not a Categories name is logged and the entry is kept with
                        // the default Category instead of being dropped.
                        try {

                            equipItem.Category = (Categories) Enum.Parse(typeof (Categories), jsonKey);

                        }
                        catch (ArgumentException e) {
                            Debug.LogException(e);
                            Debug.LogErrorFormat("Unknown Category: {0}", jsonKey);
                        }
                        equipItem.Url3Dmodel = avatarItemData.GetString("url3d");

                        // The url3d check runs after category parsing, so an entry with an unknown
                        // category and no url3d still logs before it is skipped.
                        if (string.IsNullOrEmpty(equipItem.Url3Dmodel)) {
                            continue;
                        }
                        // Colour and sex are looked up in the local player's avatar content, so
                        // CommonNetworking.Instance.LocalPlayer must be set before this factory
                        // runs.
                        equipItem.ColorId = avatarItemData.GetString("colorId");

                        //equip Color by Id!!
                        equipItem.Color =
                            CommonNetworking.Instance.LocalPlayer.AvatarContent.GetColorById(equipItem.ColorId);

                        // get sex info from the avatar content
                        var customizationItem = CommonNetworking.Instance.LocalPlayer.AvatarContent.GetItemById(equipItem.Id);

                        // The sex restriction is copied from the matching catalogue item; an item
                        // the avatar content does not know is treated as usable by both.
                        if (customizationItem != null) {
                            equipItem.ForSex = customizationItem.ForSex;
                        }
                        else {
                            equipItem.ForSex = ItemsSex.Both;
                        }

                        equipmentItems.Add(equipItem);
                    }
                } 
            }
            return equipmentItems;

        }

        /// <summary>
        /// Returns null when ID is empty, itemDef is missing, or category is not a Categories
        /// member name; colors supplies the ItemColor instances that colour ids are matched
        /// against.
        /// </summary>
        public static Item CreateItem(GSData json, List<ItemColor> colors)
        {
            var itemDefinition = json.GetGSData("itemDef");

            var item = new Item();

            item.Id = json.GetString("ID");
            if (string.IsNullOrEmpty(item.Id) || itemDefinition == null) {
                return null;
            }
            string categoryString = itemDefinition.GetString("category");
            // Enum.IsDefined with a string matches member names only and case-sensitively, so a
            // numeric or differently cased category rejects the item here instead of reaching
            // Enum.Parse.
            if (!string.IsNullOrEmpty(categoryString) && Enum.IsDefined(typeof (Categories), categoryString))
            {
                var catInt = (Categories)Enum.Parse(typeof(Categories), categoryString);
                item.Category = catInt;
            }
            else
            {
                //Can't create item without category
                return null;
            }

            // The entry's own colorId wins over the definition's defaultColor: with colorId "c2"
            // and defaultColor "c1", "c2" is looked up; with neither present Color stays null.
            string colorId = json.GetString("colorId");
            if (colorId == null) {
                colorId = itemDefinition.GetString("defaultColor");
            }

            if (colorId != null) {
				// Find returns null when no colour has this Id, leaving Color null; colors is only
				// touched when some colour id was found.
				item.Color = colors.Find(col => col.Id == colorId);
			}


            item.Url3Dmodel = itemDefinition.GetString("url3d");
            item.Description = itemDefinition.GetString("description");
            item.Name = itemDefinition.GetString("displayName");
            item.Url2Dsprite = itemDefinition.GetString("url2d");

            // GetBoolean returns a nullable bool, so an absent flag counts as unlocked.
            item.IsLocked = json.GetBoolean("isLocked") ?? false;

            if (item.IsLocked)
            {
                item.LockedReason = json.GetString("lockedReason");
            }

            item.ForSex = ItemsSex.Both;
            // Without a sex value the item stays ItemsSex.Both; a value that is not an ItemsSex
            // name makes Enum.Parse throw ArgumentException, which this method does not catch.
            var sexString = itemDefinition.GetString("sex");
            if (!string.IsNullOrEmpty(sexString))
            {
                item.ForSex = (ItemsSex)Enum.Parse(typeof(ItemsSex), sexString);
            }
            item.Consumable = json.GetBoolean("consumable") ?? false;

            if (itemDefinition.ContainsKey("setCollection"))
            {
                item.SetCollectionId = itemDefinition.GetString("setCollection");
            }
            else
            {
                item.SetCollectionId = string.Empty;
            }

            return item;
        }


        /// <summary>
        /// Builds an item with its Sprite already set; Url3Dmodel, Color and ForSex stay null, and
        /// no ItemUpdatedEvent is raised because the Sprite is assigned directly.
        /// </summary>
        public static Item CreateItem(string id, Categories category, string name, string description, Sprite sprite, bool consumable = false)
        {
            return new Item
                   {
                       Id = id,
                       Description = description,
                       Name = name,
                       Category = category,
                       Consumable = consumable,
                       Sprite = sprite
                   };
        }

        #region Locally overridden properties

        /// <summary>
        /// Returns a copy of the Item including all of its properties
        /// </summary>
        /// <returns></returns>
        public Item CopyWithLocalProperties()
        {
            // Member-by-member copy: Color and Sprite references are shared with the original and
            // handlers on ItemUpdatedEvent are not carried over. It includes Price, IsLocked,
            // LockedReason, SetCollectionId and Sprite, which Write does not serialize.
            return new Item(Id, Category, Url3Dmodel)
                   {
                       Color = Color,
                       ColorId = ColorId,
                       Consumable = Consumable,
                       DefaultHexColor = DefaultHexColor,
                       Description = Description,
                       ForSex = ForSex,
                       IsLocked = IsLocked,
                       LockedReason = LockedReason,
                       Name = Name,
                       Price = Price,
                       SetCollectionId = SetCollectionId,
                       Sprite = Sprite,
                       Url2Dsprite = Url2Dsprite,
                       Url3Dmodel = Url3Dmodel
                   };
        }

        public bool IsOwnedByLocalPlayer()
        {
            // False when the local player's Details are not loaded yet; otherwise membership of Id
            // in OwnedItemIds decides.
            var localPlayer = CommonNetworking.Instance.LocalPlayer.Details;
            var result = localPlayer != null && localPlayer.OwnedItemIds.Contains(Id);
            return result;
        }

        public bool IsEquippedByLocalPlayer()
        {
            // Equip state comes from the local player's AvatarData keyed by Id, not from any field
            // of this item.
            var localPlayer = CommonNetworking.Instance.LocalPlayer.Details;
            var result = localPlayer != null && localPlayer.AvatarData.IsItemEquipped(Id);
            return result;
        }

        #endregion Locally overridden properties

        /// <summary>
        /// Sets the Sprite and notifies listeners
        /// </summary>
        /// <param name="sp"></param>
        public void SetSprite(Sprite sp)
        {
            // The Sprite is assigned before the event fires so handlers read the new value; the
            // null check skips raising when nobody has subscribed.
            this.Sprite = sp;

            if (this.ItemUpdatedEvent != null) {
                this.ItemUpdatedEvent();
            }

        }


        #region TBase


        /// <summary>
        /// Every field is left at its default, so Id, Category and Url3Dmodel must be filled before
        /// Write or GetHashCode.
        /// </summary>
        public static Item CreateEmpty()
        {
            var item = new Item();
            return item;
        }

        public Item Copy()
        {
            return Serializer.Clone(this);
        }

        public Item CopyMeasured(ref int memoryConsumption)
        {
            return Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fields may arrive in any order until Stop; a field with an unexpected wire type or
        /// unknown id is skipped. Price, lock state, Sprite and SetCollectionId are never read.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool Idvalid = false;
            bool Categoryvalid = false;
            bool Url3Dmodelvalid = false;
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
                    case 2:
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
                    case 3:
                        if (field.Type == TType.String)
                        {
                            this.Name = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.String)
                        {
                            this.Description = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.I32)
                        {
                            // The int is cast without a range check, so an unknown number becomes
                            // an undefined Categories value rather than an error.
                            this.Category = (Categories)iprot.ReadI32();
                            Categoryvalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.Bool)
                        {
                            this.Consumable = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.String)
                        {
                            this.Url3Dmodel = iprot.ReadString();
                            Url3Dmodelvalid = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.String)
                        {
                            this.Url2Dsprite = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.I32)
                        {
                            this.ForSex = (ItemsSex)iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.Struct)
                        {
                            // A new ItemColor is allocated for each read, so a colour object
                            // shared with other items is not overwritten.
                            this.Color = new ItemColor();
                            this.Color.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 12:
                        if (field.Type == TType.String)
                        {
                            this.DefaultHexColor = iprot.ReadString();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 13:
                        if (field.Type == TType.String)
                        {
                            this.ColorId = iprot.ReadString();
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
            // The required-field checks run after ReadStructEnd, so the whole struct is consumed
            // before an InvalidData TProtocolException is thrown for a missing Id, Category or
            // Url3Dmodel.
            if (!Idvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!Categoryvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!Url3Dmodelvalid)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Id, Category and Url3Dmodel are written unconditionally and each optional field only
        /// when non-null, followed by a Stop marker; one TField instance is reused for every
        /// header.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("Item");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "Id";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Id);
            oprot.WriteFieldEnd();
            if (Name != null)
            {
                field.Name = "Name";
                field.Type = TType.String;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(Name);
                oprot.WriteFieldEnd();
            }
            if (Description != null)
            {
                field.Name = "Description";
                field.Type = TType.String;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(Description);
                oprot.WriteFieldEnd();
            }
            field.Name = "Category";
            field.Type = TType.I32;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Category);
            oprot.WriteFieldEnd();
            if (Consumable != null)
            {
                field.Name = "Consumable";
                field.Type = TType.Bool;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)Consumable);
                oprot.WriteFieldEnd();
            }
            field.Name = "Url3Dmodel";
            field.Type = TType.String;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Url3Dmodel);
            oprot.WriteFieldEnd();
            if (Url2Dsprite != null)
            {
                field.Name = "Url2Dsprite";
                field.Type = TType.String;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(Url2Dsprite);
                oprot.WriteFieldEnd();
            }
            if (ForSex != null)
            {
                field.Name = "ForSex";
                field.Type = TType.I32;
                field.ID = 10;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)ForSex);
                oprot.WriteFieldEnd();
            }
            // Color is written as a nested struct through ItemColor.Write, which Read mirrors in
            // its case 11.
            if (Color != null)
            {
                field.Name = "Color";
                field.Type = TType.Struct;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                this.Color.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (DefaultHexColor != null)
            {
                field.Name = "DefaultHexColor";
                field.Type = TType.String;
                field.ID = 12;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(DefaultHexColor);
                oprot.WriteFieldEnd();
            }
            if (ColorId != null)
            {
                field.Name = "ColorId";
                field.Type = TType.String;
                field.ID = 13;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(ColorId);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Compares the same eleven fields Write serializes, so two items differing only in Price,
        /// lock state, SetCollectionId or Sprite are equal.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as Item;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Object.Equals treats two nulls as equal, and Color is compared through
            // ItemColor.Equals, which checks its values rather than references.
            return System.Object.Equals(Id, other.Id)
                   && ((Name == null && other.Name == null) || (Name != null && System.Object.Equals(Name, other.Name)))
                   && ((Description == null && other.Description == null) || (Description != null && System.Object.Equals(Description, other.Description)))
                   && (System.Object.Equals(Category, other.Category))
                   && ((Consumable == null && other.Consumable == null) || (Consumable != null && System.Object.Equals(Consumable, other.Consumable)))
                   && (System.Object.Equals(Url3Dmodel, other.Url3Dmodel))
                   && ((Url2Dsprite == null && other.Url2Dsprite == null) || (Url2Dsprite != null && System.Object.Equals(Url2Dsprite, other.Url2Dsprite)))
                   && ((ForSex == null && other.ForSex == null) || (ForSex != null && System.Object.Equals(ForSex, other.ForSex)))
                   && ((Color == null && other.Color == null) || (Color != null && System.Object.Equals(Color, other.Color)))
                   && ((DefaultHexColor == null && other.DefaultHexColor == null) || (DefaultHexColor != null && System.Object.Equals(DefaultHexColor, other.DefaultHexColor)))
                   && ((ColorId == null && other.ColorId == null) || (ColorId != null && System.Object.Equals(ColorId, other.ColorId)));
        }

        /// <summary>
        /// Multiply-by-397 and XOR over the fields Equals compares; unchecked lets the product wrap
        /// on overflow. Example: an Id hash of 1 gives 1, then a null Name gives 1*397 ^ 0 = 397.
        /// Id and Url3Dmodel are hashed without null checks.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            unchecked
            {
                hashcode = (hashcode * 397) ^ (Id.GetHashCode());
                hashcode = (hashcode * 397) ^ (Name == null ? 0 : Name.GetHashCode());
                hashcode = (hashcode * 397) ^ (Description == null ? 0 : Description.GetHashCode());
                hashcode = (hashcode * 397) ^ (Category.GetHashCode());
                hashcode = (hashcode * 397) ^ (Consumable == null ? 0 : Consumable.GetHashCode());
                hashcode = (hashcode * 397) ^ (Url3Dmodel.GetHashCode());
                hashcode = (hashcode * 397) ^ (Url2Dsprite == null ? 0 : Url2Dsprite.GetHashCode());
                hashcode = (hashcode * 397) ^ (ForSex == null ? 0 : ForSex.GetHashCode());
                hashcode = (hashcode * 397) ^ (Color == null ? 0 : Color.GetHashCode());
                hashcode = (hashcode * 397) ^ (DefaultHexColor == null ? 0 : DefaultHexColor.GetHashCode());
                hashcode = (hashcode * 397) ^ (ColorId == null ? 0 : ColorId.GetHashCode());
            }
            return hashcode;
        }

        /// <summary>
        /// Required fields are always printed; optional fields appear only when non-null, matching
        /// what Write would emit.
        /// </summary>
        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("Item(");
            __sb.Append(", Id: ");
            __sb.Append(Id);
            if (Name != null)
            {
                __sb.Append(", Name: ");
                __sb.Append(Name);
            }
            if (Description != null)
            {
                __sb.Append(", Description: ");
                __sb.Append(Description);
            }
            __sb.Append(", Category: ");
            __sb.Append(Category);
            if (Consumable != null)
            {
                __sb.Append(", Consumable: ");
                __sb.Append(Consumable);
            }
            __sb.Append(", Url3Dmodel: ");
            __sb.Append(Url3Dmodel);
            if (Url2Dsprite != null)
            {
                __sb.Append(", Url2Dsprite: ");
                __sb.Append(Url2Dsprite);
            }
            if (ForSex != null)
            {
                __sb.Append(", ForSex: ");
                __sb.Append(ForSex);
            }
            if (Color != null)
            {
                __sb.Append(", Color: ");
                __sb.Append(Color == null ? "<null>" : Color.ToString());
            }
            if (DefaultHexColor != null)
            {
                __sb.Append(", DefaultHexColor: ");
                __sb.Append(DefaultHexColor);
            }
            if (ColorId != null)
            {
                __sb.Append(", ColorId: ");
                __sb.Append(ColorId);
            }
            __sb.Append(")");
            return __sb.ToString();
        }

        #endregion
    }
}
