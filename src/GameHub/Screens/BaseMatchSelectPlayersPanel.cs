/*
 * Orders the entries of a player selection list, supplies the message for an empty list, and
 * refreshes online entries before the base update finishes. Subclasses check sendEvents before
 * raising their own events.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;

#endregion

namespace GameHub.Screens
{
    public class BaseMatchSelectPlayersPanel : BasePlayerListPanel<BasePlayerEntry>
    {
        protected bool sendEvents = true;

        protected override void SortEntries()
        {
            // The first entry decides the order of the whole list. If it is an AI,
            // AiSelectListComparer sorts every entry. Otherwise names are compared ordinally, so
            // "Zed" sorts before "amy".
            if (entries.Count > 0 && entries[0].DataObject.IsAi == true)
            {
                entries.Sort(new AiSelectListComparer());
            }
            else
            {
                entries.Sort((first, second) => string.Compare(first.DataObject.Name, second.DataObject.Name,
                                                               StringComparison.Ordinal));
            }
        }

        protected override string GetEmptyPanelText()
        {
            // With no search text the prompt invites a friend search; otherwise the message
            // includes the text that found no match.
            if (string.IsNullOrEmpty(currentSearch))
            {
                return new LString("friends_search_for_new_friends");
            }
            return new LString("friends_search_friend_not_found").Params(currentSearch);
        }

        /// <summary>
        /// This is not an iterator method, so every online entry is refreshed at call time, before
        /// the base enumerator is returned or iterated.
        /// </summary>
        protected override IEnumerator FinishUpdate()
        {
            foreach (var entry in entries)
            {
                var onlineEntry = entry as BaseOnlinePlayerEntry;
                if (onlineEntry != null)
                {
                    onlineEntry.UpdatePlayerData(true);
                }
            }

            return base.FinishUpdate();
        }
    }
}
