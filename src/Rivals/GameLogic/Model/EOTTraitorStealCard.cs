using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model {
	/// <summary>
	/// Card tactic class for a traitor's end of turn ability: how many cards to steal and which cards to take from the opponent's hand
	/// </summary>
	
	#if !SILVERLIGHT
	[Serializable]
	#endif
	public class EOTTraitorStealCard : TAbstractBase, TBase
	{
		public int TargetAmount;

		public List<int> SelectedCardIndices;

		public List<RivalsGameCardState> EnemyHandCards;

		public RivalsCardData GamelogChosenCard;

		public EOTTraitorStealCard() {
		}

		public EOTTraitorStealCard(int targetAmount, List<int> selectedCardIndices, List<RivalsGameCardState> enemyHandCards) : this() {
			this.TargetAmount = targetAmount;
			this.SelectedCardIndices = selectedCardIndices;
			this.EnemyHandCards = enemyHandCards;
		}

		public static EOTTraitorStealCard CreateEmpty() {
			EOTTraitorStealCard result = new EOTTraitorStealCard();
			result.SelectedCardIndices = new List<int>();
			result.EnemyHandCards = new List<RivalsGameCardState>();
			return result;
		}

		public EOTTraitorStealCard Copy() {
			return Serializer.Clone<EOTTraitorStealCard>(this);
		}

		public EOTTraitorStealCard CopyMeasured(ref Int32 memoryConsumption) {
			return Serializer.Clone<EOTTraitorStealCard>(this, ref memoryConsumption);
		}

		public void Read (TProtocol iprot)
		{
			bool isset_targetAmount = false;
			bool isset_selectedCardIndices = false;
			bool isset_enemyHandCards = false;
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
							TargetAmount = iprot.ReadI32();
							isset_targetAmount = true;
						}
						else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.List) {
							{
								SelectedCardIndices = new List<int>();
								TList _list122 = iprot.ReadListBegin();
								for( int _i123 = 0; _i123 < _list122.Count; ++_i123)
								{
									int _elem124;
									_elem124 = iprot.ReadI32();
									SelectedCardIndices.Add(_elem124);
								}
								iprot.ReadListEnd();
							}
							isset_selectedCardIndices = true;
						}
						else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == TType.List) {
							{
								EnemyHandCards = new List<RivalsGameCardState>();
								TList _list125 = iprot.ReadListBegin();
								for( int _i126 = 0; _i126 < _list125.Count; ++_i126)
								{
									RivalsGameCardState _elem127;
									_elem127 = new RivalsGameCardState();
									_elem127.Read(iprot);
									EnemyHandCards.Add(_elem127);
								}
								iprot.ReadListEnd();
							}
							isset_enemyHandCards = true;
						}
						else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == TType.Struct) {
							GamelogChosenCard = new RivalsCardData();
							GamelogChosenCard.Read(iprot);
						}
						else { 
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
			if (!isset_targetAmount) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_selectedCardIndices) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_enemyHandCards) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("EOTTraitorStealCard");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "targetAmount";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(TargetAmount);
			oprot.WriteFieldEnd();
			field.Name = "selectedCardIndices";
			field.Type = TType.List;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new TList(TType.I32, SelectedCardIndices.Count));
				foreach (int _iter128 in SelectedCardIndices)
				{
					oprot.WriteI32(_iter128);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "enemyHandCards";
			field.Type = TType.List;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new TList(TType.Struct, EnemyHandCards.Count));
				foreach (RivalsGameCardState _iter129 in EnemyHandCards)
				{
					_iter129.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			if (GamelogChosenCard != null) {
				field.Name = "gamelogChosenCard";
				field.Type = TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				GamelogChosenCard.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as EOTTraitorStealCard;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(TargetAmount, other.TargetAmount)
				&& TCollections.Equals(SelectedCardIndices, other.SelectedCardIndices)
				&& TCollections.Equals(EnemyHandCards, other.EnemyHandCards)
				&& System.Object.Equals(GamelogChosenCard, other.GamelogChosenCard);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ TargetAmount.GetHashCode();
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(SelectedCardIndices));
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(EnemyHandCards));
				hashcode = (hashcode * 397) ^ (GamelogChosenCard == null ? 0 : GamelogChosenCard.GetHashCode());
			}
			return hashcode;
		}

		public override string ToString() {
			StringBuilder __sb = new StringBuilder("EOTTraitorStealCard(");
			__sb.Append(", TargetAmount: ");
			__sb.Append(TargetAmount);
			__sb.Append(", SelectedCardIndices: ");
			__sb.Append(SelectedCardIndices);
			__sb.Append(", EnemyHandCards: ");
			__sb.Append(EnemyHandCards);
			if (GamelogChosenCard != null) {
				__sb.Append(", GamelogChosenCard: ");
				__sb.Append(GamelogChosenCard== null ? "<null>" : GamelogChosenCard.ToString());
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
