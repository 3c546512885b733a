/*
 * Singleton that supplies the target transform for a resource card flying to a player's resource
 * slot. Both methods fetch slot boundaries from CyrevioPlayerFrameControlComponent using the
 * controller camera, and the local variant expresses them relative to this transform. They write
 * through ref parameters: the center of the slot for playerId and resIndex, a 180-degree turn
 * about y, and a uniform scale of 0.05.
 */
using Cyrevio.Unity.UI.PlayerView;
using UnityEngine;
using Common.Unity;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI
{
    public class ResourceCardsTargetGroup : GameComponent<GameRoot>
    {
		public RectTransform progressCardSpyLayoutParent;

        public static ResourceCardsTargetGroup Instance { get; private set; }

        private void Awake()
        {
            // The instance that woke last becomes Instance.
            Instance = this;
        }

        public void GetTargetTransformLocal(int playerId, ref Vector3 targetPos, ref Quaternion targetRot,
            ref Vector3 targetscale, int resIndex)
        {
            var group = CyrevioPlayerFrameControlComponent.Instance.GetResourceSlotBoundariesLocalSpace(CameraController.Instance.controllerCamera, transform);
            // Boundaries are indexed first by player, then by resource slot.
            targetPos = group[playerId][resIndex].Center;
            targetRot = Quaternion.Euler(new Vector3(0, -180, 0));
            targetscale.x = 0.05f;
            targetscale.y = 0.05f;
            targetscale.z = 0.05f;
        }


        public void GetTargetTransform(int playerId, ref Vector3 targetPos, ref Quaternion targetRot, ref Vector3 targetscale, int resIndex)
        {
            var group = CyrevioPlayerFrameControlComponent.Instance.GetResourceSlotBoundaries(CameraController.Instance.controllerCamera);
            targetPos = group[playerId][resIndex].Center;
            targetRot = Quaternion.Euler(new Vector3(0, -180, 0));
            targetscale.x = 0.05f;
            targetscale.y = 0.05f;
            targetscale.z = 0.05f;

        }
    }
}
