/*
 * Shows a card's cost as one child indicator per required resource unit, each marked available or
 * not. Start gathers and jitters the indicators, SetCosts fills them in list order and hides the
 * rest, and SetResourceAvailability stores the player's bundle and redraws any cost already set.
 */
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ResourceIndicatorGroup : MonoBehaviour {
	List<ResourceIndicator> resourceIndicators = new List<ResourceIndicator>();
	CardBundleModel costs;
	CardBundleModel availableResources;

	/// <summary>
	/// SetCosts indexes the list filled here, so it must not run before Start.
	/// </summary>
	void Start () {
		ResourceIndicator[] indicator = GetComponentsInChildren<ResourceIndicator>();
		
		foreach (ResourceIndicator resIndicator in indicator) {
			resourceIndicators.Add(resIndicator);
			//randomize positions
			resIndicator.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(-55, 55), 0);
			resIndicator.transform.localPosition = new Vector3(
				resIndicator.transform.localPosition.x + UnityEngine.Random.Range(-0.01f, 0.01f),
				resIndicator.transform.localPosition.y,
				UnityEngine.Random.Range(-0.08f, 0.08f)			
			);
		}
	}

	public void SetCosts(CardBundleModel costs) {
		this.costs = costs;

		Dictionary<BaseResourceType, int> neededResourceTypes = new Dictionary<BaseResourceType, int>();
		BaseResourceType[] types = (BaseResourceType[])Enum.GetValues(typeof(BaseResourceType));
		foreach (BaseResourceType resourceType in types) {
			int resAmount = costs.GetAmount(resourceType);
			if (resAmount > 0) {
				neededResourceTypes[resourceType] = resAmount;
			}
 		}

		int costCounter = 0;
		foreach (var pair in neededResourceTypes) {
			// Total cost units must not exceed the indicator count, or indexing fails; costs of 2
			// and 1 fill indicators 0 to 2.
			for (int i = 0; i != pair.Value; i++) {
				resourceIndicators[costCounter].gameObject.SetActive(true);
				resourceIndicators[costCounter].ResourceType = pair.Key;
				// Unit i is available when the player holds more than i; cost 3 with 2 held marks
				// two available.
				resourceIndicators[costCounter].IsAvailable = availableResources != null && i < availableResources.GetAmount(pair.Key);
				costCounter++;
			}
		}
 
		for (; costCounter != resourceIndicators.Count; costCounter++) {
			resourceIndicators[costCounter].gameObject.SetActive(false);
		}
	}

	public void SetResourceAvailability(CardBundleModel availableResources) {
		this.availableResources = availableResources;
		// Without costs, availability is only stored for the next SetCosts call.
		if (costs != null) {
			SetCosts(costs);
		}
	}

}
