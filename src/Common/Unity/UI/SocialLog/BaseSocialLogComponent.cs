/*
 * Abstract base for social-log parts that offer Init and Clear, giving each subclass the
 * IngameOptions screen, looked up by name from ScreenManager on every read.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.IngameMenu.IngameOptions;

namespace Common.Unity.UI.SocialLog {
    public abstract class BaseSocialLogComponent : UnityGameBase.GameComponent<GameRoot> {

        protected IngameOptionsScreen IngameOptionsScreen {
            get {
                return ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions");
            }
        }

        public abstract void Init();

        public abstract void Clear();
    }
}
