/*
 * Decides whether the AI plays a Merchant progress card and, if so, on which hex. The constructor
 * gets a reason from FindReasonToPlay, turns it into a tile with FindFieldWithMostIncome or
 * FindFieldForResource, and sets ShouldPlay. SetupAction later copies the stored merchantPosition
 * into the action, so it depends on the constructor having run. Both tile searches only return
 * land tiles of the wanted resource that touch one of the player's own buildings.
 */
using System.Linq;
using System.Collections.Generic;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;

using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Controllers.Data;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Rules.Trade;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI{
	/**
	use merchant card at certain situations
	*/
	class MerchantCard : ProgressCard
	{
		/// <summary>
		/// Outcome of FindReasonToPlay that selects which tile search the constructor runs;
		/// DontPlay runs none, so merchantPosition stays null.
		/// </summary>
		private enum MerchantReason
		{
			DontPlay = 0,
			MostIncome,
			CanFinishBuildingProject,
		}

		//Store the field here, used in function SetupAction
		private HexGridPosition merchantPosition;
		private MerchantReason reason;
		/// <summary>
		/// Only read for CanFinishBuildingProject, where it names the resource whose tile is
		/// searched.
		/// </summary>
		private ResourceIndex reasonResource;

		public MerchantCard(CyrevioPlayerDataCache aiData)
		: base(aiData)
		{
			DecisionNr = 32;
			SequenceNr = 520;

			Type = ProgressCardType.Merchant;

			reason = FindReasonToPlay( aiData, out reasonResource );

			switch ( reason )
			{
				case MerchantReason.MostIncome:
					// Find income with highest amount
					merchantPosition = FindFieldWithMostIncome( aiData );
					break;

				case MerchantReason.CanFinishBuildingProject:
					merchantPosition = FindFieldForResource( aiData , reasonResource);
					break;

				default:
					break;
			}
			//check already have merchant card and already placed it in this field
			bool isMerchantAlreadyPlayed = false;
			// The check only runs when a tile was found; CompareTo returning 0 on the face
			// positions means the merchant piece already sits on the chosen hex.
			if(merchantPosition!=null){
				PositionedGamePiece merchantTile = BoardQuery.GetMerchantTile(aiData.GameState);
				if(merchantTile!=null){
					isMerchantAlreadyPlayed = merchantTile.Position.AsFacePos.CompareTo(merchantPosition.AsFacePos)==0;
				}
			}
			bool hasPlayerAlreadyPlacedMerchant = CakProgressCardMerchantRule.HasPlayerTheMerchant(aiData.GameState,aiData.PlayerId);
			// A tile and a reason are both required, and the card is skipped when this player
			// already holds the merchant and it already stands on that same tile.
			ShouldPlay = merchantPosition != null
						&& reason != MerchantReason.DontPlay
						&& !(hasPlayerAlreadyPlacedMerchant && isMerchantAlreadyPlayed );
		}

		/// <summary>
		/// Checks run in priority order: a normal project (only with a spare Merchant card), an
		/// emergency project, an opponent needing one victory point, then very high income (again
		/// only with a spare card).
		/// </summary>
		private MerchantReason FindReasonToPlay( CyrevioPlayerDataCache aiData , out ResourceIndex resIndex )
		{
			resIndex = ResourceIndex.Gold;

			// True with more than one Merchant card in hand, or with one while a Merchant card is
			// the progress card currently being played.
			bool HasTwoMerchantCards = InventoryOperations.GetProgressCardsOfType( ProgressCardType.Merchant, aiData.PlayerId, aiData.GameState ).Count > 1
				|| ( ( InventoryOperations.GetProgressCardsOfType( ProgressCardType.Merchant, aiData.PlayerId, aiData.GameState ).Count > 0)
					  && ( aiData.GameState.IntermediateState.ProgressCardState != null )
					  && ( aiData.GameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Merchant )
				   );

			// Can we finish a building project?
			if ( HasTwoMerchantCards && CanFinishProjectWithMerchant( aiData , false, out resIndex ) )
				return MerchantReason.CanFinishBuildingProject;

			// Can we finish an emergency building project?
			if ( CanFinishProjectWithMerchant( aiData , true, out resIndex ) )
				return MerchantReason.CanFinishBuildingProject;

			// A) Opponent has the Merchant and needs only 1 VP:  -> to avoid fatal error !!!
			if ( ProgressCards.OpponentHasMerchant( aiData ) && EndGame.AnyOpponentNeedsVPToWin( aiData , 1 ) )
				return MerchantReason.MostIncome;

			// C) An opponent is about to win: That is important!
			if ( EndGame.AnyOpponentNeedsVPToWin( aiData , 1 ) )
				return MerchantReason.MostIncome;

			// D) If we already have a lot of income
			if ( HasTwoMerchantCards && HasExtremelyHighIncomeOfResource( aiData , out resIndex ) )
				return MerchantReason.MostIncome;

			return MerchantReason.DontPlay;
		}

		/// <summary>
		/// Takes the base resource with the highest expected revenue, unless some base resource has
		/// a trade ratio above 2, in which case the highest-revenue one among those wins. Example:
		/// lumber revenue 5 at ratio 2 and ore revenue 3 at ratio 4 gives ore.
		/// </summary>
		private HexGridPosition FindFieldWithMostIncome( CyrevioPlayerDataCache aiData )
		{
			ResourceVector income = aiData.ActivePlayerExpectedResources.Revenue;
			ResourceVector ratio = TradeInitRule.GenerateCakTradeRatio( aiData.PlayerId, aiData.GameState ).ToResourceVector();

			ChooseHighest<ResourceIndex> lowRatioOptimizer = new ChooseHighest<ResourceIndex>( ResourceIndex.Lumber );
			ChooseHighest<ResourceIndex> incomeOptimizer = new ChooseHighest<ResourceIndex>( ResourceIndex.Lumber );
			foreach ( KeyValuePair<ResourceIndex, double> kvp in income )
			{
				// Only base resources
				if(!ResourceVector.IsBaseResource(kvp.Key))
					continue;

				if ( ratio[kvp.Key] > 2.0 ) // not good fields
					lowRatioOptimizer.Add( kvp.Key, income[kvp.Key], double.MaxValue, double.MaxValue );

				incomeOptimizer.Add( kvp.Key, income[kvp.Key] , double.MaxValue, double.MaxValue );
			}

			ResourceIndex mostIncome = incomeOptimizer.Highest;
			if ( lowRatioOptimizer.HasHighest )
				mostIncome = lowRatioOptimizer.Highest;

			return FindFieldForResource(aiData, mostIncome);
		}

		/// <summary>
		/// Returns the first matching land tile with one of this player's buildings on a corner;
		/// with several matches, the HashSet's iteration order decides which. Returns null when
		/// none matches, which makes the constructor decline to play.
		/// </summary>
		private HexGridPosition FindFieldForResource( CyrevioPlayerDataCache aiData , ResourceIndex resIndex )
		{
			HashSet<FacePosition> allLandTiles = CyrevioBoardBridge.GetAllLandTiles( aiData.GameState );
			foreach ( FacePosition landTile in allLandTiles )
			{
				if ( aiData.Board.resourceTiles.ContainsKey( landTile ) ) // Resource tile?
				{
					ResourceIndex index = aiData.Board.resourceTiles[ landTile ];

					if ( index == resIndex ) // Correct resource tile?
					{
						// Check if we have one of our build things connected to this tile:
						CornerPosition[] corners = landTile.GetCorners();
						foreach ( CornerPosition cornerPos in corners )
						{
							PositionedGamePiece posGamePiece = CyrevioBoardBridge.GetBuildingAtPosition( aiData.GameState , cornerPos );
							if ( posGamePiece!=null && posGamePiece.Piece.OwnedByPlayer == aiData.PlayerId )
							{
								return landTile.ToHexGridPosition;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// A null position here means ShouldPlay was false.
		/// </summary>
		public override void SetupAction( ref CommonGameActionState action )
		{
			action.CyrevioGameActionState.AsCandidates.SelectedPosition = merchantPosition;
		}

		/// <summary>
		/// numMerchants is half, truncated, of the largest spendable amount of any base resource.
		/// Example: 5 gives 2, so a project of the requested kind missing 2 resources qualifies and
		/// one missing 3 does not. resIndex is set even when false is returned.
		/// </summary>
		private bool CanFinishProjectWithMerchant( CyrevioPlayerDataCache aiData , bool isEmergency, out ResourceIndex resIndex )
		{
			ResourceVector maximumToSpend = GetMaximumToSpendWithMerchant( aiData );
			resIndex = maximumToSpend.GetHighestBaseResource();

			// Every building project?
			int numMerchants = ( int )( maximumToSpend[ resIndex ] / 2 );
			foreach ( AIBuildingProject buildingProject in aiData.BuildingProjects )
			{
				// Correct type of building project?
				if ( buildingProject.IsEmergency == isEmergency )
				{
					ResourceVector missingResources = ResourceEngine.MissingResources( aiData , aiData.PlayerId , buildingProject );

					// Can we afford it with the merchant card?
					if ( numMerchants >= missingResources.Sum )
					{
						return true;
					}
				}
			}

			return false;
		}

		// Based on rules.
		public static ResourceVector GetMaximumToSpendWithMerchant( CyrevioPlayerDataCache aiData )
		{
			ResourceVector maximumToSpend = ResourceVector.Zero;

			ResourceVector income = aiData.PlayerResourceDistribution[aiData.PlayerId].Revenue;
			ResourceVector ratio = aiData.TradingTableData.maximumToSpend;

			foreach ( ResourceIndex resIndex in System.Enum.GetValues( typeof( ResourceIndex ) ) )
			{
				// Only base resources with positive income and a positive table entry get a value;
				// all others stay zero.
				if ( ratio[resIndex] > 0 && income[resIndex] > 0 && ResourceVector.IsBaseResource(resIndex) )
					maximumToSpend[resIndex] = ratio[resIndex];
			}

			return maximumToSpend;
		}

		private bool HasExtremelyHighIncomeOfResource( CyrevioPlayerDataCache aiData , out ResourceIndex resIndex )
		{
			ResourceVector income = aiData.ActivePlayerExpectedResources.Revenue;
			resIndex = income.GetHighestBaseResource();

			// The threshold is expected revenue above 8 for the best base resource; resIndex names
			// that resource either way.
			return income[resIndex] > 8;
		}

	}
}
