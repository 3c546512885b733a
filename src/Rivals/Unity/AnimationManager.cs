/*
 * Plays queued card-state animations for two players and provides pooled card dissolve effects and
 * a delayed-callback timer. Callers queue tasks with AddCardUpdateAnimationToQueue, which routes
 * each task by the card's owner, then call StartAnimation. Each player's queue then plays one task
 * at a time, while the two queues advance side by side. Once every queue is empty, the callbacks
 * registered with StartAnimation run. Dissolvers are taken from a pool, placed over a card, and
 * returned to the pool when their effect completes.
 */
using UnityEngine;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using Rivals.GameLogic.View;
using System;

namespace Rivals.Unity {
	/// <summary>
	/// Sets a static Instance in Awake, so only the most recently awakened manager is reachable
	/// through it.
	/// </summary>
	public class AnimationManager : MonoBehaviour {
		public static AnimationManager Instance { get; private set; }

		public delegate void OnAnimationFinishedDelegate();

		/// <summary>
		/// Fixes both how many queues are built and which owner IDs AddCardUpdateAnimationToQueue
		/// accepts: 0 and 1.
		/// </summary>
		const int numberOfPlayers = 2;

		public GameObject rivalsCardDissolvePrefab;

		bool isAnimating = false;
		/// <summary>
		/// Holds one queue per player, indexed by owner player ID.
		/// </summary>
		List<Queue<AnimationTask>> animationQueues = new List<Queue<AnimationTask>>();
		/// <summary>
		/// Collects completion callbacks, which may come from several StartAnimation calls, until
		/// the queues drain.
		/// </summary>
		List<Action> onFinishList = new List<Action>();
		Queue<RivalsCardDissolver> dissolverPool = new Queue<RivalsCardDissolver>();

		/// <summary>
		/// An empty tween config, used only so WaitForSecondsAndCallAction can build a tween that
		/// just waits.
		/// </summary>
		GoTweenConfig dummyTweenConfig;

		void Awake()
		{
			Instance = this;
			SetupAnimationQueues();
			dummyTweenConfig = new GoTweenConfig();
		}

		void SetupAnimationQueues()
		{
			animationQueues.Clear();
			for(int i = 0; i < numberOfPlayers; ++i)
			{
				Queue<AnimationTask> aniQueue = new Queue<AnimationTask>();
				animationQueues.Add(aniQueue);
			}
		}

		/// <summary>
		/// A call made while animating only registers onFinish and returns, so a single run of the
		/// loops serves every caller.
		/// </summary>
		public void StartAnimation(Action onFinish = null)
		{
			if (onFinish != null)
			{
				onFinishList.Add(onFinish);
			}

			if (isAnimating)
			{
				return;
			}

			isAnimating = true;

			// loop per player.
			for(int i = 0; i < numberOfPlayers; ++i)
			{
				AnimationLoop(i);
			}
		}

		/// <summary>
		/// Works on one player's queue. It dequeues a task, starts the card update, and re-enters
		/// itself from the update's completion callback, so tasks play strictly in order.
		/// </summary>
		void AnimationLoop(int playerID)
		{
			if(animationQueues[playerID].Count <= 0)
			{
				CheckEndAnimation();
				return;
			}

			AnimationTask aniTask = animationQueues[playerID].Dequeue();
			// Tasks without a component or a target state are dropped, and the loop moves straight
			// on to the next one.
			if(aniTask.cardComponent == null || aniTask.updateToCardState == null)
			{
				AnimationLoop(playerID);
				return;
			}

			aniTask.cardComponent.UpdateFromDefinition(aniTask.updateToCardState, (tween) => {
				AnimationLoop(playerID);
			}, false, false);
		}

