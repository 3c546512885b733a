/*
 * On Start, writes the version string into the assigned text, and does nothing when no text
 * component is assigned.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Scripts.Common
{
    public class MainMenuBuildVersion : MonoBehaviour
    {
        public LocalizedTextComponent text;


        void Start()
        {
            if (text != null)
            {
                // Inside namespace Scripts.Common, a bare "Common" would resolve to
                // Scripts.Common, hence the global:: prefix.
                text.text = global::Common.Versioning.VersionString();
            }
        }
    }
}
