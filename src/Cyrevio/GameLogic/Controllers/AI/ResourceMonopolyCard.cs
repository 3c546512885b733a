/*
 * Decides whether the AI plays a Resource Monopoly card and which base resource it demands. Easy
 * difficulty only calls FindBaseResourcesToDemand with 3. Other levels try, in order: an emergency
 * project, a normal project needing 3, a special ratio for the resource demanded at 4, then any
 * demand at 6. SetupAction converts the chosen index to a base resource type.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;

using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Controllers.Data;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;

using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	/**
	resource monopoly card
	*/
	internal class ResourceMonopolyCard : ProgressCard
	{
		private ResourceIndex resourceIndexToChoose;

		public ResourceMonopolyCard( CyrevioPlayerDataCache aiData )
		: base(aiData)
		{
			if(ProgressCards.HasIncomeEmergency( aiData ))
				DecisionNr = 34;
			else
				DecisionNr = 30;

			SequenceNr = 320;

			Type = ProgressCardType.ResourceMonopoly;

			ShouldPlay = false;

			if( aiData.Difficulty == AIDifficulty.Easy ){
				ShouldPlay = ResourceEngine.FindBaseResourcesToDemand( aiData, 3, out resourceIndexToChoose );
			} else {
				ResourceIndex baseDemandIndex;
				bool retVariable = ResourceEngine.FindBaseResourcesToDemand( aiData, 4, out baseDemandIndex );
				// The || chain stops at the first success, so resourceIndexToChoose keeps the
				// value from the branch that passed. The ratio branch has no out parameter for it,
				// so it assigns baseDemandIndex through ChooseResource.
				ShouldPlay =  ResourceEngine.FindResourcesToSolveProject(aiData, 1, true  , out resourceIndexToChoose )	//fullfil emergency project
							||ResourceEngine.FindResourcesToSolveProject(aiData, 3, false , out resourceIndexToChoose )	//get 3 commodities to get advances point
							||(retVariable && TradingTable.HasSpecialRatioForResources(aiData , new ResourceVector(baseDemandIndex, 1), 2) && ChooseResource(baseDemandIndex))	//get specical ration for trading
							||ResourceEngine.FindBaseResourcesToDemand( aiData, 6, out resourceIndexToChoose );	//even without extreme income
			}

		}

		/// <summary>
		/// Always returns true, so it can assign the field inside the || expression without
		/// changing its result.
		/// </summary>
		private bool ChooseResource( ResourceIndex index )
		{
			resourceIndexToChoose = index;
			return true;
		}

		public override void SetupAction( ref CommonGameActionState action )
		{
			action.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType = ResourceEngine.ResourceIndexToBaseResourceType( resourceIndexToChoose );
		}
	}
}
