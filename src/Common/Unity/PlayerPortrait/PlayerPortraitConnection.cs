/*
 * Displays a player portrait texture from PlayerPortraitFactory on the attached RawImage and fades
 * it in and out. CreatePlayerPortrait fetches the texture under an id and fades in when the
 * factory portrait reports it is fully loaded. Remove fades out and then releases that id from the
 * factory. The load callback and the release both look the portrait up through the portraitId
 * field, so that field must name the current portrait.
 */
using Common.Net;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using RawImage = UnityGameBase.Core.XUI.RawImage;

namespace Common.Unity.PlayerPortrait {
	[RequireComponent(typeof(RawImage))]
	public class PlayerPortraitConnection : MonoBehaviour, IWidget {

		[SerializeField]
		private bool dontDestroyOnSceneChange;


		public bool IsAvatarVisible { get; private set; }

		[SerializeField]
		private PlayerPortraitComponent.ProfileMode currentProfileMode;
		[SerializeField]
		private string portraitId = string.Empty;
		[SerializeField]
		private float fadeInPortraitTime = 1f;

		private PlayerDetails currentDetails;

		public void OnDestroy() {
			Remove(true);
		}

		/// <summary>
		/// AI players are keyed by name and everyone else by id; a null IsAi counts as not AI.
		/// </summary>
		public string GetIdForPortrait(PlayerDetails player) {
			return (player.IsAi ?? false) ? player.Name : player.Id;
		}

		public void CreatePlayerPortrait(string newId, PlayerDetails details = null, bool fadeInImmediately = false) {
			RawImage img = GetComponent<RawImage>();
			if (img == null) return;

			// Skips the request when the same player is already shown with a texture, so repeated
			// calls do not restart the fade.
			if (gameObject == null || (IsAvatarVisible && img.texture != null && currentDetails != null && details != null && details.Id == currentDetails.Id)) return;
			currentDetails = details;
			// Cancels a running fade-out, whose callback would otherwise release the portrait
			// being shown.
			StopAllCoroutines();
			if (portraitId != newId) {
				Remove(true);
				portraitId = newId;
			}
			IsAvatarVisible = true;

			if (!string.IsNullOrEmpty(portraitId)) {
				int textureWidth = (int)img.rectTransform.rect.width;
				int textureHeigth = (int)img.rectTransform.rect.height;

				if (gameObject.activeInHierarchy) {
					// Starts transparent so the fade-in runs from alpha 0; inactive objects keep
					// their alpha because they skip the fade.
					img.color = new Color(1f, 1f, 1f, 0f);
				}
				img.texture = PlayerPortraitFactory.Instance.CreatePlayerPortrait(portraitId, details, currentProfileMode, textureWidth, textureHeigth, dontDestroyOnSceneChange);

				PlayerPortraitComponent portrait = PlayerPortraitFactory.Instance.GetPlayerPortraitOfId(portraitId);
				if (portrait != null) {
					if (fadeInImmediately) {
						OnPortraitLoaded();
					} else {
						portrait.PlayerPortraitFullyLoadedEvent += OnPortraitLoaded;
					}
				}
			}
		}

		public void Remove(bool instant = false) {
			if (gameObject == null || string.IsNullOrEmpty(portraitId)) return;
			IsAvatarVisible = false;
			currentDetails = null;
			if (string.IsNullOrEmpty(portraitId)) return;

			// Coroutines cannot run on an inactive object, so that case releases at once, like an
			// instant removal.
			if (instant || !gameObject.activeInHierarchy) {
				SetDisplayPortraitAlpha(0f);
				PlayerPortraitFactory.Instance.RemovePlayerPortrait(portraitId);
				portraitId = null;
			} else {
				StopAllCoroutines();
				StartCoroutine(FadeOutPortrait(delegate {
					PlayerPortraitFactory.Instance.RemovePlayerPortrait(portraitId);
					portraitId = null;
				}, instant));
			}
		}

		private System.Collections.IEnumerator FadeOutPortrait(System.Action onDone, bool instant) {
			RawImage playerPortraitImage = GetComponent<RawImage>();
			// Alpha changes by speed per second: a fade time of 0.5 gives speed 2, and a time of 0
			// falls back to one second.
			float speed = fadeInPortraitTime != 0f ? 1f / fadeInPortraitTime : 1f;
			float frag = 0;
			while (frag < 1f) {
				if (instant) {
					frag = 1f;
				} else {
					yield return 0;
				}
				Color color = playerPortraitImage.color;
				color.a = Mathf.Lerp(1f, 0f, frag);
				playerPortraitImage.color = color;
				frag += Time.deltaTime * speed;
			}
			if (onDone != null) {
				onDone();
			}
		}

		private void OnPortraitLoaded() {
			PlayerPortraitComponent portrait = PlayerPortraitFactory.Instance.GetPlayerPortraitOfId(portraitId);
			if (portrait != null) {
				// Unsubscribes first so a later load event does not start another fade.
				portrait.PlayerPortraitFullyLoadedEvent -= OnPortraitLoaded;
				if (gameObject.activeInHierarchy) {
					StopAllCoroutines();
					StartCoroutine(FadeInPortrait());
				} else {
					SetDisplayPortraitAlpha();
				}
			}
		}

		private System.Collections.IEnumerator FadeInPortrait() {
			float speed = fadeInPortraitTime != 0f ? 1f / fadeInPortraitTime : 1f;
			RawImage playerPortraitImage = GetComponent<RawImage>();
			while (playerPortraitImage.color.a < 1f) {
				Color c = playerPortraitImage.color;
				float alpha = Mathf.MoveTowards(c.a, 1, speed * Time.deltaTime);
				playerPortraitImage.color = new Color(c.r, c.g, c.b, alpha);
				yield return new WaitForEndOfFrame();
			}
		}

		private void SetDisplayPortraitAlpha(float alpha = 1f) {
			RawImage playerPortraitImage = GetComponent<RawImage>();
			Color color = playerPortraitImage.color;
			color.a = alpha;
			playerPortraitImage.color = color;
		}
	}
}
