/*
 * Decides which supplier-item commands each kind of sender may issue and whether a command acts on
 * items or on values, with membership checks over those lists. It also models items that hold
 * features, where each feature holds language strings. ItemElement and FeatureElement each read
 * themselves from XML and write the same shape back, so a parsed element can be written out and
 * parsed again. Both compare by id plus content, with child order ignored. Both copy their
 * children on construction and on Clone, so two instances never share a list.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Renraro.Utils;
using System.Collections.Generic;

namespace Renraro.SupplierItemCommand
{
    /// <summary>
    /// The commands are split two ways: who may send them (organization user or Renraro owner) and
    /// what they touch (items or values). Each listed command sits in exactly one list of each
    /// split, and SubmitItem is the only organization-user command.
    /// </summary>
    public static class Constants
    {
        public static string RootName = "SupplierItemCommand";
        /// <summary>
        /// Command, which vendors can use to add items to renraro.
        /// </summary>
        public static List<SupplierItemCommandEnum> OrganizationUserCommands { get; private set; } = new List<SupplierItemCommandEnum>
        {
            SupplierItemCommandEnum.SubmitItem,
        };
        /// <summary>
        /// Commands that only the Renraro-side can use
        /// </summary>
        public static List<SupplierItemCommandEnum> RenraroOwnerCommands { get; private set; } = new List<SupplierItemCommandEnum>
        {
            SupplierItemCommandEnum.AcceptItem,
            SupplierItemCommandEnum.RejectItem,
            SupplierItemCommandEnum.LockItem,
            SupplierItemCommandEnum.UnlockItem,
            SupplierItemCommandEnum.AcceptValues,
            SupplierItemCommandEnum.RejectValues,
            SupplierItemCommandEnum.IgnoreValues,
            SupplierItemCommandEnum.ReopenValues,
        };
        /// <summary>
        /// Commands affecting the items (new item entities or accepting/rejecting current master data item)
        /// </summary>
        public static List<SupplierItemCommandEnum> ItemsCommands { get; private set; } = new List<SupplierItemCommandEnum>
        {
            SupplierItemCommandEnum.SubmitItem,
            SupplierItemCommandEnum.AcceptItem,
            SupplierItemCommandEnum.RejectItem,
            SupplierItemCommandEnum.LockItem,
            SupplierItemCommandEnum.UnlockItem,
        };
        /// <summary>
        /// Commands affecting the values
        /// </summary>
        public static List<SupplierItemCommandEnum> ValuesCommands { get; private set; } = new List<SupplierItemCommandEnum>
        {
            SupplierItemCommandEnum.AcceptValues,
            SupplierItemCommandEnum.RejectValues,
            SupplierItemCommandEnum.IgnoreValues,
            SupplierItemCommandEnum.ReopenValues,
        };

        /// <summary>
        /// Each check is a linear Contains over its list, so the answer reflects the list's
        /// contents at call time. An enum value placed in no list gets false from all four checks.
        /// Example: SubmitItem is true for IsOrganizationUserCommand and IsItemsCommand, and false
        /// for the other two.
        /// </summary>
        public static bool IsRenraroOwnerCommand(SupplierItemCommandEnum command)
        {
            bool toReturn = RenraroOwnerCommands.Contains(command);
            return toReturn;
        }
        public static bool IsOrganizationUserCommand(SupplierItemCommandEnum command)
        {
            bool toReturn = OrganizationUserCommands.Contains(command);
            return toReturn;
        }
        public static bool IsItemsCommand(SupplierItemCommandEnum command)
        {
            bool toReturn = ItemsCommands.Contains(command);
            return toReturn;
        }
        public static bool IsValuesCommand(SupplierItemCommandEnum command)
        {
            bool toReturn = ValuesCommands.Contains(command);
            return toReturn;
        }
    }

    public class FeatureElement : ICloneable, IEquatable<FeatureElement>, IEnumerable<string>
    {
        /// <summary>
        /// Feature key as given, either a name or a decimal id string; Equals compares it with
        /// ordinal string equality.
        /// </summary>
        public readonly string NameOrId;
        /// <summary>
        /// Languages in stored order; only the constructors fill this, so the content is fixed
        /// after construction.
        /// </summary>
        private readonly List<string> languages;

        public FeatureElement(string nameOrId, IEnumerable<string> languages)
        {
            NameOrId = nameOrId;
            // Copies the caller's sequence so later changes to it do not reach this instance; null
            // becomes an empty list.
            this.languages = languages != null ? new List<string>(languages) : new List<string>();
        }
        /// <summary>
        /// The id is formatted as text, so 42 becomes "42" and compares equal to a feature built
        /// from the string "42".
        /// </summary>
        public FeatureElement(int id, List<string> languages)
            : this(string.Format("{0}", id), languages)
        {

        }
        public FeatureElement(XElement featureElement)
        {
            var idElement = featureElement.Element("Id");
            // An Id child that is missing or has empty text is rejected with ArgumentException
            // before anything is stored.
            if (idElement == null || string.IsNullOrEmpty(idElement.Value))
            {
                throw new ArgumentException("Feature element must have a non-empty Id-Element");
            }
            NameOrId = idElement.Value;
            var languagesEle = featureElement.Elements("Languages");
            // Collects the Language children of every Languages child in document order; with no
            // Languages child the result is an empty list, not null.
            var lanEles = languagesEle != null ? languagesEle.Elements("Language") : null;
            languages = lanEles != null ? lanEles.Select(le => le.Value).ToList() : new List<string>();
        }
        public XElement AsXElement()
        {
            // Writes the shape that the XElement constructor reads; the Languages element is
            // always emitted, and it is empty when there are no languages.
            XElement ele = new XElement("Feature"
                        , new XElement("Id", NameOrId)
                        , new XElement("Languages", this.Select(l => new XElement("Language", l))));
            return ele;
        }
        public override string ToString()
        {
            // Example: id "7" with languages en and de gives "Id: 7 - en, de".
            string toReturn = "Id: " + NameOrId + " - " + string.Join(", ", this);
            return toReturn;
        }
        public object Clone()
        {
            // The constructor copies the language list, so the clone shares no list with this
            // instance.
            FeatureElement toReturn = new FeatureElement(NameOrId, languages);
            return toReturn;
        }
        public FeatureElement CloneAsFeatureAndLanguagesDesignator()
        {
            var toReturn = this.Clone() as FeatureElement;
            return toReturn;
        }
        public bool Equals(FeatureElement other)
        {
            // Languages compare as sorted sequences, so order is ignored but duplicates count:
            // [en, de] equals [de, en], while [en, en] does not equal [en].
            bool toReturn = NameOrId == other.NameOrId
                && this.OrderBy(l => l).SequenceEqual(other.OrderBy(l => l));
            return (toReturn);
        }
        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            FeatureElement v = other as FeatureElement;
            var toReturn = v != null && Equals(v);
            return toReturn;
        }
        public override int GetHashCode()
        {
            // Hashes NameOrId first, then each language in stored order, and folds the list with
            // HashUtil.GetHashCodeForIEnumerable.
            var l = new List<int>();
            l.Add(NameOrId.GetHashCode());
            l.AddRange(this.Select(fl => fl.GetHashCode()));
            int toReturn = HashUtil.GetHashCodeForIEnumerable(l);
            return toReturn;
        }
        public IEnumerator<string> GetEnumerator()
        {
            // Both enumerators walk the private list in stored order, so foreach and LINQ over
            // this object see the same languages.
            var toReturn = languages.GetEnumerator();
            return toReturn;
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            var toReturn = languages.GetEnumerator();
            return toReturn;
        }
    }

    public class ItemElement : ICloneable, IEquatable<ItemElement>, IEnumerable<FeatureElement>
    {
        public readonly int Id;
        private readonly List<FeatureElement> featureElements;

        public ItemElement(int itemId, IEnumerable<FeatureElement> featureElements = null)
        {
            this.Id = itemId;
            // Each incoming feature is cloned, so the item owns its features outright; null gives
            // an empty feature list.
            this.featureElements = featureElements != null ? featureElements.Select(fl => fl.CloneAsFeatureAndLanguagesDesignator()).ToList() : new List<FeatureElement>();
        }
        public ItemElement(XElement itemElement)
        {
            var idEle = itemElement.Element("Id");
            if (idEle == null)
            {
                throw new ArgumentException("Item-element must have an Id-Element");
            }
            // Any conversion failure, such as empty text, letters or a value beyond the Int32
            // range, is rethrown as ArgumentException without the original exception.
            try
            {
                Id = Convert.ToInt32(idEle.Value);
            }
            catch
            {
                throw new ArgumentException("Id-element on Item is either not supplied or not a valid integer");
            }
            var featuresEle = itemElement.Element("Features");
            // Only the first Features child is read. Each Feature in it is parsed by
            // FeatureElement, which throws ArgumentException on an empty Id. No Features child
            // means no features.
            featureElements = featuresEle != null
                                 ? featuresEle.Elements("Feature").Select(i => new FeatureElement(i)).ToList()
                                 : new List<FeatureElement>();
        }
        public XElement AsXElement()
        {
            // The Features element is left out when there are no features, because XElement
            // ignores null content. The reader treats a missing Features element as an empty list,
            // so an item with id 5 and no features reads back the same.
            var element = new XElement("Item"
                                , new XElement("Id", Id)
                                , featureElements.Count > 0
                                    ? new XElement("Features", this.Select(fl => fl.AsXElement()))
                                    : null);
            return element;
        }
        public override string ToString()
        {
            string toReturn = string.Format("Id: {0}, Features: {1}", Id, (featureElements != null ? string.Join(", ", featureElements) : "(null)"));
            return toReturn;
        }
        public object Clone()
        {
            // The constructor clones each feature, so this is a deep copy.
            ItemElement toReturn = new ItemElement(Id, featureElements);
            return toReturn;
        }
        public ItemElement CloneAsItemElement()
        {
            var toReturn = this.Clone() as ItemElement;
            return toReturn;
        }
        public bool Equals(ItemElement other)
        {
            // Features are sorted by NameOrId and then compared with FeatureElement equality, so
            // feature order is ignored. OrderBy is stable, so features that share a NameOrId keep
            // their stored order, and for those features order still matters.
            bool toReturn = Id == other.Id
                && this.OrderBy(fl => fl.NameOrId).SequenceEqual(other.OrderBy(fl => fl.NameOrId));
            return (toReturn);
        }
        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            ItemElement v = other as ItemElement;
            bool toReturn = v != null && Equals(v);
            return toReturn;
        }
        public override int GetHashCode()
        {
            var l = new List<int>();
            l.Add(Id);
            // As in FeatureElement, hashes the id and then each feature in stored order.
            l.AddRange(this.Select(fl => fl.GetHashCode()));
            int toReturn = HashUtil.GetHashCodeForIEnumerable(l);
            return toReturn;
        }
        public IEnumerator<FeatureElement> GetEnumerator()
        {
            var toReturn = featureElements.GetEnumerator();
            return toReturn;
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            var toReturn = featureElements.GetEnumerator();
            return toReturn;
        }
    }
}
