/*
 * Keeps game rules inside a ScriptableObject asset by storing them as serializer text in the one
 * Unity-serialized string field. Unity calls OnBeforeSerialize to turn RuleDefs into that text
 * before saving, and OnAfterDeserialize to rebuild RuleDefs from it after loading; a null or empty
 * string gives null rules.
 */
using Thrift.Utilities;
using UnityEngine;

namespace Cyrevio.GameLogic.Model
{
    public class SOCyrevioGameRules : ScriptableObject, ISerializationCallbackReceiver
    {
        public static string ResourceLocation = "cyrevio/CyrevioGameRules";

        public static string AssetLocation = "Assets/Resources/" + ResourceLocation + ".asset";

        /// <summary>
        /// Not serialized by Unity; it persists only through contents.
        /// </summary>
        [System.NonSerialized]
        public CyrevioGameRules RuleDefs;

        [SerializeField]
        private string contents = string.Empty;

        public void OnAfterDeserialize()
        {
            if (contents != null && contents.Length > 0)
            {
                RuleDefs = Serializer.LoadAsText<CyrevioGameRules>(contents);
            }
            else
            {
                RuleDefs = null;
            }
        }

        public void OnBeforeSerialize()
        {
            contents = null;
            if (RuleDefs != null)
            {
                contents = Serializer.SaveAsText<CyrevioGameRules>(RuleDefs);
            }
        }
    }
}
