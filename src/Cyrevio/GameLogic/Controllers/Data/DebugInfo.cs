using Cyrevio.GameLogic.Controllers.AI;

namespace Cyrevio.GameLogic.Controllers.Data
{
    /// <summary>
    /// This structure contains all info about how the AI performed.
    /// </summary>
    public struct DebugInfo
    {
        /// <summary>
        /// The constructor which is used for getting full debug info for given move.
        /// </summary>
        public DebugInfo(CunningPlan cunningPlan)
            : this()
        {
            this.CunningPlan = cunningPlan;
            // The total time is copied from the plan's stopwatch, so both constructors expose it
            // through the same property.
            this.TotalCalculationTime = cunningPlan.stopWatchMs;
        }

        /// <summary>
        /// The constructor which is used for getting limited debug info. Limited info does not actually contain details about the decisions made.
        /// </summary>
        public DebugInfo(long totalCalculationTime)
            : this()
        {
            // CunningPlan keeps its default value here, so only instances built from a plan have
            // the data WriteToHTML reads.
            this.TotalCalculationTime = totalCalculationTime;
        }


        /// <summary>
        /// Gets detailed info about the AI decision process.
        /// </summary>
        public CunningPlan CunningPlan { get; private set; }

        /// <summary>
        /// Gets the number of milliseconds it took for the AI to map out the move.
        /// </summary>
        public long TotalCalculationTime { get; private set; }

        /// <summary>
        /// Writes the AI inspection tool to an html file.
        /// </summary>
        public void WriteToHTML()
        {
            // The two renderers are filled separately because the template binds them to different
            // variables: "left" for the player, trade and resource panels, "main" for the corner
            // views.
            var leftRenderer = new AIHtmlRenderer();

            leftRenderer.RenderActivePlayer(CunningPlan.aiData);
            leftRenderer.RenderResourceHands(CunningPlan.aiData);
            leftRenderer.RenderSympathy(CunningPlan.aiData);
            leftRenderer.RenderCards(CunningPlan.aiData);
            leftRenderer.RenderAvailableActions(CunningPlan.aiData, CunningPlan.aiData.ValidActions);
            leftRenderer.RenderCasesOfEmergency(CunningPlan.aiData);
            leftRenderer.RenderBuildingProjects(CunningPlan.aiData);
            leftRenderer.RenderBarbarianData(CunningPlan.aiData);
            leftRenderer.RenderMetropolisData(CunningPlan.aiData);
            leftRenderer.RenderTradingData(CunningPlan.aiData, CunningPlan.aiData.MemoryState);
            leftRenderer.RenderLongestRoadData(CunningPlan.aiData);
            leftRenderer.RenderGlobalResourceDistribution(CunningPlan.aiData);
            leftRenderer.RenderPlayerResourceDistributions(CunningPlan.aiData);

            var mainRenderer = new AIHtmlRenderer();
            mainRenderer.RenderCornerData(CunningPlan.aiData);
            mainRenderer.RenderSettlementCornerAttractivness(CunningPlan.aiData);
            mainRenderer.RenderFogCornerAttractivness(CunningPlan.aiData);

            var template = new HtmlTemplate();
            // The left renderer is used here only to map the player id to a colour class.
            template.AddVar("activePlayerColor", leftRenderer.PlayerIdToBootstrapColorClass(CunningPlan.aiData.PlayerId));
            template.AddVar("activePlayerNum", CunningPlan.aiData.PlayerId);
            template.AddVar("left", leftRenderer);
            template.AddVar("main", mainRenderer);
            // The output file name is fixed, so every call targets the same file.
            template.Save("PlayerResources.html.tmpl", "CyrevioAIInspector.html");
        }
    }
}
