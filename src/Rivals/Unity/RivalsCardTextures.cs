/*
 * Maps card IDs, backside keys and ability entries to sprites, and applies atlas sprites to card
 * meshes. On enable, it turns the serialized lists into dictionaries; on a duplicate key the first
 * entry wins and a warning is logged. In play mode, a mesh gets a shared material per atlas
 * texture plus UVs taken from a reference mesh. In edit mode, only a property block is set.
 * Ability sprites are looked up per side, left or right, trying a skill-plus-target-resource key
 * first and then the skill alone.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using UnityEngine;
using System.Text;
using Common.Unity.Utilities;

namespace Rivals.Unity {
	/// <summary>
	/// Running in edit mode makes OnEnable fill the dictionaries in the editor too, so the
	/// edit-mode branches below have data to use.
	/// </summary>
	[ExecuteInEditMode]
	public class RivalsCardTextures : MonoBehaviour {
		public static RivalsCardTextures Instance { get; private set; }

		[Header("Mesh/Materials")]
		public Mesh cardFrontMeshReference;
		public Mesh cardBackMeshReference;
		public Mesh stackCardMeshReference;
		public Material defaultMaterial;

		[Header("Ability Sprites:")]
		public Sprite invisibleBlockSprite;

		[Header("Card Sprites:")]
		public List<ResourceEntry> cardEntries = new List<ResourceEntry>();
		public List<ResourceEntry> backsideEntries = new List<ResourceEntry>();
		public List<AbilityImageMappingSimple> abilityImagesSimple = new List<AbilityImageMappingSimple>();
		public List<AbilityImageMappingWithTargetResource> abilityImagesWithTargetResource = new List<AbilityImageMappingWithTargetResource>();

		/// <summary>
		/// Keyed by the string form of a card ID, as GetCardSprite builds it.
		/// </summary>
		Dictionary<string, Sprite> cardEntryMapping = new Dictionary<string, Sprite>();
		Dictionary<string, Sprite> backsideEntryMapping = new Dictionary<string, Sprite>();
		/// <summary>
		/// Caches one material per atlas texture, keyed by the string from GetAtlasTextureID.
		/// </summary>
		Dictionary<string, Material> materialEntryMapping = new Dictionary<string, Material>();
		Dictionary<string, Sprite> abilitySpritesMappingLeft = new Dictionary<string, Sprite>();
		Dictionary<string, Sprite> abilitySpritesMappingRight = new Dictionary<string, Sprite>();

		/// <summary>
		/// Rebuilds every lookup each time the component is enabled, so edits to the serialized
		/// lists take effect on re-enable.
		/// </summary>
		private void OnEnable() {
			Instance = this;
			SetupEntryDictionaries();
			SetupSpriteDictionaries();
		}

		void SetupEntryDictionaries()
		{
			cardEntryMapping.Clear();
			foreach(ResourceEntry entry in cardEntries) {
				// Keeps the first entry for a repeated key and only warns about the later ones.
				if (cardEntryMapping.ContainsKey(entry.key)) {
					Debug.LogWarning("Texture key already set: " + entry.key);
				} else {
					cardEntryMapping.Add(entry.key, entry.data);
				}
			}

			backsideEntryMapping.Clear();
			foreach (ResourceEntry entry in backsideEntries)
			{
				if (backsideEntryMapping.ContainsKey(entry.key)) {
					Debug.LogWarning("Texture key already set: " + entry.key);
				} else {
					backsideEntryMapping.Add(entry.key, entry.data);
				}
			}
		}

		/// <summary>
		/// Converts the enum to its name to use as the key, so entries in cardEntries must be keyed
		/// by those exact names.
		/// </summary>
		public Sprite GetCardSprite(RivalsCardIds textureCardID)
		{
			string key = textureCardID.ToString();
			if (!cardEntryMapping.ContainsKey(key)) {
				Debug.LogError("Texture for key not found: " + key);
				return null;
			}
			return cardEntryMapping[key];
		}

		Sprite GetCardBacksideSprite(string key)
		{
			if (!backsideEntryMapping.ContainsKey(key)) {
				Debug.LogError("Texture for key not found: " + key);
				return null;
			}
			return backsideEntryMapping[key];
		}

		/// <summary>
		/// Returns without changes when the renderer is null or no sprite exists for the ID.
		/// </summary>
		public void SetCardTextureToGameObject(MeshRenderer cardMesh, RivalsCardIds textureCardID)
		{
			if(cardMesh == null)
			{
				return;
			}

			Mesh referenceMesh = GetReferenceMesh(cardMesh.GetComponent<MeshFilter>());
			Sprite cardSprite = GetCardSprite(textureCardID);

			if (cardSprite == null)
			{
				Debug.LogWarning("No card sprite found for " + textureCardID.ToString());
				return;
			}

			// In play mode, the renderer's material is replaced with the cached material for the
			// sprite's atlas texture. Cards on the same atlas therefore share one material, and
			// their UVs are written through the reference mesh.
			if (Application.isPlaying)
			{
				cardMesh.sharedMaterial = GetMaterial(GetAtlasTextureID(cardSprite));
				AtlasHelper.SetMeshRendererUVS(cardMesh, referenceMesh, cardSprite.textureRect, cardSprite.texture);
			}
			else
			{
				// In edit mode, the UVs and texture go through a property block instead, and the
				// material is left alone.
				AtlasHelper.SetMaterialProperyBlockUVS(cardMesh, cardSprite.textureRect, cardSprite.texture);
			}
		}

		public void SetBacksideTextureToCard(GameObject card, string backsideID)
		{
			// Expects the card to have a direct child named "rivals_card_back".
			GameObject cardvisual = card.transform.FindChild("rivals_card_back").gameObject;
			SetBacksideTextureToGameObject(cardvisual, backsideID);
		}

		public void SetBacksideTextureToGameObject(GameObject cardDisplayObject, string backsideID)
		{
			MeshRenderer mesh = cardDisplayObject.GetComponent<MeshRenderer>();
			Mesh referenceMesh = GetReferenceMesh(mesh.GetComponent<MeshFilter>());
			Sprite backsideSprite = GetCardBacksideSprite(backsideID);

			if(backsideSprite == null)
			{
				Debug.LogWarning("No card sprite found for " + backsideID);
				return;
			}

			if (Application.isPlaying)
			{
				mesh.sharedMaterial = GetMaterial(GetAtlasTextureID(backsideSprite));
				AtlasHelper.SetMeshRendererUVS(mesh, referenceMesh, backsideSprite.textureRect, backsideSprite.texture);
			}
			else
			{
				AtlasHelper.SetMaterialProperyBlockUVS(mesh, backsideSprite.textureRect, backsideSprite.texture);
			}
		}

		/// <summary>
		/// Creates a copy of defaultMaterial the first time a texture name is seen, then returns
		/// that same copy for every later request.
		/// </summary>
		Material GetMaterial(string textureName)
		{
			if(materialEntryMapping.ContainsKey(textureName)) {
				return materialEntryMapping[textureName];
			}

			Material mat = new Material(defaultMaterial);
			materialEntryMapping.Add(textureName, mat);
			return mat;
		}

		/// <summary>
		/// Appends the texture's instance ID to its name, so two different textures with the same
		/// name still get separate materials.
		/// </summary>
		string GetAtlasTextureID(Sprite sprite)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(sprite.texture.name);
			sb.Append(sprite.texture.GetInstanceID());
			return sb.ToString();
		}

		/// <summary>
		/// Matches by substring of the mesh name, checking front, then back, then stack, so the
		/// first match wins. A mesh matching none of them serves as its own reference.
		/// </summary>
		Mesh GetReferenceMesh(MeshFilter mf)
		{
			if (mf.sharedMesh.name.Contains(cardFrontMeshReference.name))
			{
				return cardFrontMeshReference;
			}
			if (mf.sharedMesh.name.Contains(cardBackMeshReference.name))
			{
				return cardBackMeshReference;
			}
			if (mf.sharedMesh.name.Contains(stackCardMeshReference.name))
			{
				return stackCardMeshReference;
			}

			return mf.sharedMesh;
		}
		#region Special Skill Sprite Mapping

		/// <summary>
		/// Keys simple mappings by the ability name alone.
		/// </summary>
		string GetImageMappingKey(AbilityImageMappingSimple imageMapping)
		{
			return imageMapping.ability.ToString();
		}

		/// <summary>
		/// Keys by ability and target resource joined with a slash, for example ability A with
		/// resource R gives "A/R". This must match the non-simple form built from a card
		/// definition.
		/// </summary>
		string GetImageMappingKey(AbilityImageMappingWithTargetResource imageMapping)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(imageMapping.ability);
			sb.Append("/");
			sb.Append(imageMapping.targetResource);
			return sb.ToString();
		}

		/// <summary>
		/// Only the card's first skill is considered; a card without skills yields an empty key.
		/// </summary>
		string GetImageMappingKey(RivalsGameCardDefinition cardDef, bool isSimple)
		{
			if (!cardDef.HasSkills())
			{
				return string.Empty;
			}

			RivalsCardSkillDefinition skillDef = cardDef.Skills[0];

			if(isSimple)
			{
				return skillDef.SkillID.ToString();
			}

			StringBuilder sb = new StringBuilder();
			sb.Append(skillDef.SkillID);
			sb.Append("/");
			sb.Append(skillDef.SkillTargetResource);

			return sb.ToString();
		}

		#endregion

		/// <summary>
		/// Builds the left and right maps in separate passes over both lists. An entry with no
		/// sprite on one side is left out of that side's map only.
		/// </summary>
		void SetupSpriteDictionaries()
		{
			abilitySpritesMappingLeft.Clear();
			foreach (AbilityImageMappingSimple entry in abilityImagesSimple)
			{
				string key = GetImageMappingKey(entry);
				// Simple entries are added first, so a target-resource entry whose key collides
				// with one of them is the one rejected.
				if (abilitySpritesMappingLeft.ContainsKey(key))
				{
					Debug.LogWarning("Texture key already set: " + key);
				}
				else
				{
					// Skip if not set.
					if(entry.spriteLeft == null)
					{
						// Skipping here, before the add, lets a later entry with the same key
						// still fill this slot.
						continue;
					}

					abilitySpritesMappingLeft.Add(key, entry.spriteLeft);
				}
			}
			foreach (AbilityImageMappingWithTargetResource entry in abilityImagesWithTargetResource)
			{
				string key = GetImageMappingKey(entry);
				if (abilitySpritesMappingLeft.ContainsKey(key))
				{
					Debug.LogWarning("Texture key already set: " + key);
				}
				else
				{
					// Skip if not set.
					if (entry.spriteLeft == null)
					{
						continue;
					}

					abilitySpritesMappingLeft.Add(key, entry.spriteLeft);
				}
			}

			// The right map repeats the left-map logic, reading spriteRight instead of spriteLeft.
			abilitySpritesMappingRight.Clear();
			foreach (AbilityImageMappingSimple entry in abilityImagesSimple)
			{
				string key = GetImageMappingKey(entry);
				if (abilitySpritesMappingRight.ContainsKey(key))
				{
					Debug.LogWarning("Texture key already set: " + key);
				}
				else
				{
					// Skip if not set.
					if (entry.spriteRight == null)
					{
						continue;
					}

					abilitySpritesMappingRight.Add(key, entry.spriteRight);
				}
			}
			foreach (AbilityImageMappingWithTargetResource entry in abilityImagesWithTargetResource)
			{
				string key = GetImageMappingKey(entry);
				if (abilitySpritesMappingRight.ContainsKey(key))
				{
					Debug.LogWarning("Texture key already set: " + key);
				}
				else
				{
					// Skip if not set.
					if (entry.spriteRight == null)
					{
						continue;
					}

					abilitySpritesMappingRight.Add(key, entry.spriteRight);
				}
			}
		}

		public enum SpriteDirection
		{
			Left,
			Right,
		}

		/// <summary>
		/// Returns null for an unknown key rather than logging, because a missed lookup is an
		/// expected step in the fallback below.
		/// </summary>
		Sprite GetAbilitySprite(string key, SpriteDirection spriteDirection)
		{
			Dictionary<string, Sprite> spriteMapping;

			if(spriteDirection == SpriteDirection.Left)
			{
				spriteMapping = abilitySpritesMappingLeft;
			}
			else
			{
				spriteMapping = abilitySpritesMappingRight;
			}

			if (!spriteMapping.ContainsKey(key))
			{
				return null;
			}
			return spriteMapping[key];
		}

		/// <summary>
		/// Can return null when neither the specific key nor the skill-only key has a sprite on the
		/// requested side.
		/// </summary>
		public Sprite GetSpecialSkillSpriteForCard(RivalsGameCardDefinition cardDef, SpriteDirection spriteDirection)
		{
			// Get the sprite for the card and targetResource
			string key = GetImageMappingKey(cardDef, false);
			Sprite result = GetAbilitySprite(key, spriteDirection);

			if(result != null)
			{
				return result;
			}

			// Get a sprite for the ability without targetResource
			key = GetImageMappingKey(cardDef, true);
			// Falls back to the mapping keyed by the skill ID alone.
			result = GetAbilitySprite(key, spriteDirection);

			return result;
		}
	}
}
