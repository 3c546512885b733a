/*
 * Models a Thrift-serialised stack of card states with a stack type, a theme set and an optional
 * grid position. Shuffle reorders Cards in place using the RNG that the game state creates. The
 * factories build stacks around a caller-supplied list. Read requires stack type, cards and theme
 * set (fields 1–3), while Write, Equals and GetHashCode cover all four fields.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
    [Serializable]
    public class RivalsCardStack : TAbstractBase, TBase
    {
        public StackType StackType;
        public List<RivalsGameCardState> Cards;
        public RivalsThemeSetTypes ThemeSet;
        public CardGridPosition GridPosition;

        public RivalsCardStack()
        {
        }

        /// <summary>
        /// The list reference is stored as given, so later changes to the caller's list show up in
        /// this stack.
        /// </summary>
        public RivalsCardStack(StackType stackType, List<RivalsGameCardState> cards, RivalsThemeSetTypes themeSet) : this()
        {
            this.StackType = stackType;
            this.Cards = cards;
            this.ThemeSet = themeSet;
        }

        public static RivalsCardStack CreateStack(StackType stackType, RivalsThemeSetTypes themeType, List<RivalsGameCardState> cards)
        {
            // Starting from CreateEmpty and then replacing Cards means a null cards argument
            // leaves Cards null.
            var stack = CreateEmpty();
            stack.StackType = stackType;
            stack.ThemeSet = themeType;
            stack.Cards = cards;
            return stack;
        }

        public void Shuffle(CommonGameState commonGameState)
        {
            // The RNG is requested from the game state with the fixed argument 42. Any
            // repeatability of the order depends on what CreateRNG does with that argument and the
            // state.
            var rng = commonGameState.CreateRNG(42);

            // Walks from the end down, swapping each slot n with a k drawn by rng.Next(n + 1). For
            // three cards [A,B,C], slot 2 swaps with a k up to 2 and then slot 1 with a k up to 1.
            // Lists of zero or one card are left unchanged, and Cards must not be null.
            int n = Cards.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                var value = Cards[k];
                Cards[k] = Cards[n];
                Cards[n] = value;
            }
        }

        public static RivalsCardStack CreateEmpty()
        {
            var item = new RivalsCardStack();
            // Cards starts as an empty list so Write and Shuffle can use it without a null check.
            item.Cards = new List<RivalsGameCardState>();
            return item;
        }

        public RivalsCardStack Copy()
        {
            return Serializer.Clone<RivalsCardStack>(this);
        }

        public RivalsCardStack CopyMeasured(ref int memoryConsumption)
        {
            return Serializer.Clone<RivalsCardStack>(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            // The flags record which of the three required fields arrived; each missing one throws
            // after the struct ends.
            Boolean isset_stackType = false;
            Boolean isset_cards = false;
            Boolean isset_themeSet = false;
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32) {
                            this.StackType = (StackType)iprot.ReadI32();
                            isset_stackType = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.List) {
                            {
                                // A fresh list replaces any existing Cards, and each element is
                                // read as a full card-state struct in list order.
                                this.Cards = new List<RivalsGameCardState>();
                                TList list = iprot.ReadListBegin();
                                for( int index = 0; index < list.Count; ++index)
                                {
                                    RivalsGameCardState element;
                                    element = new RivalsGameCardState();
                                    element.Read(iprot);
                                    this.Cards.Add(element);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_cards = true;
                        } else { 
                            // A cards field with a non-list wire type is skipped, which leaves
                            // isset_cards false and causes the read to fail.
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            this.ThemeSet = (RivalsThemeSetTypes)iprot.ReadI32();
                            isset_themeSet = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.Struct) {
                            this.GridPosition = new CardGridPosition();
                            this.GridPosition.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    default: 
                        // Unknown ids are skipped, so extra fields in the data are tolerated.
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            if (!isset_stackType){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_cards){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_themeSet){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("RivalsCardStack");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "stackType";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // Fields 1–3 are always written. The enums go out as their int values, which Read
            // casts back without range checks.
            oprot.WriteI32((int)this.StackType);
            oprot.WriteFieldEnd();
            field.Name = "cards";
            field.Type = TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The list header carries the element type and count; Cards must be non-null here.
                oprot.WriteListBegin(new TList(TType.Struct, Cards.Count));
                foreach (RivalsGameCardState card in Cards)
                {
                    card.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "themeSet";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)this.ThemeSet);
            oprot.WriteFieldEnd();
            // GridPosition is the only optional field and is written only when set.
            if (this.GridPosition != null) {
                field.Name = "gridPosition";
                field.Type = TType.Struct;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                this.GridPosition.Write(oprot);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that) {
            RivalsCardStack other = that as RivalsCardStack;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Cards is compared through TCollections.Equals rather than by reference.
            return System.Object.Equals(StackType, other.StackType) && TCollections.Equals(Cards, other.Cards) && System.Object.Equals(ThemeSet, other.ThemeSet) && System.Object.Equals(GridPosition, other.GridPosition);
        }

        public override int GetHashCode() {
            unchecked {
                var hashcode = 0;
                hashcode = (hashcode * 397) ^ StackType.GetHashCode();
                // The card list is hashed with TCollections.GetHashCode, in keeping with Equals,
                // and GridPosition adds 0 when null.
                hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Cards);
                hashcode = (hashcode * 397) ^ ThemeSet.GetHashCode();
                hashcode = (hashcode * 397) ^ (GridPosition == null? 0: GridPosition.GetHashCode());
                return hashcode;
            }
        }

        public override string ToString() {
            var __sb = new System.Text.StringBuilder("RivalsCardStack(");
            __sb.Append(", StackType: ");  __sb.Append(this.StackType);
            __sb.Append(", Cards: ");  __sb.Append(Cards);
            __sb.Append(", ThemeSet: ");  __sb.Append(ThemeSet);
            if (GridPosition != null) {
                __sb.Append(", GridPosition: ");  __sb.Append(GridPosition== null ? "<null>" : GridPosition.ToString());
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
