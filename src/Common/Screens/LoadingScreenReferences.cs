/*
 * Inspector references to the loading screen's texts; LoadingScreen writes each new hint into
 * hint.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class LoadingScreenReferences : MonoBehaviour, IWidget
    {
        public LocalizedTextComponent hintHeader;
        public LocalizedTextComponent hintSubHeader;
        public LocalizedTextComponent hint;
    }
}
