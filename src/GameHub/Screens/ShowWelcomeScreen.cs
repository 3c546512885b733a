/*
 * Shows a welcome panel whose title, body and optional link are set through properties before
 * Show. The OK button closes it through OnBackEvent. The "more" button opens Link through
 * UrlWrapper and is hidden when no link is set. Hide removes both listeners.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Unity.Utilities;

namespace GameHub.Screens
{
    public class ShowWelcomeReferences : BaseMainMenuReferences
    {
        public Button okButton;
        public Button moreButton;
        public LocalizedTextComponent title;
        public LocalizedTextComponent content;
    }
    
    public class ShowWelcomeScreen : BaseMainMenuScreen
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string Link { get; set; }
        
        private ShowWelcomeReferences refs;

        public ShowWelcomeScreen() { }

        /// <summary>
        /// Title, Content and Link are read only here, so they must be set before this call.
        /// </summary>
        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = this.screenInstance.GetComponentInChildren<ShowWelcomeReferences>();
            refs.okButton.onClick.AddListener(this.OnBackEvent);          
            refs.moreButton.onClick.AddListener(this.OnMoreClicked);

            if (string.IsNullOrEmpty(this.Link))
            {
                // Nothing in this class turns the button back on.
                refs.moreButton.gameObject.SetActive(false);
            }

            refs.title.text = this.Title;
            refs.content.text = this.Content;
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
            refs.okButton.onClick.RemoveListener(this.OnBackEvent);          
            refs.moreButton.onClick.RemoveListener(this.OnMoreClicked);
        }

        private void OnMoreClicked() 
        {
            UrlWrapper.Open(this.Link);
        }
    }
}
