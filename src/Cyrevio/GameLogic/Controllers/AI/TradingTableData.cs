/*
 * Holds the AI's trading table: a list of resource vectors, a single table vector and a
 * per-resource spending limit, all created empty by the constructor so callers can fill them
 * without null checks.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;
using System.Collections.Generic;
using MessageStream = GameSparks.RT.IRTData;

namespace Cyrevio.GameLogic.Controllers.AI
{
    public class TradingTableData
    {
        public List<ResourceVector> tradingTableVectors;
        public ResourceVector tradingTable;
        public ResourceVector maximumToSpend;

        public TradingTableData()
        {
            tradingTableVectors = new List<ResourceVector>();
            tradingTable = new ResourceVector();
            maximumToSpend = new ResourceVector();
        }
    }
}
