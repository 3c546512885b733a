/*
 * Turns game-piece types and model pieces into scene objects. Every overload ends in the
 * type-based CreateGamePiece. That method picks one of the serialized prefabs, instantiates it
 * under this object's transform and gives it a board position. It then snaps the piece into place
 * and applies owner, active flag, colour and spawn animation to whichever of those components the
 * prefab carries. The model-based overloads then add per-type setup: tile attributes and
 * neighbours, value-chip numbers, and barbarian, treasure, harbour and knight state. Awake
 * publishes the component as the static Instance, so callers rely on it having run first.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity;
using Cyrevio.Unity.BoardPieces;
using Cyrevio.Unity.Components;
using UnityEngine;

namespace Cyrevio.GamePieceManagement
{
    public class GamePiecePrefabFactory : MonoBehaviour
    {
        /// <summary>
        /// Prefab references assigned in the inspector. Each one is used for exactly one
        /// GamePieceType in the lookup chain below; Wall maps to cityWallPrefab and DestroyedCity
        /// maps to cityDestroyedPrefab.
        /// </summary>
        [SerializeField]
        private GameObject tilePrefab;

        [SerializeField]
        private GameObject valueChipPrefab;

        [SerializeField]
        private GameObject barbarianIndicatorPrefab;

        [SerializeField]
        private GameObject settlementPrefab;

        [SerializeField]
        private GameObject roadPrefab;

        [SerializeField]
        private GameObject cityPrefab;

        [SerializeField]
        private GameObject cityWallPrefab;

        [SerializeField]
        private GameObject robberPrefab;

        [SerializeField]
        private GameObject harborPrefab;

        [SerializeField]
        private GameObject metropolPrefab;

        [SerializeField]
        private GameObject knightWeakPrefab;

        [SerializeField]
        private GameObject knightStrongPrefab;

        [SerializeField]
        private GameObject knightMightyPrefab;

        [SerializeField]
        private GameObject cityDestroyedPrefab;

        [SerializeField]
        private GameObject merchantPrefab;

        [SerializeField]
        private GameObject shipPrefab;

        [SerializeField]
        private GameObject piratePrefab;

        [SerializeField]
        private GameObject treasurePrefab;


        /// <summary>
        /// Set in Awake with no duplicate check, so if several factories exist, the one whose Awake
        /// runs last is returned.
        /// </summary>
        public static GamePiecePrefabFactory Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }     

        /// <summary>
        /// Core overload that every other overload calls. position may be null and is wrapped in a
        /// new BoardPosition either way. slotIdx sets both the owner and the colour, and isActive
        /// is copied onto BoardPiece when the prefab has one. Returns the prefab's
        /// GamePieceComponent, which callers cast to the concrete per-type component.
        /// </summary>
        public GamePieceComponent CreateGamePiece(GamePieceType candidateType, HexGridPosition position = null, int slotIdx = 0, bool isActive = false)
        {
            // 1. find the prefab
            GameObject prefab = null;
            // Each type maps to a single prefab, so the order of these checks does not change the
            // result.
            if (candidateType == GamePieceType.Tile)
            {
                prefab = tilePrefab;
            }
            else if (candidateType == GamePieceType.BarbarianIndicator)
            {
                prefab = barbarianIndicatorPrefab;
            }
            else if (candidateType == GamePieceType.Robber)
            {
                prefab = robberPrefab;
            }
            else if (candidateType == GamePieceType.Pirat)
            {
                prefab = piratePrefab;
            }
            else if (candidateType == GamePieceType.Treasure)
            {
                prefab = treasurePrefab;
            }
            else if (candidateType == GamePieceType.Merchant)
            {
                prefab = merchantPrefab;
            }
            else if (candidateType == GamePieceType.Harbor)
            {
                prefab = harborPrefab;
            }
            else if (candidateType == GamePieceType.Settlement)
            {
                prefab = settlementPrefab;
            }
            else if (candidateType == GamePieceType.Road)
            {
                prefab = roadPrefab;
            }
            else if (candidateType == GamePieceType.Ship)
            {
                prefab = shipPrefab;
            }
            else if (candidateType == GamePieceType.City)
            {
                prefab = cityPrefab;
            }
            else if (candidateType == GamePieceType.Metropol)
            {
                prefab = metropolPrefab;
            }
            else if (candidateType == GamePieceType.Wall)
            {
                prefab = cityWallPrefab;
            }
            else if (candidateType == GamePieceType.Knight_Weak)
            {
                prefab = knightWeakPrefab;
            }
            else if (candidateType == GamePieceType.Knight_Strong)
            {
                prefab = knightStrongPrefab;
            }
            else if (candidateType == GamePieceType.Knight_Mighty)
            {
                prefab = knightMightyPrefab;
            }
            else if (candidateType == GamePieceType.DestroyedCity)
            {
                prefab = cityDestroyedPrefab;
            }
            else if (candidateType == GamePieceType.ValueChip)
            {
                prefab = valueChipPrefab;
            }

            // 2. instanciate the prefab
            GameObject obj = Instantiate<GameObject>(prefab);
            // Parenting under the factory groups every spawned piece beneath this object in the
            // hierarchy.
            obj.transform.parent = this.transform;

            // Gets the component used to manage game piece behaviour
            GamePieceComponent component = obj.GetComponent<GamePieceComponent>();

            // Setting the position via the game component will set the world-space position as well
            BoardPosition boardPosition = new BoardPosition(position);
            // Assigned before the snap call below, so the snap works from this new position.
            component.BoardPosition = boardPosition;

            // Snapping the object to it's world space position
            component.SnapWorldSpacePosition(false);

            // Setting up components that are available on the prefab (if the prefab has not been setup correctly, one might be missing)
            BoardPiece boardPiece = component.GetComponent<BoardPiece>();
            if (boardPiece != null)
            {
                // Owner is the slot index, so slot 0 becomes the owner when the caller passes no
                // slot.
                boardPiece.Owner = slotIdx;
                boardPiece.IsActive = isActive;
            }

            CyrevioColoredBoardPieceGameComponent colorizedGameComponent = obj.GetComponent<CyrevioColoredBoardPieceGameComponent>();
            if (colorizedGameComponent != null)
            {
                // Robber and pirate are coloured black whatever slotIdx is; every other coloured
                // piece takes its slot's colour.
                if (candidateType == GamePieceType.Pirat || candidateType == GamePieceType.Robber)
                {
                    colorizedGameComponent.PieceColor = Common.GameLogic.Model.GameColor.Black;
                }
                else
                {
                    colorizedGameComponent.PieceColor = ColorHelper.GetGameColorBySlotId(slotIdx);
                }
            }

            BoardPieceAnimationController animationController = obj.GetComponent<BoardPieceAnimationController>();
            if (animationController != null)
            {
                // The spawn animation starts for every prefab that carries the controller, with a
                // null argument.
                animationController.AnimateSpawning(null);
            }

            return component;
        }

        /// <summary>
        /// Build-menu overload. The piece is first created with no grid position and no slot, so
        /// the core sets owner 0. Its BoardPosition is then replaced by one built from the type and
        /// slot. The colour is reapplied from slotIdx, which requires the prefab to carry
        /// CyrevioColoredBoardPieceGameComponent because the lookup result is used directly.
        /// </summary>
        public GamePieceComponent CreateGamePiece(GamePieceType buildMenuGroupType, int slotIdx)
        {
            BoardPosition bp = new BoardPosition(buildMenuGroupType, slotIdx);
            GamePieceComponent gameComponent = CreateGamePiece(buildMenuGroupType, position: null);
            gameComponent.BoardPosition = bp;
            gameComponent.GetComponent<CyrevioColoredBoardPieceGameComponent>().PieceColor = ColorHelper.GetGameColorBySlotId(slotIdx);
            return gameComponent;
        }

        /// <summary>
        /// Tiles are set up here because their neighbours need the game state. Every other type is
        /// forwarded to the PositionedGamePiece overload together with the same state.
        /// </summary>
        public GamePieceComponent CreateGamePiece(CyrevioGameState cyrevioGameState, PositionedGamePiece gamePiece, int slotIdx = 0)
        {
            if (gamePiece.Piece.Type == GamePieceType.Tile)
            {
                CyrevioTileGameComponent component = CreateGamePiece(gamePiece.Piece.Type, gamePiece.Position, slotIdx) as CyrevioTileGameComponent;
                // Field type and neighbours are assigned first; the second snap and UpdateTexture
                // come after them.
                component.fieldType = gamePiece.Piece.AsTile.Type;
                component.SetNeighbors(cyrevioGameState);
                component.SnapWorldSpacePosition(false);
                component.UpdateTexture();
                // Missing optional values fall back to island number 0, start island true, fog
                // false and shuffle group 0. For example, a tile whose IsStartIsland is null
                // counts as a start island.
                component.islandNumber = (gamePiece.Piece.AsTile.GroupNumber.HasValue) ? gamePiece.Piece.AsTile.GroupNumber.Value : 0;
                component.isStartIsland = (gamePiece.Piece.AsTile.IsStartIsland.HasValue) ? gamePiece.Piece.AsTile.IsStartIsland.Value : true;
                component.isFogField = (gamePiece.Piece.AsTile.HasFog.HasValue) ? gamePiece.Piece.AsTile.HasFog.Value : false;
                component.shuffleGroup = (gamePiece.Piece.AsTile.ShuffleGroupNumber.HasValue) ? gamePiece.Piece.AsTile.ShuffleGroupNumber.Value : 0;
                return component;
            }
            return CreateGamePiece(gamePiece, slotIdx, cyrevioGameState);
        }

        /// <summary>
        /// Value chips go through CreateValueChip, which ignores slotIdx. Other types are created
        /// by the core overload and then adjusted per type. Types without a branch here, such as
        /// roads, settlements and cities, are returned as the core created them.
        /// </summary>
        public GamePieceComponent CreateGamePiece(PositionedGamePiece gamePiece, int slotIdx, CyrevioGameState cyrevioGameState = null)
        {
            if (gamePiece.Piece.Type == GamePieceType.ValueChip)
            {
                return CreateValueChip(gamePiece.Position, gamePiece.Piece.AsValueChip.Value);
            }

            GamePieceComponent piece = CreateGamePiece(gamePiece.Piece.Type, gamePiece.Position, slotIdx);

            if (gamePiece.Piece.Type == GamePieceType.BarbarianIndicator)
            {
                BarbarIndicatorComponent barbarIndicatorComponent = piece as BarbarIndicatorComponent;
                barbarIndicatorComponent.SnapWorldSpacePosition(false);
                // Barbarian setup is the only branch that uses cyrevioGameState, which defaults to
                // null in this overload.
                barbarIndicatorComponent.SetupBarbar(cyrevioGameState, gamePiece.Piece.AsBarbar);
                return barbarIndicatorComponent;
            }
            else if (gamePiece.Piece.Type == GamePieceType.Robber)
            {
                GamePieceComponent robberIndicatorComponent = piece;
                // Robber and merchant snap with true, while every other branch here passes false.
                robberIndicatorComponent.SnapWorldSpacePosition(true);
                return robberIndicatorComponent;
            }
            else if (gamePiece.Piece.Type == GamePieceType.Pirat)
            {
                GamePieceComponent piratIndicatorComponent = piece;
                piratIndicatorComponent.SnapWorldSpacePosition(false);
                return piratIndicatorComponent;
            }
            else if (gamePiece.Piece.Type == GamePieceType.Treasure)
            {
                CyrevioTreasureBoardPieceGameComponent treasureIndicatorComponent = piece as CyrevioTreasureBoardPieceGameComponent;
                treasureIndicatorComponent.treasureType = gamePiece.Piece.AsTreasure.CurrentType;
                // A treasure with no shuffle group falls back to 1, whereas a tile falls back to
                // 0.
                treasureIndicatorComponent.shuffleGroup = (gamePiece.Piece.AsTreasure.ShuffleGroupNumber.HasValue) ? gamePiece.Piece.AsTreasure.ShuffleGroupNumber.Value : 1;
                treasureIndicatorComponent.SnapWorldSpacePosition(false);
                return treasureIndicatorComponent;
            }
            else if (gamePiece.Piece.Type == GamePieceType.Merchant)
            {
                GamePieceComponent merchantIndicatorComponent = piece;
                merchantIndicatorComponent.SnapWorldSpacePosition(true);
                var colorized = merchantIndicatorComponent.GetComponent<CyrevioColoredBoardPieceGameComponent>();
                // The merchant colour is set again from slotIdx. The prefab must carry the
                // coloured component, since the lookup result is used without a check.
                colorized.PieceColor = ColorHelper.GetGameColorBySlotId(slotIdx);
                return merchantIndicatorComponent;
            }
            else if (gamePiece.Piece.Type == GamePieceType.Harbor)
            {
                CyrevioHarborComponent harborIndicatorComponent = piece as CyrevioHarborComponent;
                harborIndicatorComponent.HarborTypeValue = gamePiece.Piece.AsHarbor.HarborTypeValue;
                harborIndicatorComponent.Direction = gamePiece.Piece.AsHarbor.Direction;
                harborIndicatorComponent.SnapWorldSpacePosition(false);
                harborIndicatorComponent.UpdateTexture();
                return harborIndicatorComponent;
            }
            else if (gamePiece.Piece.Type == GamePieceType.Knight_Weak ||
                gamePiece.Piece.Type == GamePieceType.Knight_Strong ||
                gamePiece.Piece.Type == GamePieceType.Knight_Mighty)
            {
                // Colour, spawn animation and owner are applied a second time after the core
                // overload. The active flag now comes from the model piece, defaulting to false
                // when unset, instead of from the core's isActive parameter.
                GamePieceComponent knightComponent = piece;
                knightComponent.SnapWorldSpacePosition(false);
                var colorized = knightComponent.GetComponent<CyrevioColoredBoardPieceGameComponent>();
                if (colorized != null)
                {
                    colorized.PieceColor = ColorHelper.GetGameColorBySlotId(slotIdx);
                }

                BoardPieceAnimationController animationController = knightComponent.GetComponent<BoardPieceAnimationController>();
                if (animationController != null)
                {
                    animationController.AnimateSpawning(null);
                }

                BoardPiece basicKnightComponent = knightComponent as BoardPiece;
                if (basicKnightComponent != null)
                {
                    basicKnightComponent.Owner = slotIdx;
                    basicKnightComponent.IsActive = gamePiece.Piece.IsActive.GetValueOrDefault(false);
                }

                // For an active knight, the animator cross-fades to "Active" with zero duration,
                // so it shows as active at once rather than blending in.
                CyrevioKnightBasicBoardPiece cyrevioKnightComponent = basicKnightComponent as CyrevioKnightBasicBoardPiece;
                if (cyrevioKnightComponent != null)
                {
                    cyrevioKnightComponent.IsActive = gamePiece.Piece.IsActive.GetValueOrDefault(false);
                    if (gamePiece.Piece.IsActive.GetValueOrDefault(false))
                    {
                        KnightAnimatorHelper animHelper = basicKnightComponent.GetComponentInChildren<KnightAnimatorHelper>();
                        animHelper.SetKnightTurnCrossFade("Active", 0f);
                    }
                }

                return knightComponent;
            }

            return piece;
        }

        /// <summary>
        /// Creates the chip at pos with owner slot 0. ChipValue is set before the snap and
        /// UpdateTexture run.
        /// </summary>
        public GamePieceComponent CreateValueChip(HexGridPosition pos, ValueChipTypes value)
        {
            GamePieceComponent gameComponent = CreateGamePiece(GamePieceType.ValueChip, pos);
            CyrevioValueChipGameComponent valueChipGameComponent = gameComponent as CyrevioValueChipGameComponent;
            valueChipGameComponent.ChipValue = value;
            valueChipGameComponent.SnapWorldSpacePosition(false);
            valueChipGameComponent.UpdateTexture();
            return valueChipGameComponent;
        }
    }
}
