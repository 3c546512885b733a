/*
 * Looks up icon sprites in inspector-filled lists, one keyed by ResourceIndex and one by
 * RivalsCardAttribute.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model.Advanced;
using UnityEngine;

namespace Common.Unity {
	using Utilities;

	public class ResourceToIconMapping : MonoBehaviourSingleton<ResourceToIconMapping> {

		[SerializeField]
		private List<ResourceToIcon> resourceIcons;

		/// <summary>
		/// The first entry with a matching index wins, and null is returned when none matches, so
		/// callers must handle a missing icon.
		/// </summary>
		public Sprite GetIconForResourceIndex(ResourceIndex index) {
			ResourceToIcon icon = resourceIcons.Find(ri => ri.index == index);
			return icon != null ? icon.sprite : null;
		}

		[Serializable]
		public class ResourceToIcon {

			public ResourceIndex index;

			public Sprite sprite;
		}

		[SerializeField]
		private List<RivalsAttributeToIcon> rivalsIcons;

		/// <summary>
		/// Same first-match rule as GetIconForResourceIndex.
		/// </summary>
		public Sprite GetIconForRivalsAttributeIndex(Rivals.GameLogic.Model.RivalsCardAttribute attribute) {
			RivalsAttributeToIcon icon = rivalsIcons.Find(ri => ri.index == attribute);
			return icon != null ? icon.sprite : null;
		}

		[Serializable]
		public class RivalsAttributeToIcon {

			public Rivals.GameLogic.Model.RivalsCardAttribute index;

			public Sprite sprite;
		}
	}
}
