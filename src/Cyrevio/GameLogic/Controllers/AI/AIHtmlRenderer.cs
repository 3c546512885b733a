/*
 * Turns the AI's cached analysis of a game into HTML debug panels and tables for one AI player.
 * Each public Render method appends a Bootstrap panel to the same inherited builder. The panel
 * takes its colour from the player id through PlayerIdToBootstrapColorClass, and its rows, cells
 * and lists are opened with push and closed with pop. Callers choose the page layout by the order
 * in which they call the Render methods. Every method must leave the builder balanced, since the
 * next method keeps appending after it. The Text and Format helpers turn board positions, resource
 * vectors and numbers into short strings that are placed inside the cells.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Operations;

using Common.GameLogic.Model;



namespace Cyrevio.GameLogic.Controllers.AI
{
    /// <summary>
    /// Adds no fields of its own: all output state lives in HtmlBuilder, so one instance collects
    /// every panel rendered through it until the caller reads the result.
    /// </summary>
    internal class AIHtmlRenderer : HtmlBuilder
    {
        public AIHtmlRenderer()
            : base()
        {
        }

        #region Shortest Path
        /// <summary>
        /// Labels a hex face for the corner and edge columns. A resource tile gives its resource
        /// index and number chip joined by a middle dot, a fog tile gives "Fog", and anything else
        /// gives an em dash.
        /// </summary>
        public string TextFacePosition( CyrevioGameState gameState, FacePosition facePos, AIBoardData board )
        {
            String text = "&mdash;";
            // The resource map is checked before the fog list, so a face found in both is labelled
            // as a resource.
            ResourceIndex res;
            if ( board.resourceTiles.TryGetValue( facePos, out res ) )
            {
                // The chip is read from the game state, not from the board data, and
                // NumberChipRules.ToInt turns the chip enum into the number shown after the dot.
                ValueChipTypes value = CyrevioBoardBridge.GetNumberChipFromTile( gameState, facePos );
                text = String.Empty + res.ToString() + "&middot;" + NumberChipRules.ToInt( value ) + String.Empty;
            }
            else if ( CyrevioBoardBridge.GetAllFogTiles( gameState ).Contains( facePos ) )
            {
                text = "Fog";
            }
            return text;
        }
        /// <summary>
        /// Labels an edge as "faceA/faceB". A border edge has no second face, so position (-1,-1)
        /// is passed instead, and it gets the dash unless that position is a resource or fog tile.
        /// </summary>
        public string TextEdgePosition( CyrevioGameState gameState, FastEdge edgePos, AIBoardData board )
        {
            return TextFacePosition( gameState, edgePos.GetFaceA().position, board ) + "/" + TextFacePosition( gameState, edgePos.GetFaceB() == null ? new FacePosition( -1, -1 ) : edgePos.GetFaceB().position, board );
        }

        /// <summary>
        /// Labels a corner by its up to three adjacent faces, separated by spaces. A missing face B
        /// or C is replaced by (-1,-1) in the same way as in TextEdgePosition.
        /// </summary>
        public string TextCornerPosition( CyrevioGameState gameState, FastCorner cornerPos, AIBoardData board )
        {
            return TextFacePosition( gameState, cornerPos.GetFaceA().position, board ) + " " + TextFacePosition( gameState, cornerPos.GetFaceB() == null ? new FacePosition( -1, -1 ) : cornerPos.GetFaceB().position, board ) + " " + TextFacePosition( gameState, cornerPos.GetFaceC() == null ? new FacePosition( -1, -1 ) : cornerPos.GetFaceC().position, board );
        }

        /// <summary>
        /// Only the five base resources are printed, in the order lumber, brick, wool, grain, ore;
        /// paper, cloth, coin and gold are left out. For example, 1.5, 2.0, 0.333, 0, 4 gives "[1.5
        /// 2 0.33 0 4]".
        /// </summary>
        public string TextResourceVector( ResourceVector v )
        {
            return String.Format( "[{0:0.##} {1:0.##} {2:0.##} {3:0.##} {4:0.##}]", v.lumber, v.brick, v.wool, v.grain, v.ore );
        }


        /// <summary>
        /// Draws a tree of corner path nodes as nested unordered lists. Each node gets a
        /// preformatted block with its stats, followed by a recursive list of its children. Because
        /// the recursive call runs inside the item callback, child lists nest inside their parent's
        /// item, and the recursion depth equals the tree depth.
        /// </summary>
        public void RenderShortesPathForest( CyrevioGameState gameState, List<CornerPathNode> forest, AIBoardData board )
        {
            ulist( forest, node =>
            {

                // The pre element is pushed and popped around the detail lines so that the
                // following child list is rendered outside the preformatted block but still inside
                // the same list item.
                push( "pre" );
                FastCorner viaCorner = node.cornerPosition;
                textLn( "Corner: " + TextCornerPosition( gameState, viaCorner, board ) );
                textLn( "Distance: " + node.distance );
                textLn( String.Empty );
                textLn( "Children: " + node.children.Count );
                textLn( "MaxDepth: " + node.MaxDepth );
                textLn( "NodeCount: " + node.NodeCount );
                // Only nodes reached over an edge have viaEdge set; a node without one gets no
                // ViaEdge line.
                if ( node.viaEdge != null )
                {
                    textLn( "ViaEdge: " + TextEdgePosition( gameState, node.viaEdge, board ) );
                }

                pop();

                // The children collection is enumerated by entry.Value, so it is keyed; the values
                // are copied into a list because ulist takes a List.
                this.RenderShortesPathForest( gameState, node.children.Select( entry => entry.Value ).ToList(), board );

            } );

        }

        #endregion


        /// <summary>
        /// Builds one table row for playerId: a coloured id cell, then one cell per player on the
        /// board, showing that player's sympathy value boxed in that player's colour.
        /// </summary>
        public void RenderSympathyRow( CyrevioPlayerDataCache aiData, int playerId )
        {
            String playerBootstrapClass = this.PlayerIdToBootstrapColorClass( playerId );

            push( "tr", "sympathy-table-row " );

            push( "td", "text-center " + playerBootstrapClass ).text( playerId ).pop();

            foreach ( KeyValuePair<int, AIPlayerData> player in aiData.Board.players )
            {
                // The null test looks at the row player's Sympathy, not the column player's, so a
                // row is either filled in every column or empty in every column.
                if ( aiData.GameState.Player[playerId].Sympathy != null )
                {
                    push( "td", "text-center" )
                        .text( this.FormatPlayerBox( player.Key, Sympathy.GenerateSympathyForOpponent( aiData, player.Key ).ToString() ) )
                        .pop();
                }
                else
                {
                    // An empty td still goes out, which keeps the row's cell count equal to the
                    // number of board players.
                    this.tag( "td" );
                }
            }

            pop( "tr" );
        }

        #region HTML render PLAYER Rows
        /// <summary>
        /// Draws a hand count as that many card divs; for example, 3 gives three resource-card divs
        /// in a row. Zero gives an empty string.
        /// </summary>
        private string FormatResourceCount( int c )
        {
            if ( c != 0 )
            {
                return "<div class='resource-card'>&nbsp;</div>".Repeat( c );
            }
            return String.Empty;
        }

        /// <summary>
        /// Wraps content in a Bootstrap alert coloured for the player. The content is concatenated
        /// as is, so any markup in it is passed through.
        /// </summary>
        private string FormatPlayerBox( int playerId, string content )
        {
            return "<div class='alert alert-" + this.PlayerIdToBootstrapColorClass( playerId ) + "'>" + content + "</div>";
        }

        /// <summary>
        /// Ids 0 to 3 get distinct Bootstrap contextual names. Every other id, including the -1
        /// sentinels used elsewhere, falls back to "default".
        /// </summary>
        public string PlayerIdToBootstrapColorClass( int playerId )
        {
            switch ( playerId )
            {
                case 0:
                    return "danger";
                case 1:
                    return "info";
                case 2:
                    return "warning";
                case 3:
                    return "success";
                default:
                    return "default";
            }
        }

        /// <summary>
        /// Opens the player's panel div and leaves it open; every caller of this overload must pop
        /// it after writing its content.
        /// </summary>
        private void ActivePlayerPanel( CyrevioPlayerDataCache aiData )
        {
            push( "div", "panel panel-" + this.PlayerIdToBootstrapColorClass( aiData.PlayerId ) );
        }

        /// <summary>
        /// Overload that wraps content in the panel via tag, so the caller does not pop it.
        /// </summary>
        private void ActivePlayerPanel( CyrevioPlayerDataCache aiData, Action content )
        {
            tag( "div", "panel panel-" + this.PlayerIdToBootstrapColorClass( aiData.PlayerId ), content );
        }

        /// <summary>
        /// Panel with one row per board player showing each hand as card icons. The two pops at the
        /// end close the table and then the panel opened by ActivePlayerPanel.
        /// </summary>
        public void RenderResourceHands( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData );
            // The heading is a complete tag, so it needs no matching pop.
            this.tag( "div", "panel-heading", "Player Resources" );
            push( "table", "table table-bordered" );
            foreach ( KeyValuePair<int, AIPlayerData> player in aiData.Board.players )
            {
                this.RenderResourceHandRow( aiData, player.Key );
            }
            pop();
            pop();
        }

        /// <summary>
        /// One row of hand cards for playerId: a coloured id cell followed by eight resource cells.
        /// No header row is written, so the cell classes carry the column meaning.
        /// </summary>
        public void RenderResourceHandRow( CyrevioPlayerDataCache aiData, int playerId )
        {
            // The hand is read from the game state, not from the cached board data.
            ResourceVector playerHand = ResourceEngine.PlayerHandResources( playerId, aiData.GameState );
            String playerBootstrapClass = this.PlayerIdToBootstrapColorClass( playerId );


            push( "tr", "resource-table-row " );

            push( "td", "text-center " + playerBootstrapClass ).text( playerId ).pop();


            // Each component is cast to int, which truncates (2.9 becomes 2 cards) before
            // FormatResourceCount repeats the icon.
            push( "td", "text-center resource-bullet lumber-color" ).text( this.FormatResourceCount( (int) playerHand.lumber ) ).pop();
            push( "td", "text-center resource-bullet brick-color" ).text( this.FormatResourceCount( (int) playerHand.brick ) ).pop();
            push( "td", "text-center resource-bullet wool-color" ).text( this.FormatResourceCount( (int) playerHand.wool ) ).pop();
            push( "td", "text-center resource-bullet grain-color" ).text( this.FormatResourceCount( (int) playerHand.grain ) ).pop();
            push( "td", "text-center resource-bullet ore-color" ).text( this.FormatResourceCount( (int) playerHand.ore ) ).pop();
            push( "td", "text-center resource-bullet paper-color" ).text( this.FormatResourceCount( (int) playerHand.paper ) ).pop();
            push( "td", "text-center resource-bullet cloth-color" ).text( this.FormatResourceCount( (int) playerHand.cloth ) ).pop();
            push( "td", "text-center resource-bullet coin-color" ).text( this.FormatResourceCount( (int) playerHand.coin ) ).pop();


            pop( "tr" );
        }

        /// <summary>
        /// Shows only the active player's sympathy row, inside a panel and table that are closed by
        /// the two final pops.
        /// </summary>
        public void RenderSympathy( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData );
            this.tag( "div", "panel-heading", "Player Sympathy" );
            push( "table", "table table-bordered" );
            this.RenderSympathyRow( aiData, aiData.PlayerId );
            pop();
            pop();
        }
        #endregion

        #region Player Panels

        /// <summary>
        /// Lists each entry of the valid action map by its key; the values held under each key are
        /// not shown.
        /// </summary>
        public void RenderAvailableActions( CyrevioPlayerDataCache aiData, ActionMultiMap validActions )
        {
            this.ActivePlayerPanel( aiData );
            this.tag( "div", "panel-heading", "Available Actions" );
            push( "div", "panel-body" );
            this.ulist( validActions.ToList(), entry =>
            {
                this.text( entry.Key.ToString() );
            } );
            pop();
            pop();
        }

        /// <summary>
        /// Pushes the panel directly instead of through ActivePlayerPanel, but with the same colour
        /// class, so the two pops close the body and then the panel.
        /// </summary>
        public void RenderActivePlayer( CyrevioPlayerDataCache aiData )
        {
            String playerBootstrapClass = this.PlayerIdToBootstrapColorClass( aiData.PlayerId );
            push( "div", "panel panel-" + playerBootstrapClass );
            this.tag( "div", "panel-heading", "Active Player" );
            push( "div", "panel-body" );
            this.tag( "div", "Id: " + aiData.PlayerId.ToString() );
            this.tag( "div", "Strategy: " + aiData.Strategy.ToString() );
            this.tag( "div", "Difficulty: " + aiData.Difficulty.ToString() );
            this.tag( "div", "Fog-Expansion: " + aiData.FogBonusState.ToString() );
            // The think phase is read from MemoryState on the cache, while RenderTradingData takes
            // its memory state as a separate argument.
            this.tag( "div", "Think-Phase: " + aiData.MemoryState.currentThinkPhase.ToString() );
            pop();
            pop();
        }

        /// <summary>
        /// Ordered list of the AI's building projects, each shown as its type followed by its
        /// DecisionNr in parentheses. HasBuildingProjects decides between the list and the text
        /// "none".
        /// </summary>
        public void RenderBuildingProjects( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData );
            this.tag( "div", "panel-heading", "Building Projects" );
            push( "div", "panel-body" );
            if ( aiData.HasBuildingProjects )
            {
                this.olist( aiData.BuildingProjects, project =>
                {
                    this.text( project.GetBuildingProjectType().ToString() + " (" + project.DecisionNr + ")" );
                } );
            }
            else
            {
                this.text( "none" );
            }
            pop();
            pop();
        }

        /// <summary>
        /// Expected resource output over all tiles, limited to the five base resources. It is
        /// recalculated from TileResourceDistributions on each call instead of being read from a
        /// cache.
        /// </summary>
        public void RenderGlobalResourceDistribution( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData );

            this.tag( "div", "panel-heading", "Global Res. Distr. Expected" );
            push( "table", "table table-bordered" );
            // Header and data row must both list lumber, brick, wool, grain and ore in the same
            // order, or the values land under the wrong column.
            push( "tr" ).tag( "th", "text-center", "lumber" ).tag( "th", "text-center", "brick" ).tag( "th", "text-center", "wool" ).tag( "th", "text-center", "grain" ).tag( "th", "text-center", "ore" ).pop();

            ResourceDistribution globalDistribution = RevenuesAndAttractivenessFunctions.GlobalResourceDistribution( aiData.TileResourceDistributions );
            ResourceVector v = globalDistribution.Expected;

            push( "tr", "resource-table-row " );
            push( "td", "text-center" ).text( this.FormatDouble( v.lumber ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.brick ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.wool ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.grain ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.ore ) ).pop();
            pop( "tr" );

            pop();
            pop();
        }

        /// <summary>
        /// Panel with three parts: expected resources per turn for each player, expected resources
        /// per round for each player, and the steps that build the active player's attractiveness.
        /// </summary>
        public void RenderPlayerResourceDistributions( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData );
            {
                this.tag( "div", "panel-heading", "Player Resource Distribution" );
                this.tag( "div", "panel-body", "Expected resources per turn." );
                // Two pushes on one line open the table and its header row; the pop after the
                // header cells closes only the row.
                this.push( "table", "table table-bordered" ); this.push( "tr" );
                this.tag( "th", "text-center", "#" );
                this.tag( "th", "text-center", "lumber" );
                this.tag( "th", "text-center", "brick" );
                this.tag( "th", "text-center", "wool" );
                this.tag( "th", "text-center", "grain" );
                this.tag( "th", "text-center", "ore" );
                this.tag( "th", "text-center", "paper" );
                this.tag( "th", "text-center", "cloth" );
                this.tag( "th", "text-center", "coin" );
                this.tag( "th", "text-center", "gold" );
                // The eleventh header is the sum column, which matches the eleven cells written by
                // RenderResourceDistributionRow: the id, nine resources and the sum.
                this.tag( "th", "text-center", "&Sigma;" );
                this.pop();
                foreach ( var player in aiData.Board.players )
                {
                    this.RenderResourceDistributionRow( aiData, player.Key );
                }
                // This pop closes the per-turn table; the panel opened above stays open until the
                // last pop of the method.
                this.pop();

                // The round length is the number of player ids, so with four players the caption
                // reads "(4 turns)".
                this.tag( "div", "panel-body", String.Format( "Expected resources per round ({0} turns).", aiData.PlayerIds.Count ) );
                // This second table has no header row, and RenderResourceConvolutionRow writes ten
                // cells without gold, so its columns do not line up with the first table's header.
                this.push( "table", "table table-bordered" );
                foreach ( var player in aiData.Board.players )
                {
                    this.RenderResourceConvolutionRow( aiData, player.Key );
                }
                this.pop();

                this.tag( "div", "panel-heading", "Player Attractiveness" );
                // Only the active player's distribution feeds the attractiveness breakdown, even
                // though both tables cover every player.
                ResourceDistribution playerDistribution = aiData.PlayerResourceDistribution[aiData.PlayerId];

                // Each line shows one step of the calculation: the expected vector, the deviation,
                // the deviation divided by 10, expected minus that tenth, its Rooted form, then
                // the resource factors and the final attractiveness.
                this.tag( "div", "panel-body", () =>
                {
                    this.tag( "strong", "Expected: " ).text( this.TextResourceVector( playerDistribution.Expected ) ).br();
                    this.tag( "strong", "Deviation: " ).text( this.TextResourceVector( playerDistribution.Deviation ) ).br();
                    this.tag( "strong", "Deviation/10: " ).text( this.TextResourceVector( playerDistribution.Deviation / 10 ) ).br();
                    // Expected - Deviation / 10 is computed again for the Rooted line below
                    // instead of being stored.
                    this.tag( "strong", "E-D/10: " ).text( this.TextResourceVector( playerDistribution.Expected - playerDistribution.Deviation / 10 ) ).br();
                    this.tag( "strong", "(E-D/10).Rooted: " ).text( this.TextResourceVector( (playerDistribution.Expected - playerDistribution.Deviation / 10).Rooted ) ).br();
                    this.tag( "strong", "Resource Factors: " ).text( this.TextResourceVector( RevenuesAndAttractivenessFunctions.PlayerResourceFactors( aiData, aiData.PlayerId ) ) ).br();
                    this.tag( "strong", "Sum: " ).text( RevenuesAndAttractivenessFunctions.PlayerAttractiveness( aiData, aiData.PlayerId ) ).br();
                } );
            }
            // Closes the panel opened by ActivePlayerPanel; the braces above only group the code
            // and do not push anything.
            this.pop();
        }

        /// <summary>
        /// Row of expected resources per round for one player, taken from the convolution over a
        /// full round of turns. It has an id cell, eight resources and the sum; gold is not
        /// included.
        /// </summary>
        public void RenderResourceConvolutionRow( CyrevioPlayerDataCache aiData, int playerId )
        {
            // PlayerResourceConvolutionRound is called for each row, so its cost is paid once per
            // player each time the panel is drawn.
            ProbabilityDistribution P = aiData.PlayerResourceConvolutionRound( playerId );
            String playerBootstrapClass = this.PlayerIdToBootstrapColorClass( playerId );
            ResourceVector E = P.Expected;

            push( "tr", "resource-table-row " );
            push( "td", "text-center " + playerBootstrapClass ).text( playerId ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.lumber ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.brick ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.wool ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.grain ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.ore ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.paper ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.cloth ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.coin ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( E.Sum ) ).pop();

            pop( "tr" );
        }

        /// <summary>
        /// Row of expected resources per turn for one player from the cached
        /// PlayerResourceDistribution, with ten values after the id cell, including gold and the
        /// sum.
        /// </summary>
        public void RenderResourceDistributionRow( CyrevioPlayerDataCache aiData, int playerId )
        {
            ResourceDistribution playerDistribution = aiData.PlayerResourceDistribution[playerId];
            String playerBootstrapClass = this.PlayerIdToBootstrapColorClass( playerId );
            ResourceVector v = playerDistribution.Expected;

            push( "tr", "resource-table-row " );
            push( "td", "text-center " + playerBootstrapClass ).text( playerId ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.lumber ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.brick ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.wool ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.grain ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.ore ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.paper ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.cloth ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.coin ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.gold ) ).pop();
            push( "td", "text-center" ).text( this.FormatDouble( v.Sum ) ).pop();
            pop( "tr" );
        }

        #endregion


        /// <summary>
        /// Shared number format with at most two decimals and no trailing zeros: 3.14159 gives
        /// "3.14" and 2.0 gives "2".
        /// </summary>
        private String FormatDouble( double value )
        {
            return String.Format( "{0:0.##}", value );
        }

        /// <summary>
        /// Table with one row per board corner and fifteen columns. Each column's branch writes
        /// exactly one td, filled or empty, so every row keeps the same column count as the header.
        /// </summary>
        public void RenderCornerData( CyrevioPlayerDataCache aiData )
        {
            int playerId = aiData.PlayerId;
            AIBoardData board = aiData.Board;

            // The per-corner maps are fetched once before the loop, and each row only looks values
            // up in them.
            Dictionary<FastCorner, double> cornerAttractiveness = aiData.CornerAttractiveness( playerId );
            Dictionary<FastCorner, CornerPathNode> cornerPaths = aiData.SettlementPathMap( playerId );
            HashSet<FastCorner> roadStarts = board.players[playerId].roadStarts;
            HashSet<FastCorner> shipStarts = board.players[playerId].shipStarts;
            Dictionary<FastCorner, Competitor> degreesOfCompetition = aiData.DegreeOfCompetitionMap;
            // Unlike the other maps, which come from the cache, the opponent best building points
            // come from DegreesOfFreedom on each call.
            Dictionary<FastCorner, int> opponentBestBuildingPoints = DegreesOfFreedom.OpponentBestBuildingPoints( aiData );

            ActivePlayerPanel( aiData );
            tag( "div", "panel-heading", "All Corners" );
            push( "table", "table table-bordered" );
            push( "tr" )
                .tag( "th", "text-center", "Corner" )
                .tag( "th", "text-center", "Harbor?" )
                .tag( "th", "text-center", "Point Of Settlement?" )
                .tag( "th", "text-center", "Shipping?" )
                .tag( "th", "text-center", "Road Start?" )
                .tag( "th", "text-center", "Ship Start?" )
                .tag( "th", "text-center", "Distance?" )
                .tag( "th", "text-center", "Attraction?" )
                .tag( "th", "text-center", "Scenario bonus?" )
                .tag( "th", "text-center", "Degree of Competetion?" )
                .tag( "th", "text-center", "Op. Best BP?" )
                .tag( "th", "text-center", "Building?" )
                .tag( "th", "text-center", "Cluster?" )
                .tag( "th", "text-center", "Island?" )
                .tag( "th", "text-center", "Knight Tasks" )
                .pop();

            // Rows cover every fast corner from the board cache, not only corners that appear in
            // the AI's maps.
            foreach ( FastCorner corner in CyrevioBoardCache.GetAllFastCorners( aiData.GameState ).Values )
            {
                this.push( "tr" );
                this.push( "td", "text-center" ).text( TextCornerPosition( aiData.GameState, corner, aiData.Board ) ).pop();

                PositionedGamePiece harbor = corner.harbor;
                if ( harbor != null )
                {
                    // The harbor cell shows the HarborType enum name of the piece standing on the
                    // corner.
                    HarborType harborType = harbor.Piece.AsHarbor.HarborTypeValue;
                    push( "td", "text-center" ).text( harborType.ToString() ).pop();
                }
                else
                {
                    tag( "td" );
                }

                // This flag is read again in the distance column to tell an unreachable settlement
                // spot from a corner that is simply not in the path map.
                bool isPointOfSettlement = false;
                if ( aiData.PointsOfSettlementAdvanced.Contains( corner ) )
                {
                    isPointOfSettlement = true;
                    this.push( "td", "text-center" ).text( "PoS" ).pop();
                }
                else
                {
                    this.tag( "td" );
                }

                // A virtual shipping point shows a plain "Port". Otherwise the cell is boxed in
                // the owner's colour only when a building stands on the corner and that owner's
                // ports include the corner.
                if ( aiData.Board.virtualShippingPoints.Contains( corner ) )
                {
                    this.push( "td", "text-center" ).text( "Port" ).pop();
                }
                else
                {
                    PositionedGamePiece portBuilding = CyrevioBoardBridge.GetBuildingAtPosition( aiData.GameState, corner.position );
                    // The board players are indexed by the building's owner id; the && stops this
                    // lookup when there is no building.
                    if ( portBuilding != null && aiData.Board.players[portBuilding.Piece.OwnedByPlayer].ports.Contains( corner ) )
                    {
                        this.tag( "td", "text-center", this.FormatPlayerBox( portBuilding.Piece.OwnedByPlayer, "Port" ) );
                    }
                    else
                    {
                        this.tag( "td" );
                    }
                }

                if ( roadStarts.Contains( corner ) )
                {
                    this.tag( "td", "text-center", "RS" );
                }
                else
                {
                    this.tag( "td" );
                }

                if ( shipStarts.Contains( corner ) )
                {
                    this.tag( "td", "text-center", "SS" );
                }
                else
                {
                    this.tag( "td" );
                }

                CornerPathNode node;
                // A corner in the settlement path map shows its distance. A point of settlement
                // missing from the map shows "No Path!", and every other corner gets an empty
                // cell.
                if ( cornerPaths.TryGetValue( corner, out node ) )
                {
                    this.push( "td", "text-center" ).text( node.distance ).pop();
                }
                else if ( isPointOfSettlement )
                {
                    this.push( "td", "text-center" ).text( "No Path!" ).pop();
                }
                else
                {
                    this.tag( "td" );
                }

                double attraction;
                if ( cornerAttractiveness.TryGetValue( corner, out attraction ) )
                {
                    this.push( "td", "text-center" ).text( this.FormatDouble( attraction ) ).pop();
                }
                else
                {
                    this.tag( "td" );
                }

                // A bonus of exactly zero leaves the cell empty, so nonzero values stand out.
                double scenarioBonus = RevenuesAndAttractivenessFunctions.SeafarerCornerBonus( aiData, corner );
                if ( scenarioBonus != 0 )
                {
                    this.push( "td", "text-center" ).text( this.FormatDouble( scenarioBonus ) ).pop();
                }
                else
                {
                    this.tag( "td" );
                }

                Competitor competitor;
                if ( degreesOfCompetition.TryGetValue( corner, out competitor ) )
                {
                    // The competitor's player id sets the box colour, and the cell text is the
                    // Competition value.
                    this.push( "td", "text-center" ).text( this.FormatPlayerBox( competitor.PlayerId, competitor.Competition.ToString() ) ).pop();
                }
                else
                {
                    this.tag( "td" );
                }

                Int32 opponentBestBP;
                if ( opponentBestBuildingPoints.TryGetValue( corner, out opponentBestBP ) )
                {
                    this.tag( "td", "text-center", FormatPlayerBox( opponentBestBP, opponentBestBP.ToString() ) );
                }
                else
                {
                    this.tag( "td" );
                }

                // -1 marks "nothing on this corner". A building takes precedence over a unit; a
                // unit shows "on" or "off" from IsActive, and a null IsActive counts as "off".
                int buildingPlayer = -1;
                String building = String.Empty;
                PositionedGamePiece b = CyrevioBoardBridge.GetBuildingAtPosition( aiData.GameState, corner.position );
                PositionedGamePiece u = CyrevioBoardBridge.GetUnitAtPosition( aiData.GameState, corner.position );
                if ( b != null )
                {
                    buildingPlayer = b.Piece.OwnedByPlayer;
                    building = b.Piece.Type.ToString();
                }
                else if ( u != null )
                {
                    buildingPlayer = u.Piece.OwnedByPlayer;
                    building = u.Piece.Type.ToString() + " (" + ( u.Piece.IsActive.GetValueOrDefault( false ) ? "on" : "off" ) + ")";
                }
                if ( buildingPlayer != -1 )
                {
                    this.push( "td", "text-center" ).text( this.FormatPlayerBox( buildingPlayer, building ) ).pop();
                }
                else
                {
                    this.tag( "td" );
                }

                // Searches player ids in order and stops at the first player who has a road
                // cluster containing the corner. clusterCount is overwritten for each player, but
                // because the loop breaks on a match it ends up holding the matching player's
                // cluster count.
                int clusterPlayer = -1;
                int clusterIndex = -1;
                int clusterCount = -1;
                foreach ( int pid in aiData.PlayerIds )
                {
                    bool found = false;
                    List<HashSet<FastCorner>> clusters = aiData.RoadClusters( pid );
                    clusterCount = clusters.Count;
                    for ( int i = 0; i < clusterCount; i++ )
                    {
                        if ( clusters[i].Contains( corner ) )
                        {
                            clusterPlayer = pid;
                            // The index is one-based for display, so the second of three clusters
                            // is shown as "2/3".
                            clusterIndex = i + 1;
                            found = true;
                            break;
                        }
                    }
                    if ( found ) break;
                }
                // If no player's cluster holds the corner, clusterPlayer stays -1 and the cell is
                // empty.
                if ( clusterPlayer != -1 )
                {
                    String clusterLabel = clusterIndex + "/" + clusterCount;
                    this.push( "td", "text-center" ).text( this.FormatPlayerBox( clusterPlayer, clusterLabel ) ).pop();
                }
                else
                {
                    this.tag( "td" );
                }

                String island = String.Empty;
                // The island group is always printed, even when it is zero.
                int islandIdx = corner.islandGroup;
                island = islandIdx.ToString();
                this.tag( "td", "text-center", island );

                String knightTask = String.Empty;
                int taskCount = 0;
                // The corner's knight tasks are joined with ", "; taskCount only controls whether
                // a separator goes in front of the next task.
                foreach ( KnightForce.KnightTask task in aiData.KnightCornerTasks[corner] )
                {
                    if ( taskCount > 0 ) knightTask += ", ";
                    knightTask += task.ToString();
                    taskCount++;
                }
                this.tag( "td", "text-center", knightTask );

                // Closes the row; the two pops after the loop close the table and the panel.
                pop();
            }

            pop();
            pop();
        }

        /// <summary>
        /// Ranks the active player's reachable settlement corners by attraction discounted by
        /// distance, and shows the values behind each score. If the player has no buildings, only
        /// the header row is drawn.
        /// </summary>
        public void RenderSettlementCornerAttractivness( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData );

            this.tag( "div", "panel-heading", "Settlement Corner Attractivness" );
            this.push( "table", "table table-bordered" );
            this.push( "tr" )
                .tag( "th", "text-center", "Corner" )
                .tag( "th", "text-center", "Distance" )
                .tag( "th", "text-center", "Distance Factor" )
                .tag( "th", "text-center", "Attraction" )
                .tag( "th", "text-center", "A * Df" )
                .tag( "th", "text-center", "Expected" )
                .tag( "th", "text-center", "Deviation" )
                .tag( "th", "text-center", "E-Dev" )
                .tag( "th", "text-center", "Harbor Bonus?" )
                .tag( "th", "text-center", "Revenue" )
                .tag( "th", "text-center", "R * Df" )
                .pop();

            int playerId = aiData.PlayerId;

            if ( CyrevioBoardBridge.GetAllPlayerBuildings( aiData.GameState, playerId ).Count > 0 )
            {
                ResourceDistribution playerDistribution = aiData.PlayerResourceDistribution[playerId];
                Dictionary<FastCorner, CornerPathNode> cornerPaths = aiData.SettlementPathMap( playerId );
                // Only corners present in SettlementPathMap are kept, because the sort and the
                // rows both index cornerPaths by the corner.
                List<KeyValuePair<FastCorner, double>> cornerAttractivness = ( from entry in aiData.CornerAttractiveness( playerId ) where cornerPaths.ContainsKey( entry.Key ) select entry ).ToList();
                // Sorts in descending order of attraction × 0.8^distance. For example, attraction
                // 10 at distance 2 scores 6.4 and ranks below attraction 7 at distance 0. The
                // comparator puts b before a to reverse the order, and List.Sort leaves ties in no
                // fixed order.
                cornerAttractivness.Sort( ( a, b ) =>
                {
                    var aPath = cornerPaths[a.Key];
                    var bPath = cornerPaths[b.Key];

                    var aDf = Math.Pow( 0.8, (double) aPath.distance );
                    var bDf = Math.Pow( 0.8, (double) bPath.distance );

                    return ( b.Value * bDf ).CompareTo( a.Value * aDf );
                } );
                foreach ( KeyValuePair<FastCorner, double> CA in cornerAttractivness )
                {
                    FastCorner corner = CA.Key;
                    ResourceDistribution cornerDistribution = aiData.CornerResourceDistributions[CA.Key];
                    ResourceVector r = cornerDistribution.Revenue;
                    CornerPathNode path = cornerPaths[CA.Key];
                    double pathFactor = Math.Pow( 0.8, (double) path.distance );
                    // Combine is applied to a copy, so the distribution held in
                    // CornerResourceDistributions is not the object being combined with the
                    // player's distribution.
                    ResourceDistribution totalDistribution = cornerDistribution.Copy();
                    totalDistribution.Combine( playerDistribution );
                    ResourceVector harborBonus = RevenuesAndAttractivenessFunctions.HarborBonus( aiData, playerId, corner );

                    ResourceVector e = totalDistribution.Expected;
                    ResourceVector d = totalDistribution.Deviation;
                    this.push( "tr" );
                    this.push( "td", "text-center" ).text( TextCornerPosition( aiData.GameState, CA.Key, aiData.Board ) ).pop();
                    this.push( "td", "text-center" ).text( path.distance ).pop();
                    this.push( "td", "text-center" ).text( this.FormatDouble( pathFactor ) ).pop();
                    this.push( "td", "text-center" ).text( this.FormatDouble( CA.Value ) ).pop();
                    this.push( "td", "text-center" ).text( this.FormatDouble( CA.Value * pathFactor ) ).pop();
                    this.push( "td", "text-center" ).text( this.TextResourceVector( e ) ).pop();
                    this.push( "td", "text-center" ).text( this.TextResourceVector( d ) ).pop();
                    // The "E-Dev" column actually shows expected minus one tenth of the deviation,
                    // the same form used in the player attractiveness section.
                    this.push( "td", "text-center" ).text( this.TextResourceVector( e - d / 10 ) ).pop();
                    // A harbor bonus equal to ResourceVector.Ones means no bonus and leaves the
                    // cell empty; otherwise the largest component is shown.
                    this.push( "td", "text-center" ).text( harborBonus != ResourceVector.Ones ? harborBonus.Maximum.ToString() : String.Empty ).pop();
                    // Revenue sums go through text directly, not FormatDouble, so they are shown
                    // at full precision.
                    this.push( "td", "text-center" ).text( r.Sum ).pop();
                    this.push( "td", "text-center" ).text( r.Sum * pathFactor ).pop();
                    this.pop( "tr" );
                }
            }

            this.pop();
            this.pop();
        }

        /// <summary>
        /// Same ranking table as the settlement version, but limited to fog corners reachable in
        /// the road target path map, with an extra column that marks discovered corners.
        /// </summary>
        public void RenderFogCornerAttractivness( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData );

            this.tag( "div", "panel-heading", "Fog Corner Attractivness" );
            this.push( "table", "table table-bordered" );
            this.push( "tr" )
                .tag( "th", "text-center", "Corner" )
                .tag( "th", "text-center", "Distance" )
                .tag( "th", "text-center", "Distance Factor" )
                .tag( "th", "text-center", "Attraction" )
                .tag( "th", "text-center", "A * Df" )
                .tag( "th", "text-center", "Expected" )
                .tag( "th", "text-center", "Deviation" )
                .tag( "th", "text-center", "E-Dev" )
                .tag( "th", "text-center", "Harbor Bonus?" )
                .tag( "th", "text-center", "Revenue" )
                .tag( "th", "text-center", "R * Df" )
                .tag( "th", "text-center", "Discovered Fog Tile" )
                .pop();

            int playerId = aiData.PlayerId;
            AIBoardData board = aiData.Board;

            if ( CyrevioBoardBridge.GetAllPlayerBuildings( aiData.GameState, playerId ).Count > 0 )
            {
                ResourceDistribution playerDistribution = aiData.PlayerResourceDistribution[playerId];
                Dictionary<FastCorner, CornerPathNode> cornerPaths = aiData.RoadTargetPathMap( playerId );
                // Keeps only corners whose path node lies in fog and has a distance above zero, so
                // distance-zero corners never appear.
                List<KeyValuePair<FastCorner, double>> cornerAttractivness = ( from entry in aiData.CornerAttractiveness( playerId ) where cornerPaths.ContainsKey( entry.Key ) && cornerPaths[entry.Key].distance > 0 && cornerPaths[entry.Key].cornerPosition.isFog select entry ).ToList();
                cornerAttractivness.Sort( ( a, b ) =>
                {
                    var aPath = cornerPaths[a.Key];
                    var bPath = cornerPaths[b.Key];

                    var aDf = Math.Pow( 0.8, (double) aPath.distance );
                    var bDf = Math.Pow( 0.8, (double) bPath.distance );

                    return ( b.Value * bDf ).CompareTo( a.Value * aDf );
                } );
                foreach ( KeyValuePair<FastCorner, double> CA in cornerAttractivness )
                {
                    FastCorner corner = CA.Key;
                    ResourceDistribution cornerDistribution = aiData.CornerResourceDistributions[CA.Key];
                    ResourceVector r = cornerDistribution.Revenue;
                    CornerPathNode path = cornerPaths[CA.Key];
                    double pathFactor = Math.Pow( 0.8, (double) path.distance );
                    ResourceDistribution totalDistribution = cornerDistribution.Copy();
                    totalDistribution.Combine( playerDistribution );
                    ResourceVector harborBonus = RevenuesAndAttractivenessFunctions.HarborBonus( aiData, playerId, corner );

                    ResourceVector e = totalDistribution.Expected;
                    ResourceVector d = totalDistribution.Deviation;
                    this.push( "tr" );
                    this.push( "td", "text-center" ).text( TextCornerPosition( aiData.GameState, CA.Key, aiData.Board ) ).pop();
                    this.push( "td", "text-center" ).text( path.distance ).pop();
                    this.push( "td", "text-center" ).text( this.FormatDouble( pathFactor ) ).pop();
                    this.push( "td", "text-center" ).text( this.FormatDouble( CA.Value ) ).pop();
                    this.push( "td", "text-center" ).text( this.FormatDouble( CA.Value * pathFactor ) ).pop();
                    this.push( "td", "text-center" ).text( this.TextResourceVector( e ) ).pop();
                    this.push( "td", "text-center" ).text( this.TextResourceVector( d ) ).pop();
                    this.push( "td", "text-center" ).text( this.TextResourceVector( e - d / 10 ) ).pop();
                    this.push( "td", "text-center" ).text( harborBonus != ResourceVector.Ones ? harborBonus.Maximum.ToString() : String.Empty ).pop();
                    this.push( "td", "text-center" ).text( r.Sum ).pop();
                    this.push( "td", "text-center" ).text( r.Sum * pathFactor ).pop();
                    // isDiscovered is shown as "1" or "0".
                    this.push( "td", "text-center" ).text( CA.Key.isDiscovered ? "1" : "0" ).pop();
                    this.pop( "tr" );
                }


            }

            this.pop();
            this.pop();
        }

        /// <summary>
        /// Panel describing longest-road planning: the virtual longest road, the current longest
        /// road, the link between clusters, and for each cluster its longest path and most
        /// attractive active end.
        /// </summary>
        public void RenderLongestRoadData( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData, () =>
            {

                this.tag( "div", "panel-heading", "Virtual Longest Road" );
                CornerPathNode virtLRNode = aiData.VirtualLongestRoad;
                if ( virtLRNode == null )
                {
                    // A null virtual road gets an explanation in place of a path; the same
                    // null-means-message pattern follows for the longest road and the link.
                    this.tag( "div", "panel-body", "No Virtual Longest Road set. Probably because the length requirements for the parts were not met (3+ 3- 3+). Or there is only one cluster." );
                }
                else
                {
                    this.tag( "div", "panel-body", () =>
                    {
                        this.RenderCornerPathNode( aiData.GameState, aiData.Board, virtLRNode );
                    } );
                }

                this.tag( "div", "panel-heading", "Longest Road" );
                CornerPathNode lRNode = aiData.LongestRoad( aiData.PlayerId );
                if ( lRNode == null )
                {

                    this.tag( "div", "panel-body", "No Longest Road set. Probably because the length requirement is not met (4+)" );
                }
                else
                {
                    this.tag( "div", "panel-body", () =>
                    {
                        this.RenderCornerPathNode( aiData.GameState, aiData.Board, lRNode );
                    } );
                }




                this.tag( "div", "panel-heading", "Virtual Longest Road Link" );
                var clusters = aiData.RoadClusters( aiData.PlayerId );
                // The link is only looked up when there is not exactly one cluster; zero clusters
                // also go to the else branch and may report that no path was found.
                if ( clusters.Count == 1 )
                {
                    this.tag( "div", "panel-body", "Only one cluster. Link not required." );
                }
                else
                {
                    CornerPathNode link = aiData.VirtualLongestRoadLink;
                    if ( link == null )
                    {
                        this.tag( "div", "panel-body", "No path found! Link not possible." );
                    }
                    else
                    {
                        this.tag( "div", "panel-body", () =>
                        {
                            this.RenderCornerPathNode( aiData.GameState, aiData.Board, link );
                        } );
                    }
                }


                // The list is indexed by cluster, so the headings use i + 1 to number clusters
                // from one, and null entries are skipped without leaving a numbering gap.
                var longestsPerCluster = LongRoads.LongestPathPerCluster( aiData, aiData.PlayerId );
                for ( int i = 0; i < longestsPerCluster.Count; i++ )
                {
                    CornerPathNode path = longestsPerCluster[i];
                    if ( path == null ) continue;

                    this.tag( "div", "panel-heading", "Longest Road for Cluster " + ( i + 1 ) );
                    // path and activeEnd are declared inside the loop body, so each closure
                    // captures the value from its own iteration.
                    this.tag( "div", "panel-body", () =>
                    {
                        this.RenderCornerPathNode( aiData.GameState, aiData.Board, path );
                    } );

                    // The active end of a longest road.
                    Attractive<CornerPathNode> activeEnd = LongRoads.ActiveEndsTargets( aiData, aiData.PlayerId, path ).FindMostAttractive();
                    this.tag( "div", "panel-heading", "Active End for Cluster " + ( i + 1 ) );
                    this.tag( "div", "panel-body", () =>
                    {
                        this.RenderCornerPathNode( aiData.GameState, aiData.Board, activeEnd.Value );
                        this.tag( "br" );
                        this.tag( "strong", "Attractiveness: " ).text( FormatDouble( activeEnd.Attraction ) );
                    } );
                }

            } );
        }

        /// <summary>
        /// Writes a path as From, Via and To: the root's corner, an ordered list of the edge
        /// crossed to reach each node on node.Path, then the node's own corner.
        /// </summary>
        public void RenderCornerPathNode( CyrevioGameState gameState, AIBoardData board, CornerPathNode node )
        {
            this.tag( "strong", "From: " );
            this.text( TextCornerPosition( gameState, node.Root.cornerPosition, board ) ).br();
            this.tag( "strong", "Via: " );
            this.olist( node.Path, cornerPathNode =>
            {
                this.text( TextEdgePosition( gameState, cornerPathNode.viaEdge, board ) );
            } );
            this.tag( "strong", "To: " );
            this.text( TextCornerPosition( gameState, node.cornerPosition, board ) );
        }

        /// <summary>
        /// Trading panel. The trade state comes from the aiMemory argument, while the amounts come
        /// from the cache's TradingTableData. Both vectors are printed by TextResourceVector and so
        /// show only the five base resources.
        /// </summary>
        public void RenderTradingData( CyrevioPlayerDataCache aiData, AIMemoryState aiMemory )
        {
            this.ActivePlayerPanel( aiData, () =>
            {

                this.tag( "div", "panel-heading", "Trading" );
                if ( aiData.HasTradingTableData )
                {
                    this.tag( "div", "panel-body", aiMemory.currentTradeState.ToString() );
                    this.tag( "div", "panel-heading", "Resources To Spend" );
                    this.tag( "div", "panel-body", this.TextResourceVector( aiData.TradingTableData.maximumToSpend ) );
                    this.tag( "div", "panel-heading", "Table" );
                    this.tag( "div", "panel-body", this.TextResourceVector( aiData.TradingTableData.tradingTable ) );
                }
                else
                {
                    this.tag( "div", "panel-body", "No trading data." );
                }

            } );
        }

        /// <summary>
        /// Lists each active case of emergency by type, boxed in the opposing player's colour, with
        /// optional corner and metropolis details appended to the text.
        /// </summary>
        public void RenderCasesOfEmergency( CyrevioPlayerDataCache aiData )
        {
            this.ActivePlayerPanel( aiData, () =>
            {
                this.tag( "div", "panel-heading", "Cases Of Emergency" );

                // ActiveCasesOfEmergency is recalculated each time the panel is drawn, and the
                // dictionary is keyed by type, so each type appears at most once.
                Dictionary<CaseOfEmergencyType, CaseOfEmergency> cases_of_emergency = CodeRed.ActiveCasesOfEmergency( aiData );
                if ( cases_of_emergency.Count > 0 )
                {
                    this.listgroup( cases_of_emergency.ToList(), caseOfEmergency =>
                    {
                        // The corner label is added only when the case has a corner, and the
                        // metropolis text only when it has a metropolis; otherwise each part is an
                        // empty string.
                        String cornerInfo = caseOfEmergency.Value.Corner != null ? "( at corner " + TextCornerPosition( aiData.GameState, caseOfEmergency.Value.Corner, aiData.Board ) + ")" : String.Empty;
                        String metropolisInfo = caseOfEmergency.Value.Metropolis != null ? "(" + caseOfEmergency.Value.Metropolis + ")" : String.Empty;
                        this.text( FormatPlayerBox( caseOfEmergency.Value.Opponent, caseOfEmergency.Key.ToString() + cornerInfo + metropolisInfo ) );
                    } );
                }
                else
                {
                    this.tag( "div", "panel panel-body", "No emergencies." );
                }
            } );
        }

        /// <summary>
        /// Lists the active player's cards by their development or progress card type. A card that
        /// is neither still gets its callback but writes no text.
        /// </summary>
        public void RenderCards( CyrevioPlayerDataCache aiData )
        {
            // The cards are read before the panel opens so that the closure can choose between the
            // list and the "No Cards." text.
            List<GameCard> cards = InventoryOperations.GetCards( aiData.PlayerId, aiData.GameState );

            this.ActivePlayerPanel( aiData, () =>
            {
                this.tag( "div", "panel-heading", "Cards" );
                if ( cards.Count > 0 )
                {
                    this.listgroup( cards.ToList(), card =>
                    {
                        if ( card.AsDevelopmentCard != null )
                        {
                            this.text( card.AsDevelopmentCard.CardType.ToString() );
                        }
                        else if ( card.AsProgressCard != null )
                        {
                            this.text( card.AsProgressCard.CardType.ToString() );
                        }
                    } );
                }
                else
                {
                    this.tag( "div", "panel panel-body", "No Cards." );
                }
            } );
        }

        /// <summary>
        /// Barbarian panel, drawn only when aiData.IsCaK is set; otherwise the method writes
        /// nothing at all, not even an empty panel.
        /// </summary>
        public void RenderBarbarianData( CyrevioPlayerDataCache aiData )
        {
            if ( aiData.IsCaK )
            {
                this.ActivePlayerPanel( aiData, () =>
                {
                    var bv = String.Empty;
                    // Victim player ids are joined with a trailing space after each id, so "0 2 "
                    // means players 0 and 2.
                    foreach ( int v in KnightForce.BarbarianVictims( aiData ) )
                    {
                        bv += v + " ";
                    }
                    this.tag( "div", "panel-heading", "Barbarians" );
                    this.tag( "div", "panel panel-body", "Distance: " + KnightForce.BarbarianDistance( aiData ) );
                    this.tag( "div", "panel panel-body", "Power: " + KnightForce.BarbarianDefenceValue( aiData ) );
                    this.tag( "div", "panel panel-body", "Victims: " + bv );
                    this.tag( "div", "panel panel-body", "Barbarian Victory: " + KnightForce.BarbariansVictorious( aiData ) );
                    this.tag( "div", "panel panel-body", "Immune? " + KnightForce.IsImmuneToBarbarians( aiData ) );
                    this.tag( "div", "panel panel-body", "Should ActivateKnight: " + KnightForce.ShouldActivateKnight( aiData ) );
                    this.tag( "div", "panel panel-body", "Can Displace Robber: " + KnightForce.CanDisplaceRobber( aiData ) );
                } );
            }
        }

        /// <summary>
        /// Metropolis panel, drawn only when aiData.IsCaK is set. It shows the preferred
        /// improvement and metropolis, then one table row for each of the three improvement types.
        /// </summary>
        public void RenderMetropolisData( CyrevioPlayerDataCache aiData )
        {


            if ( aiData.IsCaK )
            {
                this.ActivePlayerPanel( aiData, () =>
                {
                    this.tag( "div", "panel-heading", "Improvements and Metropolis" );
                    this.tag( "div", "panel panel-body", "Prefered Improvement: " + Metropolis.PreferredImprovement( aiData ) );
                    this.tag( "div", "panel panel-body", "Prefered Metropolis: " + Metropolis.PreferredMetropolis( aiData ) );
                    this.table(
                        new[] { "Improvement", "Take over?", "Defend?", "Ignore?" },
                        new[] { CityImprovementType.Science, CityImprovementType.Trade, CityImprovementType.Politics },
                        improvement =>
                        {
                            // Each nullable result holds a player id when present: it colours a
                            // "yes" box, and a null leaves the cell empty.
                            int? takeOver = Metropolis.ShouldTakeOverMetropolis( aiData, improvement );
                            int? defend = Metropolis.ShouldDefendMetropolis( aiData, improvement );
                            return new[]
                            {
                                improvement.ToString(),
                                takeOver.HasValue ? this.FormatPlayerBox( takeOver.Value, "yes" ) : String.Empty,
                                defend.HasValue ? this.FormatPlayerBox( defend.Value, "yes" ) : String.Empty,
                                Metropolis.ShouldIgnoreImprovement( aiData, improvement ) ? "yes" : String.Empty
                            };
                        }
                    );


                } );
            }
        }
    }
}
