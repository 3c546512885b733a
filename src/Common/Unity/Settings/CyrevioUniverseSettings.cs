/*
 * Stores user options in PlayerPrefs; each setter saves right away, and reads fall back to 1.0
 * speed, quality 0 and -1 max offers when no value is stored.
 */
using UnityEngine;

namespace Common.Unity.Settings {
    public static class CyrevioUniverseSettings
    {
        public static float AnimationSpeed {
            get { return PlayerPrefs.GetFloat("common.animationspeed", 1.0f); }
            set { PlayerPrefs.SetFloat("common.animationspeed", value); PlayerPrefs.Save(); }
        }

        public static int GfxQuality {
            get { return PlayerPrefs.GetInt("OptQuality", 0); }
            set { PlayerPrefs.SetInt("OptQuality", value); PlayerPrefs.Save();}
        }

        public static int AIMaxOffers {
            get { return PlayerPrefs.GetInt("AIMaxOffers", -1); }
            set { PlayerPrefs.SetInt("AIMaxOffers", value); PlayerPrefs.Save(); }
        }
    }
}
