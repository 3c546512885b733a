/*
 * Shows server news once: with no news set through SetNewsData, or news already seen, opening
 * completes at once and leaves. After being shown, closing hides the screen and marks the news
 * seen on the server before reporting done.
 */
using Common.Net;
using GameHub.Screens;


namespace GameHub.States {
	public class ShowWelcomeScreenState : BaseGameHubState<ShowWelcomeScreen> {

		private ServerNewsResponse serverNews;
		private bool screenSkipped;

		public ShowWelcomeScreenState(string name) : base(name, "WelcomeScreen") { }


		protected override void OpenScreen(System.Action onDone = null) {
			screenSkipped = false;
			// onDone is called without a null check here, so callers must pass one.
			if (serverNews == null || serverNews.SeenByPlayer) {
				onDone();
				HandleSkipScreen();
			} else {
				screen.Title = serverNews.Title;
				screen.Content = serverNews.Content;
				screen.Link = serverNews.LinkURL;
				screen.Show(onDone);
			}
		}

		protected override void CloseScreen(System.Action onDone = null) {
            if (!screenSkipped) {
				screen.Hide(() => {
					Common.Net.CommonNetworking.Instance.GameSparksSender.MarkServerNewsSeen((resp) => onDone());
				});
			} else {
				onDone();
			}
            HandleSkipScreen();
		}

		void HandleSkipScreen() {
			screenSkipped = true;
			BackToLastState();
		}

		public override void Dispose() {}

		protected override void BackToLastState() {
			// Unauthenticated players go to Login instead of the last main state.
			var lastState = CommonNetworking.Instance.Authentication.AuthType != Common.Net.AuthenticationType.None ? LastMainState : GameHubMenuStates.Login;
			SetState(lastState);
		}

		public void SetNewsData(ServerNewsResponse response) {
			serverNews = response;
		}
	}
}
