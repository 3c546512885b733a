/*
 * Draws one hex tile, in the editor as well as in play mode. It takes the tile's sprite from the
 * tiles list by type, with fog overriding the type, and writes the sprite's UVs onto the tile
 * mesh. Water tiles also read the game state for non-fogged neighbor tiles and harbors on shared
 * edges. They then spawn coast prefabs, rotated to each edge that borders land. Coasts are built
 * from whatever neighbors are recorded at that moment, so SetNeighbors or UpdateNeighbours has to
 * run before ForceCoastUpdate or UpdateTexture for coasts to appear.
 */
namespace Cyrevio.Unity.Components
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using Cyrevio.GameLogic.Model;
    using Cyrevio.GameLogic.Queries;
    using Cyrevio.GameLogic.Utilities;

    [ExecuteInEditMode]
    public class CyrevioTileGameComponent : GamePieceComponent
    {
        /// <summary>
        /// Selects the sprite in UpdateTexture; Water also enables neighbor scanning and coast
        /// building.
        /// </summary>
        public TileTypes fieldType;

        [SerializeField]
        public bool isStartIsland = true;

        [SerializeField]
        public int islandNumber = 0;

        /// <summary>
        /// When set, this overrides fieldType: the tile shows the undefined sprite and collects no
        /// neighbors.
        /// </summary>
        [SerializeField]
        public bool isFogField = false;

        public int shuffleGroup = 0;

        /// <summary>
        /// Indexed by CyrevioTileSprite values cast to int, so the list order must match that enum
        /// and cover every value used.
        /// </summary>
        public List<Sprite> tiles = new List<Sprite>();

        /// <summary>
        /// The tile mesh of this quad. This needs to be assigned if the textures are to be updates via this script
        /// </summary>
        public MeshRenderer tileMesh;

        /// <summary>
        /// The tile mesh filter with the mesh to this quad.
        /// </summary>
		public Mesh meshReference;

        public GameObject TileCoastShort;
        public GameObject TileCoastEdgeLeft;
        public GameObject TileCoastEdgeRight;

        /// <summary>
        /// Holds non-fogged tiles by edge, water included; AddCoastToTile filters out water and
        /// undefined tiles.
        /// </summary>
        private Dictionary<HexGridEdgeDirections, Tile> neighborLands = new Dictionary<HexGridEdgeDirections, Tile>();
        /// <summary>
        /// Edges that carry a harbor get corner pieces but no straight coast piece.
        /// </summary>
        private List<HexGridEdgeDirections> harborList = new List<HexGridEdgeDirections>();
        /// <summary>
        /// While this list has entries AddCoastToTile does nothing, so ForceCoastUpdate empties it
        /// first.
        /// </summary>
        private List<GameObject> coastList = new List<GameObject>();

        public override GamePieceType BoardPieceType
        {
            get
            {
                return GamePieceType.Tile;
            }
        }

        /// <summary>
        /// Updates the UVs of the attached mesh. Used to assign the proper resource sprite
        /// </summary>
        /// <param name="sprite">the sprite to be assigned</param>
        private void UpdateUV(Sprite sprite)
        {
            if (this.meshReference == null)
            {
                return;
            }
            // Outside play mode, which includes edit mode through ExecuteInEditMode, the
            // property-block helper is used. In play mode the mesh helper is used together with
            // meshReference.
            if (!Application.isPlaying)
            {
                Common.Unity.Utilities.AtlasHelper.SetMaterialProperyBlockUVS(this.tileMesh, sprite.textureRect, sprite.texture);
            }
            else
            {
                Common.Unity.Utilities.AtlasHelper.SetMeshRendererUVS(this.tileMesh, this.meshReference, sprite.textureRect, sprite.texture);
            }
        }

        public void UpdateTexture()
        {
            if (this.tileMesh == null)
            {
                return;
            }

            if (isFogField)
            {
                this.UpdateUV(this.tiles[(int)CyrevioTileSprite.UndefinedTile]);
            }
            else
            {
                // Water rebuilds its coast here from the current contents of neighborLands.
                if (fieldType == TileTypes.Water)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.WaterTile]);
                    
                    
                    this.ForceCoastUpdate();
                }
                else if (fieldType == TileTypes.Desert)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.SandTile]);
                }
                else if (fieldType == TileTypes.Forest)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.ForestTile]);
                }
                else if (fieldType == TileTypes.Gold)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.GoldTile]);
                }
                else if (fieldType == TileTypes.Hills)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.HillTile]);
                }
                else if (fieldType == TileTypes.Mountains)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.MountainTile]);
                }
                else if (fieldType == TileTypes.Pasture)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.PastureTile]);
                }
                else if (fieldType == TileTypes.Fields)
                {
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.FieldTile]);
                }
                else
                {
                    // Any other type, including Undefined, falls back to the undefined sprite.
                    this.UpdateUV(this.tiles[(int)CyrevioTileSprite.UndefinedTile]);
                }
            }
        }

        public void SetNeighbors(CyrevioGameState cyrevioGameState)
        {
            // Only visible water tiles look for land around them.
            if (fieldType == TileTypes.Water && !isFogField)
            {
                // Checks every HexGridEdgeDirections value, looking up the face across that edge.
                foreach (var direction in (HexGridEdgeDirections[])Enum.GetValues(typeof(HexGridEdgeDirections)))
                {
                    HexGridPosition harborPosition = HexGridLinks.Instance.GetFacePositionInEdgeDirection(this.BoardPosition.HexPosition.AsFacePos, direction);
					PositionedGamePiece positionedGamePiece = BoardQuery.GetTileAt(harborPosition.AsFacePos, cyrevioGameState);
                    Tile neighborTile = positionedGamePiece != null ? positionedGamePiece.Piece.AsTile : null;

                    // Missing and fogged tiles are skipped, and a null HasFog counts as not
                    // fogged.
                    if (neighborTile != null && !neighborTile.HasFog.GetValueOrDefault(false))
                    {
                        HexGridPosition harborsStreetPos = HexGridLinks.Instance.GetSharedEdge(
                            this.BoardPosition.HexPosition.AsFacePos, harborPosition.AsFacePos);

                        PositionedGamePiece harborAtThisStreet = BoardQuery.GetHarborAtPosition(cyrevioGameState, harborsStreetPos);

                        if (harborAtThisStreet != null)
                        {
                            // A harbor on the edge shared with the neighbor marks that direction.
                            if (!harborList.Contains(direction))
                            {
                                harborList.Add(direction);
                            }
                        }

                        // Entries are only added, never replaced. Repeated calls keep the first
                        // tile seen per direction unless UpdateNeighbours clears the map.
                        if (!neighborLands.ContainsKey(direction))
                        {
                            neighborLands.Add(direction, neighborTile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears and refills neighborLands for water tiles but keeps harborList. It does not
        /// rebuild coast objects; that waits for ForceCoastUpdate or UpdateTexture.
        /// </summary>
        public void UpdateNeighbours(CyrevioGameState gameState)
        {
            if (fieldType == TileTypes.Water)
            {
                this.neighborLands.Clear();
                this.SetNeighbors(gameState);
            }
        }

        private void Start()
        {
            // The texture is set first, and on water this builds coasts from neighborLands as it
            // stands at that point.
            this.UpdateTexture();
            this.UpdateGamePosition();
        }

        public void ForceCoastUpdate()
        {
            foreach (GameObject gameObject in this.coastList)
            {
                // In play mode destruction is deferred by 0.01 s. Edit mode needs DestroyImmediate
                // because Unity does not allow deferred destruction outside play mode.
                if (Application.isPlaying)
                {
                    DestroyObject(gameObject, 0.01f);
                }
                else
                {
                    DestroyImmediate(gameObject);
                }
            }

            // Clearing is required, because AddCoastToTile returns early while the list has
            // entries.
            this.coastList.Clear();
            this.AddCoastToTile();
        }

        private void AddCoastToTile()
        {
            if (this.coastList.Count > 0)
            {
                return;
            }

            foreach (var neighbor in neighborLands)
            {
                // Only land neighbors produce coast pieces; water and undefined neighbors do not.
                if (neighbor.Value.Type != TileTypes.Water && neighbor.Value.Type != TileTypes.Undefined)
                {
                    // Harbor edges skip the straight piece.
                    if (!harborList.Contains(neighbor.Key))
                    {
                        GameObject coastObject = CreateAndRotateCoast(neighbor.Key, this.TileCoastShort);

                        coastList.Add(coastObject);
                    }

                    // A corner piece is placed on the land edge when the next or previous edge's
                    // neighbor is water or undefined. A direction absent from neighborLands
                    // produces no corner.
                    this.CheckAndCreateCorner(HexGridUtil.GetNextEdgeDirection(neighbor.Key), TileCoastEdgeRight, neighbor.Key);
                    this.CheckAndCreateCorner(HexGridUtil.GetPreviewEdgeDirection(neighbor.Key), TileCoastEdgeLeft, neighbor.Key);
                }
            }
        }

        private void CheckAndCreateCorner(HexGridEdgeDirections checkDirection, GameObject edgePrefab, HexGridEdgeDirections createDirection)
        {
            if (neighborLands.ContainsKey(checkDirection))
            {
                if (neighborLands[checkDirection].Type == TileTypes.Water || neighborLands[checkDirection].Type == TileTypes.Undefined)
                {
                    GameObject coastObject = CreateAndRotateCoast(createDirection, edgePrefab);
                    coastList.Add(coastObject);
                }
            }
        }

        private GameObject CreateAndRotateCoast(HexGridEdgeDirections direction, GameObject edgePrefab)
        {
            GameObject objectCoast = Instantiate(edgePrefab);
            // The piece is parented to the tile and reset to its local origin, so the rotation
            // alone places it on the chosen edge.
            objectCoast.transform.parent = this.transform;
            objectCoast.transform.localPosition = Vector3.zero;
            int angle = 0;

            // RightTop starts at 0 and each following case adds 60 degrees; unmatched directions
            // keep 0.
            switch (direction)
            {
                case HexGridEdgeDirections.RightTop:
                    angle = 0;
                    break;

                case HexGridEdgeDirections.Right:
                    angle = 60;
                    break;

                case HexGridEdgeDirections.RightBottom:
                    angle = 120;
                    break;

                case HexGridEdgeDirections.LeftBottom:
                    angle = 180;
                    break;

                case HexGridEdgeDirections.Left:
                    angle = 240;
                    break;

                case HexGridEdgeDirections.LeftTop:
                    angle = 300;
                    break;

                default:
                    break;
            }
            // Every edge gets an extra 60 degrees about local Y. Right ends up at 120 and LeftTop
            // at 360, which equals 0.
            objectCoast.transform.localRotation = Quaternion.AngleAxis(angle + 60, Vector3.up);
            
            return objectCoast;
        }
    }
}
