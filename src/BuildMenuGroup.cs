/*
 * Builds the build-menu entry for one piece type. Setup counts the pieces of that type in the
 * current and the initial inventory, instantiates a GamePieceGroup prefab under this object, and
 * passes it the counts, colour, type and a per-type layout before rebuilding it. The other public
 * methods forward to that group. They do nothing, or return null, until Setup has created it, so
 * Setup must run first.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity;
using Cyrevio.Unity.Components;
using UnityEngine;
using UnityGameBase;

using CommonGameActionState = Common.GameLogic.Model.CommonGameActionState;

public class BuildMenuGroup : GameComponent<GameRoot> {

    /// <summary>
    /// Used both as the filter for counting inventory pieces and as the type handed to the group,
    /// so it must be set before Setup runs.
    /// </summary>
    public GamePieceType gamePieceType;

    [SerializeField]
    private GameObject gamePieceGroupPrefab;

    /// <summary>
    /// Stays null until Setup; every forwarding method checks it.
    /// </summary>
    GamePieceGroup gamePieceGroupComponent;

	/// <summary>
	/// Each call instantiates a new group and replaces the stored reference.
	/// </summary>
	public void Setup(PlayerInventoryState inventory, PlayerInventoryState initialInventory, CyrevioBuildCosts buildCosts, Common.GameLogic.Model.GameColor pieceColor ) {

		// count the game pieces in the inventory, so we know how many to buy
		int inventoryGamePieceCount = inventory.GamePieces.FindAll(delegate(PositionedGamePiece x) { 
			return x.Piece.Type == gamePieceType;
        } ).Count;
		
		// count the game pieces in the initialInventory, so we know how many to display as empty bars
		int gamePiecesOnBoardCount = initialInventory.GamePieces.FindAll(delegate(PositionedGamePiece x) { 
			return x.Piece.Type == gamePieceType;
		} ).Count;
		
		// The prefab root must carry a GamePieceGroup; otherwise GetComponent returns null and the
		// next line throws.
		GameObject groupPiece = Instantiate( gamePieceGroupPrefab ) as GameObject;
		gamePieceGroupComponent = groupPiece.gameObject.GetComponent<GamePieceGroup>();
		gamePieceGroupComponent.gameObject.transform.SetParent( gameObject.transform );
		gamePieceGroupComponent.PieceColors = pieceColor;
        // PieceCount is how many pieces get spawned and InitialPieceCount is how many slots are
        // laid out. For example, 5 initial roads and 3 in the inventory give 5 slots with the
        // first 3 filled.
        gamePieceGroupComponent.PieceCount = inventoryGamePieceCount;
        gamePieceGroupComponent.InitialPieceCount = gamePiecesOnBoardCount;
        // The PieceType setter loads the prefab that GenerateSlots measures, so it has to be
        // assigned before UpdateElements.
        gamePieceGroupComponent.PieceType = gamePieceType;

        // Types not listed here keep the group's auto-property defaults of 0. With MaxWidth 0,
        // every slot in GenerateSlots meets the wrap test and starts a new row, so all slots stack
        // at x = 0.
        switch (gamePieceType) {
        case GamePieceType.Road:
            gamePieceGroupComponent.Tilt = 0;
            gamePieceGroupComponent.RandomTilt = 5;
            gamePieceGroupComponent.MaxWidth = 2.5f;
            gamePieceGroupComponent.XOffset = 0.1f;
            gamePieceGroupComponent.YOffset = 0.06f;
            break;
        case GamePieceType.Settlement:
            gamePieceGroupComponent.Tilt = 0;
            gamePieceGroupComponent.RandomTilt = 10;
            gamePieceGroupComponent.MaxWidth = 2.5f;
            gamePieceGroupComponent.XOffset = 0.1f;
            gamePieceGroupComponent.YOffset = 0.1f;
            break;
        case GamePieceType.City:
            gamePieceGroupComponent.Tilt = 0;
            gamePieceGroupComponent.RandomTilt = 10;
            gamePieceGroupComponent.MaxWidth = 2.5f;
            gamePieceGroupComponent.XOffset = 0.1f;
            gamePieceGroupComponent.YOffset = 0.1f;
            break;
        case GamePieceType.Ship:
            gamePieceGroupComponent.Tilt = 0;
            gamePieceGroupComponent.RandomTilt = 10;
            gamePieceGroupComponent.MaxWidth = 2.5f;
            gamePieceGroupComponent.XOffset = 0.1f;
            gamePieceGroupComponent.YOffset = 0.1f;
            break;
        case GamePieceType.Wall:
            gamePieceGroupComponent.Tilt = 0;
            gamePieceGroupComponent.RandomTilt = 10;
            // Walls and weak knights wrap their rows at 1.5 units instead of 2.5.
            gamePieceGroupComponent.MaxWidth = 1.5f;
            gamePieceGroupComponent.XOffset = 0.1f;
            gamePieceGroupComponent.YOffset = 0.1f;
            break;
        case GamePieceType.Knight_Weak:
            gamePieceGroupComponent.Tilt = 0;
            gamePieceGroupComponent.RandomTilt = 10;
            gamePieceGroupComponent.MaxWidth = 1.5f;
            gamePieceGroupComponent.XOffset = 0.1f;
            gamePieceGroupComponent.YOffset = 0.1f;
            break;
        }

        // Rebuilds slots and pieces from the values set above; GamePieceGroup.Start calls
        // UpdateElements once more later.
        gamePieceGroupComponent.UpdateElements();
    }
    

    public void SetActionForGamePieces(CommonGameActionState action) {
		if (gamePieceGroupComponent != null) {
			gamePieceGroupComponent.SetActionForGamePieces(action);		
		}
    }


    public void SetResourceAvailability(CardBundleModel availableResources) {
    }
	

	public void RemoveLastGamePiece() {

		if (gamePieceGroupComponent != null) {
			gamePieceGroupComponent.RemoveLastGamePiece();
		}
	}

    public void RemoveGamePiece( GameObject gamePiece ) {
		if (gamePieceGroupComponent != null) {
			gamePieceGroupComponent.RemoveGamePiece( gamePiece );
		}
	}

	public void AddGamePiece() {
		if (gamePieceGroupComponent != null) {
			gamePieceGroupComponent.AddGamePiece();
		}
	}
	
	/// <summary>
	/// Returns null when Setup has not yet created a group.
	/// </summary>
	public GamePieceComponent GetFirstGamePiece () {
		if (gamePieceGroupComponent != null) {
			return gamePieceGroupComponent.GetFirstGamePiece();
		}
		return null;
	}
}
