/*
 * Widget references for the end-of-match result screen, assigned in the inspector and found by
 * ResultScreenBase through GetComponentInChildren; it has no logic. Elo, rank and xp each get a
 * value text, an optional TextValueCounter and direction images, and a null counter makes the
 * screen write the text directly. disableObjectsIfSinglePlayer is switched off when statistics are
 * reduced. karmaStars must hold at least five images.
 */
using Assets.scripts.Common.Unity.UI;
using Common.Unity.PlayerPortrait;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.Screens
{
    public class ResultReferences : MonoBehaviour, IWidget
    {
        public GameObject tournamentPanel;
        public LocalizedTextComponent tournamentName;
        public LocalizedTextComponent playerName;

        public LocalizedTextComponent eloValue;
        public LocalizedTextComponent eloIncrease;
        public TextValueCounter eloCounter;
        public GameObject eloIncreaseImage;
        public GameObject eloDecreaseImage;

        public LocalizedTextComponent rankValue;
        public TextValueCounter rankCounter;
        public GameObject rankIncreaseImage;
        public GameObject rankDecreaseImage;
        public GameObject rankHoldImage;

        public LocalizedTextComponent xpValue;
        public LocalizedTextComponent xpIncrease;
        public TextValueCounter xpCounter;
        public GameObject xpIncreaseImage;
        public GameObject xpDecreaseImage;
        public GameObject xpHoldImage;
        public GameObject[] xpContainers;

        public Button statisticButton;
        public Button okButton;

        public GameObject[] disableObjectsIfSinglePlayer;

        public PlayerPortraitConnection portraitConnection;

        public Animator winLoseAnmator;
        public Animator mobileAnimator;

        public Image[] karmaStars;

        public LocalizedTextComponent boostText;
    }
}
