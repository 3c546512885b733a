/*
 * Holds a designer-edited asset that maps frame states to a sprite and tint, and icon ids to
 * sprites, for shop product UI. Each getter scans its list in order and returns the first matching
 * entry, so later duplicates are ignored. An unmapped frame state yields a null sprite or white,
 * and an unknown icon id yields null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Shop
{
    [CreateAssetMenu()]
    public class ProductUIMapping : ScriptableObject
    {
        public Sprite normalBackground;
        public Sprite inactiveBackground;
        [SerializeField] private List<FrameEntry> frames = new List<FrameEntry>();
        [SerializeField] private List<IconEntry> icons = new List<IconEntry>();

        public Sprite GetFrame(FrameState state)
        {
            foreach (FrameEntry fe in frames)
            {
                if (fe.name == state)
                {
                    return fe.sprite;
                }
            }

            return null;
        }

        public Color GetColor(FrameState state)
        {
            foreach (FrameEntry fe in frames)
            {
                if (fe.name == state)
                {
                    return fe.color;
                }
            }

            // White is the neutral fallback tint, so an unmapped state leaves the image's colors
            // unchanged.
            return Color.white;
        }

        public Sprite GetIcon(string id)
        {
            foreach (IconEntry ie in icons)
            {
                if (ie.id == id)
                {
                    return ie.icon;
                }
            }

            return null;
        }
    }

    [System.Serializable]
    public class FrameEntry
    {
        public FrameState name;
        public Sprite sprite;
        public Color color;
    }

    [System.Serializable]
    public class IconEntry
    {
        public string id;
        public Sprite icon;
    }
}
