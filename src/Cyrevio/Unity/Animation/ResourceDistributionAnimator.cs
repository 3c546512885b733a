/*
 * Turns per-tile, per-player resource gains into card animations on the board. Animate builds one
 * task per tile position, maps every tile component under the board object by its hex position,
 * then asks the card spawner to create the cards on each tile. The finish callback runs when the
 * last task's animation reports completion, or right away when there are no tasks. Tasks and tile
 * map are kept in fields of the instance.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using Common.GameLogic.Model;
using Common.GameLogic.Controllers;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.Unity.Components;


namespace Cyrevio.Unity.Animation {
	public class ResourceDistributionAnimator {
		private class AnimationTask {
			public HexGridPosition Position;
			public Dictionary<int, CardBundleModel> Resources = new Dictionary<int, CardBundleModel>();
		}

		public delegate void OnAnimationFinishedDelegate();
		
		private List<AnimationTask> animationTasks = new List<AnimationTask>();
		private Dictionary<HexGridPosition, CyrevioTileGameComponent> tileMap = new Dictionary<HexGridPosition, CyrevioTileGameComponent>();

		OnAnimationFinishedDelegate onFinished;
		private CyrevioTileGameComponent currentTile;
		
		public ResourceDistributionAnimator() {
		}
		
		public void Animate(Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> resourcesPerPlayerPerTile, GameObject boardObject, int localPlayerId, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall) {
			this.onFinished = onFinished;

			CreateAnimationTasks(resourcesPerPlayerPerTile, animationTasks);
			CreateTileMap(boardObject);

			foreach(AnimationTask task in animationTasks) {
				// Throws KeyNotFoundException if a distributed position has no tile component
				// under the board.
				currentTile = tileMap[task.Position];
				// Only the last task's completion calls onFinished; earlier tiles' completions are
				// ignored, so the callback follows the last task rather than waiting for every
				// tile.
				CreateGameCards(currentTile, task.Position, task.Resources, localPlayerId, ()=> { 
					if(task == animationTasks.Last()) {
						if(this.onFinished != null) {
							this.onFinished();	
						}
					}
				}, delayedCall);
			}

			// With an empty input no card animation runs, so the callback has to be called here.
			if(animationTasks.Count == 0) {
				if(this.onFinished != null) {
					this.onFinished();
				}	
			}
		}

		private void CreateGameCards(CyrevioTileGameComponent tile, HexGridPosition position, Dictionary<int, CardBundleModel> resources, int localPlayerId, CyrevioGameCardSpawnComponent.OnAnimationFinishedDelegate del, DelayedControllerEvent delayedCall) {
			CyrevioGameCardSpawnComponent.Instance.CreateResourceCards(tile, position, resources, del, localPlayerId, delayedCall);
		}

		private void CreateTileMap(GameObject boardObject) {
			CyrevioTileGameComponent[] tiles = boardObject.GetComponentsInChildren<CyrevioTileGameComponent>();
			foreach(CyrevioTileGameComponent tile in tiles) {
				// Dictionary.Add throws if two tiles report the same hex position.
				tileMap.Add(tile.BoardPosition.HexPosition, tile);
			}
		}
		
		/// <summary>
		/// Each tile entry becomes one task. Player bundles are keyed by player, and a repeated key
		/// adds its bundle onto the existing one.
		/// </summary>
		private static void CreateAnimationTasks(Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> resourcesPerPlayerPerTile, List<AnimationTask> animations) {
			foreach(var tiles in resourcesPerPlayerPerTile) {
				AnimationTask animation = new AnimationTask() { Position = tiles.Key };
				foreach(var playerResources in tiles.Value) {
					if(!animation.Resources.ContainsKey(playerResources.Key)) {
						animation.Resources.Add(playerResources.Key, playerResources.Value);
					}
					else {
						animation.Resources[playerResources.Key].Add(playerResources.Value);
					}
				}
				animations.Add(animation);
			}
		}
	}
}
