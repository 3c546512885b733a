/*
 * Holds an amount for each of nine resources as a double field, and supplies the arithmetic,
 * comparison and conversion the game logic applies to them. A vector is built from a single
 * resource, from nine explicit amounts, or by summing per-tile card bundles for one player. Every
 * operator and derived property returns a new instance instead of changing its operands.
 * Enumeration, ToEntries and GetNumberOfDifferentResourceTypes all share the same fixed nine-entry
 * order. The two indexers and the enum-based constructors map enum values onto fields with switch
 * statements, and any value they don't list leaves the vector at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Cyrevio.GameLogic.Model.Advanced
{
    /// <summary>
    /// Fields are public and mutable, so a vector used as a dictionary or set key must not be
    /// changed while it is stored, because GetHashCode reads every field.
    /// </summary>
    [Serializable]
	public class ResourceVector : IEnumerable, IEquatable<ResourceVector>, IEnumerable<KeyValuePair<ResourceIndex, double>>
	{
        public double lumber;
        public double brick;
        public double wool;
        public double grain;
        public double ore;
        public double cloth;
        public double coin;
        public double paper;
        public double gold;

        public ResourceVector()
        {
        }

		/// <summary>
		/// Sets only the matching base resource; an enum value outside the five listed cases leaves
		/// the vector all zero. The default value of 1 makes new
		/// ResourceVector(BaseResourceType.Ore) a single ore.
		/// </summary>
		public ResourceVector(BaseResourceType resource, double value = 1)
		{
			switch (resource) {
			case BaseResourceType.Lumber: lumber = value; break;
            case BaseResourceType.Brick: brick = value; break;
            case BaseResourceType.Wool: wool = value; break;
            case BaseResourceType.Grain: grain = value; break;
            case BaseResourceType.Ore: ore = value; break;
			}
		}

		/// <summary>
		/// Covers only the three commodities; any other value yields an all-zero vector.
		/// </summary>
		public ResourceVector(CakResourceType resource, double value = 1)
		{
			switch (resource) {
			case CakResourceType.Cloth: cloth = value; break;
			case CakResourceType.Coin: coin = value; break;
			case CakResourceType.Paper: paper = value; break;
			}
		}

		/// <summary>
		/// The only single-resource constructor that can reach every field, gold included; values
		/// it doesn't list leave the vector at zero.
		/// </summary>
		public ResourceVector(ResourceIndex resourceIndex, double value = 1)
		{
			switch (resourceIndex) {
			case ResourceIndex.Lumber: lumber = value; break;
            case ResourceIndex.Brick: brick = value; break;
            case ResourceIndex.Wool: wool = value; break;
            case ResourceIndex.Grain: grain = value; break;
            case ResourceIndex.Ore: ore = value; break;
            case ResourceIndex.Cloth: cloth = value; break;
            case ResourceIndex.Coin: coin = value; break;
            case ResourceIndex.Paper: paper = value; break;
            case ResourceIndex.Gold: gold = value; break;
			}
		}

		/// <summary>
		/// The parameters put paper before cloth, unlike the field order and Indices, so positional
		/// callers must follow this order. In new ResourceVector(0,0,0,0,0, 1,2,3,0), paper is 1,
		/// cloth is 2 and coin is 3. Copy, Rounded, Rooted, Max and PairwiseMax all pass their
		/// values in this same order.
		/// </summary>
		public ResourceVector(
            double lumber, double brick, double wool, double grain, double ore, 
            double paper, double cloth, double coin, double gold)
		{
            this.lumber = lumber;
            this.brick = brick;
            this.wool = wool;
            this.grain = grain;
            this.ore = ore;
            this.cloth = cloth;
            this.coin = coin;
            this.paper = paper;
            this.gold = gold;
		}

		/// <summary>
		/// Adds up, over every tile key, the bundle that the inner dictionary holds for playerId.
		/// An empty outer dictionary gives all zeros, and a tile whose inner dictionary has no
		/// playerId entry makes the indexer throw KeyNotFoundException.
		/// </summary>
		public ResourceVector (Dictionary<HexGridPosition, Dictionary<int,CardBundleModel>> resPerTile, int playerId)
		{
			var sumVector = Zero;
			foreach (var hexgridpos in resPerTile.Keys) 
			{
				// The += creates a fresh vector on each pass, so sumVector never aliases a
				// bundle's vector.
				sumVector += resPerTile[hexgridpos][playerId].ToResourceVector();
			}
			// A constructor cannot replace this, so the summed components are copied field by
			// field.
			lumber = sumVector.lumber;
			brick = sumVector.brick;
			wool = sumVector.wool;
			grain = sumVector.grain;
			ore = sumVector.ore;
			cloth = sumVector.cloth;
			coin = sumVector.coin;
			paper = sumVector.paper;
			gold = sumVector.gold;
		}

        /// <summary>
        /// Order for looping over all nine resources; cloth comes before paper here, whereas
        /// ToEntries and the nine-value constructor list paper first.
        /// </summary>
        public static ResourceIndex[] Indices =
        {
            ResourceIndex.Lumber,
            ResourceIndex.Brick,
            ResourceIndex.Wool,
            ResourceIndex.Grain,
            ResourceIndex.Ore,
            ResourceIndex.Cloth,
            ResourceIndex.Coin,
            ResourceIndex.Paper,
            ResourceIndex.Gold
        };

		/// <summary>
		/// The three commodity slots, matching IsCommodity.
		/// </summary>
		public static ResourceIndex[] CommoditiesIndices =
		{
			ResourceIndex.Cloth,
			ResourceIndex.Coin,
			ResourceIndex.Paper,
		};

		/// <summary>
		/// The five base resources, which are the only ones the BaseResourceType indexer and
		/// constructor can reach.
		/// </summary>
		public static BaseResourceType[] BaseResources =
		{
			BaseResourceType.Lumber,
			BaseResourceType.Brick,
			BaseResourceType.Wool,
			BaseResourceType.Grain,
			BaseResourceType.Ore
		};

		/// <summary>
		/// Non-generic enumeration reuses the typed enumerator, so both yield the same nine
		/// entries.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}

		/// <summary>
		/// Returns a new instance on every read, so a caller may mutate the result without
		/// affecting anyone else who uses Zero.
		/// </summary>
		public static ResourceVector Zero
        {
            get
            {
                return new ResourceVector();
            }
        }

        /// <summary>
        /// Also a fresh instance on each read; all nine components, gold included, are 1.
        /// </summary>
        public static ResourceVector Ones
        {
            get
            {
                return new ResourceVector(1, 1, 1, 1, 1, 1, 1, 1, 1);
            }
        }

        /// <summary>
        /// Goes through the nine-value constructor, so the copy shares no state with the original.
        /// </summary>
        public ResourceVector Copy()
        {
            return new ResourceVector(lumber, brick, wool, grain, ore, paper, cloth, coin, gold);
        }

        /// <summary>
        /// Reads and writes any of the nine fields; an index not in the switch is ignored on set
        /// and reads back as 0.
        /// </summary>
        public double this[ResourceIndex index]
        {
            set
            {
                switch (index)
                {
                    case ResourceIndex.Lumber: lumber = value; break;
                    case ResourceIndex.Brick: brick = value; break;
                    case ResourceIndex.Grain: grain = value; break;
                    case ResourceIndex.Ore: ore = value; break;
                    case ResourceIndex.Wool: wool = value; break;
                    case ResourceIndex.Cloth: cloth = value; break;
                    case ResourceIndex.Coin: coin = value; break;
                    case ResourceIndex.Paper: paper = value; break;
                    case ResourceIndex.Gold: gold = value; break;
                }
            }

            get
            {
                switch (index)
                {
                    case ResourceIndex.Lumber: return lumber;
                    case ResourceIndex.Brick: return brick;
                    case ResourceIndex.Grain: return grain;
                    case ResourceIndex.Ore: return ore;
                    case ResourceIndex.Wool: return wool;
                    case ResourceIndex.Cloth: return cloth;
                    case ResourceIndex.Coin: return coin;
                    case ResourceIndex.Paper: return paper;
                    case ResourceIndex.Gold: return gold;
                }
                // Reached only for an index outside the nine cases.
                return 0;
            }
        }

		/// <summary>
		/// Base-resource view: commodities and gold cannot be reached through this indexer, and
		/// other values read as 0 and ignore writes.
		/// </summary>
		public double this[BaseResourceType resource]
		{
			set
			{
				switch (resource)
				{
					case BaseResourceType.Lumber: lumber = value; break;
					case BaseResourceType.Brick: brick = value; break;
					case BaseResourceType.Wool: wool = value; break;
					case BaseResourceType.Grain: grain = value; break;
					case BaseResourceType.Ore: ore = value; break;
				}
			}

			get
			{
				switch (resource)
				{
					case BaseResourceType.Lumber: return lumber;
					case BaseResourceType.Brick: return brick;
					case BaseResourceType.Wool: return wool;
					case BaseResourceType.Grain: return grain;
					case BaseResourceType.Ore: return ore;
				}
				return 0;
			}
		}

        /// <summary>
        /// Includes negative components, so a vector can sum to 0 while still holding resources,
        /// for example 2 lumber and -2 ore.
        /// </summary>
        public double Sum
        {
            get
            {
                return lumber + brick + wool + grain + ore + paper + cloth + coin + gold;
            }
        }

        /// <summary>
        /// Always divides by all nine slots, zeros included: a vector with only lumber = 9 has a
        /// Mean of 1.
        /// </summary>
        public double Mean
        {
            get
            {
                return Sum / 9;
            }
        }

        /// <summary>
        /// Scales every component by 36 and then rounds. For example, 0.25 lumber becomes 9, and
        /// 0.1 ore becomes 3.6, which rounds to 4.
        /// </summary>
        public ResourceVector Revenue
        {
            get
            {
                return (this * 36).Rounded;
            }
        }

        /// <summary>
        /// Math.Round without a MidpointRounding argument rounds halves to the nearest even number,
        /// so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public ResourceVector Rounded
        {
            get
            {
                return new ResourceVector(
                    Math.Round(lumber), 
                    Math.Round(brick), 
                    Math.Round(wool), 
                    Math.Round(grain), 
                    Math.Round(ore), 
                    Math.Round(paper), 
                    Math.Round(cloth), 
                    Math.Round(coin), 
                    Math.Round(gold));
            }
        }

        /// <summary>
        /// Uses the component-wise product operator, so each amount is squared on its own: (3
        /// lumber, -2 ore) gives (9, 4).
        /// </summary>
        public ResourceVector Squared
        {
            get
            {
                return this * this;
            }
        }

        /// <summary>
        /// Component-wise square root. Math.Sqrt of a negative amount yields NaN, which makes ==
        /// and ordering comparisons on that component false everywhere in this class.
        /// </summary>
        public ResourceVector Rooted
        {
            get
            {
                return new ResourceVector(
                    Math.Sqrt(lumber),
                    Math.Sqrt(brick),
                    Math.Sqrt(wool),
                    Math.Sqrt(grain),
                    Math.Sqrt(ore),
                    Math.Sqrt(paper),
                    Math.Sqrt(cloth),
                    Math.Sqrt(coin),
                    Math.Sqrt(gold));
            }
        }

        /// <summary>
        /// Clamps negatives up to 0 and keeps positives: (-2 lumber, 3 ore) becomes (0, 3).
        /// </summary>
        public ResourceVector MaxZero
        {
            get
            {
                return Max(0);
            }
        }

        /// <summary>
        /// Exact comparison with a fresh zero vector, so a rounding leftover such as 1e-12 counts
        /// as non-zero. Since -0.0 equals 0.0 under double ==, it counts as zero.
        /// </summary>
        public bool IsZero
        {
            get
            {
                return Equals(Zero);
            }
        }

        /// <summary>
        /// Raises every component to at least limit, so it acts as a floor, not a cap: Max(0) turns
        /// -2 into 0 and leaves 5 as 5.
        /// </summary>
        public ResourceVector Max(double limit)
        {
            return new ResourceVector(
                Math.Max(limit, lumber),
                Math.Max(limit, brick),
                Math.Max(limit, wool),
                Math.Max(limit, grain),
                Math.Max(limit, ore),
                Math.Max(limit, paper),
                Math.Max(limit, cloth),
                Math.Max(limit, coin),
                Math.Max(limit, gold));
        }

        /// <summary>
        /// Takes the larger amount per resource; for example, (2 lumber, 0 ore) and (1 lumber, 3
        /// ore) give (2, 3).
        /// </summary>
        public ResourceVector PairwiseMax(ResourceVector other)
        {
            return new ResourceVector(
                Math.Max(other.lumber, lumber),
                Math.Max(other.brick, brick),
                Math.Max(other.wool, wool),
                Math.Max(other.grain, grain),
                Math.Max(other.ore, ore),
                Math.Max(other.paper, paper),
                Math.Max(other.cloth, cloth),
                Math.Max(other.coin, coin),
                Math.Max(other.gold, gold));
        }

        /// <summary>
        /// Only the five base resources are offered as candidates, with Lumber passed to the
        /// ChooseHighest constructor; commodities and gold never take part.
        /// </summary>
        public ResourceIndex GetHighestBaseResource()
        {
            var ch = new ChooseHighest<ResourceIndex>(ResourceIndex.Lumber);
            ch.Add(ResourceIndex.Lumber, lumber, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Grain, grain, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Brick, brick, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Ore, ore, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Wool, wool, double.MaxValue, double.MaxValue);
            return ch.Highest;
        }

        /// <summary>
        /// Same candidate set and order as GetHighestBaseResource, picked by ChooseLowest.
        /// </summary>
        public ResourceIndex GetLowestBaseResource()
        {
            var ch = new ChooseLowest<ResourceIndex>(ResourceIndex.Lumber);
            ch.Add(ResourceIndex.Lumber, lumber, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Grain, grain, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Brick, brick, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Ore, ore, double.MaxValue, double.MaxValue);
            ch.Add(ResourceIndex.Wool, wool, double.MaxValue, double.MaxValue);
            return ch.Lowest;
        }

        /// <summary>
        /// Largest component across all nine slots, found through two nested Math.Max chains. For
        /// an all-negative vector the result is negative, not 0.
        /// </summary>
        public double Maximum
        {
            get
            {
                var map1 = Math.Max(lumber, Math.Max(brick, Math.Max(wool, Math.Max(grain, ore))));
                var map2 = Math.Max(paper, Math.Max(cloth, Math.Max(coin, gold)));
                return Math.Max(map1, map2);
            }
        }

        /// <summary>
        /// True if any of the nine components is below zero, for example after subtracting a cost
        /// larger than the stock.
        /// </summary>
        public bool HasNegativeValue
        {
            get
            {
                return
                    lumber < 0 || brick < 0 || wool < 0 || grain < 0 || ore < 0 ||
                    paper < 0 || cloth < 0 || coin < 0 || gold < 0;
            }
        }

        /// <summary>
        /// True if at least one component is strictly positive; negatives do not count.
        /// </summary>
        public bool HasPositiveValueGreaterZero
        {
            get
            {
                return
                    lumber > 0 || brick > 0 || wool > 0 || grain > 0 || ore > 0 ||
                    paper > 0 || cloth > 0 || coin > 0 || gold > 0;
            }
        }

        /// <summary>
        /// Unit vectors for the commodities, created fresh on each read like Zero.
        /// </summary>
        public static ResourceVector Paper { get { return new ResourceVector(ResourceIndex.Paper, 1); } }
        public static ResourceVector Cloth { get { return new ResourceVector(ResourceIndex.Cloth, 1); } }
        public static ResourceVector Coin { get { return new ResourceVector(ResourceIndex.Coin, 1); } }

        #region Comparison

        /// <summary>
        /// Anything that is not a ResourceVector becomes null through as and compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceVector);
        }

        /// <summary>
        /// Exact double equality on all nine components; a NaN component makes a vector unequal
        /// even to itself.
        /// </summary>
        public bool Equals(ResourceVector obj)
        {
            return
                obj == null ? false : (
                    obj.lumber == lumber &&
                    obj.brick == brick &&
                    obj.wool == wool &&
                    obj.grain == grain &&
                    obj.ore == ore &&
                    obj.paper == paper &&
                    obj.cloth == cloth &&
                    obj.coin == coin &&
                    obj.gold == gold);
        }

        /// <summary>
        /// Mixes each field's hash in a fixed order by multiplying by 397 and applying XOR; the int
        /// multiplication wraps on overflow in the default unchecked context. Equal vectors hash
        /// alike, but mutating a field changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 0;

            hash = hash * 397 ^ lumber.GetHashCode();
            hash = hash * 397 ^ brick.GetHashCode();
            hash = hash * 397 ^ wool.GetHashCode();
            hash = hash * 397 ^ grain.GetHashCode();
            hash = hash * 397 ^ ore.GetHashCode();

            hash = hash * 397 ^ paper.GetHashCode();
            hash = hash * 397 ^ cloth.GetHashCode();
            hash = hash * 397 ^ coin.GetHashCode();
            hash = hash * 397 ^ gold.GetHashCode();

            return hash;
        }

        /// <summary>
        /// True when this vector holds at least as much of every resource as other. For example, (2
        /// lumber, 1 ore) contains (1 lumber) but not (0 lumber, 2 ore). An all-zero other is
        /// contained by any vector without negatives.
        /// </summary>
        public bool Contains(ResourceVector other)
        {
            return
                lumber >= other.lumber &&
                brick >= other.brick &&
                wool >= other.wool &&
                grain >= other.grain &&
                ore >= other.ore &&

                paper >= other.paper &&
                cloth >= other.cloth &&
                coin >= other.coin &&
                gold >= other.gold;
        }

        /// <summary>
        /// True if some resource is strictly positive in both vectors; negatives and zeros never
        /// overlap.
        /// </summary>
        public bool Overlaps(ResourceVector other)
        {
            return
                (lumber > 0 && other.lumber > 0) ||
                (brick > 0 && other.brick > 0) ||
                (wool > 0 && other.wool > 0) ||
                (grain > 0 && other.grain > 0) ||
                (ore > 0 && other.ore > 0) ||

                (paper > 0 && other.paper > 0) ||
                (cloth > 0 && other.cloth > 0) ||
                (coin > 0 && other.coin > 0) ||
                (gold > 0 && other.gold > 0);
        }

        #endregion

        #region Auxillary methods

        /// <summary>
        /// Always nine entries, zeros included, in the order lumber, brick, wool, grain, ore,
        /// paper, cloth, coin, gold; enumeration depends on this order.
        /// </summary>
        public List<KeyValuePair<ResourceIndex, double>> ToEntries()
        {
            return new List<KeyValuePair<ResourceIndex, double>>()
            {
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Lumber, lumber),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Brick, brick),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Wool, wool),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Grain, grain),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Ore, ore),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Paper, paper),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Cloth, cloth),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Coin, coin),
                new KeyValuePair<ResourceIndex, double>(ResourceIndex.Gold, gold)
            };
        }

        /// <summary>
        /// Same order as ToEntries, but keeps only strictly positive amounts; a vector with no
        /// positive amount yields an empty list.
        /// </summary>
        public List<KeyValuePair<ResourceIndex, double>> ToEntriesGreaterZero()
        {
            var entries = new List<KeyValuePair<ResourceIndex, double>>();
            if (lumber > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Lumber, lumber));
            }

            if (brick > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Brick, brick));
            }

            if (wool > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Wool, wool));
            }

            if (grain > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Grain, grain));
            }

            if (ore > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Ore, ore));
            }

            if (paper > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Paper, paper));
            }

            if (cloth > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Cloth, cloth));
            }

            if (coin > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Coin, coin));
            }

            if (gold > 0)
            {
                entries.Add(new KeyValuePair<ResourceIndex, double>(ResourceIndex.Gold, gold));
            }

            return entries;
        }

        /// <summary>
        /// Builds a new list for each enumeration, so changing a field during a foreach over the
        /// vector does not alter the entries being produced.
        /// </summary>
        public IEnumerator<KeyValuePair<ResourceIndex, double>> GetEnumerator()
        {
            return ToEntries().GetEnumerator();
        }

        /// <summary>
        /// Casting to int truncates toward zero, so 2.9 lumber adds 2 cards and -1.7 adds -1. Gold
        /// is not passed to the bundle.
        /// </summary>
        public CardBundleModel ToBundle()
        {
            var bundle = CardBundleModel.CreateEmpty();
            bundle.AddAmount(BaseResourceType.Lumber, (int)lumber);
            bundle.AddAmount(BaseResourceType.Brick, (int)brick);
            bundle.AddAmount(BaseResourceType.Wool, (int)wool);
            bundle.AddAmount(BaseResourceType.Grain, (int)grain);
            bundle.AddAmount(BaseResourceType.Ore, (int)ore);
            bundle.AddAmount(CakResourceType.Paper, (int)paper);
            bundle.AddAmount(CakResourceType.Cloth, (int)cloth);
            bundle.AddAmount(CakResourceType.Coin, (int)coin);
            return bundle;
        }

        #endregion

        #region Types

        /// <summary>
        /// Membership test matching BaseResources; gold and the commodities return false.
        /// </summary>
        public static bool IsBaseResource(ResourceIndex index)
        {
            return
                index == ResourceIndex.Lumber ||
                index == ResourceIndex.Brick ||
                index == ResourceIndex.Wool ||
                index == ResourceIndex.Grain ||
                index == ResourceIndex.Ore;
        }

        /// <summary>
        /// Matches CommoditiesIndices; gold is neither a base resource nor a commodity.
        /// </summary>
        public static bool IsCommodity(ResourceIndex index)
        {
            return
                index == ResourceIndex.Paper ||
                index == ResourceIndex.Cloth ||
                index == ResourceIndex.Coin;
        }

        /// <summary>
        /// Counts the enumerated entries whose value is not exactly 0, so negative amounts, gold
        /// and NaN each count: (2 lumber, -1 ore) gives 2.
        /// </summary>
        public int GetNumberOfDifferentResourceTypes()
        {
            var count = 0;
            foreach (var kvp in this)
            {
                if (kvp.Value != 0)
                {
                    count++;
                }
            }
            return count;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Every operator builds a new vector and leaves both operands unchanged; a null operand
        /// throws NullReferenceException when its fields are read.
        /// </summary>
        public static ResourceVector operator +(ResourceVector a, ResourceVector b)
        {
            return new ResourceVector
            {
                lumber = a.lumber + b.lumber,
                brick = a.brick + b.brick,
                wool = a.wool + b.wool,
                grain = a.grain + b.grain,
                ore = a.ore + b.ore,
                paper = a.paper + b.paper,
                cloth = a.cloth + b.cloth,
                coin = a.coin + b.coin,
                gold = a.gold + b.gold,
            };
        }

        public static ResourceVector operator -(ResourceVector a, ResourceVector b)
        {
            return new ResourceVector
            {
                lumber = a.lumber - b.lumber,
                brick = a.brick - b.brick,
                wool = a.wool - b.wool,
                grain = a.grain - b.grain,
                ore = a.ore - b.ore,
                paper = a.paper - b.paper,
                cloth = a.cloth - b.cloth,
                coin = a.coin - b.coin,
                gold = a.gold - b.gold,
            };
        }

        /// <summary>
        /// Component-wise product, not a dot product; combine it with Sum to get a weighted total.
        /// </summary>
        public static ResourceVector operator *(ResourceVector a, ResourceVector b)
        {
            return new ResourceVector
            {
                lumber = a.lumber * b.lumber,
                brick = a.brick * b.brick,
                wool = a.wool * b.wool,
                grain = a.grain * b.grain,
                ore = a.ore * b.ore,
                paper = a.paper * b.paper,
                cloth = a.cloth * b.cloth,
                coin = a.coin * b.coin,
                gold = a.gold * b.gold,
            };
        }

        /// <summary>
        /// Component-wise division follows double rules: a zero divisor component gives infinity,
        /// or NaN when the dividend is also 0, and no exception is thrown.
        /// </summary>
        public static ResourceVector operator /(ResourceVector a, ResourceVector b)
        {
            return new ResourceVector
            {
                lumber = a.lumber / b.lumber,
                brick = a.brick / b.brick,
                wool = a.wool / b.wool,
                grain = a.grain / b.grain,
                ore = a.ore / b.ore,
                paper = a.paper / b.paper,
                cloth = a.cloth / b.cloth,
                coin = a.coin / b.coin,
                gold = a.gold / b.gold,
            };
        }

        /// <summary>
        /// Scales each amount by f; Revenue uses this with 36.
        /// </summary>
        public static ResourceVector operator *(ResourceVector a, double f)
        {
            return new ResourceVector
            {
                lumber = a.lumber * f,
                brick = a.brick * f,
                wool = a.wool * f,
                grain = a.grain * f,
                ore = a.ore * f,
                paper = a.paper * f,
                cloth = a.cloth * f,
                coin = a.coin * f,
                gold = a.gold * f,
            };
        }

        /// <summary>
        /// Dividing by f = 0 yields infinity or NaN per component instead of throwing.
        /// </summary>
        public static ResourceVector operator /(ResourceVector a, double f)
        {
            return new ResourceVector
            {
                lumber = a.lumber / f,
                brick = a.brick / f,
                wool = a.wool / f,
                grain = a.grain / f,
                ore = a.ore / f,
                paper = a.paper / f,
                cloth = a.cloth / f,
                coin = a.coin / f,
                gold = a.gold / f,
            };
        }

        /// <summary>
        /// Lets the scalar appear on either side by forwarding to the vector-first overload.
        /// </summary>
        public static ResourceVector operator *(double f, ResourceVector a)
        {
            return a * f;
        }

        #endregion
    }
}
