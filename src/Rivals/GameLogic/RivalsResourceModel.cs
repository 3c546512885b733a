/*
 * Models a signed bundle of card resources. It keeps a count per attribute, where positive values
 * are held or gained and negative values are owed, plus two separate counters, gainAny and payAny,
 * for generic resources. Set, Add and Substract send GenericResource to those counters instead of
 * the dictionary. The + and - operators build new models from a copy of the left operand, so that
 * operand is not changed. The balance and trade checks compare such bundles, and ApplyPayAny turns
 * a generic debt into debts of specific attributes.
 */
using System;
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.GameLogic
{
    [Serializable]
    public class RivalsResourceModel
    {
        /// <summary>
        /// Signed count per attribute; the reads in this class treat an absent key as zero.
        /// </summary>
        private Dictionary<RivalsCardAttribute, int> resources;

        /// <summary>
        /// Generic resources kept apart from the dictionary: Set and Add put non-negative amounts
        /// in gainAny and negative ones in payAny, so one model can gain and owe generics at the
        /// same time.
        /// </summary>
        private int gainAny;
        private int payAny;

        public RivalsResourceModel()
        {
            this.resources = new Dictionary<RivalsCardAttribute, int>();
        }

        /// <summary>
        /// Each entry goes through Set, so a GenericResource key lands in gainAny or payAny rather
        /// than the dictionary.
        /// </summary>
        public RivalsResourceModel(Dictionary<RivalsCardAttribute, int> source)
        {
            this.resources = new Dictionary<RivalsCardAttribute, int>();
            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in source)
            {
                this.Set(kvp.Key, kvp.Value);
            }
        }

        public RivalsResourceModel(RivalsResourceModel resModel)
        {
            // Copying the dictionary means later changes to this model do not reach resModel.
            this.resources = new Dictionary<RivalsCardAttribute, int>(resModel.resources);
            this.gainAny = resModel.gainAny;
            this.payAny = resModel.payAny;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it alter this model.
        /// </summary>
        public Dictionary<RivalsCardAttribute, int> GetResources()
        {
            return this.resources;
        }

        public int GetGainAny()
        {
            return this.gainAny;
        }

        public int GetPayAny()
        {
            return this.payAny;
        }

        /// <summary>
        /// Each pass charges one unit of the attribute with the largest combined count in
        /// sourceResources plus this model, then moves payAny one step toward zero. Example: payAny
        /// -1, source Brick 3 and Wool 2, this Brick -2: the sums are 1 and 2, so Wool drops to -1
        /// here and payAny reaches 0.
        /// </summary>
        public void ApplyPayAny(RivalsResourceModel sourceResources)
        {
            while (this.payAny < 0)
            {
                RivalsCardAttribute highestType = sourceResources.GetHighestResource(this);
                // Leaves payAny still negative when no attribute has a positive combined count.
                if (highestType == RivalsCardAttribute.invalide)
                {
                    UnityEngine.Debug.LogError("RivalsResourceModel.ApplyPayAny - Could not find resource to apply payAny");
                    return;
                }
                else
                {
                    this.Substract(highestType, 1);
                    this.payAny++;
                }
            }
        }

        /// <summary>
        /// Only keys of this model are scanned, each summed with other's count. A tie keeps the key
        /// enumerated first, and invalide is returned when no sum is above zero.
        /// </summary>
        public RivalsCardAttribute GetHighestResource(RivalsResourceModel other)
        {
            RivalsCardAttribute maxAttrib = RivalsCardAttribute.invalide;
            int maxCount = 0;
            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in this.resources)
            {
                int otherCount = 0;
                other.GetResources().TryGetValue(kvp.Key, out otherCount);
                if (kvp.Value + otherCount > maxCount)
                {
                    maxCount = kvp.Value + otherCount;
                    maxAttrib = kvp.Key;
                }
            }
            return maxAttrib;
        }

        public void Add(RivalsCardAttribute attrib, int count)
        {
            // Generic amounts are sorted by sign: a negative count adds to payAny, and zero or
            // positive adds to gainAny.
            if (attrib == RivalsCardAttribute.GenericResource)
            {
                if (count < 0)
                {
                    this.payAny += count;
                }
                else
                {
                    this.gainAny += count;
                }
                return;
            }

            if (this.resources.ContainsKey(attrib))
            {
                this.resources[attrib] += count;
            }
            else
            {
                this.Set(attrib, count);
            }
        }

        public void Substract(RivalsCardAttribute attrib, int count)
        {
            // Generic amounts are refused here, which is why operator - adjusts the generic
            // counters itself.
            if (attrib == RivalsCardAttribute.GenericResource)
            {
                UnityEngine.Debug.LogError("Trying to substract generic resource. This is not implemented. Chewbacca!");
                return;
            }

            if (this.resources.ContainsKey(attrib))
            {
                this.resources[attrib] -= count;
            }
            else
            {
                // An absent attribute starts from zero, so it becomes a debt of count.
                this.Set(attrib, -count);
            }
        }

        public void Set(RivalsCardAttribute attrib, int count)
        {
            // Only the counter picked by the sign is replaced. Set(GenericResource, -1) followed
            // by Set(GenericResource, 1) leaves payAny -1 and gainAny 1.
            if (attrib == RivalsCardAttribute.GenericResource)
            {
                if (count < 0)
                {
                    this.payAny = count;
                }
                else
                {
                    this.gainAny = count;
                }
                return;
            }

            if (this.resources.ContainsKey(attrib))
            {
                this.resources[attrib] = count;
            }
            else
            {
                this.resources.Add(attrib, count);
            }
        }

        /// <summary>
        /// Net sum of every dictionary value and both generic counters, so surpluses and debts
        /// cancel out.
        /// </summary>
        public int GetTotal()
        {
            int result = 0;
            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in this.resources)
            {
                result += kvp.Value;
            }
            result += this.payAny + this.gainAny;
            return result;
        }

        /// <summary>
        /// Sums only debts, meaning negative dictionary values plus payAny; gainAny and positive
        /// entries are ignored.
        /// </summary>
        public int GetTotalCost()
        {
            int result = 0;
            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in this.resources)
            {
                if (kvp.Value < 0)
                {
                    result += kvp.Value;
                }
            }
            result += this.payAny;
            return result;
        }

        /// <summary>
        /// Generic gains must cover all specific debts: gainAny plus payAny minus the total size of
        /// the negative entries must be at least zero. Positive specific counts do not help. For
        /// example, Brick 2 and Grain -1 with no generics gives -1, so the result is false.
        /// </summary>
        public bool HasPositiveBalance()
        {
            int ownedResourcesTypesCount = 0;
            int balance = this.gainAny + this.payAny;
            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in this.resources)
            {
                if (kvp.Value < 0)
                {
                    ownedResourcesTypesCount -= kvp.Value;
                }
            }
            balance = balance - ownedResourcesTypesCount;
            return balance >= 0;
        }

        /// <summary>
        /// Two checks must pass. This bundle's net total plus model's debts must not go below zero,
        /// and for each attribute in model, the two counts added together must not be negative.
        /// </summary>
        public bool AbleToTrade(RivalsResourceModel model)
        {
            if (this.GetTotal() + model.GetTotalCost() < 0)
            {
                return false;
            }
            // check if all resources for paying are ok. and we got the minimum types necessary 
            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in model.resources)
            {
                // not having the needed resource
                if (kvp.Value + (this.resources.ContainsKey(kvp.Key) ? this.resources[kvp.Key] : 0) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        //Can trading with this model provide missing resources for principality
        public bool ProvidesMissingResources(RivalsResourceModel model)
        {
            // Any generic gain can fill a gap.
            if (model.gainAny > 0)
            {
                return true;
            }

            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in model.resources)
            {
                // A specific match needs this model to owe the attribute and model to give it.
                if (this.resources.ContainsKey(kvp.Key) && kvp.Value > 0 && this.resources[kvp.Key] < 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sample run: principality minus cost leaves Brick 2, Lumber 0, Wool 1, Gold 3 and Grain
        /// -1, which gives a balance check of 0 - 1 = -1.
        /// </summary>
        public static void Test()
        {
            RivalsResourceModel principality = new RivalsResourceModel();
            principality.Set(RivalsCardAttribute.Brick, 3);
            principality.Set(RivalsCardAttribute.Lumber, 1);
            principality.Set(RivalsCardAttribute.Wool, 2);
            principality.Set(RivalsCardAttribute.Gold, 3);

            RivalsResourceModel cost = new RivalsResourceModel();
            cost.Set(RivalsCardAttribute.Brick, 1);
            cost.Set(RivalsCardAttribute.Lumber, 1);
            cost.Set(RivalsCardAttribute.Wool, 1);
            cost.Set(RivalsCardAttribute.Grain, 1);

            RivalsResourceModel bank = new RivalsResourceModel();
            bank.Set(RivalsCardAttribute.Brick, -2);
            bank.Set(RivalsCardAttribute.GenericResource, 1);

            RivalsResourceModel merchant = new RivalsResourceModel();
            merchant.Set(RivalsCardAttribute.Grain, -2);
            merchant.Set(RivalsCardAttribute.GenericResource, 1);

            RivalsResourceModel merchantMandatory = new RivalsResourceModel();
            merchantMandatory.Set(RivalsCardAttribute.GenericResource, -1);
            merchantMandatory.Set(RivalsCardAttribute.GenericResource, 1);

            RivalsResourceModel balance = principality - cost;

            // this is not really accurate, it's simple but not optimal
            if (!balance.HasPositiveBalance())
            {
                // first see if merchant could provide what we need
                if (balance.AbleToTrade(merchant) && balance.ProvidesMissingResources(merchant))
                {
                    balance += merchant;
                }
                // The merchant failed the check above because its Grain -2 plus the balance's
                // Grain -1 is negative. The bank passes (total 5 - 2 >= 0, Brick 2 - 2 = 0) and
                // leaves Brick 0 with gainAny 1, so the next check gives 1 - 1 = 0, which is true.
                if (balance.AbleToTrade(bank))
                {
                    balance += bank;
                }

                if (balance.HasPositiveBalance())
                {
                        // that's fine.
                }
            }

            // Combines to Brick -2, gainAny 2 and payAny -1.
            RivalsResourceModel merchantResult = bank + merchantMandatory;
        }

        public static RivalsResourceModel operator +(RivalsResourceModel resOne, RivalsResourceModel resTwo)
        {

            // Works on a copy of resOne. The entries of resTwo go through Add, and its generic
            // counters are summed directly.
            RivalsResourceModel result = new RivalsResourceModel(resOne);

            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in resTwo.resources)
            {
                result.Add(kvp.Key, kvp.Value);
            }
            result.gainAny += resTwo.gainAny;
            result.payAny += resTwo.payAny;

            return result;
        }

        public static RivalsResourceModel operator -(RivalsResourceModel resOne, RivalsResourceModel resTwo)
        {
            RivalsResourceModel result = new RivalsResourceModel(resOne);

            foreach (KeyValuePair<RivalsCardAttribute, int> kvp in resTwo.resources)
            {
                result.Substract(kvp.Key, kvp.Value);
            }
            // The generic counters cross over so each keeps its sign. Removing a debt (negative
            // payAny) raises gainAny, and removing a gain lowers payAny; for example, subtracting
            // gainAny 1 gives payAny -1.
            result.gainAny -= resTwo.payAny;
            result.payAny -= resTwo.gainAny;

            return result;
        }
    }
}
