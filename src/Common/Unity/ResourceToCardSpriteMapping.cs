/*
 * Maps resource types to card sprites for two resource enums, each with four inspector lists:
 * normal, greyed out, bottom corner, and greyed out bottom corner. The public overloads pick a
 * list from the two flags, and the private overloads search it.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using UnityEngine;

namespace Common.Unity {
	public class ResourceToCardSpriteMapping : Utilities.MonoBehaviourSingleton<ResourceToCardSpriteMapping> {

		[SerializeField]
		private List<ResourceToSprite> resourceIcons;
		[SerializeField]
		private List<ResourceToSprite> resourceIconsGreyedOut;
		[SerializeField]
		private List<ResourceToSprite> resourceIconsBottomCorner;
		[SerializeField]
		private List<ResourceToSprite> resourceIconsGreyedOutBottomCorner;

		[SerializeField]
		private List<CakResourceToSprite> cakResourceIcons;
		[SerializeField]
		private List<CakResourceToSprite> cakResourceIconsGreyedOut;
		[SerializeField]
		private List<CakResourceToSprite> cakResourceIconsBottomCorner;
		[SerializeField]
		private List<CakResourceToSprite> cakResourceIconsGreyedOutBottomCorner;

		/// <summary>
		/// Both flags select the greyed-out bottom-corner list; each flag alone selects its own
		/// list, and neither selects the normal one.
		/// </summary>
		public Sprite GetCardSpriteForResource(BaseResourceType resourceType, bool greyedOut, bool useBottomCorner) {
			if (greyedOut && useBottomCorner) {
				return GetCardSpriteForResource(resourceType, resourceIconsGreyedOutBottomCorner);
			}
			if (greyedOut) {
				return GetCardSpriteForResource(resourceType, resourceIconsGreyedOut);
			}
			if (useBottomCorner) {
				return GetCardSpriteForResource(resourceType, resourceIconsBottomCorner);
			}
			return GetCardSpriteForResource(resourceType, resourceIcons);
		}

		/// <summary>
		/// Returns the sprite of the first entry with a matching type, so a later duplicate entry
		/// is never used, and null when no entry matches.
		/// </summary>
		private Sprite GetCardSpriteForResource(BaseResourceType resourceType, List<ResourceToSprite> list) {
			ResourceToSprite rti = list.Find(s => s.resourceType == resourceType);
			return rti == null ? null : rti.sprite;
		}

		/// <summary>
		/// Same flag rules as the BaseResourceType overload, applied to the CakResourceType lists.
		/// </summary>
		public Sprite GetCardSpriteForResource(CakResourceType resourceType, bool greyedOut, bool useBottomCorner) {
			if (greyedOut && useBottomCorner) {
				return GetCardSpriteForResource(resourceType, cakResourceIconsGreyedOutBottomCorner);
			}
			if (greyedOut) {
				return GetCardSpriteForResource(resourceType, cakResourceIconsGreyedOut);
			}
			if (useBottomCorner) {
				return GetCardSpriteForResource(resourceType, cakResourceIconsBottomCorner);
			}
			return GetCardSpriteForResource(resourceType, cakResourceIcons);
		}

		private Sprite GetCardSpriteForResource(CakResourceType resourceType, List<CakResourceToSprite> list) {
			CakResourceToSprite rti = list.Find(s => s.resourceType == resourceType);
			return rti == null ? null : rti.sprite;
		}

		/// <summary>
		/// One inspector row pairing a resource type with the sprite to show for it.
		/// </summary>
		[Serializable]
		public class ResourceToSprite {

			public BaseResourceType resourceType;
			public Sprite sprite;
		}

		[Serializable]
		public class CakResourceToSprite {

			public CakResourceType resourceType;
			public Sprite sprite;
		}
	}
}
