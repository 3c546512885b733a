/*
 * Serializable key/asset pairs and ability-to-sprite mappings that Unity can fill in from the
 * inspector. Each skill mapping holds a left and a right sprite, and one variant also keys on a
 * target resource.
 */
using UnityEngine;
using System;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Controller;

namespace Rivals.Unity {
	[Serializable]
	public class ResourceEntry {
		public string key;
		public Sprite data;
	}

	[Serializable]
	public class MaterialEntry {
		public string key;
		public Material data;
	}

	[Serializable]
	public class AbilityImageMappingSimple {
		public RivalsCardSkillID ability;
		public Sprite spriteLeft;
		public Sprite spriteRight;
	}

	[Serializable]
	public class AbilityImageMappingWithTargetResource {
		public RivalsCardSkillID ability;
		public RivalsCardSkillTargetResource targetResource;
		public Sprite spriteLeft;
		public Sprite spriteRight;
	}
}
