/*
 * Shows one resource icon whose animator reflects whether enough of that resource is available.
 * The ResourceType setter looks up the texture in resourceImages, and the IsAvailable setter sets
 * the animator's bool. Start defaults to Lumber, unavailable, and begins the idle animation at a
 * random point.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity;
using UnityEngine;
using UnityGameBase;

public class ResourceIndicator : GameComponent<GameRoot> {

	[Serializable]
	public struct ResourceTypeToTexture {
		public BaseResourceType resourceType;
		public Texture texture;
	}
	
	public List<ResourceTypeToTexture> resourceImages = new List<ResourceTypeToTexture>();
	
	public bool IsAvailable {
		set {
			Animator resIndicatorAnimator = GetComponentInChildren<Animator>();
			resIndicatorAnimator.SetBool("enough_resources", value);
		}
	}

	public BaseResourceType ResourceType {
		set {
            // List.Find returns a default struct when no entry matches, so an unmapped type sets a
            // null texture.
            GetComponentInChildren<MeshRenderer>().material.SetTexture( "_MainTex", resourceImages.Find(delegate(ResourceTypeToTexture x) { 
				return x.resourceType == value;
			} ).texture );
		}
	}

	void Start() {
		ResourceType = BaseResourceType.Lumber;
		IsAvailable = false;
		// A random start time keeps multiple indicators from animating in step.
		GetComponentInChildren<Animator>().Play( "resource_indicator_not_enough_resources", 0, UnityEngine.Random.Range(0f,1f) );
	}
}
