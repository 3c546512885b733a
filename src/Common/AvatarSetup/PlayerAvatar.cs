/*
 * Holds a player's avatar look (sex, equipped items, skin and eye colors) in two item lists:
 * EquippedItems, which is what is currently shown, and originalEquipment, which is the committed
 * state. The temporary methods change only EquippedItems, so ResetToOriginal can revert them.
 * EquipItem, UnequipItem and SetItemColor change both lists. State comes from GameSparks data
 * through UpdateFromGSData, which is guarded by a change timestamp, or from another avatar through
 * Update. Read and Write exchange it in Thrift form. Most changes end by raising
 * AvatarUpdatedEvent so listeners can redraw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common.Net;
using GameSparks.Core;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Utilities;

namespace Common.AvatarSetup
{
  [Serializable]
  public class PlayerAvatar : TAbstractBase, TBase
  {
    /// <summary>
    /// Raised after the avatar changes. It is not raised by Read, by the early-return paths of
    /// UpdateFromGSData, or by the color-on-item methods when the item is not currently equipped.
    /// </summary>
    public event Action AvatarUpdatedEvent;

    /// <summary>
    /// Snapshot of the committed equipment, which ResetToOriginal restores and IsItemEquipped
    /// checks. Every load of equipment (constructor, UpdateFromGSData, Update, Read) rebuilds it as
    /// a new list holding the same Item objects as EquippedItems at that moment.
    /// </summary>
    private List<Item> originalEquipment = new List<Item>();

    public Sex Sex;

    public List<Item> EquippedItems;

    public List<Item> EquippedColors;

    public ItemColor SkinColor;

    public ItemColor EyeColor;

    public string SkinColorId;
    public string EyeColorId;
    /// <summary>
    /// Timestamp of the last known avatar change. Null means none is known, and then any incoming
    /// GameSparks data is accepted.
    /// </summary>
    public long? TimeCode;

    public PlayerAvatar() { }

    public PlayerAvatar(Sex Sex, List<Item> EquippedItems, string SkinColorId, string EyeColorId)
      : this()
    {
      this.Sex = Sex;
      this.EquippedItems = EquippedItems;
      // Without equipment, the empty list from the field initializer stays as the snapshot.
      if (EquippedItems != null)
        this.originalEquipment = new List<Item>(EquippedItems);
      this.SkinColorId = SkinColorId;
      this.EyeColorId = EyeColorId;
    }

    public static PlayerAvatar CreateFromGSData(GSData data)
    {
      // Starts from CreateEmpty so that EquippedItems is already a list before the GameSparks data
      // is applied.
      PlayerAvatar avatar = CreateEmpty();
      avatar.UpdateFromGSData(data);
      return avatar;
    }

    public void ResetToOriginal()
    {
      // A fresh list is built so that later temporary edits to EquippedItems leave the snapshot
      // list itself untouched.
      this.EquippedItems = new List<Item>(originalEquipment);
      SendAvatarUpdatedEvent();
    }

    public void UpdateFromGSData(GSData data)
    {
      // Null data leaves the avatar unchanged and raises no event.
      if (data == null)
        return;

      // timeCode is a timestamp of the last change in the avatar
      // only update avatar with gs data, if gs data is more recent than our local state
      if (data.ContainsKey("lastAvatarChangeTime"))
      {
        // A null value becomes 0. Example: with a local TimeCode of 100, incoming 90 returns
        // without changes, while incoming 100 or 120 is applied and stored. If the key is missing,
        // this check is skipped entirely.
        long timeCode = data.GetLong("lastAvatarChangeTime") ?? default(long);

        if (TimeCode != null && timeCode < TimeCode.Value)
        {
          // dont update avatar with gs data, as local avatar data is more recent
          return;
        }

        // update timecode with time for current data
        TimeCode = timeCode;
      }

      if (data.ContainsKey("skincolor"))
      {
        SkinColorId = data.GetString("skincolor");
      }

      // A present id is resolved through the local player's avatar content. A null or empty id is
      // normalized to an empty string, and SkinColor keeps its previous value.
      if (!String.IsNullOrEmpty(SkinColorId))
      {
        SkinColor = CommonNetworking.Instance.LocalPlayer.AvatarContent.GetColorById(SkinColorId);
      }
      else
      {
        SkinColorId = string.Empty;
      }

      if (data.ContainsKey("eyecolor"))
      {
        EyeColorId = data.GetString("eyecolor");
      }

      // Same rule as for the skin color.
      if (!String.IsNullOrEmpty(EyeColorId))
      {
        EyeColor = CommonNetworking.Instance.LocalPlayer.AvatarContent.GetColorById(EyeColorId);
      }
      else
      {
        EyeColorId = string.Empty;
      }

      if (data.ContainsKey("sex"))
      {
        string sex = data.GetString("sex");
        // Enum.Parse is case-sensitive and throws ArgumentException for a name not defined in Sex.
        // That ends the update after the time code and colors were already changed.
        var gender = (Sex)Enum.Parse(typeof(Sex), sex);
        Sex = gender;
      }
      else
      {
        // A missing sex key resets the value to Female rather than keeping the current one.
        Sex = Sex.Female;
      }

      // Equipment and its snapshot are always replaced, even when the data has no equipmentItems
      // key. What that yields is decided by Item.CreateAvatarItemsFromGSData.
      this.EquippedItems = Item.CreateAvatarItemsFromGSData(data, "equipmentItems");
      this.originalEquipment = new List<Item>(this.EquippedItems);

      SendAvatarUpdatedEvent();
    }

    /// <summary>
    /// Updates the playeravatar.
    /// </summary>
    /// <param name="avatar">Avatar.</param>
    public void Update(PlayerAvatar avatar)
    {
      // Clears and refills the existing list instead of assigning a new one, so anyone holding
      // this EquippedItems list sees the new items.
      this.EquippedItems.Clear();
      this.EquippedItems.AddRange(avatar.EquippedItems);
      this.originalEquipment = new List<Item>(this.EquippedItems);
      this.EyeColorId = avatar.EyeColorId;
      this.EyeColor = avatar.EyeColor;
      this.SkinColorId = avatar.SkinColorId;
      this.SkinColor = avatar.SkinColor;
      this.Sex = avatar.Sex;
      // The time code is taken over too, so a later UpdateFromGSData compares against the source
      // avatar's timestamp.
      this.TimeCode = avatar.TimeCode;
      SendAvatarUpdatedEvent();
    }

    /// <summary>
    /// Equips the item temporarily and broadcasts avatarUpdatedEvent. Only local, not saveable
    /// </summary>
    /// <param name="item">The item to equip.</param>
    public void EquipItemTemporarily(Item item)
    {
      // Keeps one item per category, and Find removes only the first match. Example: equipping a
      // new hat replaces the worn hat, but originalEquipment is untouched, so ResetToOriginal
      // brings the old hat back.
      Item found = EquippedItems.Find(i => i.Category == item.Category);

      if (found != null)
      {
        EquippedItems.Remove(found);
      }

      EquippedItems.Add(item);
      SendAvatarUpdatedEvent();
    }

    public void EquipItem(Item item)
    {
      // Same category swap as EquipItemTemporarily, but it is applied to the snapshot too, so the
      // change survives ResetToOriginal and counts for IsItemEquipped.
      Item found = EquippedItems.Find(i => i.Category == item.Category);

      if (found != null)
      {
        EquippedItems.Remove(found);
      }

      Item originalItem = originalEquipment.Find(i => i.Category == item.Category);
      if (originalItem != null)
      {
        originalEquipment.Remove(originalItem);
      }

      EquippedItems.Add(item);
      originalEquipment.Add(item);

      SendAvatarUpdatedEvent();
    }


    public void UnequipItem(Item item)
    {
      // Matches by category, not by id, so whatever item fills the given item's category is
      // removed from both lists.
      Item found = EquippedItems.Find(i => i.Category == item.Category);

      if (found != null)
      {
        EquippedItems.Remove(found);
      }

      Item originalItem = originalEquipment.Find(i => i.Category == item.Category);
      if (originalItem != null)
      {
        originalEquipment.Remove(originalItem);
      }

      SendAvatarUpdatedEvent();
    }

    void SendAvatarUpdatedEvent()
    {
      // Checked because invoking an event with no subscribers would throw NullReferenceException.
      if (AvatarUpdatedEvent != null)
      {
        this.AvatarUpdatedEvent();
      }
    }

    public bool IsItemEquipped(string itemId)
    {
      // Looks in the snapshot, so a temporarily equipped item counts as not equipped. A committed
      // item still counts while a temporary item hides it.
      var foundItem = originalEquipment.Find(i => i.Id == itemId);
      return foundItem != null;
    }

    public void SetSkinColor(ItemColor color)
    {
      // Skin and eye colors take effect at once and have no temporary variant. The color must not
      // be null, because its Id is read first.
      SkinColorId = color.Id;
      SkinColor = color;
      SendAvatarUpdatedEvent();
    }

    public void SetEyeColor(ItemColor color)
    {
      EyeColorId = color.Id;
      EyeColor = color;
      SendAvatarUpdatedEvent();
    }

    public void SetItemColorTemporarily(Item selectedItem, ItemColor color)
    {
      // Matches by item id. If the item is not currently shown, nothing happens and no event
      // fires.
      Item foundItem = EquippedItems.Find(i => i.Id == selectedItem.Id);
      if (foundItem != null)
      {
        EquippedItems.Remove(foundItem);
        // The recolored item is a copy appended at the end of the list. The Item object shared
        // with the snapshot keeps its old color, and the list order changes.
        Item copy = foundItem.CopyWithLocalProperties();
        copy.Color = color;
        copy.ColorId = color.Id;
        EquippedItems.Add(copy);
        SendAvatarUpdatedEvent();
      }
    }

    public void SetItemColor(Item selectedItem, ItemColor color)
    {
      Item foundItem = EquippedItems.Find(i => i.Id == selectedItem.Id);
      if (foundItem != null)
      {
        EquippedItems.Remove(foundItem);
        Item copy = foundItem.CopyWithLocalProperties();
        copy.Color = color;
        copy.ColorId = color.Id;
        EquippedItems.Add(copy); // result should be the same as if setting item origin color
        SendAvatarUpdatedEvent();
      }

      // also change the color of the original item
      Item originalFoundItem = originalEquipment.Find(i => i.Id == selectedItem.Id);
      // The snapshot item is changed in place rather than replaced. This runs even when the item
      // was not in EquippedItems, and in that case no event is raised.
      if (originalFoundItem != null)
      {
        originalFoundItem.Color = color;
        originalFoundItem.ColorId = color.Id;
      }
    }

    public static PlayerAvatar CreateEmpty()
    {
      // Only EquippedItems is initialized. Colors, ids and TimeCode stay null, and Sex keeps its
      // default value.
      var avatar = new PlayerAvatar()
      {
        EquippedItems = new List<Item>()
      };
      return avatar;
    }

    public PlayerAvatar Copy()
    {
      // Cloning goes through Serializer.Clone. CopyMeasured also passes memoryConsumption to it by
      // reference.
      PlayerAvatar clone = Serializer.Clone<PlayerAvatar>(this);
      return clone;
    }

    public PlayerAvatar CopyMeasured(ref int memoryConsumption)
    {
      PlayerAvatar clone = Serializer.Clone<PlayerAvatar>(this, ref memoryConsumption);
      return clone;
    }

    public void Read (TProtocol iprot)
    {
      // Tracks the required fields 1, 5, 10 and 11. If any of them is absent, the read fails after
      // the struct end with TProtocolException INVALID_DATA.
      bool isset_Sex = false;
      bool isset_EquippedItems = false;
      bool isset_SkinColorId = false;
      bool isset_EyeColorId = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Fields are read until a Stop marker. An unknown id, or a known id with an unexpected
        // wire type, is skipped rather than treated as an error.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Sex = (Common.AvatarSetup.Sex)iprot.ReadI32();
              isset_Sex = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              {
                EquippedItems = new List<Item>();
                TList _list56 = iprot.ReadListBegin();
                for( int _i57 = 0; _i57 < _list56.Count; ++_i57)
                {
                  Item _elem58;
                  _elem58 = new Item();
                  _elem58.Read(iprot);
                  EquippedItems.Add(_elem58);
                }
                iprot.ReadListEnd();
                // Loading equipment from the wire also resets the snapshot, like the other loading
                // paths.
                originalEquipment = new List<Item>(EquippedItems);
              }
              isset_EquippedItems = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                EquippedColors = new List<Item>();
                TList _list59 = iprot.ReadListBegin();
                for( int _i60 = 0; _i60 < _list59.Count; ++_i60)
                {
                  Item _elem61;
                  _elem61 = new Item();
                  _elem61.Read(iprot);
                  EquippedColors.Add(_elem61);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Struct) {
              SkinColor = new Common.AvatarSetup.ItemColor();
              SkinColor.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Struct) {
              EyeColor = new Common.AvatarSetup.ItemColor();
              EyeColor.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              SkinColorId = iprot.ReadString();
              isset_SkinColorId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.String) {
              EyeColorId = iprot.ReadString();
              isset_EyeColorId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I64) {
              TimeCode = iprot.ReadI64();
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
      if (!isset_Sex)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_EquippedItems)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_SkinColorId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_EyeColorId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      // Sex, EquippedItems, SkinColorId and EyeColorId are always written, which is what Read
      // requires. EquippedColors, SkinColor, EyeColor and TimeCode are written only when non-null,
      // and originalEquipment is never written.
      TStruct struc = new TStruct("PlayerAvatar");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "Sex";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Sex);
      oprot.WriteFieldEnd();
      field.Name = "EquippedItems";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, EquippedItems.Count));
        foreach (Item _iter62 in EquippedItems)
        {
          _iter62.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      if (EquippedColors != null) {
        field.Name = "EquippedColors";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, EquippedColors.Count));
          foreach (Item _iter63 in EquippedColors)
          {
            _iter63.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SkinColor != null) {
        field.Name = "SkinColor";
        field.Type = TType.Struct;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        SkinColor.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (EyeColor != null) {
        field.Name = "EyeColor";
        field.Type = TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        EyeColor.Write(oprot);
        oprot.WriteFieldEnd();
      }
      field.Name = "SkinColorId";
      field.Type = TType.String;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(SkinColorId);
      oprot.WriteFieldEnd();
      field.Name = "EyeColorId";
      field.Type = TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(EyeColorId);
      oprot.WriteFieldEnd();
      if (TimeCode != null) {
        field.Name = "TimeCode";
        field.Type = TType.I64;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64((long)TimeCode);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as PlayerAvatar;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Compares the shown EquippedItems element by element via TCollections. originalEquipment
      // and event subscribers take no part in equality.
      return System.Object.Equals(this.Sex, other.Sex) && TCollections.Equals(EquippedItems, other.EquippedItems) && TCollections.Equals(EquippedColors, other.EquippedColors) && System.Object.Equals(SkinColor, other.SkinColor) && System.Object.Equals(EyeColor, other.EyeColor) && System.Object.Equals(SkinColorId, other.SkinColorId) && System.Object.Equals(EyeColorId, other.EyeColorId) && System.Object.Equals(TimeCode, other.TimeCode);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each field's hash is folded in as hash*397 XOR value, and unchecked lets the
        // multiplication wrap on overflow. Null optional fields contribute 0.
        hashcode = (hashcode * 397) ^  Sex.GetHashCode();
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(EquippedItems);
        hashcode = (hashcode * 397) ^ ((EquippedColors == null) ? 0 : TCollections.GetHashCode(EquippedColors));
        hashcode = (hashcode * 397) ^ ((SkinColor == null) ? 0 : SkinColor.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EyeColor == null) ? 0 : EyeColor.GetHashCode());
        hashcode = (hashcode * 397) ^  SkinColorId.GetHashCode();
        hashcode = (hashcode * 397) ^  EyeColorId.GetHashCode();
        hashcode = (hashcode * 397) ^ ((TimeCode == null) ? 0 : TimeCode.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      // Optional fields appear only when set, as in Write.
      StringBuilder __sb = new StringBuilder("PlayerAvatar(");
      __sb.Append(", Sex: ");
      __sb.Append(Sex);
      __sb.Append(", EquippedItems: ");
      __sb.Append(EquippedItems);
      if (EquippedColors != null) {
        __sb.Append(", EquippedColors: ");
        __sb.Append(EquippedColors);
      }
      if (SkinColor != null) {
        __sb.Append(", SkinColor: ");
        __sb.Append(SkinColor);
      }
      if (EyeColor != null) {
        __sb.Append(", EyeColor: ");
        __sb.Append(EyeColor);
      }
      __sb.Append(", SkinColorId: ");
      __sb.Append(SkinColorId);
      __sb.Append(", EyeColorId: ");
      __sb.Append(EyeColorId);
      if (TimeCode != null) {
        __sb.Append(", TimeCode: ");
        __sb.Append(TimeCode);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
