/*
 * Shows one game card's face from its GameCard model. SetupGameCard runs from Start, which also
 * runs in the editor because of ExecuteInEditMode; it fills the resource types from inspector
 * fields and then calls UpdateCard. UpdateCard hides the text and number labels, shows the amount
 * label once Amount reaches amountCondition, then switches on card type to set textures through
 * MaterialPropertyBlocks and, for resources, a UI Image sprite. Texture arrays are indexed by the
 * integer value of a card enum, so each array's order must follow its enum's order. Development
 * and progress cards also show a localized title and description.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.Unity.Utilities;
using Common.Unity;

namespace Cyrevio.Unity.Components
{
    using UnityEngine;

    using UnityGameBase.Core.XUI;
    
    
    [ExecuteInEditMode]
    public class CyrevioGameCardComponent : MonoBehaviour
    {
        [SerializeField]
        private GameCard gameCard;

        /// <summary>
        /// Indexed by (int) of the resource enum, e.g. a BaseRes whose integer value is 2 reads
        /// element 2. Each array needs an entry for every value that can occur, or the lookup
        /// throws.
        /// </summary>
        [SerializeField]
        private Texture2D[] resourceTextures;
        [SerializeField]
        private Texture2D[] resourceTexturesGreyedout;
        [SerializeField]
        private Texture2D[] commodityTextures;
        [SerializeField]
        private Texture2D[] commodityTexturesGreyedout;
        [SerializeField]
        private Texture2D[] devCardTextures;
        [SerializeField]
        private Texture2D[] progressCardTextures;
        [SerializeField]
        private Texture2D[] progressCardBackgroundTextures;

        [SerializeField]
        private Texture2D[] resourceTexturesBottomCorner;
        [SerializeField]
        private Texture2D[] resourceTexturesBottomCornerGreyedout;
        [SerializeField]
        private Texture2D[] commodityTexturesBottomCorner;
        [SerializeField]
        private Texture2D[] commodityTexturesBottomCornerGreyedout;

        [SerializeField]
        private GameObject titleText;
        [SerializeField]
        private GameObject descriptionText;
        [SerializeField]
        private GameObject resNumberText;
        [SerializeField]
        private GameObject devNumberText;
        [SerializeField]
        private GameObject resNumberTextBottom;

        /// <summary>
        /// Copied into gameCard by SetupGameCard. Always copied in edit mode; in play mode only
        /// when the card has no value yet.
        /// </summary>
        [SerializeField]
        [Tooltip("This value will be used in Start() to setup the gameCard (nullables cannot be set in inspector).")]
        private BaseResourceType setupBaseResourceType;

        [SerializeField]
        [Tooltip("This value will be used in Start() to setup the gameCard (nullables cannot be set in inspector).")]
        private CakResourceType setupCakResourceType;

        [SerializeField]
        private bool useBottomCorner;

        [SerializeField]
        private bool greyedOut;

        public MeshRenderer model;
        public MeshRenderer back;

        /// <summary>
        /// The amount label is shown only when GameCard.Amount is at least this value. With the
        /// default 2, a single card shows no number and a stack of 3 shows "3".
        /// </summary>
        public int amountCondition = 2;

        private List<int> cardIds = new List<int>();
        
        public bool UseBottomCorner
        {
            get
            {
                return useBottomCorner;
            }
            set
            {
                useBottomCorner = value;
            }
        }

        public bool Greyedout
        {
            get
            {
                return greyedOut;
            }
            set
            {
                greyedOut = value;
            }
        }

        /// <summary>
        /// Only read by ShowIndicator, which colours the resource or commodity count red when set
        /// and white otherwise.
        /// </summary>
        public bool IsUnavailable { get; set; }

        public List<int> CardIds
        {
            get { return cardIds; }
            set { cardIds = value; }
        }

        public GameCard GameCard
        {
            get
            {
                return this.gameCard;
            }
            set
            {
                this.gameCard = value;
            }
        }

        /// <summary>
        /// Hiding the labels first clears labels left over from an earlier card type.
        /// UpdateAmountIndicator may then turn one back on. A type not listed in the switch leaves
        /// the textures as they were.
        /// </summary>
        public void UpdateCard()
        {
            HideText();
            HideIndicator();

            UpdateAmountIndicator();

            switch (this.gameCard.Type)
            {
                case GameCardType.BaseResource:
                    this.ShowResourceCard();
                    break;

                case GameCardType.CakResource:
                    this.ShowCommodity();
                    break;

                case GameCardType.DevelopmentCard:
                    this.ShowDevCard();
                    break;
                case GameCardType.ProgressCard:
                    this.ShowProgressCard();
                    break;

                default:
                    break;
            }
        }

        public void HideText()
        {
            this.SetActive(this.titleText, false);
            this.SetActive(this.descriptionText, false);
        }

        /// <summary>
        /// Null check, so label objects left unassigned in the inspector are skipped instead of
        /// throwing.
        /// </summary>
        private void SetActive(GameObject go, bool activate)
        {
            if (go != null)
            {
                go.SetActive(activate);
            }
        }

        public void HideIndicator()
        {
            this.SetActive(resNumberText, false);
            this.SetActive(resNumberTextBottom, false);
            this.SetActive(devNumberText, false);
        }

        /// <summary>
        /// Resources and commodities share one count label, picked by UseBottomCorner. A negative
        /// number still shows and colours that label but keeps its old text. Development cards
        /// always write the number. Other types change nothing.
        /// </summary>
        public void ShowIndicator(int number)
        {
            switch (this.gameCard.Type)
            {
                case GameCardType.BaseResource:
                case GameCardType.CakResource:
                    LocalizedTextComponent resTextComp = null;
                    if (this.UseBottomCorner)
                    {
                        this.SetActive(resNumberTextBottom, true);
                        resTextComp = resNumberTextBottom.GetComponent<LocalizedTextComponent>();
                    }
                    else
                    {
                        this.SetActive(resNumberText, true);
                        resTextComp = resNumberText.GetComponent<LocalizedTextComponent>();
                    }
                    
                    if (number >= 0)
                    {
                        resTextComp.text = string.Empty + number;
                    }

                    if (this.IsUnavailable)
                    {
                        resTextComp.canvasRenderer.SetColor(Color.red);
                    }
                    else
                    {
                        resTextComp.canvasRenderer.SetColor(Color.white);
                    }
                    break;

                case GameCardType.DevelopmentCard:
                    SetActive(devNumberText, true);
                    var devTextComp = this.devNumberText.GetComponent<LocalizedTextComponent>();
                    devTextComp.text = "" + number;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Example: with amountCondition 2, Amount 1 hides every label, while Amount 4 calls
        /// ShowIndicator(4) and the label reads "4".
        /// </summary>
        private void UpdateAmountIndicator()
        {
            if (this.GameCard.Amount >= amountCondition)
            {
                ShowIndicator(this.GameCard.Amount);
            }
            else
            {
                HideIndicator();
            }
        }

        /// <summary>
        /// Both text objects are activated for every type. Localization keys are set only for
        /// development and progress cards, so other types keep whatever text the objects already
        /// hold.
        /// </summary>
        public void ShowText()
        {
            this.SetActive(this.titleText, true);
            this.SetActive(this.descriptionText, true);

            var titleComp = this.titleText.GetComponentInChildren<LocalizedTextComponent>();
            var descComp = this.descriptionText.GetComponentInChildren<LocalizedTextComponent>();

            if (this.GameCard.Type == GameCardType.DevelopmentCard || this.GameCard.Type== GameCardType.ProgressCard)
            {
                titleComp.useLocaFiles = true;
                titleComp.Key = this.gameCard.GetLabelKey();

                descComp.useLocaFiles = true;
                descComp.Key = this.gameCard.GetDescKey();
            }
        }

        /// <summary>
        /// Two output paths, both of which may run: the 3D model's _MainTex and a UI Image sprite
        /// from the ResourceToCardSpriteMapping singleton. BaseRes must hold a value, because
        /// .Value on an empty nullable throws InvalidOperationException.
        /// </summary>
        public void ShowResourceCard()
        {
            if (this.model != null)
            {
                // GetPropertyBlock fills the new block with the renderer's current overrides, so
                // only _MainTex changes and other per-renderer overrides are kept.
                MaterialPropertyBlock matPropBlock = new MaterialPropertyBlock();
                this.model.GetPropertyBlock(matPropBlock);

                Texture2D[] textures = GetResourceTextures();

                matPropBlock.SetTexture("_MainTex", textures[(int)this.GameCard.BaseRes.Value]);
                this.model.SetPropertyBlock(matPropBlock);
            }

            Image imageComp = GetComponent<Image>();
            if (imageComp != null && ResourceToCardSpriteMapping.Instance != null)
            {
                imageComp.sprite = ResourceToCardSpriteMapping.Instance.GetCardSpriteForResource(GameCard.BaseRes.Value, Greyedout, UseBottomCorner);
            }
        }

        /// <summary>
        /// Same as ShowResourceCard, but indexed by CakRes. GetResourceTextures returns the
        /// commodity arrays here because Type is CakResource.
        /// </summary>
        private void ShowCommodity()
        {
            if (this.model != null)
            {
                MaterialPropertyBlock matPropBlock = new MaterialPropertyBlock();
                this.model.GetPropertyBlock(matPropBlock);

                Texture2D[] textures = GetResourceTextures();

                matPropBlock.SetTexture("_MainTex", textures[(int)this.GameCard.CakRes.Value]);
                this.model.SetPropertyBlock(matPropBlock);
            }

            Image imageComp = GetComponent<Image>();
            if (imageComp != null && ResourceToCardSpriteMapping.Instance != null)
            {
                imageComp.sprite = ResourceToCardSpriteMapping.Instance.GetCardSpriteForResource(GameCard.CakRes.Value, Greyedout, UseBottomCorner);
            }
        }

        /// <summary>
        /// Unlike the resource paths, model is used without a null check, so a development card
        /// needs a MeshRenderer assigned to model.
        /// </summary>
        public void ShowDevCard()
        {
            MaterialPropertyBlock matPropBlock = new MaterialPropertyBlock();
            this.model.GetPropertyBlock(matPropBlock);

            matPropBlock.SetTexture("_MainTex", this.devCardTextures[(int)this.GameCard.AsDevelopmentCard.CardType]);
            this.model.SetPropertyBlock(matPropBlock);

            ShowText();
        }

        /// <summary>
        /// Sets the front through model, indexed by card type, and the back through back, indexed
        /// by category. Both renderers must be assigned.
        /// </summary>
        public void ShowProgressCard()
        {
            MaterialPropertyBlock matPropBlock = new MaterialPropertyBlock();
            this.model.GetPropertyBlock(matPropBlock);

            matPropBlock.SetTexture("_MainTex", this.progressCardTextures[(int)this.GameCard.AsProgressCard.CardType]);
            this.model.SetPropertyBlock(matPropBlock);

            MaterialPropertyBlock mat2PropBlock = new MaterialPropertyBlock();
            this.back.GetPropertyBlock(mat2PropBlock);

            mat2PropBlock.SetTexture("_MainTex", this.progressCardBackgroundTextures[(int)this.GameCard.AsProgressCard.CategoryType]);
            this.back.SetPropertyBlock(mat2PropBlock);

            ShowText();
        }

        /// <summary>
        /// Precedence is greyed plus bottom corner, then greyed, then bottom corner, then plain.
        /// Example: a greyed commodity not using the bottom corner gets commodityTexturesGreyedout.
        /// Any other card type falls back to resourceTextures.
        /// </summary>
        private Texture2D[] GetResourceTextures()
        {
            if (this.GameCard.Type == GameCardType.BaseResource)
            {
                if (Greyedout && UseBottomCorner)
                {
                    return this.resourceTexturesBottomCornerGreyedout;
                }
                else if (Greyedout)
                {
                    return this.resourceTexturesGreyedout;
                }
                else if (UseBottomCorner)
                {
                    return this.resourceTexturesBottomCorner;
                }
                else
                {
                    return this.resourceTextures;
                }
            }
            else if (this.GameCard.Type == GameCardType.CakResource)
            {
                if (Greyedout && UseBottomCorner)
                {
                    return this.commodityTexturesBottomCornerGreyedout;
                }
                else if (Greyedout)
                {
                    return this.commodityTexturesGreyedout;
                }
                else if (UseBottomCorner)
                {
                    return this.commodityTexturesBottomCorner;
                }
                else
                {
                    return this.commodityTextures;
                }
            }

            return this.resourceTextures;
        }
        
        private void Start()
        {
            this.SetupGameCard();
        }

        /// <summary>
        /// In edit mode the inspector values always overwrite the model, so changing them in the
        /// inspector changes the preview. In play mode they only fill empty values, so resource
        /// types assigned by code before Start are kept. Both fields are written whatever the
        /// card's type.
        /// </summary>
        public void SetupGameCard()
        {
            bool inEditMode = Application.isEditor && !Application.isPlaying;

            if (!this.gameCard.BaseRes.HasValue || inEditMode)
            {
                gameCard.BaseRes = this.setupBaseResourceType;
            }

            if (!this.gameCard.CakRes.HasValue || inEditMode)
            {
                gameCard.CakRes = this.setupCakResourceType;
            }

            this.UpdateCard();
        }

        /// <summary>
        /// Maps the card's resource through CardBundleModel.GetTypeIndex. Returns 0 for
        /// non-resource card types.
        /// </summary>
        public int GetResourceCardIndex()
        {
            if (this.GameCard.Type == GameCardType.BaseResource)
            {
                return CardBundleModel.GetTypeIndex(this.GameCard.BaseRes.Value);
            }
            else if (this.GameCard.Type == GameCardType.CakResource)
            {
                return CardBundleModel.GetTypeIndex(this.GameCard.CakRes.Value);
            }

            return 0;
        }

    }

}
