/*
 * Keeps named feature selections ("sets") and a list of them with one working copy in Current.
 * Sets compare equal by Name only, and Add replaces a set of the same name, so the list holds one
 * set per name. ActivateSet loads a deep copy of a stored set into Current. HasChanges compares
 * Current with its stored set or with an empty default. AcceptChanges stores a copy of Current and
 * RejectChanges reloads it. Current is excluded from XML serialization.
 */
using Renraro.Formatters;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Renraro.AddIn.Office.SearchPanel {

    [Serializable]
    public class Set : IEquatable<Set> {
        public Set() {
            Features = new FeatureList();
            Name = "";
        }
        public string Name { get; set; }
        public FeatureList Features { get; set; }
        /// <summary>
        /// Only names take part in equality, and a null name counts as empty. This makes the
        /// Contains, Remove and IndexOf calls in SetList match by name.
        /// </summary>
        public bool Equals(Set other) {
            return (this.Name ?? "").CompareTo(other.Name ?? "") == 0;
        }
        public override string ToString() {
            return "Name:" + Name + "; Features:" + Features.ToString();
        }
        public override int GetHashCode() {
            var s = Name + Features.GetValue(true);
            return s.GetHashCode();
        }
        /// <summary>
        /// Round-trips through XML so the copy shares no FeatureList with the source.
        /// </summary>
        public Set DeepCopy() {
            return (Set)Serializer.DeserializeFromXml(Serializer.SerializeToXml(this), typeof(Set));
        }
    }

    [Serializable]
    public class SetList {
        public SetList() {
            Sets = new List<Set>();
            Current = new Set();
        }
        /// <summary>
        /// Stores a deep copy, so later edits to the argument do not reach the list. A set with the
        /// same name is removed first and the copy is appended at the end.
        /// </summary>
        public void Add(Set set) {
            var copy = set.DeepCopy();
            if (Sets.Contains(copy)) {
                Sets.Remove(copy);
            }
            Sets.Add(copy);
        }
        public void Remove(Set set) {
            Sets.Remove(set);
        }
        /// <summary>
        /// A Current with an empty name never counts as changed. For a name not yet stored, any
        /// selection that differs from a new empty set counts as a change.
        /// </summary>
        public bool HasChanges() {
            if (Current.Name == "") {
                return false;
            } else {
                var current = Sets.IndexOf(Current);
                if (current < 0) {
                    var def = new Set() { Name = Current.Name };
                    return !Current.Features.EqualTo(def.Features, false); // added a new set, but no selections => no change from default.
                } else
                    return !Current.Features.EqualTo(Sets[current].Features, false); // changed feature selections, while editing stored set.
            }
        }
        public void AcceptChanges() {
            if (Current != null) {
                Add(Current);
            }
        }
        public void RejectChanges() {
            if (Sets.IndexOf(Current) < 0) {
                Current = new Set() { Name = Current.Name };
            } else
                ActivateSet(Current.Name);
        }
        /// <summary>
        /// For an unknown name, the current selections are copied under that name and stored at
        /// once, so the name exists in Sets afterwards.
        /// </summary>
        public void ActivateSet(string setName) {
            var current = new Set() { Name = setName };
            var curentIndex = Sets.IndexOf(current);
            if (curentIndex > -1) {
                Current = Sets[curentIndex].DeepCopy();
            } else {
                Current = Current.DeepCopy();
                Current.Name = setName;
                AcceptChanges();
            }
        }
        public List<Set> Sets { get; set; }
        [XmlIgnore]
        public Set Current { get; set; }
    }
}
