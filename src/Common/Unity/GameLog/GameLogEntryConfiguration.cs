/*
 * Plain data for one game log entry; playerColor may be null.
 */
using UnityEngine;

namespace Common.Unity.GameLog
{
    public class GameLogEntryConfiguration
    {
        public string text;
        public string almanacEntryId;
        public Color? playerColor;
    }
}
