using System;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    /// <summary>
    /// Tournament slot entry.
    /// </summary>
    public class TournamentSlotEntry : MonoBehaviour
    {
        /// <summary>
        /// The tournament toggle.
        /// </summary>
        [SerializeField] private Toggle tournamentToggle = null;

        /// <summary>
        /// The tournament name label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent tournamentName = null;

        /// <summary>
        /// The tournament duration label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent tournamentDuration = null;

        /// <summary>
        /// The cyrevio base game image.
        /// </summary>
        [SerializeField] private Image expansionsBaseGame = null;

        /// <summary>
        /// The cities and knights image.
        /// </summary>
        [SerializeField] private Image expansionsCak = null;

        /// <summary>
        /// The cyrevio seafarer image.
        /// </summary>
        [SerializeField] private Image expansionsSF = null;

        /// <summary>
        /// The rivals image.
        /// </summary>
        [SerializeField] private Image expansionsRivals = null;

        /// <summary>
        /// The rivals age of darkness image.
        /// </summary>
        [SerializeField] private Image expansionsRivalsDT = null;

        /// <summary>
        /// The rivals age of enlightenment image.
        /// </summary>
        [SerializeField] private Image expansionsRivalsGT = null;

        /// <summary>
        /// The type icon.
        /// </summary>
        [SerializeField] private Image typeIcon = null;

        /// <summary>
        /// The sprite when set to open guild.
        /// </summary>
        [SerializeField] private Sprite openGuildTypeSprite = null;

        /// <summary>
        /// The type label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent typeLabel = null;

        /// <summary>
        /// The alpha value assigned to expansion icons if the expansion is not used.
        /// </summary>
        [SerializeField] private float alphaForDisabledExpansion = 0.3f;

        /// <summary>
        /// Occurs when tournament clicked.
        /// </summary>
        public event Action<TournamentInformation, bool> TournamentClickedEvent;

        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <value>The info.</value>
        public TournamentInformation Info { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is toggled.
        /// </summary>
        /// <value><c>true</c> if this instance is toggled; otherwise, <c>false</c>.</value>
        public bool IsToggled
        {
            get { return tournamentToggle.isOn; }
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected virtual void Awake()
        {
            // The listener is hooked once per instance. Setting the toggle's value from code also
            // raises the click event.
            if (tournamentToggle != null)
            {
                tournamentToggle.onValueChanged.AddListener(OnTournamentClicked);
            }
        }

        /// <summary>
        /// Setup with the specified ti.
        /// </summary>
        /// <param name="ti">Ti.</param>
        public void Setup(TournamentInformation ti)
        {
            // This can be called again on an existing slot to refresh it with newer data.
            Info = ti;
            UpdateInfoData();
        }

        /// <summary>
        /// Destroys the entry.
        /// </summary>
        public void DestroyEntry()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Updates the info data.
        /// </summary>
        public void UpdateInfoData()
        {
            // Labels go through SetText's null check, so a prefab may leave them unassigned. The
            // type icon has no such check.
            SetText(tournamentName, Info.Name);
            SetText(tournamentDuration, GetDuration());
            SetType();

            // Each icon is fully opaque if its expansion is selected, and otherwise uses
            // alphaForDisabledExpansion, which defaults to 0.3.
            SetAlphaForExpansion(expansionsBaseGame, ExpansionsEnum.CyrevioBaseGame);
            SetAlphaForExpansion(expansionsSF, ExpansionsEnum.CyrevioSeafarer);
            SetAlphaForExpansion(expansionsCak, ExpansionsEnum.CyrevioCitiesAndKnights);
            SetAlphaForExpansion(expansionsRivals, ExpansionsEnum.RivalsBaseGame);
            SetAlphaForExpansion(expansionsRivalsGT, ExpansionsEnum.RivalsAgeOfEnlightenment);
            SetAlphaForExpansion(expansionsRivalsDT, ExpansionsEnum.RivalsAgeOfDarkness);
        }

        private void SetType()
        {
            // A null override makes the Image fall back to its own sprite.
            typeIcon.overrideSprite = (Info.TournamentType == TournamentType.OPEN_GUILD)
                ? openGuildTypeSprite
                : null;

            // The key is built from the enum name, for example tournament_type_OPEN_GUILD.
            SetText(typeLabel, new LString("tournament_type_" + Info.TournamentType));
        }

        private void SetText(LocalizedTextComponent label, string str)
        {
            if (label != null)
                label.text = str;
        }

        /// <summary>
        /// The time left is measured against UtcNow, so EndDate is compared as UTC. Only the
        /// largest unit is shown, truncated: 1 day 23 hours shows as 1 day, and 5 hours 59 minutes
        /// shows as 5 hours. Under an hour shows minutes, and 0 minutes uses the plural pattern. A
        /// past end date shows the completed text. The text only changes when UpdateInfoData runs
        /// again.
        /// </summary>
        private string GetDuration()
        {
            TimeSpan span = TimeSpan.FromTicks(Info.EndDate.Ticks - DateTime.UtcNow.Ticks);
            if (span.Ticks < 0)
            {
                return new LString("tournament_completed");
            }
            else
            {
                if (span.Days >= 1)
                {
                    string stringPattern = span.Days == 1
                        ? new LString("tournament_duration_day")
                        : new LString("tournament_duration_days");
                    // The localized pattern receives the count as its first format argument.
                    return string.Format(stringPattern, span.Days);
                }

                bool isSmall = span.Hours < 1;
                if (!isSmall)
                {
                    string stringPattern = span.Hours == 1
                        ? new LString("tournament_duration_hour")
                        : new LString("tournament_duration_hours");
                    return string.Format(stringPattern, span.Hours);
                }
                else
                {
                    string stringPattern = span.Minutes == 1
                        ? new LString("tournament_duration_minute")
                        : new LString("tournament_duration_minutes");
                    return string.Format(stringPattern, span.Minutes);
                }
            }
        }

        private void SetAlphaForExpansion(Image expansionImage, ExpansionsEnum expansion)
        {
            if (expansionImage != null)
            {
                float alpha = (Info.SelectedExpansions.Contains(expansion))
                    ? 1.0f
                    : alphaForDisabledExpansion;
                // A white tint keeps the sprite's colours and changes only the alpha.
                Color c = new Color(1.0f, 1.0f, 1.0f, alpha);
                expansionImage.color = c;
            }
        }

        private void OnTournamentClicked(bool toggled)
        {
            // The handler receives the tournament together with the new toggle state.
            if (TournamentClickedEvent != null)
                TournamentClickedEvent.Invoke(Info, toggled);
        }
    }
}
