/*
 * Groups AI card wrappers into one container per RivalsAICardLocation, each with a sorted flag,
 * and keeps a flattened list of all cards. Containers are created on first lookup of a location,
 * so every query returns a live, possibly empty list. The flattened list is built once from the
 * containers and reused until Clear empties it.
 */
using System;
using System.Collections.Generic;
using Common.Unity.Utilities;
using UnityEngine;

namespace Rivals.AI
{
  [Serializable]
  class RivalsAICardStack
  {
    [Serializable]
    class StackContainer
    {
      public RivalsAICardLocation location;
      public bool isSorted;
      public List<RivalsAICardBase> cardList = new List<RivalsAICardBase>();
      public StackContainer(RivalsAICardLocation loc)
      {
        location = loc;
      }
    }

    [SerializeField]
    List<StackContainer> stackList = new List<StackContainer>();

    [SerializeField]
    List<RivalsAICardBase> allCards = new List<RivalsAICardBase>();

    public RivalsAICardStack()
    {
    }

	/// <summary>
	/// A location not yet present gets an empty, unsorted container appended, which also makes it
	/// appear in GetDictForKnownStacks.
	/// </summary>
	private StackContainer GetStack(RivalsAICardLocation location)
	{
		foreach (var stackContainer in stackList)
		{
			if (stackContainer.location == location)
      {
        return stackContainer;
      }
		}
		StackContainer stack = new StackContainer(location);
		stackList.Add(stack);
		return stack;
	}

	/// <summary>
	/// Only an empty cache triggers a rebuild, so later changes to the stack lists are not
	/// reflected until Clear is called.
	/// </summary>
	internal List<RivalsAICardBase> GetAllCards()
	{
        if (allCards.Count > 0)
        {
            return allCards;
        }
        foreach (var stackContainer in stackList)
        {
            allCards.AddRange(stackContainer.cardList);
        }
        return allCards;
	}

    internal void Clear()
    {
        allCards.Clear();
    }

    internal List<RivalsAICardBase> GetCardsFromStack(RivalsAICardLocation location)
    {
        var stack = this.GetStack(location);
        return stack.cardList;
    }

    internal bool IsStackSorted(RivalsAICardLocation location)
    {
        var stack = this.GetStack(location);
        return stack.isSorted;
    }

    internal void SetStackAsSorted(RivalsAICardLocation location, bool isSorted)
    {
        var stack = this.GetStack(location);
        stack.isSorted = isSorted;
    }

    internal Dictionary<RivalsAICardLocation, bool> GetDictForKnownStacks()
    {
        Dictionary<RivalsAICardLocation, bool> dict = new Dictionary<RivalsAICardLocation, bool>();
        foreach(var stackContainer in stackList)
        {
            dict.Add(stackContainer.location, stackContainer.isSorted);
        }
        return dict;
    }
  }
}
