/*
 * A ScriptableObject asset for one meta tutorial step. It holds text keys and an image, a starting
 * condition, possible predecessor steps, hub menu states to enter and leave, buttons and a start
 * animation.
 */
using Common.Tutorials;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using GameHub.States;

namespace Common.Metatutorial
{
	[CreateAssetMenu(fileName = "MetaTutorialStep", menuName = "Common/MetaTutorialStep")]
	public class MetaTutorialStep : ScriptableObject
	{
		[Header("Basics")]
		public string tutorialId;
		public string textKey;
		public string headerKey;

		public Sprite image;

		[Tooltip("If condition is fulfilled, this step will be started.")]
		public MetaTutorialConditionEnum startingCondition;

		[Header("Transitions")]
		public MetaTutorialEffectsEnum effect;
		[Tooltip("This tutorial can only be entered from any of the given predecessor tutorial steps.")]
		public bool startAsClosedBubble;


		public CandamirState candamirAnimation;

		[Header("Conditions")]
		[Tooltip("List of tutorials from which this one can be started. Optional.")]
		public List<MetaTutorialStep> predecessorTutorials = new List<MetaTutorialStep>();

		[Tooltip("Goto state on enter. Will be 'deselected' if exit state given, or next state has enter state, or button has a target state.")]
		[FormerlySerializedAs("enterState")]
		public GameHubMenuStates enterGameHubMenuState = GameHubMenuStates.Invalid;
		[Tooltip("Goto state if exiting, and next tut step has no enter state, and no state given by button.")]
		[FormerlySerializedAs("exitState")]
		public GameHubMenuStates exitGameHubMenuStateState = GameHubMenuStates.Invalid;

		public List<MetaTutorialButtonData> buttonList = new List<MetaTutorialButtonData>();

		[Tooltip("Start animation when entering this step.")]
		public MetaTutorialAnimations startAnimation = MetaTutorialAnimations.NONE;
	}
}
