/*
 * At Start, in a scene where SceneHelper.IsInCaKScene is true, replaces the ToolTipComponent's
 * text key on the same object with cakTooltipLocaKey.
 */
using UnityEngine;

namespace Common.Unity.UI.ToolTips
{
    public class ToolTipCaKSwitch : MonoBehaviour
    {
        [SerializeField]
        private string cakTooltipLocaKey = string.Empty;

        private void Start()
        {
            if (SceneHelper.IsInCaKScene)
            {
                this.GetComponent<ToolTipComponent>().TextLocaKey = this.cakTooltipLocaKey;
            }
        }
    }
}