		/// <summary>
		/// Runs each time a player's queue runs out. It returns early while any queue still holds
		/// tasks, so only the last queue to drain clears the flag and fires the callbacks.
		/// </summary>
		void CheckEndAnimation()
		{
			for(int i = 0; i < numberOfPlayers; ++i)
			{
				if(animationQueues[i].Count > 0)
				{
					return;
				}
			}

			isAnimating = false;

			if(onFinishList.Count > 0)
			{
				// Copies and clears the list before invoking it, so a callback that calls
				// StartAnimation again adds to a fresh list rather than the one being iterated.
				List<Action> finishList = new List<Action>(onFinishList);
				onFinishList.Clear();
				foreach(Action onFinish in finishList)
				{
					onFinish();
				}
			}
		}

		public void AddCardUpdateAnimationToQueue(RivalsGameCardComponent cardComponent, RivalsGameCardState updateToCardState)
		{
			int playerID = updateToCardState.CardData.OwnerPlayerID.Value;
			// An owner ID outside 0 to 1 has no queue, and the task is silently discarded.
			if(playerID < 0 || playerID >= numberOfPlayers)
			{
				return;
			}

			AnimationTask task = new AnimationTask();
			task.cardComponent = cardComponent;
			task.updateToCardState = updateToCardState;

			animationQueues[playerID].Enqueue(task);
		}

		/// <summary>
		/// The dissolver returns itself to the pool before onFinish runs.
		/// </summary>
		public void PlayCardDissolve(Transform cardTransform, bool useSmallParticle = false, Action onFinish = null)
		{
			RivalsCardDissolver dissolver = PopDissolverFromPool();
			AdjustDissolverToTransform(dissolver, cardTransform);
			dissolver.PlayDissolve(useSmallParticle, () => {
				PushDissolverToPool(dissolver);
				if(onFinish != null)
				{
					onFinish();
				}
			});
		}

		public void PlayCardReverseDissolve(Transform cardTransform, Action onFinish = null)
		{
			RivalsCardDissolver dissolver = PopDissolverFromPool();
			AdjustDissolverToTransform(dissolver, cardTransform);
			dissolver.PlayReverseDissolve(() => {
				PushDissolverToPool(dissolver);
				if (onFinish != null)
				{
					onFinish();
				}
			});
		}

		/// <summary>
		/// Parents the dissolver under the card's parent and copies the card's local transform, so
		/// the effect sits exactly where the card is.
		/// </summary>
		public void AdjustDissolverToTransform(RivalsCardDissolver dissolver, Transform cardTransform)
		{
			Transform aniTrans = dissolver.transform;
			aniTrans.SetParent(cardTransform.parent, true);
			aniTrans.localPosition = cardTransform.localPosition;
			aniTrans.localRotation = cardTransform.localRotation;
			aniTrans.localScale = cardTransform.localScale;
		}

		public void PushDissolverToPool(RivalsCardDissolver dissolver)
		{
			dissolver.gameObject.SetActive(false);
			// Passing true keeps the world position while moving the pooled object under this
			// manager.
			dissolver.transform.SetParent(transform, true);
			dissolverPool.Enqueue(dissolver);
		}

		/// <summary>
		/// When the pool is empty, a fresh instance is created from the prefab, and it joins the
		/// pool after its first use.
		/// </summary>
		public RivalsCardDissolver PopDissolverFromPool()
		{
			if (dissolverPool.Count <= 0)
			{
				GameObject go = Instantiate(rivalsCardDissolvePrefab) as GameObject;
				return go.GetComponent<RivalsCardDissolver>();
			}

			RivalsCardDissolver dissolver = dissolverPool.Dequeue();
			dissolver.gameObject.SetActive(true);
			return dissolver;
		}

		public void WaitForSecondsAndCallAction(float seconds, Action onFinishCallback)
		{
			// The tween has no properties to animate, so it acts only as a timer of the given
			// length, and its completion callback invokes onFinishCallback.
			GoTween tween = new GoTween(this, seconds, dummyTweenConfig, (absTween) => {
				onFinishCallback();
			});
			Go.addTween(tween);
			tween.play();
		}

		class AnimationTask {
			public RivalsGameCardComponent cardComponent;
			public RivalsGameCardState updateToCardState;
		}
	}

}
