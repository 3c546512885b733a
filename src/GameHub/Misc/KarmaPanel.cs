/*
 * Hides the panel for AI players and lights entries whose index is below the Karma value. Karma 3
 * lights entries 0–2 and dims 3–4. The array needs at least five entries.
 */
using Common.Net;
using UnityEngine;

namespace GameHub.Misc
{
    public class KarmaPanel : MonoBehaviour
    {
        [SerializeField] KarmaEntry[] karmaEntries;

        public void Setup(PlayerDetails d)
        {
            gameObject.SetActive(!d.IsAiPlayer());

            for(int i = 0; i < 5; i++)
            {
                karmaEntries[i].Enable = (int)d.Karma > i; 
            }
        }
    }
}
