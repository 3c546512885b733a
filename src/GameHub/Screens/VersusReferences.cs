/*
 * Exposes a frame object and grid layout groups assigned in the editor, as public fields for other
 * code to read.
 */
using Common;
using Common.GameLogic;
using Common.Net;
using Common.Screens;
using UnityEngine;
using UnityEngine.Serialization;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    /// <summary>
    /// Versus references.
    /// </summary>
    public class VersusReferences : MonoBehaviour
    {
        [SerializeField] public GameObject versusFrameObject;

        [SerializeField] public UnityEngine.UI.GridLayoutGroup[] hlg;

        [SerializeField] public UnityEngine.UI.GridLayoutGroup layout6_4To3;
    }
}
