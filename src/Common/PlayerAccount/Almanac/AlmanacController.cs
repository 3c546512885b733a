using Common.GameLogic.Model;
using Common.Net;
using Common.Unity.Utilities;

namespace Common.PlayerAccount.Almanac
{
    /// <summary>
    /// Holds the almanac: the copy kept on this machine at start, then the server's when its version is newer.
    /// </summary>
    public class AlmanacController : MonoBehaviourSingleton<AlmanacController>
    {
        public Almanac Almanac { get; private set; }

        private void Start()
        {
            // Takes the stored copy only while nothing is held, so a newer server almanac that
            // arrives first is not overwritten by the older local one.
            CommonCyrevioSerializer.LoadAlmanac(almanac =>
            {
                if (Almanac == null)
                    Almanac = almanac;
            });
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticationChanged;
        }

        protected override void OnDestroy()
        {
            if (CommonNetworking.Instance != null)
                CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticationChanged;
            base.OnDestroy();
        }

        private void OnAuthenticationChanged()
        {
            // Any sign-in checks the server version. Signing out keeps the almanac already held.
            if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.None)
                UpdateAlmanac();
        }

        /// <summary>Asks the server for its almanac version and loads its data when that is newer than the one held.</summary>
        public void UpdateAlmanac()
        {
            CommonNetworking.Instance.GameSparksSender.SendGetAlmanacVersion(version =>
            {
                // An equal version counts as current; only a strictly higher server version
                // fetches the data.
                if (Almanac != null && Almanac.Version >= version)
                    return;

                CommonNetworking.Instance.GameSparksSender.SendGetAlmanacData((categories, dataVersion) =>
                {
                    // An empty answer keeps the held almanac and does not overwrite the stored
                    // copy.
                    if (categories.Count > 0)
                    {
                        Almanac = new Almanac(categories, dataVersion);
                        CommonCyrevioSerializer.SaveAlmanac(Almanac, null);
                    }
                });
            });
        }

        public Entry GetEntryByID(string id)
        {
            // Null until a local or server almanac has been loaded.
            return Almanac != null ? Almanac.GetEntryByID(id) : null;
        }
    }
}
