using Cyrevio.GameLogic.Controllers.Data;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules.Trade;
using Cyrevio.GameLogic.Operations;

using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	/**
	data of a resource and the value for offering
	*/
	public class ResourceData
	{
		/**
		 * attraction values are values for the priority of keeping the resource.
		 * Smaller values are better.
		 */
		public double attraction;
		public ResourceIndex resourceIndex;
		public double amount;

		/// <summary>
		/// Argument order is index, amount, attraction, unlike the field declaration order.
		/// </summary>
		public ResourceData (ResourceIndex resourceIndex, double amount, double attraction  )
		{
			this.resourceIndex = resourceIndex;
			this.amount = amount;
			this.attraction = attraction;
		}
	}
}
