/*
 * Button that opens the in-game options screen, showing it if needed and then switching to its
 * default menu state.
 */
using UnityGameBase.Core.XUI;

using UnityEngine;

namespace Common.IngameMenu.IngameOptions
{
    public class IngameOptionsButton : MonoBehaviour
    {
        [SerializeField]
        private Button button;

        /// <summary>
        /// The click listener lives only while the component is enabled, because OnDisable removes
        /// it.
        /// </summary>
        private void OnEnable()
        {
			this.button.onClick.AddListener(OnButtonClick);
		}

		private void OnDisable()
		{
			this.button.onClick.RemoveListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
			// If no IngameOptions screen is registered, the click does nothing.
			var screen = ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions");
			if(screen != null)
			{
                if (screen.IsScreenInstanceShowing == false)
                {
					screen.Show();
				}
				screen.OpenDefaultMenuState();
			}
        }
    }
}
