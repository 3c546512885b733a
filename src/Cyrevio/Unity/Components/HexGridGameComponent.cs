/*
 * Keeps the 3D board in step with the game. Start registers one handler per action id with the
 * player controller. Each handler then changes the scene: it removes pieces from the spot they
 * left, copies new values into value chip, harbor and tile components and redraws them, starts
 * knight animations, or plays a resource animation that holds the delayed event until it ends. At
 * game start, every piece is loaded from the scenario state through the GamePieceManager
 * singleton, which is the shared store almost every handler reads and changes. For Seafarer or
 * CakSf rules, value chips and treasures under fog are then hidden until a fog reveal shows them
 * again. In the editor, gizmos outline tiles, edges and corners.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity.Animation;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity.Audio;
using Common.Unity.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Cyrevio.Unity.Components
{
    public class HexGridGameComponent : Common.Unity.GameGridComponentBase
    {

        private GamePiecePrefabFactory factory;

        /// <summary>
        /// Unity serializes this public flag. Both ShowDebugGrid and ShowSeafarerDebugGrid check it
        /// together with Application.isEditor, so turning it off stops all gizmo drawing.
        /// </summary>
        public bool drawDebugGrid = true;
        /// <summary>
        /// Serialized so it can be set in the inspector. It is read and written only through
        /// IsFocused.
        /// </summary>
        [SerializeField]
        private bool isFocused = true;
        /// <summary>
        /// Enum.GetValues runs once, when the component is built. DrawHexagon then walks this
        /// sequence for each hexagon and draws one side per enum value.
        /// </summary>
        private IEnumerable<HexGridEdgeDirections> hexGridEdgeDirections = System.Enum.GetValues(typeof(HexGridEdgeDirections)).Cast<HexGridEdgeDirections>();

        public bool IsFocused
        {
            get { return isFocused; }
            set { isFocused = value; }
        }

        /// <summary>
        /// Several action ids share one handler. Three base or expansion distribution ids, the
        /// mining and irrigation cards and the fog distribution ids all use OnResourceDistribution.
        /// The Bishop card reuses the robber move handler. Both remove-robber ids go to
        /// OnDeactivateKnight. Each handler receives the played action state and the delayed
        /// controller event for that action.
        /// </summary>
        private void Start()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnStartGame);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DistributeResources), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_DistributeResources), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DistributeResources), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_Move), this, OnMoveRobberPlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Mining), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Irrigation), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Merchant), this, OnMoveMerchant);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Bishop), this, OnMoveRobberPlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ActivateKnight), this, OnActivateKnight);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_MoveKnight), this, OnKnightMovePlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_RemoveRobber), this, OnDeactivateKnight);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Warlord), this, OnActivateAllKnight);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Inventor), this, OnValueChipSwapped);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_MoveShip), this, OnShipMovePlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_RobberPirat_Move), this, OnPiratMovePlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_ChooseGoldfieldResource), this, OnGoldDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Check_FogField), this, OnRevealFogField);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Check_FogField_FogIsland), this, OnRevealFogField);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_DistributeFogField), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_GoldDistributeFogField), this, OnGoldDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_DistributeFogField), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_GoldDistributeFogField), this, OnGoldDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Shuffle_Harbors), this, OnUpdateHarbors);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_PlaceValueChip), this, OnPlaceValueChip);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_ReductionInResources), this, OnPlaceValueChip);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Shuffle_Islands), this, UpdateTiles);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_RemoveRobber), this, OnDeactivateKnight);

        }

        /// <summary>
        /// The controller singleton is checked before use because Instance can be null at this
        /// point. Subscriptions are removed by this game object, so handlers registered in Start no
        /// longer run against a destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this.gameObject);
            }
        }

        private void OnStartGame(DelayedControllerEvent delayedEvent)
        {
			// Pieces must be loaded first. HideTreasureAndValueChips works on the components the
			// manager holds, so calling it earlier would find nothing to hide.
			LoadFromScenarioModel(delayedEvent.GameState);
            if(CyrevioGameUtils.IsSeafarerOrCakSfExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId))
            {
                HideTreasureAndValueChips(delayedEvent.CyrevioGameState);
            }
		}

        /// <summary>
        /// Acts only when the action came from the local player and the Inventor rule reports the
        /// swap as ready. A missing PlayerId becomes -1 for the comparison. The chip at the moved
        /// piece's position takes the selected piece's chip value, and UpdateTexture then shows the
        /// new number.
        /// </summary>
        private void OnValueChipSwapped(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            CyrevioGameActionState actionState = action.CyrevioGameActionState;
            if (CommonNetworking.Instance.LocalPlayer.Details.Index == action.PlayerId.GetValueOrDefault(-1)
                && CakProgressCardInventorRule.ReadyToSwap(delayedEvent.CyrevioGameState, actionState))
            {
                HexGridPosition placedPosition = action.CyrevioGameActionState.AsCandidates.MovedGamePiece.Position;
                BoardPosition placedBoardPosition = new BoardPosition(placedPosition);
                GamePieceComponent gamePieceComponent = GamePieceManager.Instance.GetGamePiece(placedBoardPosition, 
                    new[] { GamePieceType.ValueChip });
                CyrevioValueChipGameComponent valueChipComponent = gamePieceComponent as CyrevioValueChipGameComponent;
                // update with new value

                valueChipComponent.ChipValue = actionState.AsCandidates.SelectedGamePiece.Piece.AsValueChip.Value;
                valueChipComponent.UpdateTexture();
            }
        }

        /// <summary>
        /// Only the knight at LastPosition is removed here. The type list holds all three knight
        /// strengths, so the piece at that spot is matched whatever its level.
        /// </summary>
        private void OnKnightMovePlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            HexGridPosition lastPosition = action.CyrevioGameActionState.AsCandidates.MovedGamePiece.LastPosition;
            // Remove Knight
            GamePieceManager.Instance.RemoveGamePiece(lastPosition,
                new[] { GamePieceType.Knight_Weak, GamePieceType.Knight_Strong, GamePieceType.Knight_Mighty });

        }

        /// <summary>
        /// Removes the ship only at its former position, LastPosition, as the knight move handler
        /// does.
        /// </summary>
        private void OnShipMovePlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            HexGridPosition lastPosition = action.CyrevioGameActionState.AsCandidates.MovedGamePiece.LastPosition;
            // Remove Ship
            GamePieceManager.Instance.RemoveGamePiece(lastPosition, new[] { GamePieceType.Ship });

        }

        /// <summary>
        /// Unlike the ship and knight handlers, this one removes the piece at Position rather than
        /// LastPosition. The type comes from SelectedType, so the same handler works for whichever
        /// piece the candidate step chose.
        /// </summary>
        private void OnPiratMovePlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            var state = action.CyrevioGameActionState;
            // Remove Pirat
            GamePieceManager.Instance.RemoveGamePiece(state.AsCandidates.MovedGamePiece.Position, new[] { state.AsCandidates.SelectedType});
        }

        /// <summary>
        /// Shared by the base robber move and the Bishop card. The robber is removed at the moved
        /// piece's Position.
        /// </summary>
        private void OnMoveRobberPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Remove Robber
            GamePieceManager.Instance.RemoveGamePiece(action.CyrevioGameActionState.AsCandidates.MovedGamePiece.Position, new[] { GamePieceType.Robber });
        }

        /// <summary>
        /// Every harbor is refreshed, not just the ones that changed. Each harbor from the game
        /// state is matched to the component at its edge, gets the state's harbor type, and is
        /// redrawn.
        /// </summary>
        private void OnUpdateHarbors(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            Dictionary<EdgePosition, PositionedGamePiece> harbors = BoardQuery.GetGamePiecesOfTypeHarbor(delayedEvent.CyrevioGameState);
            foreach (var item in harbors.Values)
            {
                BoardPosition placedBoardPosition = new BoardPosition(item.Position);
                GamePieceComponent gamePieceComponent = GamePieceManager.Instance.GetGamePiece(placedBoardPosition,
                    new[] { GamePieceType.Harbor });
                CyrevioHarborComponent harborComponent = gamePieceComponent as CyrevioHarborComponent;
                // update with new value
                harborComponent.HarborTypeValue = item.Piece.AsHarbor.HarborTypeValue;
                harborComponent.UpdateTexture();
            }
        }

        /// <summary>
        /// A Merchant card play can arrive with no moved piece. In that case nothing is removed.
        /// Otherwise the merchant at its former position is removed.
        /// </summary>
        private void OnMoveMerchant(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (action.CyrevioGameActionState.AsCandidates.MovedGamePiece != null)
            {
                HexGridPosition lastPosition =
                    action.CyrevioGameActionState.AsCandidates.MovedGamePiece.LastPosition;
                var pieceType = GamePieceType.Merchant;
                GamePieceManager.Instance.RemoveGamePiece(lastPosition, new[] { pieceType });
            }
        }

        /// <summary>
        /// If no knight component of any strength stands at the selected position, the handler
        /// returns without animating.
        /// </summary>
        private void OnActivateKnight(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            HexGridPosition knightPos = state.CyrevioGameActionState.AsUsingKnight.SelectedKnight;
            GamePieceComponent component = GamePieceManager.Instance.GetGamePiece(knightPos,
                new[] { GamePieceType.Knight_Weak, GamePieceType.Knight_Strong, GamePieceType.Knight_Mighty });
            if (component == null)
            {
                return;
            }
            // The cross-fade to the active state takes 1.0.
            KnightAnimatorHelper anim = component.GetComponent<KnightAnimatorHelper>();
            anim.SetKnightTurnCrossFade("AnimateActive", 1.0f); 


        }

        /// <summary>
        /// Runs for both Cak_RemoveRobber and CakSf_RemoveRobber. The selected knight's position is
        /// wrapped in a BoardPosition for the lookup, while OnActivateKnight passes the
        /// HexGridPosition directly.
        /// </summary>
        private void OnDeactivateKnight(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Get the knight
            HexGridPosition knightPos = state.CyrevioGameActionState.AsUsingKnight.SelectedKnight;

            BoardPosition placedBoardPosition = new BoardPosition(knightPos);
            GamePieceComponent component = GamePieceManager.Instance.GetGamePiece(placedBoardPosition, 
                new[] { GamePieceType.Knight_Weak, GamePieceType.Knight_Strong, GamePieceType.Knight_Mighty });
            // Get its animation component
            if (component == null)
            {
                return;
            }
            KnightAnimatorHelper anim = component.GetComponent<KnightAnimatorHelper>();
            // trigger animation
            anim.SetKnightTurnCrossFade("AnimateInactive", 1.0f);

        }

        /// <summary>
        /// The Warlord card activates all knights in PossibleKnights at once. Each component found
        /// at those positions gets the same 1.0 cross-fade to the active state.
        /// </summary>
        private void OnActivateAllKnight(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Get the knights
            List<HexGridPosition> result = state.CyrevioGameActionState.AsUsingKnight.PossibleKnights;

            List<GamePieceComponent> components = GamePieceManager.Instance.GetGamePieces(result, 
                new[] { GamePieceType.Knight_Weak, GamePieceType.Knight_Strong, GamePieceType.Knight_Mighty });
            foreach (GamePieceComponent component in components)
            {
                // Get its animation component
                KnightAnimatorHelper anim = component.GetComponent<KnightAnimatorHelper>();
                // trigger animation
                // toggle on
                anim.SetKnightTurnCrossFade("AnimateActive", 1.0f);
            }
        }

        /// <summary>
        /// On mobile the handler returns before Wait, so the delayed event is never held and play
        /// goes on without the animation.
        /// </summary>
        private void OnGoldDistribution(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Do not start animations on mobile platform
            if (GameRoot.IsMobile())
            {
                return;
            }

            // Builds the per-tile map the animator expects, with exactly one entry per tile, keyed
            // by the acting player. For example, gold fields at tiles A and B give {A: {player:
            // chosen bundle A}, B: {player: chosen bundle B}}. Add would throw on a repeated tile
            // position.
            Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> resourcesPerPlayerPerTile =
                new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>();
            foreach (var key in action.CyrevioGameActionState.AsGoldfield.GoldFields)
            {
                resourcesPerPlayerPerTile.Add(key.Key, new Dictionary<int, CardBundleModel>());
                resourcesPerPlayerPerTile[key.Key].Add(action.PlayerId.Value, key.Value.ChosenResources);
            }
            ResourceDistributionAnimator animator = new ResourceDistributionAnimator();
            // Wait holds the event for this component before the animation starts. The callback
            // given to Animate calls Release with the same key, so the hold is lifted when the
            // animation reports completion.
            delayedEvent.Wait(this);
            animator.Animate(resourcesPerPlayerPerTile, this.gameObject, delayedEvent.PlayerId, () => delayedEvent.Release(this), delayedEvent);
        }

        /// <summary>
        /// Same hold-and-release pattern as OnGoldDistribution. Here the per-player, per-tile
        /// resource map comes straight from the action state instead of being built.
        /// </summary>
        private void OnResourceDistribution(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Do not start animations on mobile platform
            if (GameRoot.IsMobile())
            {
                return;
            }

            ResourceDistributionAnimator animator = new ResourceDistributionAnimator();
            delayedEvent.Wait(this);
            animator.Animate(
                action.CyrevioGameActionState.AsResourceDistribution.ResourcesPerPlayerPerTile,
                this.gameObject, 
                delayedEvent.PlayerId,
                () => delayedEvent.Release(this),
                delayedEvent);
        }

        /// <summary>
        /// Pieces are loaded first. The board light is set only when the state carries a scene
        /// setup, by applying its BoardLight to the spot light of the LightReference found in the
        /// scene.
        /// </summary>
        private void LoadFromScenarioModel(CommonGameState gameState)
        {
            GamePieceManager.Instance.LoadFromScenarioModel(gameState);
            if (gameState.GameSceneSetup != null)
            {
                LightReference lightReference = FindObjectOfType<LightReference>();
                LightReference.SetupLightFromThrift(gameState.GameSceneSetup.BoardLight, lightReference.spotLightBoard);
            }
        }

        /// <summary>
        /// Does nothing if the manager singleton does not exist. For each managed piece, the game
        /// position is refreshed before its world-space position is snapped.
        /// </summary>
        public override void SnapAllChildren()
        {
            if (GamePieceManager.Instance == null)
                return;

            List<GamePieceComponent> lst = GamePieceManager.Instance.GamePieces;

            foreach (GamePieceComponent comp in lst)
            {
                comp.UpdateGamePosition();
                comp.SnapWorldSpacePosition(false);
            }
        }

        /// <summary>
        /// Finds the tile at the revealed position, clears its fog flag and redraws it. The tile
        /// type is overwritten only when the action carries a type other than None; a None type
        /// keeps the type already on the component.
        /// </summary>
        private void OnRevealFogField(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            List<GamePieceComponent> gamePieces = GamePieceManager.Instance.GetGamePieces(new[] { GamePieceType.Tile });

            foreach (GamePieceComponent tile in gamePieces)
            {
                CyrevioTileGameComponent component = tile as CyrevioTileGameComponent;
                if (component.BoardPosition.HexPosition.Equals(state.CyrevioGameActionState.AsFogField.TilePosition))
                {
                    // update the tile
                    if (state.CyrevioGameActionState.AsFogField.TileType != TileTypes.None)
                    {
                        component.fieldType = state.CyrevioGameActionState.AsFogField.TileType;
                    }
                    component.isFogField = false;
                    component.UpdateNeighbours(delayedEvent.CyrevioGameState);
                    component.UpdateTexture();

                    // show the Value Chip
                    if (component.fieldType != TileTypes.Desert &&
                        component.fieldType != TileTypes.Water)
                    {
                        // if we've been sent a NONE tiletype, then half the fieldvalue revealed so find and unhide
                        // the corresponding value chip
                        if (state.CyrevioGameActionState.AsFogField.TileType == TileTypes.None)
                        {
                            ShowValueChip(state.CyrevioGameActionState.AsFogField.TilePosition);
                        }
                        // Otherwise we need to create a new value chip as the price for revealing a SPECIFIC fog field 
                        else
                        {
                            GamePieceManager.Instance.CreateValueChip(state.CyrevioGameActionState.AsFogField.TilePosition, state.CyrevioGameActionState.AsFogField.ValueChip);
                        }
                    }

                    // The sound, the treasure reveal and the break all run only for the matched
                    // tile. At most one tile is updated even if more share the position.
                    AudioResources.Play(FX.ExploreFogTile);
                    // show the treasure if existent on the field
                    ShowTreasure(state.CyrevioGameActionState.AsFogField.TilePosition);

                    // break after we've found the correct field
                    break;
                }             
            }

            // we need to force coast update for all neighbour fields of the revealed fog field since they may have a new water neighbour now!
            FacePosition[] neighbourPosList = state.CyrevioGameActionState.AsFogField.TilePosition.AsFacePos.GetNeighbors();

            // first find all tile gamepiece objects for the neighbouring gamefield positions
            List<GamePieceComponent> neighbourComponents =
                gamePieces.FindAll(x => Array.Exists(neighbourPosList, fp => x.BoardPosition.HexPosition.AsFacePos.Equals(fp)));

            foreach (GamePieceComponent tile in neighbourComponents)
            {
                CyrevioTileGameComponent component = tile as CyrevioTileGameComponent;

                // update the tile
                component.UpdateNeighbours(delayedEvent.CyrevioGameState);
                component.ForceCoastUpdate();
            }
        }

        /// <summary>
        /// Shared by placing a value chip and by the resource reduction action. Both read the empty
        /// field and chip number from the reduction-in-resources part of the state.
        /// </summary>
        private void OnPlaceValueChip(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // place a valuechip on an empty field
            HexGridPosition boardPos = state.CyrevioGameActionState.AsReductionInResources.EmptyField;
            ValueChipTypes chipvalue = state.CyrevioGameActionState.AsReductionInResources.ValueChipNumber;

            // show the Value Chip
            GamePieceManager.Instance.CreateValueChip(boardPos, chipvalue);
        }

        /// <summary>
        /// Reactivates hidden chip objects at the face. The loop also handles the case where none
        /// is found, or more than one.
        /// </summary>
        private void ShowValueChip(HexGridPosition tilePosition)
        {
            // there exists only one value chips per tile so use this
            List<GamePieceComponent> valueChips = GamePieceManager.Instance.GetGamePieces(tilePosition.AsFacePos, new[] { GamePieceType.ValueChip });
            foreach (GamePieceComponent valueChip in valueChips)
            {
                valueChip.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Treasures sit on corners around the face, so they are looked up as neighbour pieces of
        /// the face. Each one found is reactivated.
        /// </summary>
        private void ShowTreasure(HexGridPosition tilePosition)
        {
            // NOTE: there can be up to three different treasure pieces for a loaded up field but the same algorithm works
            List<GamePieceComponent> treasures = GamePieceManager.Instance.GetNeighbourGamePieces(tilePosition.AsFacePos,
                GamePieceType.Treasure);
            foreach (GamePieceComponent treasure in treasures)
            {
                treasure.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// A value chip is hidden when the tile under it has fog. A HasFog of null counts as no
        /// fog, so that chip stays visible.
        /// </summary>
        public void HideTreasureAndValueChips(CyrevioGameState gameState)
        {
            // hide the value chips for fog fields
            List<GamePieceComponent> valueChips = GamePieceManager.Instance.GetGamePieces(new[] { GamePieceType.ValueChip });
            foreach (GamePieceComponent valueChip in valueChips)
            {
                // check if the value chips fields is still covered in fog
                PositionedGamePiece correspondingField = BoardQuery.GetTileAt(valueChip.BoardPosition.HexPosition.AsFacePos, gameState);

                if (correspondingField.Piece.AsTile.HasFog.GetValueOrDefault())
                {
                    valueChip.gameObject.SetActive(false);
                }
            }

            // hide the treasures for fog fields     
            List<GamePieceComponent> treasures = GamePieceManager.Instance.GetGamePieces(new[] { GamePieceType.Treasure });
            // Treasures not on a corner are skipped. A corner treasure touches three faces and is
            // hidden only when all three are fogged. For example, with two fogged faces and one
            // revealed, fogFields is 2 and the treasure stays visible.
            foreach (GamePieceComponent treasure in treasures)
            {
                if (treasure.BoardPosition.HexPosition.AsCornerPos == null)
                {
                    continue;
                }
                // check the neighbouring fields of a treasure (placed in the middle of three tiles) for fog fields
                int fogFields = 0;
                foreach (FacePosition tilePos in treasure.BoardPosition.HexPosition.AsCornerPos.GetFaces())
                {                    
                    PositionedGamePiece neighbouringField = BoardQuery.GetTileAt(tilePos, gameState);

                    if (neighbouringField.Piece.AsTile.HasFog.GetValueOrDefault())
                    {
                        fogFields++;
                    }
                }

                if (fogFields == 3)
                {
                    treasure.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first pass writes the new type into each tile listed in
        /// ChangedTiles and redraws it. Tiles not in the map keep their current type.
        /// </summary>
        private void UpdateTiles(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            var shuffledIslandsState = action.CyrevioGameActionState.AsShuffledIslands;
            Dictionary<HexGridPosition, TileTypes> newTiles = shuffledIslandsState.ChangedTiles;

            List<GamePieceComponent> gamePieces = GamePieceManager.Instance.GetGamePieces(new[] { GamePieceType.Tile });

            // update the tiles of the placed islands
            foreach (GamePieceComponent tile in gamePieces)
            {
                CyrevioTileGameComponent component = tile as CyrevioTileGameComponent;
                if (newTiles.ContainsKey(tile.BoardPosition.HexPosition))
                {
                    // update the tile
                    component.fieldType = newTiles[tile.BoardPosition.HexPosition];
                    component.UpdateTexture();
                }     
            }

            // update the neighbours and coasts of all fields
            foreach (GamePieceComponent tile in gamePieces)
            {
                CyrevioTileGameComponent component = tile as CyrevioTileGameComponent;
                // update the tile
                component.UpdateNeighbours(delayedEvent.CyrevioGameState);
                component.ForceCoastUpdate();
            }
        }

        /// <summary>
        /// Runs only in the editor with drawDebugGrid set. ShowSeafarerDebugGrid checks the same
        /// condition again, so it is also safe to call directly.
        /// </summary>
        override protected void ShowDebugGrid()
        {
            if (Application.isEditor && drawDebugGrid)
            {
                ShowSeafarerDebugGrid();
            }
        }

        /// <summary>
        /// Provide an extended debug view of a world space grid (object scope)
        /// </summary>
        protected void ShowSeafarerDebugGrid()
        {
            if (Application.isEditor && drawDebugGrid)
            {
                // Scans child components rather than the manager's list, so only pieces parented
                // under this object are drawn. Components without a BoardPosition are skipped.
                GamePieceComponent[] components = GetComponentsInChildren<GamePieceComponent>();

                foreach (GamePieceComponent component in components)
                {
                    if (component.BoardPosition == null)
                        continue;

                    // debug mark the regular faces
                    if (component.BoardPosition.HexPosition.PosType == HexGridPositionType.Face)
                    {
                        CyrevioTileGameComponent tile = component.gameObject.GetComponent<CyrevioTileGameComponent>();
                        Color c = Color.white;
                        // Water tiles and face components with no tile component get no outline.
                        // Island numbers 1 to 7 map to distinct colours, and both 8 and -1 draw
                        // black. Any other number keeps white, so island 9 and unassigned 0 look
                        // the same.
                        if (tile != null && !tile.fieldType.Equals(TileTypes.Water))
                        {
                            if (tile.islandNumber == 1)
                            {
                                c = Color.magenta;
                            }
                            else if (tile.islandNumber == 2)
                            {
                                c = Color.green;
                            }
                            else if (tile.islandNumber == 3)
                            {
                                c = Color.red;
                            }
                            else if (tile.islandNumber == 4)
                            {
                                c = Color.yellow;
                            }
                            else if (tile.islandNumber == 5)
                            {
                                c = Color.blue;
                            }
                            else if (tile.islandNumber == 6)
                            {
                                c = Color.cyan;
                            }
                            else if (tile.islandNumber == 7)
                            {
                                c = Color.gray;
                            }
                            else if (tile.islandNumber == 8)
                            {
                                c = Color.black;
                            }
                            else if (tile.islandNumber == -1)
                            {
                                c = Color.black;
                            }
                            DrawHexagon(
                            HexGridWorldSpace.GetWorldPosition(component.BoardPosition.HexPosition.AsFacePos) + this.gameObject.transform.position, c);
                        }
                    }
                    // Edge and corner markers are world positions offset by this object's
                    // transform. Edges draw a yellow cross and corners a magenta one.
                    if (component.BoardPosition.HexPosition.PosType == HexGridPositionType.Edge)
                    {
                        Vector3 position = HexGridWorldSpace.GetWorldPosition(component.BoardPosition.HexPosition.AsEdgePos);
                        position += base.transform.position;
                        DrawEdge(position);
                    }
                    else if (component.BoardPosition.HexPosition.PosType == HexGridPositionType.Corner)
                    {
                        Vector3 position = HexGridWorldSpace.GetWorldPosition(component.BoardPosition.HexPosition.AsCornerPos);
                        position += base.transform.position;
                        DrawCorner(position);
                    }
                }
            }
        }

        /// <summary>
        /// Each edge direction's integer value is reused as a corner index, and a line is drawn to
        /// the next corner, wrapping modulo 6. For example, direction 5 draws from corner 5 to
        /// corner (5+1)%6 = 0, which closes the hexagon.
        /// </summary>
        private void DrawHexagon(Vector3 location, Color hexColor)
        {
            foreach (HexGridEdgeDirections direction in this.hexGridEdgeDirections)
            {
                int offset = (int)direction;
                Vector3 start = HexGridWorldSpace.GetOffsetForCorner((HexGridCornerDirections)offset) + location;
                Vector3 end = HexGridWorldSpace.GetOffsetForCorner((HexGridCornerDirections)((offset + 1) % 6)) + location;
                Gizmos.color = hexColor;
                Gizmos.DrawLine(start, end);
            }
        }

        /// <summary>
        /// Draws a cross 0.2 units wide along x and z at the corner's world position. Nothing is
        /// drawn along y.
        /// </summary>
        private void DrawCorner(Vector3 location)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(location - new Vector3(0.1f, 0f, 0f), location + new Vector3(0.1f, 0f, 0f));
            Gizmos.DrawLine(location - new Vector3(0f, 0f, 0.1f), location + new Vector3(0f, 0f, 0.1f));
        }

        /// <summary>
        /// The same 0.2-unit cross as DrawCorner, in yellow, so edges and corners can be told apart
        /// only by colour.
        /// </summary>
        private void DrawEdge(Vector3 location)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(location - new Vector3(0.1f, 0f, 0f), location + new Vector3(0.1f, 0f, 0f));
            Gizmos.DrawLine(location - new Vector3(0f, 0f, 0.1f), location + new Vector3(0f, 0f, 0.1f));
        }

        /// <summary>
        /// These three base-class overrides have empty bodies, so calls to them through the base
        /// type do nothing here.
        /// </summary>
        public override void AddGridElement()
        {
        }

        public override void RemoveGridElement()
        {
        }

        public override void GetGridElement()
        {
        }
    }
}
