/*
 * Lays out a grid of empty slots and fills them with game-piece instances. The PieceType setter
 * and OnAssetSetChanged pick a prefab from the active board-piece set. GenerateSlots measures that
 * prefab to space InitialPieceCount slots into rows no wider than MaxWidth, and UpdateElements
 * clears everything before creating PieceCount pieces in the first slots. Three lists share one
 * index space, and the add and remove methods keep them in step. Start and every asset-set change
 * rebuild the whole group.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity;
using Cyrevio.Unity.Components;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase;

using CommonGameActionState = Common.GameLogic.Model.CommonGameActionState;
using BoardPiece = Cyrevio.Unity.BoardPieces.BoardPiece;

public class GamePieceGroup : GameComponent<GameRoot> {

	/// <summary>
	/// Only measured for slot spacing; the pieces themselves come from GamePieceManager.
	/// </summary>
	private GameObject boardPiecePrefab;

    private GameObject prefabInstance;

	private GamePieceType pieceType;

    public GameColor PieceColors = GameColor.White;

	/// <summary>
	/// slots, gamePieces and filledSlots always have equal length; entry i of each describes
	/// slots[i] after sorting.
	/// </summary>
	private List<GameObject> slots = new List<GameObject>();
	private List<GamePieceComponent> gamePieces = new List<GamePieceComponent>();
	private List<bool> filledSlots = new List<bool>();

    public int PieceCount {get; set;}
    public int InitialPieceCount {get; set;}
	public float MaxWidth {get; set;}
	public float RandomTilt {get; set;}
	public float Tilt {get; set;}
	public float XOffset {get; set;}
	public float YOffset {get; set;}

	/// <summary>
	/// Each listed type loads its own prefab, and any other type falls back to the Road prefab.
	/// </summary>
	public GamePieceType PieceType {
		get {
			return pieceType;
		}

		set {
			pieceType = value;
			switch(pieceType) {
			case GamePieceType.Road:
				boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Road );
				break;
			case GamePieceType.Settlement:
				boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Settlement );
				break;
			case GamePieceType.City:
				boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.City );
				break;
			case GamePieceType.Ship:
				boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Ship );
				break;
			case GamePieceType.Wall:
				boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Wall );
				break;
			case GamePieceType.Knight_Weak:
				boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Knight_Weak );
				break;
			default:
				boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Road );
				break;
			}
		}
	}

	/// <summary>
	/// Expects 0 &lt;= PieceCount &lt;= InitialPieceCount, because pieces are placed by index into
	/// slots that GenerateSlots has just created.
	/// </summary>
	public void UpdateElements() {

		Reset();

		GenerateSlots(InitialPieceCount);
		
		for( int i = 0; i != PieceCount; i++ ) {
			CreateGamePiece(PieceType, i);
		}
		
	}

	/// <summary>
	/// The piece is parented to its slot with zero local offset and rotation, so the slot's
	/// position and random tilt apply to it.
	/// </summary>
	void CreateGamePiece(GamePieceType type, int index) {
		GamePieceComponent gamePieceComponent = GamePieceManager.Instance.CreateGamePiece( type, index );
		gamePieceComponent.gameObject.name += index;
		gamePieceComponent.transform.parent = slots[index].transform;
		gamePieceComponent.transform.localPosition = Vector3.zero;
		gamePieceComponent.transform.localRotation = Quaternion.identity;
		gamePieceComponent.gameObject.layer = 17;

		CyrevioColoredBoardPieceGameComponent colorComponent = gamePieceComponent.GetComponent<CyrevioColoredBoardPieceGameComponent>();
		if (colorComponent != null) {
            colorComponent.PieceColor = PieceColors;
			colorComponent.UpdateColor();
		}

		BoardPieceAnimationController animator = gamePieceComponent.GetComponentInChildren<BoardPieceAnimationController>();
		if (animator != null) {
			animator.AnimateSpawning(null);
		}
		
		// Index assignment relies on GenerateSlots having already added a null/false entry for
		// this index.
		gamePieces[index] = gamePieceComponent;
		filledSlots[index] = true;
	}

    public void SetActionForGamePieces(CommonGameActionState action) {
        // Reaches every active BoardPiece below this object, not only those tracked in gamePieces.
        BoardPiece[] pieces = GetComponentsInChildren<BoardPiece>();
        foreach (BoardPiece piece in pieces) {
			piece.AssignedGameAction = action;
        }
    }

    /// <summary>
    /// Rebuilds again after Setup's call, which re-randomises the slot tilts.
    /// </summary>
    void Start() {
		CyrevioBoardPieceReferenceManager.OnAssetSetChanged += OnAssetSetChanged;
        UpdateElements();
    }

	/// <summary>
	/// Unsubscribes so the static event no longer calls into this destroyed group.
	/// </summary>
	void OnDestroy() {
		CyrevioBoardPieceReferenceManager.OnAssetSetChanged -= OnAssetSetChanged;
	}

	/// <summary>
	/// Example: pieceWidth 0.4 and XOffset 0.1 give a margin of 0.5. With MaxWidth 2.5, slots 0–3
	/// sit at x 0, 0.5, 1.0 and 1.5. Slot 4 would end at 2.5, so it wraps to x 0 one row further
	/// back, and rows hold 4 slots each.
	/// </summary>
	void GenerateSlots (int count) {
		Bounds bounds = Common.Unity.Utilities.Utilities.GetBounds(boardPiecePrefab);
        float currentWidth = 0;
		float currentLength = 0;
        float pieceWidth = bounds.size.x;
		float pieceLength = bounds.size.z;
        float margin = pieceWidth + XOffset;
        int currentRow = 0;

		for( int i = 0; i != count; i++ ) {
            float currentPosition = margin * currentRow;
            currentWidth = currentPosition + margin;
            // Wraps when the slot's right edge would reach or pass MaxWidth; currentRow resets to
            // 0 and the increment below moves it to 1.
            if (currentWidth >= MaxWidth) {
                currentPosition = 0;
				currentLength += pieceLength + YOffset;
                currentRow = 0;
            }

            
			GameObject slot = new GameObject("Slot " + i);
			slot.transform.parent = transform;
			// Each new row is placed further along negative z.
			slot.transform.localPosition = new Vector3(currentPosition, 0, -currentLength);
			// Rotation about the up axis is Tilt plus a uniform random offset between -RandomTilt
			// and RandomTilt degrees.
			slot.transform.localRotation = Quaternion.AngleAxis(Tilt + UnityEngine.Random.Range(-RandomTilt, RandomTilt),Vector3.up);
			slot.transform.localScale = Vector3.one;

			slots.Add(slot);
			gamePieces.Add(null);
			filledSlots.Add(false);

			currentRow++;
		}
		
		// Orders slots by world x, largest first, then by z, largest first. Pieces created at
		// index 0 upward therefore fill the highest-x slot first, and the slots are renamed to
		// match their new order.
		slots.Sort(delegate(GameObject x, GameObject y) {
			int ret = y.transform.position.x.CompareTo(x.transform.position.x);
			
			if (ret == 0) {
				ret = y.transform.position.z.CompareTo(x.transform.position.z);
			}
			return ret;
		});
		for( int j = 0; j != slots.Count; j++ ) {
			slots[j].name = "Slot " + j;
		}
	}

    /// <summary>
    /// Scans from the end for the highest-index filled slot. If none is filled, nothing is removed.
    /// The group needs at least one slot, because with none the index is -1 and the lookup throws.
    /// </summary>
    public void RemoveLastGamePiece() {
		int i = gamePieces.Count-1;
		for (int j = i; j >= 0; j--) {
			GamePieceComponent current = gamePieces[j];
			if (current != null) {
				i = j;
				break;
			}
		}
		GamePieceComponent gamePiece = gamePieces[i];
		if (gamePiece != null) {
            GamePieceManager.Instance.RemoveGamePiece( gamePiece );
            gamePieces[i] = null;
			filledSlots[i] = false;
        }
    }

    /// <summary>
    /// Matches by GameObject identity and checks every slot rather than stopping at the first
    /// match.
    /// </summary>
    public void RemoveGamePiece( GameObject gamePiece ) {
		for (int i = 0; i < gamePieces.Count; i++) {
			if (gamePieces[i] != null && gamePieces[i].gameObject == gamePiece) {
				GamePieceComponent component = gamePiece.GetComponentInChildren<GamePieceComponent>();
				GamePieceManager.Instance.RemoveGamePiece( component );
				gamePieces[i] = null;
				filledSlots[i] = false;
			}
		}
    }

    /// <summary>
    /// Fills the lowest-index empty slot and does nothing when all slots are filled.
    /// </summary>
    public void AddGamePiece() {
		for (int i = 0; i < filledSlots.Count; i++) {
			if (!filledSlots[i]) {
				CreateGamePiece(PieceType, i);
				break;
			}
		}
    }

	/// <summary>
	/// Scanning from the end returns the filled piece with the highest index. It returns null when
	/// no slot is filled, and the lookup throws when there are no slots.
	/// </summary>
	public GamePieceComponent GetFirstGamePiece () {
		int foundFilled = gamePieces.Count-1;
		for (int i = foundFilled; i >= 0; i--) {
			GamePieceComponent current = gamePieces[i];
			if (current != null) {
				foundFilled = i;
				break;
			}
		}
		GamePieceComponent gamePiece = gamePieces[foundFilled];
		return gamePiece;
	}
		
	/// <summary>
	/// Returns tracked pieces to GamePieceManager and destroys the slot objects before clearing all
	/// three lists together. Unity also calls a method with this name in the editor when the
	/// component is reset.
	/// </summary>
	protected void Reset() {
		
		foreach( GamePieceComponent gamePieceComponent in gamePieces ) {
			if (gamePieceComponent != null) {
				GamePieceManager.Instance.RemoveGamePiece( gamePieceComponent );
			}
		}
		foreach( GameObject child in slots ) {
			Destroy(child);
		}
		slots.Clear();
		gamePieces.Clear();
		filledSlots.Clear();
	}
		
	/// <summary>
	/// Reloads the prefab from the new active set and rebuilds, so slot spacing follows the new
	/// prefab's bounds.
	/// </summary>
	void OnAssetSetChanged () {
		switch(pieceType) {
		case GamePieceType.Road:
			boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Road );
			break;
		case GamePieceType.Settlement:
			boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Settlement );
			break;
		case GamePieceType.City:
			boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.City );
			break;
		case GamePieceType.Ship:
			boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Ship );
			break;
		case GamePieceType.Wall:
			boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Wall );
			break;
		case GamePieceType.Knight_Weak:
			boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Knight_Weak );
			break;
		default:
			boardPiecePrefab = MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType( GamePieceType.Road );
			break;
		}
		UpdateElements();
	}
}
