/*
 * Swaps this object's MeshRenderer shared material to the one configured for a requested
 * MaterialType, using the serialized list of type-to-material pairs.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MaterialSwitcher : MonoBehaviour {

    public enum MaterialType
    {
        Expensive = 0,
        Performant,
    }

    [System.Serializable]
    public struct MaterialPair
    {
        public MaterialType MaterialType;
        public Material Material;
    }

    [SerializeField]
    private System.Collections.Generic.List<MaterialPair> materialPairs;
    
	private MeshRenderer meshRenderer;

    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
    }

    public void SetMaterial(MaterialType materialType)
    {
        // The renderer is cached in Awake, and calls made before that do nothing.
        if (meshRenderer == null)
        {
            return;
        }

        // The first pair with a matching type wins. If no pair matches, the current material
        // stays.
        foreach (var materialPair in materialPairs)
        {
            if (materialPair.MaterialType == materialType)
            {
                meshRenderer.sharedMaterial = materialPair.Material;

                return;
            }
        }
    }
}
