/*
 * Holds a source and target context id and compares by those values, so equal pairs match as
 * dictionary or set keys.
 */
using System;
using Common.GameLogic.Model;

namespace Common.GameLogic.Actions
{
	/// <summary>
	/// Describes a change of context from one context to another
	/// </summary>
	public class ActionContextPair 
	{
		public CommonContextId From;
		public CommonContextId To;

		public ActionContextPair(CommonContextId from, CommonContextId to)
		{
			From = from;
			To = to;
		}

		public override bool Equals(object obj)
		{
			ActionContextPair p = obj as ActionContextPair;

			if (p == null)
				return false;

			if (Object.ReferenceEquals(this, p))
			{
				return true;
			}

			return Object.Equals(From, p.From) 
				&& Object.Equals(To, p.To);
		}

		public override int GetHashCode()
		{
			int hash = 0;
			// Starting from 0, the first step yields From's hash; that is then multiplied by 397
			// and XORed with To's hash, with null ids counting as 0.
			hash = (hash * 397) ^ (From == null ? 0 : From.GetHashCode());
			hash = (hash * 397) ^ (To == null ? 0 : To.GetHashCode());
		    return hash;
		}
	}
}
