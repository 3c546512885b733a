/*
 * Holds a Thrift-serialised record of one card: its theme definition (required field 1), an
 * optional owner and an optional grid position. The query methods all build on GetCardDefinition,
 * which looks up the full definition by ThemeCardDefinition.Id. HasSkillID uses
 * GetSkillDefinitionsRaw, and GetResourceType uses IsResource, which in turn uses
 * IsSpecialResourceField. Read, Write, Equals and GetHashCode share the same three fields, and
 * Read rejects data that lacks field 1.
 */
using System.Collections.Generic;
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
    [Serializable]
    public class RivalsCardData : TAbstractBase, TBase
    {
        /// <summary>
        /// The parameterless constructor leaves this null; Write and GetHashCode dereference it, so
        /// use CreateEmpty or the one-argument constructor.
        /// </summary>
        public ThemeCardDefinition ThemeCardDefinition;
        public int? OwnerPlayerID;
        public CardGridPosition GridPosition;

        public RivalsCardData()
        {
        }

        public RivalsCardData(ThemeCardDefinition themeCardDefinition) : this()
        {
            this.ThemeCardDefinition = themeCardDefinition;
        }


		public RivalsGameCardState GetCardState(RivalsPrincipalityState principality)
		{
			// Resolves this record to the live card state by looking up GridPosition in the given
			// principality.
			return RivalsPrincipalityManager.cards.GetCardAtPosition(principality, this.GridPosition);
		}
		
		
		public RivalsGameCardDefinition GetCardDefinition()
		{
			return CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(ThemeCardDefinition.Id);
		}

        
        // might return null if the card got noskills!
	    public List<RivalsCardSkillDefinition> GetSkillDefinitionsRaw()
	    {
		    // Returns null both when the definition cannot be found and when it has no skills, so
		    // callers must null-check as HasSkillID does.
		    RivalsGameCardDefinition cardDefinition = GetCardDefinition();
            
            if(cardDefinition == null || !cardDefinition.HasSkills())
			    return null;

		    return cardDefinition.Skills;  
	    }

	    public bool HasSkillID(RivalsCardSkillID skillID)
	    {
		    List<RivalsCardSkillDefinition> skillDefinitions = GetSkillDefinitionsRaw();

		    if(skillDefinitions == null)
			    return false;

            for(int index = 0; index < skillDefinitions.Count; ++index)
		    { 
			    // Entries whose SkillID has no value are skipped rather than treated as a match.
			    if (skillDefinitions[index].SkillID.HasValue && skillDefinitions[index].SkillID.Value == skillID)
				    return true;
            }
            return false;
	    }

        public bool IsResource()
        {
	        RivalsGameCardDefinition cardDefinition = GetCardDefinition();
	        if(cardDefinition == null)
		        return false;

            // A card counts as a resource when it is a Region with a dice production value above
            // zero, or when it is the special field checked below.
            if( cardDefinition.Category == RivalsCardCategory.Region && cardDefinition.DiceProductionValue > 0)
                return true;

            if (IsSpecialResourceField())
                return true;

            return false;
        }

        public bool IsSpecialResourceField()
        {
            // Only the EOG_GoldCache id qualifies as a special resource field.
            if (ThemeCardDefinition.Id == RivalsCardIds.EOG_GoldCache)
                return true;

            return false;
        }

        public RivalsCardAttribute GetResourceType()
        {
            if (!IsResource())
                return RivalsCardAttribute.invalide;

            var cardDefinition = this.GetCardDefinition();
            // The resource type is taken from the first key found under the Second rotation
            // state's attribute map. Non-resources, and definitions without that rotation, yield
            // invalide.
            if (cardDefinition.RotationAttributes != null && cardDefinition.RotationAttributes.ContainsKey(RotationStates.Second))
            {
                foreach (var key in cardDefinition.RotationAttributes[RotationStates.Second].Keys)
                {
                    return key;
                }
            }

            return RivalsCardAttribute.invalide;
        }

        public static RivalsCardData CreateEmpty()
        {
            var item = new RivalsCardData();
            // Filling ThemeCardDefinition here lets Write and GetHashCode run on an empty card.
            item.ThemeCardDefinition = ThemeCardDefinition.CreateEmpty();
            return item;
        }

        public RivalsCardData Copy()
        {
            // Delegates to Serializer.Clone; CopyMeasured also passes the running
            // memoryConsumption counter by ref.
            return Serializer.Clone<RivalsCardData>(this);
        }

        public RivalsCardData CopyMeasured(ref int memoryConsumption)
        {
            return Serializer.Clone<RivalsCardData>(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            // Tracks whether required field 1 was seen, so the check after the loop can reject
            // incomplete data.
            Boolean isset_themeCardDefinition = false;
            iprot.ReadStructBegin();
            while (true)
            {
                // Fields arrive in any order until a Stop marker. Each id is matched only when its
                // wire type is the expected one.
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.Struct) {
                            this.ThemeCardDefinition = new ThemeCardDefinition();
                            this.ThemeCardDefinition.Read(iprot);
                            isset_themeCardDefinition = true;
                        } else { 
                            // A field with a known id but the wrong wire type is skipped rather
                            // than read.
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            this.OwnerPlayerID = iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.Struct) {
                            this.GridPosition = new CardGridPosition();
                            this.GridPosition.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    default: 
                        // Unknown field ids are skipped, so data that carries extra fields still
                        // reads.
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            if (!isset_themeCardDefinition){
                // Only a missing field 1 is an error; owner and grid position stay null when
                // absent.
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("RivalsCardData");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "themeCardDefinition";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            this.ThemeCardDefinition.Write(oprot);
            oprot.WriteFieldEnd();
            // Optional fields are written only when set, so a null owner or position round-trips
            // as absent.
            if (OwnerPlayerID != null) {
                field.Name = "ownerPlayerID";
                field.Type = TType.I32;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)OwnerPlayerID);
                oprot.WriteFieldEnd();
            }
            if (this.GridPosition != null) {
                field.Name = "gridPosition";
                field.Type = TType.Struct;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                this.GridPosition.Write(oprot);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that) {
            RivalsCardData other = that as RivalsCardData;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(ThemeCardDefinition, other.ThemeCardDefinition) && System.Object.Equals(OwnerPlayerID, other.OwnerPlayerID) && System.Object.Equals(GridPosition, other.GridPosition);
        }

        public override int GetHashCode() {
            unchecked {
                var hashcode = 0;
                // Each step multiplies the running value by 397 and XORs in the next field's hash,
                // so field order matters. Null optionals contribute 0; for example, with no owner
                // or position the result is (h1 * 397) * 397, where h1 is the definition's hash.
                hashcode = (hashcode * 397) ^ ThemeCardDefinition.GetHashCode();
                hashcode = (hashcode * 397) ^ (!OwnerPlayerID.HasValue? 0: OwnerPlayerID.GetHashCode());
                hashcode = (hashcode * 397) ^ (GridPosition == null? 0: GridPosition.GetHashCode());
                return hashcode;
            }
        }

        public override string ToString() {
            var __sb = new System.Text.StringBuilder("RivalsCardData(");
            __sb.Append(", ThemeCardDefinition: ");  __sb.Append(ThemeCardDefinition == null ? "<null>" : ThemeCardDefinition.ToString());
            if (OwnerPlayerID != null) {
                __sb.Append(", OwnerPlayerID: ");  __sb.Append(OwnerPlayerID);
            }
            if (GridPosition != null) {
                __sb.Append(", GridPosition: ");  __sb.Append(GridPosition== null ? "<null>" : GridPosition.ToString());
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
