/*
 * Parses a promotion feature from GameSparks data, with its dates, value, type, permanence and
 * duration. It also builds a promotion's feature list from the entries under a key.
 */
using GameSparks.Core;
using System.Collections.Generic;
using System;

namespace Common.Promotion
{
	public class PromotionFeature
	{
		public string FeatureID { get; private set; }
		public DateTime DateStart { get; private set; }
		public DateTime DateEnd { get; private set; }

		public int Duration {get; private set;}
		public bool IsPermanent {get; private set;}

		public string ValueString { get; private set; }
		public PromotionFeatureTypes FeatureType { get; private set; }

		public static PromotionFeature CreateFeatureFromGSData (GSData featureData)
		{
			PromotionFeature feature = new PromotionFeature();

			feature.FeatureID = featureData.GetString("readableID");
			feature.DateStart = Promotion.GetDataTimeFromServerString(featureData.GetString("dateStart"));
			feature.DateEnd = Promotion.GetDataTimeFromServerString(featureData.GetString("dateEnd"));

			feature.ValueString = featureData.GetString("value");

			string featureTypeString = featureData.GetString("valueType");
			// Enum.Parse is case-sensitive here. It throws ArgumentException for an unknown name
			// and ArgumentNullException for a null string.
			feature.FeatureType = (PromotionFeatureTypes)Enum.Parse(typeof(PromotionFeatureTypes), featureTypeString);

			bool? isPermanent = featureData.GetBoolean("isPermanent");
			// Missing values default to not permanent and a duration of 0.
			feature.IsPermanent = isPermanent.HasValue? isPermanent.Value : false;

			int? duration = featureData.GetInt("duration");
			feature.Duration = duration.HasValue? duration.Value : 0;
			return feature;
		}

		public static List<PromotionFeature> CreateFeatureListFromGSData (GSData data, string key = "features")
		{
			List<PromotionFeature> ret = new List<PromotionFeature>();
			if(data.ContainsKey(key))
			{
				List<GSData> feats = data.GetGSDataList(key);
				foreach (GSData feat in feats)
				{
					PromotionFeature feature;
					try
					{
						feature = PromotionFeature.CreateFeatureFromGSData (feat);
					}
					catch (ArgumentException)
					{
						continue;
					}
					ret.Add (feature);
				}
			}
			return ret;
		}
	}
}
