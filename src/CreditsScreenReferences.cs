/*
 * Holds the scene objects and prefabs the credits screen builds its lines from, plus a list
 * mapping names to sprites for image lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditsScreenReferences : MonoBehaviour
{
	public GameObject contentRoot;
	public GameObject headlinePrefab;
	public GameObject minorHeadlinePrefab;
	public GameObject namePrefab;
	public GameObject imagePrefab;
	public GameObject emptySpacePrefab;
	public UnityEngine.UI.ScrollRect scrollRect;

	public List<CreditsImageMappingEntry> creditsImageMapping = new List<CreditsImageMappingEntry>();

	/// <summary>
	/// Linear search in which the first entry whose name matches exactly wins, and an unknown name
	/// returns null.
	/// </summary>
	public Sprite GetImage(string name)
	{
		foreach (CreditsImageMappingEntry mapping in creditsImageMapping)
		{
			if (mapping.name == name)
			{
				return mapping.image;
			}
		}
		return null;
	}
}

[System.Serializable]
public class CreditsImageMappingEntry
{
	public string name;
	public Sprite image;
}
