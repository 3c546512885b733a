// Replacement for the GameSparks SDK (stubs/GameSparks): GameSparksUnity, the SDK's component that the game adds to
// its scene. It starts GS when it wakes and pumps it every frame: GS becomes available on the first Update, and each
// Update answers the requests sent before it (through the service stand-in). Destroying it stops GS.
using GameSparks.Core;
using UnityEngine;

public class GameSparksUnity : MonoBehaviour
{
    void Awake()
    {
        GS.Initialise();
    }

    void Update()
    {
        GS.Instance.Update();
    }

    void OnDestroy()
    {
        GS.ShutDown();
    }
}
