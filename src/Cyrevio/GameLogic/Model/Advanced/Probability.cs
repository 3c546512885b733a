/*
 * Models dice income as probabilities over resource vectors. ResourceDistribution keeps, for each
 * number chip row, the resources a roll of that number yields. It can add more vectors into a row,
 * merge tables, and derive per-resource expectation, variance and deviation.
 * ToProbabilityDistribution turns such a table into a ProbabilityDistribution, which maps outcome
 * vectors to probabilities. Convolution and SelfConvolution combine independent rolls by adding
 * outcomes and multiplying probabilities, and ProbabilityOfContains sums the chance that an
 * outcome covers a given vector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyrevio.GameLogic.Model.Advanced
{
    /// <summary>
    /// Represents discrete random event and a probability.
    /// In AI such events aren't well represented generally, and failure usually involves a lot of looping,
    /// the result is worse accuracy and worse computation.
    /// Distributions can be easiely combine if they're independent by convolution
    /// </summary>
    public class ProbabilityDistribution
    {
        /// <summary>
        /// Maps each outcome vector to its probability. Outcomes that compare equal as keys share
        /// one entry, because AddEvent adds into it.
        /// </summary>
        public Dictionary<ResourceVector, double> events = new Dictionary<ResourceVector, double>();

        public ProbabilityDistribution() { }

        /// <summary>
        /// Returns the Zero vector with probability 1. Convolving any distribution with it returns
        /// the same events, so it is the starting value of SelfConvolution.
        /// </summary>
        public static ProbabilityDistribution CreateNeutral()
        {
            ProbabilityDistribution result = new ProbabilityDistribution();
            result.AddEvent(ResourceVector.Zero, 1.0);
            return result;
        }

        public void AddEvent(ResourceVector value, double prob)
        {
            double found;
            // A new outcome starts from 0, so repeated adds of the same vector sum: adding Zero
            // with 0.5 twice leaves Zero at 1.0.
            if(!events.TryGetValue(value, out found))
            {
                found = 0.0;
            }
            events[value] = found + prob;
        }
      
        /// <summary>
        /// Convolute the specified other by addition of the two sources
        /// </summary>
        /// <param name="other">Other.</param>
        public ProbabilityDistribution Convolution(ProbabilityDistribution other)
        {
            // Every pair of events is combined, so the result has at most the product of both
            // event counts, and fewer when sums coincide. Example: {nothing 0.5, 1 unit 0.5} with
            // itself gives nothing 0.25, 1 unit 0.5, 2 units 0.25.
            var result = new ProbabilityDistribution();

            foreach (KeyValuePair<ResourceVector, double> mine in this.events)
            {
                foreach (KeyValuePair<ResourceVector, double> theirs in other.events)
                {
                    // the convolution is defined by adding all mine times all theirs events
                    result.AddEvent(mine.Key + theirs.Key, mine.Value * theirs.Value);
                }
            }
            // Neither input is changed, and a new distribution is built.
            return result;
        }

        public double ProbabilityOfContains(ResourceVector vec)
        {
            double result = 0.0;

            foreach (var pair in this.events)
            {
                // Sums the probabilities of every event for which Contains(vec) holds; with no
                // such event the result is 0.
                if (pair.Key.Contains(vec))
                {
                    result += pair.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Self the convolution.
        /// The probability when doing the same dice roll n times.
        /// </summary>
        /// <returns>The convolution.</returns>
        /// <param name="n">The number to convolute on to itself</param>
        internal ProbabilityDistribution SelfConvolution(int n)
        {
            // Starting from the neutral distribution makes n = 0, or any negative n, return
            // certainty of Zero, and n = 1 return this distribution's events.
            var result = CreateNeutral();
            for (int i = 0; i < n; i++)
            {
                // Each pass adds one more roll, so the number of outcomes can grow with n.
                result = result.Convolution(this);
            }
            return result;
        }

        public ResourceVector Expected
        {
            get
            {
                ResourceVector result = new ResourceVector();
                // Probability-weighted sum of the outcomes; it equals the mean only when the
                // probabilities total 1.
                foreach (var pair in this.events)
                {
                    result += pair.Key * pair.Value;
                }
                return result;
            }
        } 
    }


    /// <summary>
    /// The probability table from rolling two dice to recieving resources (for all of your own buildings)
    /// </summary>
    public class ResourceDistribution
    {
        /// <summary>
        /// 2 is a row of (0): 0 0 0 0, 
        /// the resouces of all of your own buildings when rolling <2,0>
        /// and so on
        /// </summary>
        ResourceVector[] table = new ResourceVector[11];

        /// <summary>
        /// Rows start null, meaning nothing on that number; readers either treat null as Zero or
        /// skip it.
        /// </summary>
        public ResourceDistribution() { }

        public ResourceDistribution(ValueChipTypes numberChip, ResourceIndex resourceIndex)
        {
            // Sets a single unit of one resource on the row of the given chip.
            table[(int)NumberChipRules.ToIndex(numberChip)] = new ResourceVector(resourceIndex, 1.0);
        }

        public void ForEachRow(Action<ValueChipTypes, ResourceVector> f)
        {
            // Only numbers in ResourceChipList are visited, and null rows are skipped, so f sees
            // only numbers that carry a vector.
            foreach (var number in NumberChipRules.ResourceChipList)
            {
                int tableRow = (int)NumberChipRules.ToIndex(number);
                ResourceVector resourceVector = table[tableRow];

                if (resourceVector != null)
                {
                    f(number, resourceVector);
                }
            }
        }

        public ResourceVector GetRow(ValueChipTypes numberChip)
        {
            // Zero and Undefined chips are answered with Zero before ToIndex is called.
            if (numberChip == ValueChipTypes.Zero || numberChip == ValueChipTypes.Undefined)
            {
                return ResourceVector.Zero;
            }

            // An empty row also reads as Zero.
            return table[(int)NumberChipRules.ToIndex(numberChip)] ?? ResourceVector.Zero;
        }

        public ProbabilityDistribution ToProbabilityDistribution()
        {
            ProbabilityDistribution result = new ProbabilityDistribution();

            foreach (var weight in NumberChipRules.ResourceChipList)
            {
                int tableRow = (int)NumberChipRules.ToIndex(weight);
                ResourceVector vector = table[tableRow] ?? ResourceVector.Zero;

                // Each chip adds its own probability, and AddEvent merges rows that are null or
                // equal into one event.
                result.AddEvent(vector, NumberChipRules.Probability(weight));
            }
            // An extra 1/6 is placed on the Zero outcome, on top of the chip probabilities.
            result.AddEvent(ResourceVector.Zero, 1.0 / 6.0);

            return result;
        }

        /// <summary>
        /// Probability that on next roll of the dice, you will have exactly the resource
        /// </summary>
        /// <returns>The probability.</returns>
        /// <param name="resource">Resource.</param>
        /// <param name="amount">Amount.</param>
        public double Probability(ResourceIndex resource, int amount)
        {
            double prob = 0.0;
            foreach (var value in NumberChipRules.ResourceChipList)
            {
                int tableRow = (int)NumberChipRules.ToIndex(value);
                ResourceVector resourceVector = table[tableRow];

                // Only exact matches count and null rows are skipped, so amount 0 counts rows that
                // exist but hold none of this resource, not numbers with no row.
                if (resourceVector != null && resourceVector[resource] == amount)
                {
                    prob += NumberChipRules.Probability(value);
                }
            }

            return prob;
        }

        public void AddVector(ValueChipTypes numberChip, ResourceVector newVector)
        {
            int tableRow = (int)NumberChipRules.ToIndex(numberChip);

            // The row is created first so that += has a vector to add to.
            if (table[tableRow] == null)
            {
                table[tableRow] = new ResourceVector();
            }

            table[tableRow] += newVector;
        }

        public ResourceDistribution Copy()
        {
            ResourceDistribution result = new ResourceDistribution();
            foreach (var weight in NumberChipRules.ResourceChipList)
            {
                int tableRow = (int)NumberChipRules.ToIndex(weight);
                if (this.table[tableRow] != null)
                {
                    // Each non-null row is copied with Copy; null rows stay null in the copy.
                    result.table[tableRow] = this.table[tableRow].Copy();
                }
            }
            return result;
        }

        public void Combine(ResourceDistribution other)
        {
            // Adds the other table into this one row by row; only this table changes, and rows
            // that are null in other are left as they are.
            foreach (var weight in NumberChipRules.ResourceChipList)
            {
                int tableRow = (int)NumberChipRules.ToIndex(weight);
                if (other.table[tableRow] != null)
                {
                    if (this.table[tableRow] == null)
                    {
                        this.table[tableRow] = new ResourceVector();
                    }

                    this.table[tableRow] += other.table[tableRow];
                }
            }
        }

        public ResourceVector Expected
        {
            get
            {
                ResourceVector result = new ResourceVector();
                foreach (var weight in NumberChipRules.ResourceChipList)
                {
                    int tableRow = (int)NumberChipRules.ToIndex(weight);
                    if (table[tableRow] != null)
                    {
                        double abundance = NumberChipRules.Probability(weight);
                        // Example: a row with 2 units on a chip of probability 1/9 adds 2/9 to
                        // that resource's expectation.
                        result += table[tableRow] * abundance;
                    }
                }
                return result;
            }
        } // vector that reflects the overall expectation for all resources given the table

        public ResourceVector Variance
        {
            get
            {
                /// E[X2] - E[X]^2
                ResourceVector expectation = new ResourceVector();
                ResourceVector expectedSquares = new ResourceVector();


                foreach (var weight in NumberChipRules.ResourceChipList)
                {
                    int tableRow = (int)NumberChipRules.ToIndex(weight);
                    // Null rows add nothing to either sum, which counts them as zero income.
                    if (table[tableRow] != null)
                    {
                        double abundance = NumberChipRules.Probability(weight);
                        expectation += table[tableRow] * abundance;
                        // Squares are weighted by the same chip probability, giving each resource
                        // its own expected square.
                        expectedSquares += table[tableRow].Squared * abundance;
                    }
                }

                return expectedSquares - expectation.Squared;
            }
        }

        public ResourceVector Deviation
        {
            get
            {
                // Derived from Variance on every read, so it always reflects the current table.
                return Variance.Rooted;
            }
        }

        public ResourceVector Revenue
        {
            get
            {
                // Revenue is taken from the expected vector over all chips, not from any single
                // row.
                return Expected.Revenue;
            }
        }
    }

}
