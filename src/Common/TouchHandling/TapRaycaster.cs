using Common.Unity;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Input.TouchDetection;

namespace Common.TouchHandling
{
    /// <summary>Hands a tap of the touch input on a scene object to its TapInterface: the nearest object with one that
    /// the ray from the game camera through the tapped point hits.</summary>
    public class TapRaycaster : MonoBehaviour
    {
        private void Start()
        {
            UGB.Input.TapEvent += HandleTap;
        }

        private void OnDestroy()
        {
            if (UGB.Input != null)
            {
                UGB.Input.TapEvent -= HandleTap;
            }
        }

        private void HandleTap(TouchInformation touchInfo)
        {
            Ray ray = CameraController.Instance.controllerCamera.ScreenPointToRay(touchInfo.endPosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            foreach (RaycastHit hit in hits)
            {
                TapInterface tapped = hit.collider.GetComponent<TapInterface>();
                if (tapped != null)
                {
                    tapped.Tapped();
                    return;
                }
            }
        }
    }
}
