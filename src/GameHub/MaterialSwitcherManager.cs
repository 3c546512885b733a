/*
 * Passes one material type to every MaterialSwitcher in the serialized array, so a group of
 * renderers switches between expensive and performant materials together.
 */
using UnityEngine;

namespace GameHub
{
    public class MaterialSwitcherManager : MonoBehaviour
    {
        [SerializeField]
        private MaterialSwitcher[] materialSwitchers = new MaterialSwitcher[0];

        public void SetMaterial(MaterialSwitcher.MaterialType materialType)
        {
            if (materialSwitchers != null)
            {
                foreach (var materialSwitcher in materialSwitchers)
                {
                    materialSwitcher.SetMaterial(materialType);
                }
            }
        }
    }
}
