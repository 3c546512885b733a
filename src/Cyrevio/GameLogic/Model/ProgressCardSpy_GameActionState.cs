/*
 * Carries a selected player index, a list of GameCard entries and a selected card index, and moves
 * all three through a Thrift TProtocol as required fields 1 to 3. Write emits every field
 * unconditionally, so PlayerCards must be non-null before it is called; CreateEmpty returns an
 * instance whose list is already allocated. Read rebuilds the list from the stream and throws
 * INVALID_DATA if any of the three fields is missing. Equality and hashing handle the list through
 * TCollections alongside the two integers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  	public class ProgressCardSpy_GameActionState : TAbstractBase, TBase
  {
  	
  		/// <summary>
  		/// Field ID 1, required. This class does not check its range.
  		/// </summary>
  		public int SelectedPlayer;

  		/// <summary>
  		/// Field ID 2, required. Write reads its Count and iterates it without a null check, so it
  		/// must be assigned, even if only to an empty list, before serializing.
  		/// </summary>
  		public List<GameCard> PlayerCards;

  		/// <summary>
  		/// Field ID 3, required, and written even when it is 0.
  		/// </summary>
  		public int SelectedCard;

  	public ProgressCardSpy_GameActionState() {
  	}

  	/// <summary>
  	/// Stores the list reference as given; the list is not copied.
  	/// </summary>
  	public ProgressCardSpy_GameActionState(int selectedPlayer, List<GameCard> playerCards, int selectedCard) : this() {
  		this.SelectedPlayer = selectedPlayer;
  		this.PlayerCards = playerCards;
  		this.SelectedCard = selectedCard;
  	}

    public static ProgressCardSpy_GameActionState CreateEmpty() {
  		// Unlike the constructors, this starts PlayerCards as an empty list, so the result can be
  		// written at once; both integers stay 0.
  		return new ProgressCardSpy_GameActionState {
        PlayerCards = new List<GameCard>(),
  		};
  	}

    public ProgressCardSpy_GameActionState Copy() {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ProgressCardSpy_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

  	public void Read (TProtocol iprot)
  	{
  		// One flag per required field; all three are checked after ReadStructEnd.
  		bool isset_selectedPlayer = false;
  		bool isset_playerCards = false;
  		bool isset_selectedCard = false;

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
  						SelectedPlayer = iprot.ReadI32();
  						isset_selectedPlayer = true;
  					} else { 
  						TProtocolUtil.Skip(iprot, field.Type);
  					}
  					break;
  				case 2:
  					if (field.Type == TType.List) {
  						{
  							// A fresh list replaces any previous one, so a repeated field 2 keeps
  							// only the elements of its last occurrence.
  							PlayerCards = new List<GameCard>();
  							TList _list25 = iprot.ReadListBegin();
  							// The element count comes from the list header. Each element is a
  							// GameCard struct read in turn, so the order on the wire becomes the
  							// list order.
  							for( int _i26 = 0; _i26 < _list25.Count; ++_i26)
  							{
  								GameCard _elem27;
  								_elem27 = new GameCard();
  								_elem27.Read(iprot);
  								PlayerCards.Add(_elem27);
  							}
  							iprot.ReadListEnd();
  						}
  						isset_playerCards = true;
  					} else { 
  						// A field 2 with a different wire type is skipped and leaves
  						// isset_playerCards false, which then fails the check after the loop.
  						TProtocolUtil.Skip(iprot, field.Type);
  					}
  					break;
  				case 3:
  					if (field.Type == TType.I32) {
  						SelectedCard = iprot.ReadI32();
  						isset_selectedCard = true;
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
  		if (!isset_selectedPlayer)
  			throw new TProtocolException(TProtocolException.INVALID_DATA);
  		if (!isset_playerCards)
  			throw new TProtocolException(TProtocolException.INVALID_DATA);
  		if (!isset_selectedCard)
  			throw new TProtocolException(TProtocolException.INVALID_DATA);
  	}

  	public void Write(TProtocol oprot) {
  		TStruct struc = new TStruct("ProgressCardSpy_GameActionState");
  		oprot.WriteStructBegin(struc);
  		TField field = new TField();
  		field.Name = "selectedPlayer";
  		field.Type = TType.I32;
  		field.ID = 1;
  		oprot.WriteFieldBegin(field);
  		oprot.WriteI32(SelectedPlayer);
  		oprot.WriteFieldEnd();
  		field.Name = "playerCards";
  		field.Type = TType.List;
  		field.ID = 2;
  		oprot.WriteFieldBegin(field);
  		{
  			// The header declares Struct elements and the current Count. An empty list writes a
  			// header with count 0 and no elements.
  			oprot.WriteListBegin(new TList(TType.Struct, PlayerCards.Count));
  			foreach (GameCard _iter28 in PlayerCards)
  			{
  				_iter28.Write(oprot);
  			}
  			oprot.WriteListEnd();
  		}
  		oprot.WriteFieldEnd();
  		field.Name = "selectedCard";
  		field.Type = TType.I32;
  		field.ID = 3;
  		oprot.WriteFieldBegin(field);
  		oprot.WriteI32(SelectedCard);
  		oprot.WriteFieldEnd();
  		oprot.WriteFieldStop();
  		oprot.WriteStructEnd();
  	}

  	public override bool Equals(object that) {
  		var other = that as ProgressCardSpy_GameActionState;
  		if (other == null) return false;
  		if (ReferenceEquals(this, other)) return true;
  		// The lists are compared through TCollections rather than by reference, so two instances
  		// holding separate lists are compared by their contents.
  		return System.Object.Equals(SelectedPlayer, other.SelectedPlayer)
  			&& TCollections.Equals(PlayerCards, other.PlayerCards)
  			&& System.Object.Equals(SelectedCard, other.SelectedCard);
  	}

  	public override int GetHashCode() {
  		int hashcode = 0;
  		unchecked {
  			hashcode = (hashcode * 397) ^ (SelectedPlayer.GetHashCode());
  			// Uses TCollections for the list, the same way Equals compares it.
  			hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PlayerCards);
  			hashcode = (hashcode * 397) ^ (SelectedCard.GetHashCode());
  		}
  		return hashcode;
  	}

  	public override string ToString() {
  		StringBuilder __sb = new StringBuilder("ProgressCardSpy_GameActionState(");
  		__sb.Append(", SelectedPlayer: ");
  		__sb.Append(SelectedPlayer);
  		__sb.Append(", PlayerCards: ");
  		__sb.Append(PlayerCards);
  		__sb.Append(", SelectedCard: ");
  		__sb.Append(SelectedCard);
  		__sb.Append(")");
  		return __sb.ToString();
  	}

  }

}
