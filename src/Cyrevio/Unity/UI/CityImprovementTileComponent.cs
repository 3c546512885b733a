/*
 * Drives one city-improvement tile. SetupTile writes the texture for its category and level
 * through a MaterialPropertyBlock and flips it at once if already owned. RotateTile plays the flip
 * through an animator trigger.
 */
using UnityEngine;

using System;

using Cyrevio.GameLogic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

using Common.GameLogic.Unity;

using Common.GameLogic.Model;

using Cyrevio.Unity.BoardPieces;

using UnityGameBase;


namespace Cyrevio.Unity.UI {
	
	public class CityImprovementTileComponent : GameComponent<GameRoot> {
		
		public SkinnedMeshRenderer tileMesh;
		
		
		public Texture2D[] imagesScience;
		
		public Texture2D[] imagesTrade;
		
		public Texture2D[] imagesPolitic;
		
		public Animator animator;
		
		/// <summary>
		/// Overwrites any animator assigned in the inspector with the first one found on this
		/// object or its children.
		/// </summary>
		void Awake () {
			this.animator = this.GetComponentInChildren<Animator>();
		}
		
		public void SetupTile(int level, CityImprovementType type, Boolean isFlipped){
			
			// Reads the renderer's current block so other per-renderer overrides survive, then
			// replaces only _MainTex without creating a new material instance.
			MaterialPropertyBlock block = new MaterialPropertyBlock ();
			this.tileMesh.GetPropertyBlock (block);
			
			// Other category types leave the texture unchanged; level must be a valid index into
			// the chosen array.
			switch(type){
			case CityImprovementType.Science:
				block.SetTexture ("_MainTex", this.imagesScience[level]);
				break;
			case CityImprovementType.Trade:				
				block.SetTexture ("_MainTex", this.imagesTrade[level]);
				break;
			case CityImprovementType.Politics:
				block.SetTexture ("_MainTex", this.imagesPolitic[level]);
				break;
			}
			this.tileMesh.SetPropertyBlock (block);
			
			if(isFlipped){
                this.RotateInstantly();
			}
		}
		
		public void RotateTile (){
			this.animator.SetTrigger ("Flipped");
		}

		/// <summary>
		/// SetupTile uses this trigger for tiles that are already owned, while the category's
		/// ImprovementBought uses RotateTile.
		/// </summary>
		public void RotateInstantly (){
			this.animator.SetTrigger ("FlippedInstantly");
		}
	}
}
