/*
 * Detail panel for the selected scenario, with start, continue and back buttons that forward
 * clicks as events carrying the scenario's setup. Show fills the description and header from the
 * almanac entry of ActiveEntry, switches the desktop layout to a small centered panel and attaches
 * the button listeners. Hide removes those listeners again, so Show and Hide must alternate or
 * each click would be raised more than once. ActiveEntry has to be set before Show.
 */
using System;
using System.Collections.Generic;
using Common.Unity;
using Common.Unity.UI.ToolTips;
using Common.Unity.Utilities;
using GameHub.Misc;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;

public class ScenarioRightPanel : BasePanel {

    #region Events

    public event Action<ScenarioSetup> ScenarioStartClickEvent;
    
    public event Action<ScenarioSetup> ScenarioContinueClickEvent;    

    public event Action BackButtonClicked;

    #endregion

    #region Properties

    /// <summary>
    /// Set by the caller to the row whose scenario this panel shows; every button handler reads it.
    /// </summary>
    public ScenarioEntry ActiveEntry { get; set; }
    #endregion

    #region Interace
    
    public override void Show( Action onDone = null )
    {
        base.Show( onDone );

        var almanacEntry = MonoBehaviourSingleton<Common.PlayerAccount.Almanac.AlmanacController>.Instance.GetEntryByID( ActiveEntry.AlmanacID );
        // Without an almanac entry, the header and description keep their previous text.
        if ( almanacEntry != null )
        {
            description.text = almanacEntry.Text;
            header.text = almanacEntry.Name;
        }

        // Back button
        foreach ( var button in backButtons )
        {
            button.onClick.AddListener( OnBackButtonClicked );
        }

        MonoBehaviourSingleton<GameHub.MainMenu>.Instance.ShowGamesPanelOnDesktop( false );
        ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop( true );

        // The continue button is shown only when the selected row found a continuable save.
        this.continueButton.gameObject.SetActive( ActiveEntry.IsContinueAllowed );
        // Start button
        this.continueButton.onClick.AddListener( OnContinueButtonClicked );
        this.startButton.onClick.AddListener( OnStartButtonClicked );

    }
    
    public override void Hide( Action onDone = null, bool instantly = false )
    {
        base.Hide( onDone, instantly );

        foreach ( var button in this.backButtons )
        {
            button.onClick.RemoveListener( OnBackButtonClicked );
        }
        
        this.continueButton.onClick.RemoveListener( OnContinueButtonClicked );
        this.startButton.onClick.RemoveListener( OnStartButtonClicked );
    }
    #endregion

    #region Private

    private void OnBackButtonClicked()
    {
        if ( this.BackButtonClicked != null )
            this.BackButtonClicked();
    }
    
    private void OnContinueButtonClicked()
    {
        // IsContinueAllowed is checked again here so the event is not raised for a row without a
        // usable save.
        if ( ScenarioContinueClickEvent != null && ActiveEntry.IsContinueAllowed)
            this.ScenarioContinueClickEvent( ActiveEntry.ScenarioSetup );
    }

    private void OnStartButtonClicked()
    {
        if ( this.ScenarioStartClickEvent != null )
            this.ScenarioStartClickEvent( ActiveEntry.ScenarioSetup );
    }

    [SerializeField]
    private Button startButton;

    [SerializeField]
    private Button continueButton;

    [SerializeField] private LocalizedTextComponent description;

    [SerializeField] private LocalizedTextComponent header;
	
	[SerializeField] private List<Button> backButtons = new List<Button>();
    #endregion

}
