/*
 * Drives the end-of-match result screen: after the base screen shows, it finds the
 * ResultReferences widgets, wires the statistics and OK buttons to public events, and lets a
 * subclass fill in the statistics. UpdateStatisticsUi turns the shared serverStats and playerStats
 * fields into xp, elo, rank, tournament and karma displays, passing each number through
 * SetupRewardEntry, which picks arrow images, a hold image and a '-' placeholder.
 * ResultScreenDesktop fills the screen as soon as it is shown, using the static current
 * statistics. ResultScreenMobile waits until its animator enters the isShowing state. Hide clears
 * the stored statistics, unhooks the buttons, removes the portrait and lets the subclass undo its
 * setup.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.Common.Unity.UI;
using Common.Net.PlayerStatistics;
using Common.Unity.PlayerPortrait;
using Common.Unity.Utilities;
using Common.Net;
using Common.IngameMenu.ViewControllers;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.Screens
{
    public abstract class ResultScreenBase : BaseScreen
    {

        /// <summary>
        /// Layer and widget names, passed in pairs to GetWidget, that locate the achievement, item
        /// and stats panels whose animators are cross-faded.
        /// </summary>
        private const string STATS_ANIMATOR_ACHIEVEMENT_NAME = "ContentAchievement";
        private const string STATS_ANIMATOR_ACHIEVEMENT_LAYER = "AchievementPanel";
        private const string STATS_ANIMATOR_ITEM_NAME = "ContentItem";
        private const string STATS_ANIMATOR_ITEM_LAYER = "ItemPanel";
        private const string STATS_ANIMATOR_STATS_NAME = "StatsPanel";
        private const string STATS_ANIMATOR_STATS_LAYER = "Panel";

        private const string PORTRAIT_ID = "RESULTSCREEN";

        public ResultReferences Refs { get; private set; }

        /// <summary>
        /// Shared statistics read by UpdateStatisticsUi; they are set by SetGameStatistics or by
        /// the subclasses and reset to null in Hide.
        /// </summary>
        protected ServerStatistics serverStats;
        protected List<PlayerStatistics> playerStats;

        public event Action StatsButtonEvent;
        public event Action OkButtonEvent;
        private bool screenStatsAnimationFinished;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            // Refs must be found before anything below runs, because every later step and the
            // subclass setup dereference it.
            this.Refs = screenInstance.gameObject.GetComponentInChildren<ResultReferences>();
            // On any Show that follows a Hide, serverStats is null here, so the tournament panel
            // starts hidden until statistics are applied.
            this.EnableTournamentsPanel();

            if (this.Refs.statisticButton != null)
            {
                this.Refs.statisticButton.onClick.AddListener(OnStatsButtonPressed);
            }

            if (this.Refs.okButton != null)
            {
                this.Refs.okButton.onClick.AddListener(OnOkButtonPressed);
            }

            // Runs last so the subclass sees Refs and the listeners in place; desktop fills the
            // statistics at once, while mobile only resets them and waits for its animation.
            this.SetupStatisticsUi();
        }

        public override void Hide(Action onDone = null)
        {
            // Clearing the statistics means EnableTournamentsPanel on the next Show finds none and
            // hides the tournament panel.
            this.serverStats = null;
            this.playerStats = null;

            // These removals pair with the AddListener calls in Show, so showing the screen again
            // does not fire each event twice per click.
            if (this.Refs.statisticButton != null)
            {
                Refs.statisticButton.onClick.RemoveListener(OnStatsButtonPressed);
            }

            if (this.Refs.okButton != null)
            {
                Refs.okButton.onClick.RemoveListener(OnOkButtonPressed);
            }

            // The portrait is removed and onDone is invoked only when the base hide reports
            // completion through this callback.
            base.Hide(() =>
            {
                PlayerPortraitFactory.Instance.RemovePlayerPortrait(PORTRAIT_ID);
                if(onDone != null)
                {
                    onDone();
                }
            });

            // Called right after base.Hide returns, regardless of when its completion callback
            // runs.
            this.DisposeStatisticsUi();
        }
        /// <summary>
        /// Subclass hooks: setup runs at the end of Show, dispose at the end of Hide.
        /// </summary>
        protected abstract void SetupStatisticsUi();
        protected abstract void DisposeStatisticsUi();
        protected ResultScreenBase() : base()
        {
        }

        /// <summary>
        /// Shows the statistics button and hides the OK button, and SetOkButton does the reverse.
        /// Unlike in Show, statisticButton is used here without a null check, so it must be
        /// assigned.
        /// </summary>
        public void SetStatisticsButton()
        {
            Refs.statisticButton.gameObject.SetActive(true);

            if (this.Refs.okButton != null)
            {
                Refs.okButton.gameObject.SetActive(false);
            }
        }

        public void SetOkButton()
        {
            Refs.statisticButton.gameObject.SetActive(false);

            if (this.Refs.okButton != null)
            {
                Refs.okButton.gameObject.SetActive(true);
            }
        }

        public void SetPlayerName(string playerName)
        {
            if(this.Refs.playerName != null)
            {
                this.Refs.playerName.text = playerName;
            }
        }

        public void SetupAvatar()
        {

            Refs.portraitConnection.CreatePlayerPortrait("RESULT_SCREEN_" + CommonNetworking.Instance.LocalPlayer.LoggedInUserId,
                CommonNetworking.Instance.LocalPlayer.Details, false);
        }

        /// <summary>
        /// Stores the statistics and redraws at once. serverStats must not be null, because
        /// UpdateStatisticsUi reads its members without checks. On mobile the redraw waits for the
        /// animation, and the values are then replaced by the static current statistics.
        /// </summary>
        public void SetGameStatistics(ServerStatistics stats, List<PlayerStatistics> player = null)
        {
            this.serverStats = stats;
            this.playerStats = player;

            UpdateStatisticsUi();
        }

        /// <summary>
        /// A cross-fade with zero duration switches the animator straight to the Defeat state.
        /// </summary>
        public void StartLoseAnimation()
        {
            this.Refs.winLoseAnmator.CrossFade("Defeat", 0f);
        }

        /// <summary>
        /// Does nothing when false; when true and the achievement widget exists, its animator jumps
        /// to EndgameAchievement. SetItems follows the same pattern for the item panel.
        /// </summary>
        public void SetAchievements(bool hasAchivement)
        {
            if (hasAchivement)
            {
                WidgetReference widget = this.GetWidget<WidgetReference>(STATS_ANIMATOR_ACHIEVEMENT_LAYER, STATS_ANIMATOR_ACHIEVEMENT_NAME);
                if (widget != null)
                {
                    Animator animator = widget.GetComponent<Animator>();
                    animator.CrossFade("EndgameAchievement", 0f);
                }
            }
        }

        public void SetItems(bool hasItem)
        {
            if (hasItem)
            {
                WidgetReference widget = this.GetWidget<WidgetReference>(STATS_ANIMATOR_ITEM_LAYER, STATS_ANIMATOR_ITEM_NAME);
                if (widget != null)
                {
                    Animator animator = widget.GetComponent<Animator>();
                    animator.CrossFade("EndgameItem", 0f);
                }
            }
        }

        /// <summary>
        /// True during the tutorial, when no multiplayer match is running, or for a custom match;
        /// ReduceStatisticsIfNeeded then hides disableObjectsIfSinglePlayer.
        /// </summary>
        protected bool IsReducedStatistics
        {
            get
            {
                return IngameTutorialController.Instance.IsTutorialRunning
                    || !CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning
                    || CommonNetworking.Instance.MatchConnecting.GameInfo.AnalyticsMatchType == MatchType.CUSTOM_MATCH;
            }
        }

        /// <summary>
        /// Puts the screen into its empty state. SetupRewardEntry with zero values makes xp and
        /// rank show '-' with their hold images, and elo show '-' with no arrows. The elo delta and
        /// boost text are hidden, and all five karma stars are turned off.
        /// </summary>
        protected void ResetStats()
        {
            this.ReduceStatisticsIfNeeded();

            if (this.Refs.eloIncrease != null)
            {
                this.Refs.eloIncrease.text = string.Empty;
                this.Refs.eloIncrease.gameObject.SetActive(false);
            }

            this.SetupRewardEntry(null, this.Refs.xpValue, this.Refs.xpIncreaseImage, Refs.xpDecreaseImage, Refs.xpHoldImage, 0, 0);
            this.SetupRewardEntry(null, this.Refs.rankValue, this.Refs.rankIncreaseImage, Refs.rankDecreaseImage, Refs.rankHoldImage, 0, 0);
            this.SetupRewardEntry(null, this.Refs.eloValue, this.Refs.eloIncreaseImage, Refs.eloDecreaseImage, null, 0, 0);

            if (this.Refs.boostText != null)
            {
                this.Refs.boostText.gameObject.SetActive(false);
            }

            // Requires karmaStars to hold at least five images, since indexes 0 to 4 are read
            // directly.
            for (int i = 0; i < 5; i++)
            {
                Refs.karmaStars[i].enabled = false;
            }
        }

        private void EnableTournamentsPanel()
        {
            if (this.Refs.tournamentPanel != null)
            {
                bool isTournament = this.serverStats != null && this.serverStats.IsTournament;
                this.Refs.tournamentPanel.SetActive(isTournament);
            }
        }

        /// <summary>
        /// Applies serverStats to the widgets. Later steps overwrite earlier ones, so the order
        /// matters for eloValue and rankValue.
        /// </summary>
        protected virtual void UpdateStatisticsUi()
        {
            this.EnableTournamentsPanel();
            this.ReduceStatisticsIfNeeded();

            string localId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;

            // question holds the xp earned in the match, as displayed.
            int question = 0;
            float actualElo = 0;
            float eloIncrease = 0;
            int newKarma = 0;
            string xpBoostText = string.Empty;
            PlayerDetails localPlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;

            // Without local stats every value stays 0, so xp and elo render as '-' and the elo
            // delta shows 0 in green.
            if (this.serverStats.LocalPlayersStats != null)
            {
                actualElo = this.serverStats.LocalPlayersStats.EloBefore;
                eloIncrease = this.serverStats.LocalPlayersStats.EloIncrease;
                newKarma = serverStats.LocalPlayersStats.NewKarma;
                question = this.serverStats.LocalPlayersStats.XpEarned;

                // XpEarned is divided by the boost to show the unboosted amount, with the
                // multiplier shown separately. For example, 150 earned with boost 1.5 gives 100
                // and the text x1.5. The int cast truncates, so 100 with boost 1.5 gives 66.
                if (localPlayerDetails.XpBoost > 1f)
                {
                    question = (int)(question / localPlayerDetails.XpBoost);
                    xpBoostText = "x" + localPlayerDetails.XpBoost;
                }
            }

            // The tutorial always shows zero xp, even if the server reported some.
            if (IngameTutorialController.Instance.IsTutorialRunning)
            {
                question = 0;
            }

            PlayerDetails playerDetails = CommonNetworking.Instance.LocalPlayer.Details;

            long xpUntilLevelUp = playerDetails.Xp;
            long xpDifferenceBetweenTwoLevels = playerDetails.XpFromThisLevelToNext;

            // When the player details carry neither xp nor an xp span to the next level, all xp
            // containers are hidden instead of showing a value.
            if (xpUntilLevelUp == 0 && xpDifferenceBetweenTwoLevels == 0)
            {
                this.ShowXp(false);
            }
            else
            {
                this.ShowXp(true);
                string suffixText = String.Empty;
                // question is passed as both the value and the increase, so the up arrow appears
                // for any positive xp and the hold image only for zero.
                this.SetupRewardEntry(this.Refs.xpCounter, this.Refs.xpValue, this.Refs.xpIncreaseImage, Refs.xpDecreaseImage, Refs.xpHoldImage, question, question, suffixText);
            }

            if (this.Refs.xpIncrease != null)
            {
                this.Refs.xpIncrease.text = question > 0 ? question.ToString() : string.Empty;
            }

            if (this.Refs.boostText != null)
            {
                // The boost label appears only when xp was earned and a boost above 1 applies.
                this.Refs.boostText.gameObject.SetActive(question > 0f && localPlayerDetails.XpBoost > 1f);
                this.Refs.boostText.text = xpBoostText;
            }

            if (this.Refs.eloIncrease != null)
            {
                // Shows the magnitude rounded to a whole number, with the colour carrying the
                // sign; for example, -12.6 becomes 13 in red, while 0 shows 0 in green.
                this.Refs.eloIncrease.text = ((int)System.Math.Abs(Mathf.Round(eloIncrease))).ToString();
                this.Refs.eloIncrease.color = eloIncrease < 0f ? Color.red : Color.green;
                this.Refs.eloIncrease.gameObject.SetActive(true);
            }

            // Shows the new elo as before plus increase: 1200 and 15.4 give 1215.4, which
            // SetupRewardEntry rounds to 1215. The arrows follow the sign of the increase, and elo
            // has no hold image.
            this.SetupRewardEntry(this.Refs.eloCounter, this.Refs.eloValue, this.Refs.eloIncreaseImage, Refs.eloDecreaseImage, null, actualElo + eloIncrease, eloIncrease);

            if (Refs.tournamentPanel != null)
            {
                this.Refs.tournamentPanel.SetActive(this.serverStats.IsTournament);

                if (this.serverStats.IsTournament)
                {
                    this.Refs.tournamentName.text = this.serverStats.TournamentInfo.Name;

                    // Open tournaments replace the elo and rank texts just written with the
                    // player's tournament values, and guild tournaments use the guild's values
                    // instead. Rank shows '-' when it is not positive, and the rank arrows and
                    // hold image are hidden. Other tournament types keep the regular values.
                    if (this.serverStats.TournamentInfo.TournamentType == TournamentType.OPEN)
                    {
                        this.Refs.eloValue.text = serverStats.LocalPlayersStats.NewTournamentElo.ToString();
                        this.Refs.eloIncreaseImage.gameObject.SetActive((serverStats.LocalPlayersStats.EloIncrease > 0f));
                        this.Refs.eloDecreaseImage.gameObject.SetActive((serverStats.LocalPlayersStats.EloIncrease < 0f));

                        this.Refs.rankValue.text = this.serverStats.LocalPlayersStats.TournamentRank > 0 ? this.serverStats.LocalPlayersStats.TournamentRank.ToString() : "-";
                        this.Refs.rankIncreaseImage.gameObject.SetActive(false);
                        this.Refs.rankDecreaseImage.gameObject.SetActive(false);
                        this.SetActive(this.Refs.rankHoldImage, false);
                    }
                    else if (this.serverStats.TournamentInfo.TournamentType == TournamentType.OPEN_GUILD)
                    {
                        this.Refs.eloValue.text = serverStats.LocalPlayersGuildStats.NewTournamentElo.ToString();
                        this.Refs.eloIncreaseImage.gameObject.SetActive((serverStats.LocalPlayersGuildStats.TournamentEloIncrease > 0f));
                        this.Refs.eloDecreaseImage.gameObject.SetActive((serverStats.LocalPlayersGuildStats.TournamentEloIncrease < 0f));

                        this.Refs.rankValue.text = this.serverStats.LocalPlayersGuildStats.TournamentRank > 0 ? this.serverStats.LocalPlayersGuildStats.TournamentRank.ToString() : "-";
                        this.Refs.rankIncreaseImage.gameObject.SetActive(false);
                        this.Refs.rankDecreaseImage.gameObject.SetActive(false);
                        this.SetActive(this.Refs.rankHoldImage, false);
                    }
                }
            }

            // Enables the first newKarma stars: a karma of 3 lights stars 0 to 2, and any value of
            // 5 or more lights all five.
            for (int i = 0; i < 5; i++)
            {
                bool show = newKarma > i;
                Refs.karmaStars[i].enabled = show;
            }

            // Jumps the stats panel animator to EndgameStats, but only if both the panel and its
            // animator exist.
            WidgetReference statsWidget = this.GetWidget<WidgetReference>(STATS_ANIMATOR_STATS_LAYER, STATS_ANIMATOR_STATS_NAME);

            if(statsWidget != null)
            {
                Animator animator = statsWidget.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.CrossFade("EndgameStats", 0f);
                }
            }

            // Runs last, so when the local player is found in playerStats, its match rank is what
            // rankValue ends up showing. An increase of 0 keeps the arrows off, and a rank of 0
            // shows '-' with the hold image.
            if (this.playerStats != null)
            {
                PlayerStatistics localPlayerStatistics = this.playerStats.Find(ps => ps.details.Id == localId);
                if (localPlayerStatistics != null)
                {
                    this.SetupRewardEntry(this.Refs.rankCounter, this.Refs.rankValue, this.Refs.rankIncreaseImage, Refs.rankDecreaseImage, Refs.rankHoldImage, localPlayerStatistics.rank, 0);
                }
            }
        }

        /// <summary>
        /// Toggles all xp containers together; xpContainers must not be null.
        /// </summary>
        private void ShowXp(bool show)
        {
            foreach(GameObject o in Refs.xpContainers)
            {
                o.SetActive(show);
            }
        }

        protected void ReduceStatisticsIfNeeded()
        {
            bool isVisible = !this.IsReducedStatistics;

            foreach (GameObject o in this.Refs.disableObjectsIfSinglePlayer)
            {
                o.SetActive(isVisible);
            }
        }

        /// <summary>
        /// Forwards the click to subscribers; with none attached, the click is ignored.
        /// OnStatsButtonPressed works the same way.
        /// </summary>
        private void OnOkButtonPressed()
        {
            if(this.OkButtonEvent != null)
            {
                this.OkButtonEvent();
            }
        }

        private void OnStatsButtonPressed()
        {
            if (this.StatsButtonEvent != null)
            {
                this.StatsButtonEvent();
            }
        }

        /// <summary>
        /// Shared display rule for one numeric entry. The increase and decrease images follow the
        /// sign of valueIncrease, and the hold image shows when actualValue is about zero. A
        /// counter, when given, receives the rounded value and suffix. Otherwise the text shows the
        /// number, or '-' for zero, with the suffix appended, so 0 gives '-' and 7.6 gives 8. The
        /// images and counter may be null, but text may not.
        /// </summary>
        private void SetupRewardEntry(TextValueCounter valueCounter, LocalizedTextComponent text, GameObject increase, GameObject decrease, GameObject hold, float actualValue, float valueIncrease, string suffixText = null)
        {
            this.SetActive(increase, valueIncrease > 0f);
            this.SetActive(decrease, valueIncrease < 0f);
            this.SetActive(hold, Mathf.Approximately(actualValue, 0f));
            this.SetActive(text.gameObject, true);

            // Math.Round on a double rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            int value = (int)(Mathf.Approximately(actualValue, 0f) ? 0d : System.Math.Round(actualValue));

            if (valueCounter != null)
            {
                valueCounter.SetValue(value, suffixText);
            }
            else
            {
                text.text = value == 0 ? "-" : value.ToString();
                text.text += suffixText;
            }
        }

        /// <summary>
        /// A toggle that accepts null, which lets callers pass null for absent images such as elo's
        /// hold image.
        /// </summary>
        private void SetActive(GameObject image, bool show)
        {
            if (image != null)
            {
                image.gameObject.SetActive(show);
            }
        }

    }

    public class ResultScreenDesktop : ResultScreenBase
    {
        public ResultScreenDesktop() : base()
        {
            
        }

        protected override void DisposeStatisticsUi()
        {
        }

        /// <summary>
        /// Fills the screen immediately from the static current statistics when they exist;
        /// otherwise it shows the empty state.
        /// </summary>
        protected override void SetupStatisticsUi()
        {
            if (ServerStatistics.CurrentServerStats != null)
            {
                this.serverStats = ServerStatistics.CurrentServerStats;
                this.playerStats = PlayerStatistics.CurrentPlayerStatistics;
                this.UpdateStatisticsUi();
            }
            else
            {
                this.ResetStats();
            }
        }

    }
    class ResultScreenMobile : ResultScreenBase
    {
        /// <summary>
        /// Blocks UpdateStatisticsUi until the animator reports the isShowing state; it is reset on
        /// every setup.
        /// </summary>
        private bool screenStatsAnimationFinished;

        public ResultScreenMobile() : base()
        {
        }

        protected override void SetupStatisticsUi()
        {
            screenStatsAnimationFinished = false;
            // Subscribes to stateEnter on every AnimatorCallBacks behaviour of mobileAnimator.
            // DisposeStatisticsUi removes the same handler, so repeated shows do not stack
            // subscriptions.
            var behaviours = this.Refs.mobileAnimator.GetBehaviours<AnimatorCallBacks>();

            foreach (AnimatorCallBacks behaviour in behaviours)
            {
                behaviour.stateEnter += this.OnAnimationFinished;
            }

            // Only the empty state is drawn now; the real values wait for the animation.
            this.ResetStats();
        }

        protected override void DisposeStatisticsUi()
        {
            var behaviours = this.Refs.mobileAnimator.GetBehaviours<AnimatorCallBacks>();

            foreach (AnimatorCallBacks behaviour in behaviours)
            {
                behaviour.stateEnter -= this.OnAnimationFinished;
            }
        }

        protected override void UpdateStatisticsUi()
        {
            // Until the animation finishes, calls are ignored, including those from
            // SetGameStatistics; the values they stored are later replaced by the static current
            // statistics below.
            if (!this.screenStatsAnimationFinished)
            {
                return;
            }

            if (ServerStatistics.CurrentServerStats != null)
            {
                this.serverStats = ServerStatistics.CurrentServerStats;
                this.playerStats = PlayerStatistics.CurrentPlayerStatistics;
                base.UpdateStatisticsUi();
            }
            else
            {
                this.ResetStats();
            }
        }

        /// <summary>
        /// Runs for every state entered on any layer, but acts only on isShowing; each entry into
        /// that state redraws the statistics.
        /// </summary>
        private void OnAnimationFinished(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.IsName("isShowing"))
            {
                this.screenStatsAnimationFinished = true;
                this.UpdateStatisticsUi();
            }
        }
    }

}
