/*
 * Holds one promotion read from GameSparks GSData: its id, texts, start and end dates, an optional
 * value, an image URL and its features. The parsing here doesn't fill Sprite or unlockedExpansion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using Common.Net;

namespace Common.Promotion
{
	public class Promotion 
	{
		public string PromotionID { get; private set; }
		public string Name { get; private set; }
		public string Description { get; private set; }

		public DateTime DateStart { get; private set; }
		public DateTime DateEnd { get; private set; }

		public string Value { get; private set; }
		public string ValueType {get; private set;}

		public string SpriteUrl { get; private set; }
		public Sprite Sprite { get; set; }

		public ExpansionsEnum unlockedExpansion;
		public List<PromotionFeature> Features { get; private set; }

		public static DateTime GetDataTimeFromServerString(string serverTimeString)
		{
			// DateTime.Parse uses the current culture. It throws ArgumentNullException on null and
			// FormatException on text it can't read, so a missing or malformed date stops the
			// whole parse.
			return DateTime.Parse(serverTimeString);
		}

		public static Promotion CreateFromGSData(GSData promotion)
		{
			if(promotion != null)
            {
			    Promotion promo = new Promotion();
			    promo.PromotionID = promotion.GetString("promotionId");
			    promo.Description = promotion.GetString("description");
			    promo.Name = promotion.GetString("name");

			    promo.DateStart = GetDataTimeFromServerString(promotion.GetString("dateStart"));
			    promo.DateEnd = GetDataTimeFromServerString(promotion.GetString("dateEnd"));

			    // Value and ValueType are taken only as a pair; if either key is missing, both
			    // stay null.
			    if (promotion.ContainsKey("valueType") && promotion.ContainsKey("value"))
			    {
				    promo.Value = promotion.GetString("value");
				    promo.ValueType = promotion.GetString("valueType");
			    }

			    if (promotion.ContainsKey("imageUrl"))
			    {
				    promo.SpriteUrl = promotion.GetString("imageUrl");
			    }
			    promo.Features = PromotionFeature.CreateFeatureListFromGSData(promotion, "features");
			    return promo;
            }
            return null;
		}

		public static List<Promotion> CreateListFromGSData (GSData data, string key = "activePromotions")
		{
			// Entries are added as they are returned, and a missing key yields an empty list.
			List<Promotion> ret = new List<Promotion>();
			if(data.ContainsKey(key))
			{
				List<GSData> promos = data.GetGSDataList(key);
				foreach (GSData promo in promos)
				{
					Promotion promotion = Promotion.CreateFromGSData(promo);
					ret.Add (promotion);
				}
			}
			return ret;
		}
	}
}
