/*
 * Keeps a CommonGameState inside a ScriptableObject asset as serializer text in a Unity-serialized
 * string. Before saving, OnBeforeSerialize writes GameState into that text; after loading,
 * OnAfterDeserialize parses it back, and a null or empty string gives a null GameState.
 */
using Common.GameLogic.Model;
using System;
using Thrift.Utilities;
using UnityEngine;

namespace Cyrevio.GameLogic.Model
{
    public class SOCyrevioGameState : ScriptableObject, ISerializationCallbackReceiver
    {
        public static string ResourceLocation = "cyrevio/CyrevioGameState";
        public static string AssetLocation = "Assets/Resources/" + ResourceLocation + ".asset";

        [NonSerialized]
        public CommonGameState GameState;

        [SerializeField]
        private string contents;

        public void OnAfterDeserialize()
        {
            if (contents != null && contents.Length > 0)
            {
                GameState = Serializer.LoadAsText<CommonGameState>(contents);
            }
            else
            {
                GameState = null;
            }
        }

        public void OnBeforeSerialize()
        {
            // Cleared first so that a null GameState is saved as null instead of keeping text from
            // an earlier save.
            contents = null;
            if (GameState != null)
            {
                contents = Serializer.SaveAsText<CommonGameState>(GameState);
            }
        }
    }
}
