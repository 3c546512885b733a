// Replacement for the GameSparks SDK (stubs/GameSparks): the SDK's settings, set by the game before it starts GS.
// The stand-in service needs no credentials and no server address: the settings are kept, not sent anywhere.
public static class GameSparksSettings
{
    public static string ApiKey { get; set; }

    public static string ApiSecret { get; set; }

    public static bool PreviewBuild { get; set; }

    public static bool DebugBuild { get; set; }
}
