/*
 * Draws a board harbor piece and works in edit mode as well as in play. UpdateTexture selects the
 * sprite for HarborTypeValue and maps it onto the harbor mesh. UpdateDirection turns the piece
 * toward its hex edge. Start applies both, and snapping in the editor reapplies only the
 * direction.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.Unity.Utilities;
using UnityEngine;

namespace Cyrevio.Unity.Components
{
	[ExecuteInEditMode]
	public class CyrevioHarborComponent : GamePieceComponent
	{
		#region Editor Eye Candy
		[SerializeField] private GameObject RatioText;
		#endregion
		public HarborType HarborTypeValue;
		public MeshRenderer HarborMesh;
		public Mesh meshReference;
		public HexGridEdgeDirections Direction;

		#region Sprites
		public Sprite LumberHarborTex;
		public Sprite BrickHarborTex;
		public Sprite GrainHarborTex;
		public Sprite OreHarborTex;
		public Sprite WoolHarborTex;
		public Sprite GenericHarborTex;
		#endregion

		public override GamePieceType BoardPieceType { get { return GamePieceType.Harbor; } }

		#region Editor functions
		private void UpdateUV(Sprite sprite)
		{
			// In play mode the mesh UVs are changed through meshReference; in the editor a
			// material property block is used instead.
			if(Application.isPlaying)
			{
				AtlasHelper.SetMeshRendererUVS(HarborMesh, meshReference, sprite.textureRect, sprite.texture);
			}
			else
			{
				AtlasHelper.SetMaterialProperyBlockUVS(HarborMesh, sprite.textureRect, sprite.texture);
			}
		}

		public void UpdateTexture()
		{
			// Without a reference mesh nothing changes, not even RatioText.
			if(meshReference == null)
				return;

			if(RatioText != null)
			{
				RatioText.SetActive(false);
			}

			// A harbor type without a case here keeps its current texture.
			switch(HarborTypeValue)
			{
				case HarborType.Lumber:
					UpdateUV(LumberHarborTex);
					break;

				case HarborType.Brick:
					UpdateUV(BrickHarborTex);
					break;

				case HarborType.Grain:
					UpdateUV(GrainHarborTex);
					break;

				case HarborType.Ore:
					UpdateUV(OreHarborTex);
					break;

				case HarborType.Wool:
					UpdateUV(WoolHarborTex);
					break;

				case HarborType.Generic:
					UpdateUV(GenericHarborTex);
					break;
			}
		}

		public void UpdateDirection()
		{
			// Each edge step adds 60 degrees clockwise, starting from RightTop.
			int rotationY = 0;

			switch(Direction)
			{
				case HexGridEdgeDirections.RightTop:
					rotationY = 0;
					break;

				case HexGridEdgeDirections.Right:
					rotationY = 60;
					break;

				case HexGridEdgeDirections.RightBottom:
					rotationY = 120;
					break;

				case HexGridEdgeDirections.LeftBottom:
					rotationY = 180;
					break;

				case HexGridEdgeDirections.Left:
					rotationY = 240;
					break;

				case HexGridEdgeDirections.LeftTop:
					rotationY = 300;
					break;
			}

			// The fixed 30 degree offset lines the piece up with the hex edges. Example: Right
			// gives 60 + 30 = 90 degrees. A direction without a case gives 30.
			transform.rotation = Quaternion.AngleAxis(rotationY + 30, Vector3.up);
		}
		#endregion
		#region Editor Hooks

		protected override void UpdateAfterSnap()
		{
			UpdateDirection();
		}

		#endregion

		#region MonoBehavior
		void Start()
		{
			UpdateTexture();
			UpdateDirection();
		}
		#endregion
	}
}
