/*
 * Nodes of a search tree over corners, where each node keeps the edge and piece type that led to
 * it from its parent, its distance from the root and how many road and ship pieces remain. Nodes
 * come from CreateAsRoot and CreateFromEdge, and SetParent keeps the two-way link by registering
 * the child in the parent's children under the edge used. Queries walk either down the subtree
 * (MaxDepth, NodeCount, FindBest, Unrolled) or up the parent chain (Root, Path, FirstEdge).
 * Reversed and Trimmed copy the single root-to-node chain into new nodes, and ConcatPaths uses
 * them to join two chains that share an end corner.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using Cyrevio.GameLogic.Utilities;
using GameSparks.Core;
using UnityEngine;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class CornerPathNode
    {
        public CornerPathNode parent;
        public FastCorner cornerPosition;
        public FastEdge viaEdge;
        /// <summary>
        /// Null on a node made by CreateAsRoot.
        /// </summary>
        public GamePieceType? viaPiece;
        /// <summary>
        /// Budgets left on this path: each CreateFromEdge step spends one ship or one road, so a
        /// root made with 3 roads has 1 road left after two road steps.
        /// </summary>
        public int remainingShips;
        public int remainingRoads;
        public int distance;
        public Dictionary<FastEdge, CornerPathNode> children;

        private CornerPathNode(CornerPathNode parent, FastEdge viaEdge, GamePieceType? viaPiece, FastCorner cornerPosition, int distance, int remainingRoads, int remainingShips)
        {
            this.remainingRoads = remainingRoads;
            this.remainingShips = remainingShips;
            this.cornerPosition = cornerPosition;
            this.distance = distance;
            children = new Dictionary<FastEdge, CornerPathNode>();

            SetParent(parent, viaEdge, viaPiece);
        }

        public static CornerPathNode CreateAsRoot(FastCorner cornerPosition, int remainingRoads = Int32.MaxValue, int remainingShips = Int32.MaxValue)
        {
            return new CornerPathNode(null, null, null, cornerPosition, 0, remainingRoads, remainingShips);
        }

        /// <summary>
        /// A Ship step lowers the ship budget and any other piece type lowers the road budget; the
        /// distance is the parent's plus one.
        /// </summary>
        public static CornerPathNode CreateFromEdge(CornerPathNode parent, CornerGraphEdge edge, GamePieceType viaPiece)
        {
            int r = parent.remainingRoads;
            int s = parent.remainingShips;
            if (viaPiece == GamePieceType.Ship)
                s--;
            else
                r--;

            return new CornerPathNode(parent, edge.via, viaPiece, edge.to, parent.distance + 1, r, s);
        }

        /// <summary>
        /// A null parent makes this a root; otherwise this node is stored in the parent's children
        /// under viaEdge, replacing any child already kept on that edge.
        /// </summary>
        public void SetParent(CornerPathNode parent, FastEdge viaEdge, GamePieceType? viaPiece)
        {
            if (parent != null)
            {
                this.parent = parent;
                this.viaEdge = viaEdge;
                this.viaPiece = viaPiece;

                this.parent.children[viaEdge] = this;
            }
            else
            {
                this.parent = null;
                this.viaEdge = null;
            }

        }

        /// <summary>
        /// Counts levels including this node: a leaf gives 1, and a node whose only child is a leaf
        /// gives 2.
        /// </summary>
        public int MaxDepth
        {
            get { int max = 0; foreach (var pair in children) max = Math.Max(max, pair.Value.MaxDepth); return max + 1; }
        }

        /// <summary>
        /// Returns the best node of this subtree together with its attraction
        /// </summary>
        public Attractive<CornerPathNode> FindBest(Func<CornerPathNode, double> evaluationFunction)
        {
            // Preorder search: this node is scored first, and a subtree's best replaces it only
            // with a strictly higher attraction, so on a tie the node nearer the root, or in the
            // earlier child, is kept.
            Attractive<CornerPathNode> bestNode = new Attractive<CornerPathNode>(this, evaluationFunction(this));

            foreach (var node in children)
            {
                var bestNodeInSubtree = node.Value.FindBest(evaluationFunction);
                if (bestNodeInSubtree.Attraction > bestNode.Attraction)
                {
                    bestNode = bestNodeInSubtree;
                }
            }

            return bestNode;
        }

        public int NodeCount
        {
            // Counts this node plus every node below it.
            get { int count = 1; foreach (var pair in children) count += pair.Value.NodeCount; return count; }
        }

        public CornerPathNode Root
        {
            get
            {
                CornerPathNode curr = this;
                while (curr.parent != null) curr = curr.parent;
                return curr;
            }
        }

        /// <summary>
        /// Lists the nodes from the root's first child down to this node; the root itself is left
        /// out, so a root gives an empty list.
        /// </summary>
        public List<CornerPathNode> Path
        {
            get
            {
                var ret = new List<CornerPathNode>();
                for (CornerPathNode node = this; node.parent != null; node = node.parent)
                    ret.Add(node);
                ret.Reverse();
                return ret;
            }
        }

        /// <summary>
        /// The edge that leaves the root on the way to this node, or null when called on the root.
        /// </summary>
        public FastEdge FirstEdge
        {
            get
            {
                CornerPathNode curr = this;
                FastEdge lastEdge = null;
                while (curr.parent != null)
                {
                    lastEdge = curr.viaEdge;
                    curr = curr.parent;
                }

                return lastEdge;
            }
        }

        /// <summary>
        /// Depth-first walk of the subtree keyed by corner; Dictionary.Add throws on a repeated
        /// key, so each corner may appear only once in the subtree.
        /// </summary>
        public Dictionary<FastCorner, CornerPathNode> Unrolled
        {
            get
            {
                var nodeSet = new Dictionary<FastCorner, CornerPathNode>();

                Stack<CornerPathNode> todo = new Stack<CornerPathNode>();
                todo.Push(this);

                while (todo.Count > 0)
                {
                    CornerPathNode curr = todo.Pop();
                    nodeSet.Add(curr.cornerPosition, curr);

                    foreach (var pair in curr.children)
                        todo.Push(pair.Value);
                }

                return nodeSet;
            }
        }

        /// <summary>
        /// Reverses all edges starting from this path
        /// Returns the first node coming from the root (so the new "this")
        /// </summary>
        public CornerPathNode Reversed
        {
            get
            {
                CornerPathNode curr = this;
                // New root on this corner with unlimited budgets; every node made here is new, so
                // the original tree is not changed and sibling branches are not carried over.
                CornerPathNode newParent = new CornerPathNode(null, null, null, cornerPosition, 0, int.MaxValue, int.MaxValue);
                while (curr.parent != null)
                {
                    // Each step moves to the parent's corner, keeping the edge and piece that
                    // joined them, with distance counted back from this node. For A(0)->B(1)->C(2)
                    // called on C: C'(0), then B' at 2-1=1, then A' at 2-0=2; A' is returned and
                    // its Root is C'.
                    newParent = new CornerPathNode(newParent, curr.viaEdge, curr.viaPiece, curr.parent.cornerPosition, distance - curr.parent.distance, int.MaxValue, int.MaxValue);
                    curr = curr.parent;
                }

                return newParent;
            }
        }

        /// <summary>
        /// Reversing twice gives a new copy of just the root-to-this chain, again ending at this
        /// corner with distances from the root; budgets become unlimited.
        /// </summary>
        public CornerPathNode Trimmed
        {
            get { return Reversed.Reversed; }
        }

        /// <returns>Concatenated path, or `null` if connection not possible</returns>
        public CornerPathNode ConcatPaths(CornerPathNode other)
        {
            // Every case sets up thisPart to end on the shared corner and otherPart to start on
            // it.
            CornerPathNode thisPart = null, otherPart = null;
            if (this.cornerPosition.Equals(other.cornerPosition))
            {
                // Both chains end on the same corner: from this root to the shared end, then back
                // along other to its root.
                thisPart = this.Trimmed;
                otherPart = other.Reversed;

            }
            else if (this.cornerPosition.Equals(other.Root.cornerPosition))
            {
                // This end is other's root, so other is appended in its own direction.
                thisPart = this.Trimmed;
                otherPart = other.Trimmed;
            }
            else if (this.Root.cornerPosition.Equals(other.Root.cornerPosition))
            {
                // Shared roots: this chain is reversed so the path runs from this end through the
                // root and out to other's end.
                thisPart = this.Reversed;
                otherPart = other.Trimmed;
            }
            else if (this.Root.cornerPosition.Equals(other.cornerPosition))
            {
                // Other's end is this root, so other comes first and this follows.
                thisPart = other.Trimmed;
                otherPart = this.Trimmed;
            }
            else
            {
                // No end of one chain meets an end of the other.
                return null;
            }

            // otherPart's root stands on the same corner as thisPart, so it takes thisPart's place
            // under thisPart's parent and the shared corner appears once.
            otherPart.Root.SetParent(thisPart.parent, thisPart.viaEdge, thisPart.viaPiece);
            if (thisPart.parent != null)
                thisPart.parent.children.Remove(thisPart.viaEdge);

            // The copied distances no longer match the joined chain, so they are renumbered from
            // its root; the returned node is the last of the joined path.
            otherPart.FixDistances();
            return otherPart;
        }

        /// <summary>
        /// Collects the chain from this node up to the root, then pops it root first, so the root
        /// gets 0 and each further node one more; nodes off this chain are left as they are.
        /// </summary>
        private void FixDistances()
        {
            Stack<CornerPathNode> path = new Stack<CornerPathNode>();
            CornerPathNode curr = this;
            path.Push(curr);
            while (curr.parent != null)
            {
                curr = curr.parent;
                path.Push(curr);
            }

            int d = 0;
            while (path.Count > 0)
            {
                path.Pop().distance = d;
                d++;
            }
        }
    }
}
