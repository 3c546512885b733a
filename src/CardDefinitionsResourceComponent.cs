using UnityEngine;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Utilities;
using Rivals.GameLogic.Controller;
using Rivals.Unity;
using Rivals.Unity.Components;

/// <summary> A singleton component that serves as the single access point to all card definitions. (storing and retrieving) </summary>
public class CardDefinitionsResourceComponent : MonoBehaviour {

	public static CardDefinitionsResourceComponent Instance { get; private set; }

	private RivalsCardDefinitions cardDefinitions;

	void Awake() {
		Instance = this;
	}

	void Start() {
		cardDefinitions = RivalsCardDefinitionsSerializer.LoadFromGame();
	}

    #region get card definitions

    /// <summary> Returns the card definition for the id given, or an empty one if it is unknown. </summary>
    public RivalsGameCardDefinition GetCardDefinitionById(RivalsCardIds id) {
        // Returns null, not an empty definition, while Start has not loaded the definitions yet,
        // so callers during Awake get null.
        if (cardDefinitions == null) {
            return null;
        }

        RivalsGameCardDefinition cardDefinition = null;
        // Unknown ids get a new empty definition instead of null.
        if (!cardDefinitions.Cards.TryGetValue(id, out cardDefinition)) {
            cardDefinition = RivalsGameCardDefinition.CreateEmpty();
        }
        return cardDefinition;
    }
    #endregion
}
