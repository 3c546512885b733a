/*
 * Creates, caches and destroys portrait objects keyed by a string id, and hands out the render
 * texture each one produces. Each new portrait is instantiated from a prefab and configured with
 * the player details and profile mode. It is then shifted left on x by its slot index times 200 so
 * portraits do not overlap. The positions list keeps the slot indices, and RemovePlayerPortrait
 * frees a slot so the next portrait can take it.
 */
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityEngine.Serialization;
using UnityGameBase;

namespace Common.Unity.PlayerPortrait {
	public class PlayerPortraitFactory : GameComponent<GameRoot> {

		[FormerlySerializedAs("PlayerPortraitPrefab")]
		[SerializeField] private GameObject playerPortraitPrefab;

		[FormerlySerializedAs("PlayerPortraitLightSetupPrefab")]
		[SerializeField] private GameObject playerPortraitLightSetupPrefab;

		public static PlayerPortraitFactory Instance { get; private set; }

		private Dictionary<string, GameObject> portraits = new Dictionary<string, GameObject>();

		[System.Serializable]
		private class PortraitVO {
			public PlayerPortraitComponent portrait;
			public int idx;
		}

		private List<PortraitVO> positions = new List<PortraitVO>();

		private void Start() {
			// Instance is set here, so callers must not use it before this Start has run.
			Instance = this;

			if (playerPortraitPrefab == null) {
				throw new System.NullReferenceException("PlayerPortraitFactory: Player Prefab is not set!");
			}
			if (playerPortraitLightSetupPrefab == null) {
				throw new System.NullReferenceException("PlayerPortraitFactory: Player Light Setup Prefab is not set!");
			}
			GameObject lightSetup = Instantiate(playerPortraitLightSetupPrefab);
			lightSetup.transform.SetParent(transform);
		}

		public RenderTexture CreatePlayerPortrait(string identifier, PlayerDetails details, PlayerPortraitComponent.ProfileMode mode, int textureSizeX, int textureSizeY, bool dontDestroyOnLoad = false) {
			// A key whose object was destroyed compares equal to null in Unity, so it is dropped
			// and rebuilt.
			if (!portraits.ContainsKey(identifier) || portraits[identifier] == null) {
				portraits.Remove(identifier);
				GameObject newPortrait = Instantiate(playerPortraitPrefab);
				portraits.Add(identifier, newPortrait);
				if (dontDestroyOnLoad) {
					DontDestroyOnLoad(newPortrait);
				}
				PlayerPortraitComponent playerPortraitComponent = newPortrait.GetComponent<PlayerPortraitComponent>();
				playerPortraitComponent.ConfigAvatar(details);
				playerPortraitComponent.CreateProfileMode(mode, textureSizeX, textureSizeY);

				Vector3 pos = newPortrait.transform.position;
				pos.x -= GetPositionIdx(playerPortraitComponent) * 200f;
				newPortrait.transform.position = pos;

				newPortrait.gameObject.name = "PlayerPortrait: " + identifier;
				newPortrait.transform.localScale = Vector3.one;
			}
		
			portraits[identifier].SetActive(true);

			return portraits[identifier].GetComponent<PlayerPortraitComponent>().GetTextureByProfileMode(mode, textureSizeX, textureSizeY);
		}

		public PlayerPortraitComponent GetPlayerPortraitOfId(string playerId) {
			return portraits != null && portraits.ContainsKey(playerId) ? portraits[playerId].GetComponent<PlayerPortraitComponent>() : null;
		}

		/// <summary>
		/// Frees both the cache key and the x slot before destroying the object, so the slot's
		/// index can be reused.
		/// </summary>
		public void RemovePlayerPortrait(string id) {
			if (!string.IsNullOrEmpty(id) && portraits.ContainsKey(id)) {
				GameObject portrait = portraits[id];
				portraits.Remove(id);
				if (portrait != null) {
					PlayerPortraitComponent pc = portrait.GetComponent<PlayerPortraitComponent>();
					positions.RemoveAll(e => e.portrait == pc);
					Destroy(portrait);
				}
			}
		}

		/// <summary>
		/// Returns the slot the portrait already has, otherwise the lowest usable one. Scanning
		/// from 0, a slot whose portrait was destroyed is taken over, and the first index with no
		/// entry is added. With live slots 0 and 1 and slot 2 absent, the result is 2 and x is
		/// shifted by 400.
		/// </summary>
		private float GetPositionIdx(PlayerPortraitComponent pc) {

			PortraitVO vo = positions.Find(e => e.portrait == pc);
			if (vo != null) {
				return vo.idx;
			}
			int newIdx = 0;

			bool validIdx = true;

			PortraitVO foundVO = null;

			while ((foundVO = positions.Find(e => e.idx == newIdx)) != null) {
				if (foundVO.portrait == null) {
					foundVO.portrait = pc;
					validIdx = false;
					break;
				}
				newIdx += 1;
			}

			if (validIdx) {
				positions.Add(new PortraitVO { idx = newIdx, portrait = pc });
			}

			return newIdx;
		}

	}
}
