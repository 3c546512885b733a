/*
 * Presents terms-of-service text in a scrollable panel whose confirm button unlocks only after the
 * reader has scrolled through. Setup splits the content into cloned text entries and sets the
 * scroll position. Update then polls the scrollbar each frame while the panel shows, and a click
 * runs the stored callback once. Show and Hide also switch the desktop layout to a small centered
 * panel and back.
 */
using System;
using System.Collections.Generic;
using Common.Unity.Utilities;
using GameHub.Misc;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class TosPanel : BasePanel
    {
        #region Interface

        protected override void Awake()
        {
            base.Awake();
            
            confirmButton.onClick.AddListener( OkClicked );
            header.text = string.Empty;
            text.text = string.Empty;
            // Stays locked until Setup has run and the scroll check in Update passes.
            this.confirmButton.interactable = false;
        }
        
        private float NormalizedScrollPosition
        {
            set
            {
                if (scrollBar == null)
                    return;
                
                scrollBar.value = value;
            }
            get
            {
                if (scrollBar == null)
                    return 0;
                
                // A size near 1 means the content fits without scrolling, so this reports 0 and
                // the button unlocks at once.
                if (scrollBar.size > 0.999f)
                    return 0;
                else
                    return scrollBar.value;
            }
        }
        
        public override void Show( Action onDone = null )
        {
            base.Show( onDone );
            ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop( true );
            MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop( false );

        }

        public override void Hide( Action onDone = null, bool instantly = false )
        {
            ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop( false );
            MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop( true );

            base.Hide( onDone, instantly );
        }
        
        public void Setup( string title, string content, System.Action onRead )
        {
            // Entries from an earlier Setup are destroyed first so they don't pile up.
            ClearEntries();
            this.confirmAction = onRead;
            header.text = title;

            if ( !string.IsNullOrEmpty( content ) )
            {
                // Lines are merged until a chunk reaches MAX_ENTRY_LENGTH. For example, lines of
                // 3000, 2000 and 500 characters give one 5001-character entry (joining newline
                // included) and one 500-character entry. The template text itself is hidden and
                // only its clones show.
                var parts = content.Split( '\n' );
                text.gameObject.SetActive( false );
                for ( var i = 0; i < parts.Length; ++i )
                {
                    var part = parts[i];
                    while ( part.Length < MAX_ENTRY_LENGTH && i + 1 < parts.Length )
                    {
                        ++i;
                        part += "\n" + parts[i];
                    }

                    var go = GameObject.Instantiate( text.gameObject );
                    go.transform.SetParent( this.text.transform.parent, false );
                    go.transform.localScale = this.text.transform.localScale;
                    go.SetActive( true );

                    var entry = go.GetComponent<LocalizedTextComponent>();
                    entry.text = part;
                    textParts.Add( entry );
                }

                // Setting 1 places the scrollbar at the far end from where Update's check below
                // 0.01 unlocks the button.
                NormalizedScrollPosition = 1;
            }
            else
            {
                Debug.logger.LogError( "TOSScreen", "No Terms Of Service given to show!" );
            }
            setupFinished = true;
        }

        public void ClearEntries()
        {
            foreach ( var entry in textParts )
                Destroy( entry.gameObject );

            textParts.Clear();
        }
        #endregion

        private void Update()
        {
            if ( setupFinished && IsShowing)
            {
                this.confirmButton.interactable = NormalizedScrollPosition < 0.01f;
            }
        }

        private void OkClicked()
        {
            if ( this.confirmAction != null )
            {
                // The callback is cleared before it runs, so repeated clicks invoke it once until
                // the next Setup.
                var toInvoke = this.confirmAction;
                this.confirmAction = null;
                toInvoke();
            }
        }

        const int MAX_ENTRY_LENGTH = 4096;

        [SerializeField] private LocalizedTextComponent header;
        [SerializeField] private LocalizedTextComponent text;
        [SerializeField] private Scrollbar scrollBar;
        [SerializeField] private Button confirmButton;

        private Action confirmAction;
        
        private bool                        setupFinished = false;
        private List<LocalizedTextComponent> textParts    = new List<LocalizedTextComponent>();
    }
}
