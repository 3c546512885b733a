/*
 * One directed step of a CornerGraph: start and target corner, the edge crossed, its road owner or
 * -1, the ship flag and the start corner's owner or -1.
 */
using System.Security.Cryptography;
using Cyrevio.GameLogic.Utilities;
using GameSparks.Core;
using UnityEngine;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class CornerGraphEdge
    {
        public FastCorner from;
        public FastCorner to;
        public FastEdge via;
        public int roadOwner;
        public bool isShip;
        public int fromCornerOwner;
    }
}
