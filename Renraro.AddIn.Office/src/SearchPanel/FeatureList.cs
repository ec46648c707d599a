/*
 * Stores search features, each with an ID, a stored Value, a shown Display and a DataType, where
 * two features count as the same when their Values compare equal. FeatureList uses that equality
 * to skip duplicate Values, reorders features by a preferred list of Display names, looks them up
 * by Value and joins them into comma-separated strings.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Renraro.Formatters;
using System.Runtime.Serialization;

namespace Renraro.AddIn.Office.SearchPanel {
    [Serializable]
    public class Feature : IEquatable<Feature> {
        public Feature() {
            ID = -1;
            Value = "";
            Display = "";
            DisplayAlt = "";
            DataType = "";
        }
        public int ID { get; set; }
        public string Value { get; set; }
        public string Display { get; set; }
        /// <summary>
        /// OptionalField lets serialized data written before this field existed still deserialize.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        public string DisplayAlt;
        public string DataType { get; set; }

        #region IEquatable<Feature> Members

        /// <summary>
        /// Only Value is compared, with the culture-aware string CompareTo, so ID and Display are
        /// ignored by Contains and Remove, and a null Value here throws.
        /// </summary>
        public bool Equals(Feature other) {
            return Value.CompareTo(other.Value) == 0;
        }

        #endregion

        public override string ToString() {
            return Display;
        }
    }

    [Serializable]
    public class FeatureList {
        public FeatureList() {
            Features = new List<Feature>();
        }

        public void Add(int featureID, string value, string display, string displayAlt, string dataType) {
            Feature feature = new Feature() { ID = featureID, Value = value, Display = display, DisplayAlt = displayAlt, DataType = dataType };
            if (!Features.Contains(feature)) {
                Features.Add(feature);
            }
        }

        public void Remove(Feature choice) {
            Features.Remove(choice);
        }

        public List<Feature> Features { get; set; }

        /// <summary>
        /// Features whose Display appears in values come first, in that order, and the rest keep
        /// their existing order after them; for example, Displays A, B, C sorted with values C, X,
        /// A become C, A, B.
        /// </summary>
        public void Sort(IEnumerable<string> values) {
            List<Feature> sorted = new List<Feature>();
            foreach (string choice in values) {
                Feature found = Features.Find(f => f.Display == choice);
                if (found != null) {
                    sorted.Add(found);
                }
            }
            foreach (Feature default_feature in Features) {
                if (!sorted.Contains(default_feature)) {
                    sorted.Add(default_feature);
                }
            }
            Features = sorted;
        }

        ///<summary>Finds the feature that matches the passed name.
        ///</summary>
        ///<param name="featureName">what feature are we looking for</param>
        ///<param name="baseName">if featureName=value, use baseName for value
        ///</param>
        public Feature Find(string featureName, string baseName) {
            // The word value in any letter case stands for baseName, and the match is made on
            // Value, not on Display.
            string lookName = featureName;
            if (featureName.ToLower() == "value") {
                lookName = baseName;
            }
            return Features.Find(f => f.Value == lookName);
        }

        /// <summary>
        /// With matchOrder true both sides are ordered by Display before joining, so the same
        /// features held in different orders compare equal.
        /// </summary>
        public bool EqualTo(FeatureList rhs, bool matchOrder) {
            return GetValue(matchOrder) == rhs.GetValue(matchOrder);
        }

        /// <summary>
        /// For example, features with Display B and Value 2, then Display A and Value 1, give 1,2
        /// when true and 2,1 when false.
        /// </summary>
        public string GetValue(bool orderAlphabetically) {
            List<string> values = new List<string>();
            if (orderAlphabetically) {
                foreach (Feature f in Features.OrderBy(f => f.Display)) values.Add(f.Value);
            } else {
                foreach (Feature f in Features) values.Add(f.Value);
            }
            return string.Join(",", values.ToArray());
        }

        public override string ToString() {
            List<string> values = new List<string>();
            if (Features.Count == 0) {
                return "";
            }
            foreach (Feature feature in Features) values.Add(feature.ToString());
            return string.Join(",", values.ToArray());
        }

        /// <summary>
        /// Round-trips the list through Serializer's XML methods to build a separate FeatureList.
        /// </summary>
        public FeatureList DeepCopy() {
            return (FeatureList)Serializer.DeserializeFromXml(Serializer.SerializeToXml(this), typeof(FeatureList));
        }
    }
}
