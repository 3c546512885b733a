/*
 * Keeps the Unity scene and the board model of a game state in step, in both directions.
 * LoadFromScenarioModel destroys the current children, then asks the prefab factory for one
 * component per board piece in the model. GenerateScenarioModel goes the other way: it reads the
 * board piece components under this object and writes new board collections into the state. Every
 * component made through the manager is recorded in gamePieces, and all the lookup and removal
 * methods search that list. Instance is set in Awake, and Clear works in both play mode and edit
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyrevio.Unity.BoardPieces;
using Cyrevio.Unity.Components;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;

namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// Because of ExecuteInEditMode, Awake and the loaders also run in the editor, which is why
    /// Clear checks Application.isPlaying to pick how it destroys children.
    /// </summary>
    [ExecuteInEditMode]
    public class GamePieceManager : MonoBehaviour
    {
        /// <summary>
        /// Prefab factory that every create path calls; it must be assigned in the inspector, or
        /// the first creation throws NullReferenceException.
        /// </summary>
        [SerializeField]
        private GamePiecePrefabFactory factory;

        /// <summary>
        /// Holds only components created through this manager, since GenerateScenarioModel reads
        /// child components directly rather than this list.
        /// </summary>
        private List<GamePieceComponent> gamePieces = new List<GamePieceComponent>();

        /// <summary>
		/// Loads the neccessary components based on the given scenario model definition.
		/// </summary>
		public void LoadFromScenarioModel( CommonGameState gameState )
        {
	        // Clearing first means a second load replaces the previous pieces instead of adding to
	        // them.
	        Clear();
            CyrevioGameState cyrevioGameState = gameState.CyrevioGameState;
	        
			// Any board collection may be null and is then skipped; the values are copied into a
			// new list before loading.
			if (cyrevioGameState.Board.GamePiecesTiles != null)
				LoadList( new List<PositionedGamePiece>(cyrevioGameState.Board.GamePiecesTiles.Values), gameState );

			if (cyrevioGameState.Board.GamePiecesValueChip != null)
				LoadList( new List<PositionedGamePiece>(cyrevioGameState.Board.GamePiecesValueChip.Values), gameState );

			if (cyrevioGameState.Board.GamePiecesHarbors != null)
				LoadList( new List<PositionedGamePiece>(cyrevioGameState.Board.GamePiecesHarbors.Values), gameState );

			if (cyrevioGameState.Board.GamePiecesUnits != null)
				LoadList( new List<PositionedGamePiece>(cyrevioGameState.Board.GamePiecesUnits.Values), gameState );

			if (cyrevioGameState.Board.GamePiecesPath != null)
				LoadList( new List<PositionedGamePiece>(cyrevioGameState.Board.GamePiecesPath.Values), gameState );

			if (cyrevioGameState.Board.GamePiecesTreasures != null)
				LoadList( new List<PositionedGamePiece>(cyrevioGameState.Board.GamePiecesTreasures.Values), gameState );

			// Buildings come from BoardQuery.GetAllBuildings over the whole state, not from this
			// dictionary's values; the null check on the dictionary only decides whether that call
			// is made.
			if (cyrevioGameState.Board.GamePiecesBuildings != null)
				LoadList (BoardQuery.GetAllBuildings (gameState.CyrevioGameState), gameState);
			
			if (cyrevioGameState.Board.GamePiecesWall != null)
				LoadList( new List<PositionedGamePiece>(cyrevioGameState.Board.GamePiecesWall.Values), gameState );

			// Robber, pirate, merchant and barbarian indicator are single pieces rather than
			// collections, so each goes straight to LoadGamePiece.
			if (cyrevioGameState.Board.GamePiecesRobber != null)
				LoadGamePiece( gameState, cyrevioGameState.Board.GamePiecesRobber );

			if (cyrevioGameState.Board.GamePiecesPirat != null)
				LoadGamePiece( gameState, cyrevioGameState.Board.GamePiecesPirat );

			if (cyrevioGameState.Board.GamePiecesMerchant != null)
				LoadGamePiece ( gameState, cyrevioGameState.Board.GamePiecesMerchant );
			
			if (cyrevioGameState.Board.GamePiecesBarbarIndicator != null)
				LoadGamePiece( gameState, cyrevioGameState.Board.GamePiecesBarbarIndicator );
            
			// The quick build menu is optional; when no instance exists the trigger setup is
			// skipped.
			if (QuickBuildMenu.Instance != null)
			{
				QuickBuildMenu.Instance.SetupTrigger(ref cyrevioGameState);
			}
        }

		/// <summary>
		/// Loads the list of given game pieces.
		/// </summary>
		private void LoadList(List<PositionedGamePiece> pieceList, CommonGameState gameState)
		{
			// Guards against a null list, which the building query path could supply.
			if (pieceList == null)
				return;

			foreach ( var piece in pieceList )
			{
				LoadGamePiece ( gameState, piece );
			}
		}
		
		/// <summary>
		/// Loads the single game piece.
		/// </summary>
		private void LoadGamePiece(CommonGameState gameState, PositionedGamePiece gamePiece)
		{
			if (gamePiece == null)
				return;

			//Copy model information to prevent unwanted overwritings due to reference types.
			PositionedGamePiece pieceCopy = gamePiece.Copy ();
			// Pieces without an owner keep slot 0.
			int playerSlot = 0;
			
			//player owned components need the owner index for their factories.
			if (pieceCopy.Piece.IsPlayerOwned)
			{
				// With no player states the owner index is used as the slot itself. Otherwise it
				// indexes CommonPlayerStates: for example, OwnedByPlayer 1 with
				// CommonPlayerStates[1].SlotIdx 3 gives the factory slot 3. An owner index at or
				// above Count throws ArgumentOutOfRangeException.
				if(gameState.CommonPlayerStates.Count == 0) 
				{
					playerSlot = pieceCopy.Piece.OwnedByPlayer;
				}
					
				else
					playerSlot = gameState.CommonPlayerStates[pieceCopy.Piece.OwnedByPlayer].SlotIdx;
				

			}
			
			//Create a gamepiece
			GamePieceComponent gamePieceComponent = factory.CreateGamePiece(gameState.CyrevioGameState, pieceCopy, playerSlot);

			// Registering the component makes it visible to the GetGamePiece and RemoveGamePiece
			// queries.
			AddGamePiece(gamePieceComponent);
		}
		
		/// <summary>
		/// Generates the scenario model based on the components in the scene.
		/// </summary>
		public void GenerateScenarioModel( ref CyrevioGameState gameState )
        {
            //clear initial definition from board.
			gameState.Board.GamePieces.Clear();
			
			// Each collection is replaced with a new dictionary, so entries from the earlier
			// definition are dropped. Tiles are keyed by face position, and Add throws
			// ArgumentException if two tile components share one.
			gameState.Board.GamePiecesTiles = new Dictionary<FacePosition, PositionedGamePiece>();
            foreach (var item in GetComponentsInChildren<CyrevioTileGameComponent>())
			{
				var tileGamepiece = GamePieceFactory.CreateTile (item.fieldType, item.BoardPosition.HexPosition.AsFacePos, item.isStartIsland, item.islandNumber, item.isFogField, item.shuffleGroup);
                
				gameState.Board.GamePiecesTiles.Add(item.BoardPosition.HexPosition.AsFacePos, tileGamepiece);
			}

			// The dictionary must exist before BoardOperations.AddValueChip is called, which is
			// why it is created ahead of the loop.
			gameState.Board.GamePiecesValueChip = new Dictionary<FacePosition, PositionedGamePiece>();
			foreach (var item in GetComponentsInChildren<CyrevioValueChipGameComponent>())
			{
				var valueChipGamePiece = GamePieceFactory.CreateValueChip(item.ChipValue, item.BoardPosition.HexPosition.AsFacePos);

				BoardOperations.AddValueChip(gameState, valueChipGamePiece);
			}
			
			gameState.Board.GamePiecesHarbors = new Dictionary<EdgePosition, PositionedGamePiece>();
			foreach (var item in GetComponentsInChildren<CyrevioHarborComponent>())
			{
				var harborGamePiece = GamePieceFactory.CreateHarbor(item.HarborTypeValue, item.BoardPosition.HexPosition, item.Direction);

				BoardOperations.AddHarbor(gameState, harborGamePiece);
			}

			gameState.Board.GamePiecesTreasures = new Dictionary<HexGridPosition, PositionedGamePiece>();
			foreach(var item in GetComponentsInChildren<CyrevioTreasureBoardPieceGameComponent> ())
			{
				var treasure = GamePieceFactory.CreateTreasure(item.treasureType, item.BoardPosition.HexPosition, item.shuffleGroup);
				
				BoardOperations.AddTreasure(gameState, treasure);
			}

			// The barbarian indicator is optional. When the scene has none,
			// GamePiecesBarbarIndicator keeps whatever value it held before.
			BarbarIndicatorComponent barbar = GetComponentInChildren<BarbarIndicatorComponent>();
			if(barbar != null)
			{
				gameState.Board.GamePiecesBarbarIndicator = GamePieceFactory.CreateBarbar(barbar.BoardPosition.HexPosition.AsFacePos, barbar.StartBarbarianPosition);
			}

			//Robber should be always available. (as this part is needed for most of the rule configurations) 
			CyrevioRobberBoardPiece robber = GetComponentInChildren<CyrevioRobberBoardPiece>();
			// Precondition: a robber component must exist among the children, because the result
			// is not null-checked and a missing robber throws NullReferenceException here.
			gameState.Board.GamePiecesRobber = GamePieceFactory.CreateRobber(robber.BoardPosition.HexPosition.AsFacePos);

			CyrevioPiratBoardPiece pirat = GetComponentInChildren<CyrevioPiratBoardPiece>();
			if(pirat != null)
			{
				gameState.Board.GamePiecesPirat = GamePieceFactory.CreatePirat(pirat.BoardPosition.HexPosition.AsFacePos);
			}

			// Player-owned pieces are written last, after all the neutral board collections.
			GeneratePlayerBoardPieces(gameState);
		}

		/// <summary>
		/// Resets the building, path, unit and wall collections. It then reads each kind of player
		/// piece from the child components, passing along the component's Owner, and hands every
		/// piece to BoardOperations.AddGamePieceOfType with the piece's own type.
		/// </summary>
		private void GeneratePlayerBoardPieces(CyrevioGameState gameState)
		{
			gameState.Board.GamePiecesBuildings = new Dictionary<HexGridPosition, PositionedGamePiece>();
			gameState.Board.GamePiecesPath = new Dictionary<HexGridPosition, PositionedGamePiece>();
			gameState.Board.GamePiecesUnits = new Dictionary<HexGridPosition, PositionedGamePiece>();
			gameState.Board.GamePiecesWall = new Dictionary<HexGridPosition, PositionedGamePiece>();
			
			// The kinds are added in a fixed order: roads, ships, settlements, cities, walls,
			// metropolises, then the three knight strengths.
			foreach (var item in GetComponentsInChildren<CyrevioRoadBoardPiece>())
			{
				var roadPiece = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Road, item.BoardPosition.HexPosition, item.Owner);

				BoardOperations.AddGamePieceOfType(roadPiece, roadPiece.Piece.Type, gameState);
			}

			foreach (var item in GetComponentsInChildren<CyrevioShipBoardPiece>())
			{
				var shippPiece = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Ship, item.BoardPosition.HexPosition, item.Owner);

				BoardOperations.AddGamePieceOfType(shippPiece, shippPiece.Piece.Type, gameState);
			}

			foreach (var item in GetComponentsInChildren<CyrevioSettlementBoardPiece>())
			{
				var settlementPiece = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Settlement, item.BoardPosition.HexPosition, item.Owner);

				BoardOperations.AddGamePieceOfType(settlementPiece, settlementPiece.Piece.Type, gameState);
			}
			
			foreach (var item in GetComponentsInChildren<CyrevioCityBoardPiece>())
			{
				var cityGamePiece = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.City, item.BoardPosition.HexPosition, item.Owner);

				BoardOperations.AddGamePieceOfType(cityGamePiece, cityGamePiece.Piece.Type, gameState);
			}

			foreach (var item in GetComponentsInChildren<CyrevioWallBoardPiece>())
			{
				var wallGamePiece = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Wall, item.BoardPosition.HexPosition, item.Owner);

				BoardOperations.AddGamePieceOfType(wallGamePiece, wallGamePiece.Piece.Type, gameState);
			}

			foreach (var item in GetComponentsInChildren<CyrevioMetropolisBoardPiece>())
			{
				var metropolis = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Metropol, item.BoardPosition.HexPosition, item.Owner);
				BoardOperations.AddGamePieceOfType(metropolis, metropolis.Piece.Type, gameState);
			}

			// Knights also carry over their IsActive flag from the component, and each one read
			// from the scene gets ActivateRoundNumber -1 whatever that flag is.
			foreach(var item in  GetComponentsInChildren<CyrevioKnightWeakBoardPiece> ())
			{
				var knightWeak = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Knight_Weak, item.BoardPosition.HexPosition, item.Owner);
				knightWeak.Piece.IsActive = item.IsActive;
				knightWeak.Piece.ActivateRoundNumber = -1;
				BoardOperations.AddGamePieceOfType(knightWeak, knightWeak.Piece.Type, gameState);
			}

			foreach(var item in  GetComponentsInChildren<CyrevioKnightStrongBoardPiece> ())
			{
				var knightStrong = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Knight_Strong, item.BoardPosition.HexPosition, item.Owner);
				knightStrong.Piece.IsActive = item.IsActive;
				knightStrong.Piece.ActivateRoundNumber = -1;
				BoardOperations.AddGamePieceOfType(knightStrong, knightStrong.Piece.Type, gameState);
			}

			foreach(var item in  GetComponentsInChildren<CyrevioKnightMightyBoardPiece> ())
			{
				var knightMighty = GamePieceFactory.CreatePlayerGamePiece(GamePieceType.Knight_Mighty, item.BoardPosition.HexPosition, item.Owner);
				knightMighty.Piece.IsActive = item.IsActive;
				knightMighty.Piece.ActivateRoundNumber = -1;
				BoardOperations.AddGamePieceOfType(knightMighty, knightMighty.Piece.Type, gameState);
			}
		}

        /// <summary>
		/// Clears all child instances.
		/// </summary>
		public void Clear()
        {
			// The tracking list is emptied before the children are destroyed, so queries stop
			// returning the doomed components at once.
			gamePieces.Clear();
			// In play mode Destroy is deferred until the end of the frame, so the children stay in
			// the transform and iterating over it is unaffected. In edit mode DestroyImmediate
			// removes each child at once, so the loop keeps taking index 0 until childCount
			// reaches zero.
			if (Application.isPlaying)
			{
				//Do not use DestroyChildren here as we loop over the transform.
				foreach (Transform child in transform)
				{
					Destroy(child.gameObject);
				}
			}
			else
			{
				//Make sure that children gets removed, important to maintain component connections when switching from play to edit mode.
				int counter = 0;
				while (transform.childCount > 0)
				{
					DestroyImmediate( transform.GetChild(0).gameObject );
					counter++;

					// Ends the loop after 50000 iterations even if childCount never drops to zero.
					if (counter > 50000)
						break;
				}
			}
		}
		
		/// <summary>
		/// Set by whichever manager ran Awake last; it stays null until some Awake has run.
		/// </summary>
		public static GamePieceManager Instance { get; private set; }

        /// <summary>
        /// Returns the live tracking list, not a copy, so changes a caller makes to it change what
        /// the manager tracks.
        /// </summary>
        public List<GamePieceComponent> GamePieces
        {
            get { return gamePieces; }
        }

        private void Awake()
        {
            Instance = this;
        }


		/// <summary>
        /// Creates a single value chip.
        /// </summary>
        public GamePieceComponent CreateValueChip(HexGridPosition tilePosition, ValueChipTypes valueChip)
        {
            GamePieceComponent gamePiece = factory.CreateValueChip(tilePosition, valueChip);

            AddGamePiece(gamePiece);
            return gamePiece;
        }

        /// <summary>
		/// Create a part of a gamepiece, for example the missing roads of a ship
		/// </summary>
		public GamePieceComponent CreateGamePiecePartByPart(PositionedGamePiece posItem, int playerSlot)
		{
			// Passes a null game state, so this path builds the piece from the positioned piece
			// and slot alone.
			GamePieceComponent gamePiece = factory.CreateGamePiece(posItem, playerSlot, (CyrevioGameState)null);
			AddGamePiece (gamePiece);
			return gamePiece;
		}

        /// <summary>
        /// Generates a single game piece of the given type.
        /// </summary>
        public GamePieceComponent CreateGamePiece(GamePieceType candidateType, HexGridPosition position = null)
        {
            // Always passes slot 0 to the factory, whatever type is requested.
            GamePieceComponent gamePiece = factory.CreateGamePiece(candidateType, position, 0, false);
            AddGamePiece(gamePiece);
            return gamePiece;
        }

		/// <summary>
		/// Generates a single game piece of the given buildMenuGroupType.
		/// This function is used for building ships and creating Merchant or Pirates. Do not use it for orinary buildings like roads, cities, settlements.
		/// </summary>
		public GamePieceComponent CreateGamePiece(GamePieceType buildMenuGroupType, int slotIdx)
		{
			GamePieceComponent gamePiece = factory.CreateGamePiece(buildMenuGroupType, slotIdx);
			AddGamePiece(gamePiece);
			return gamePiece;
		}
		
        #region Gamepiece stuff

		/// <summary>
        /// Adds a instance of <see cref="GamePieceComponent"/> to the managed components.
        /// </summary>
        private void AddGamePiece(GamePieceComponent component)
        {
            // There is no duplicate check. A component added twice is listed twice, and Remove
            // takes out only the first occurrence.
            gamePieces.Add(component);
        }

		/// <summary>
		/// Checks if there is a given component in the list
		/// </summary>
		/// <returns><c>true</c>, if existed, <c>false</c> otherwise.</returns>
		public bool ExistInList(GamePieceComponent component)
		{
			return gamePieces.Contains (component);
		}

        /// <summary>
        /// Removes the gamepiece from the managed components.
        /// </summary>
        public void RemoveGamePiece(GamePieceComponent component)
        {
	        // A null component is ignored. Otherwise it leaves the tracking list and its whole
	        // GameObject is destroyed.
	        if (component != null)
	        {
		        gamePieces.Remove(component);
		        Destroy(component.gameObject);
	        }
        }

		/// <summary>
		/// Gets the game pieces at the specified position.
		/// </summary>
		public List<GamePieceComponent> GetGamePieces(BoardPosition position)
        {
            // Matches on the full BoardPosition, whereas the HexGridPosition overload below
            // compares only the hex part.
            return gamePieces.FindAll(gp => gp.BoardPosition.Equals(position));
        }

		/// <summary>
		/// Gets all game pieces for the specified hex grid position.
		/// </summary>
		public List<GamePieceComponent> GetGamePieces(HexGridPosition position)
		{
			// Compares the hex position only, so pieces in every board area are included.
			return gamePieces.FindAll(gp => gp.BoardPosition.HexPosition.Equals(position));
		}

        public GamePieceComponent GetGamePiece(FacePosition position, params GamePieceType[] types )
        {
            // Returns the first match in list order, or null. An empty types array matches
            // nothing, because Array.Exists over it is false.
            return gamePieces.Find(gp => gp.BoardPosition.HexPosition.AsFacePos != null && 
                                   gp.BoardPosition.HexPosition.AsFacePos.Equals(position) && 
                                   System.Array.Exists(types, a => a == gp.BoardPieceType));
        }

		public List<GamePieceComponent> GetGamePieces(FacePosition position, params GamePieceType[] types )
		{
			return gamePieces.FindAll(gp => gp.BoardPosition.HexPosition.AsFacePos != null && 
			                          gp.BoardPosition.HexPosition.AsFacePos.Equals(position) && 
			                          System.Array.Exists(types, a => a == gp.BoardPieceType));
		}

        /// <summary>
        /// Gets the game piece at the specified position of a given type.
        /// </summary>
        public GamePieceComponent GetGamePiece(BoardPosition position, params GamePieceType[] types )
        {
            // Returns null when nothing at that position has one of the given types.
            return gamePieces.Find(gp => gp.BoardPosition.Equals(position) && System.Array.Exists(types, a => a == gp.BoardPieceType));
        }

		/// <summary>
		/// Gets all Game pieces with the specified type.
		/// </summary>
		public List<GamePieceComponent> GetGamePieces(params GamePieceType[] types)
		{
			// With no types given, the result is an empty list.
			return gamePieces.FindAll(gp => System.Array.Exists(types, a => a == gp.BoardPieceType));
		}

		/// <summary>
		/// Removes at most one piece: the first match found by GetGamePiece.
		/// </summary>
		public void RemoveGamePiece(BoardPosition position, params GamePieceType[] types)
		{
			GamePieceComponent component = GetGamePiece(position, types);
			if (component != null)
				RemoveGamePiece(component);
		}

		/// <summary>
		/// Only main-board pieces count, and membership in hexpositions uses the positions' Equals.
		/// </summary>
		public List<GamePieceComponent> GetGamePieces(List<HexGridPosition> hexpositions, params GamePieceType[] types)
		{
			return gamePieces.FindAll ( gp => 
				gp.BoardPosition.CurrentArea == BoardArea.MainBoard && 
				hexpositions.Contains (gp.BoardPosition.HexPosition) &&
				System.Array.Exists(types, a => a == gp.BoardPieceType)
			);
		}

		/// <summary>
		/// Unlike the BoardPosition overload, this one ignores pieces outside the main board.
		/// </summary>
		public GamePieceComponent GetGamePiece(HexGridPosition position, params GamePieceType[] types)
		{
			return gamePieces.Find( gp =>  
			                       gp.BoardPosition.CurrentArea == BoardArea.MainBoard && 
			                       gp.BoardPosition.HexPosition.Equals(position)
			                       && System.Array.Exists(types, a => a == gp.BoardPieceType));
		}

		public void RemoveGamePiece(HexGridPosition position, params GamePieceType[] types)
		{
			GamePieceComponent component = GetGamePiece(position, types);
			if (component != null)
				RemoveGamePiece(component);
		}

		/// <summary>
		/// Returns main-board pieces of the given type whose corner touches facePos. For example, a
		/// settlement on a corner whose GetFaces yields faces A, B and C is returned when facePos
		/// equals any of them. Pieces without a board, hex or corner position are skipped by the
		/// null checks.
		/// </summary>
		public List<GamePieceComponent> GetNeighbourGamePieces (FacePosition facePos, GamePieceType type)
		{
			return gamePieces.FindAll ( gp => gp.BoardPosition != null 
				&& gp.BoardPosition.HexPosition != null 
				&& gp.BoardPosition.HexPosition.AsCornerPos != null
				&& gp.BoardPosition.CurrentArea == BoardArea.MainBoard 
				&& gp.BoardPieceType == type
				&& System.Array.Exists ( gp.BoardPosition.HexPosition.AsCornerPos.GetFaces(), fp => fp != null && facePos.Equals(fp) )
			);
		}
        #endregion
	}
}
