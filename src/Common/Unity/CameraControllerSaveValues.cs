/*
 * Stores camera pitch and zoom index in PlayerPrefs under keys built from a serialized prefix, so
 * controllers with different prefixes keep separate values; each loader changes its ref argument
 * only when its key exists.
 */
using UnityEngine;

namespace Common.Unity
{
    public class CameraControllerSaveValues : MonoBehaviour
    {
        [SerializeField]
        private string prefix = "Cyrevio_";
        public void SaveValues(float rotation, int zoom)
        {
            PlayerPrefs.SetFloat(prefix + "rotation", rotation);
            PlayerPrefs.SetInt(prefix + "zoom", zoom);
            // Writes to disk at once instead of waiting for application quit.
            PlayerPrefs.Save();
        }
        public void LoadRotationIfPossible(ref float rotation)
        {
            if (PlayerPrefs.HasKey(prefix + "rotation"))
            {
                rotation = PlayerPrefs.GetFloat(prefix + "rotation", 0f);
            }
        }
        public void LoadZoomIfPossible(ref int rotation)
        {
            if (PlayerPrefs.HasKey(prefix + "zoom"))
            {
                rotation = PlayerPrefs.GetInt(prefix + "zoom", 0);
            }
        }
    }
}
