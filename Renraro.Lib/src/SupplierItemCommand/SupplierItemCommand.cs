using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Model;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Utils;

namespace Renraro.SupplierItemCommand {

/// <summary>
/// <para>Class representing the contents of a supplier item command</para>
/// </summary>
public class SupplierItemCommand : ICloneable, IEquatable<SupplierItemCommand>, IEnumerable<ItemElement> {

    private readonly Dictionary<int, ItemElement> itemElementDictionary;
    public SupplierItemCommandEnum Command { get; }
    public int? SupplierId { get; }
    public LockedItemHandling LockedItemHandling { get; }
    /// <summary>
    /// This construct is used by the Importer
    /// </summary>
    /// <param name="command"></param>
    /// <param name="supplierId"></param>
    /// <param name="itemElements">Copied, cloned as items in the collection are immutable</param>
    public SupplierItemCommand(SupplierItemCommandEnum command, int? supplierId, IEnumerable<ItemElement> itemElements,
      LockedItemHandling? lockedItemHandling = null) {
      Command = command;
      SupplierId = supplierId;
      // A null sequence gives an empty command. Each element is stored as a clone, keyed by its
      // Id. Two elements with the same Id make ToDictionary throw ArgumentException.
      itemElementDictionary = (itemElements != null) ? itemElements.ToDictionary(ie => ie.Id, ie => ie.CloneAsItemElement()) :
                              new Dictionary<int, ItemElement>();
      // When no handling is passed, the shared default is used, so callers can leave the argument
      // out.
      LockedItemHandling = lockedItemHandling ?? SupplierItemCommandOptionDefaults.LockedItemHandling;
    }

    public override string ToString() {
      return ToXDocument().ToString();
    }

    /// <param name="itemElements">Will be cloned, so immutable</param>
    public SupplierItemCommand(SupplierItemCommandEnum command, int? supplierId, Dictionary<int, ItemElement> itemElements,
       LockedItemHandling? lockedItemHandling = null)
      : this(command, supplierId, itemElements.Values.ToList(), lockedItemHandling) {
    }

    /// <summary>
    /// Each id becomes an ItemElement with null as its second argument. A repeated id throws, just
    /// as a repeated element does.
    /// </summary>
    public SupplierItemCommand(SupplierItemCommandEnum command, int? supplierId, List<int> ids,
          LockedItemHandling? lockedItemHandling = null)
      : this(command, supplierId, ids.Select(id => new ItemElement(id, null)).ToList(), lockedItemHandling) {
      //Wrap into the ItemElement thingy
    }

    public SupplierItemCommand(SupplierItemCommandEnum command, int? supplierId, int id,
          LockedItemHandling? lockedItemHandling = null)
      : this(command, supplierId, new List<int> { id }, lockedItemHandling) {
    }

    /// <summary>
    /// Construct from an XDocument, usually found on the importer command table.
    /// Will throw exception if formatting isn't right.
    /// </summary>
    /// <param name="xDocument"></param>
    /// <exception cref="ArgumentException">If anything's wrong with the document</exception>
    public SupplierItemCommand(XDocument xDocument) {
      // A document without a root element fails here with NullReferenceException, not
      // ArgumentException.
      if (xDocument.Root.Name != Constants.RootName) {
        throw new ArgumentException("Root name must be '" + Constants.RootName + "' to be interpreted as a SupplierItemCommand");
      }

      var supplierIdString = xDocument.Root.Attribute("supplierId")?.Value;
      // The supplierId attribute is optional. Without it SupplierId stays null.
      if (supplierIdString != null) {
        try {
          // Any failure in Convert.ToInt32 is reported as ArgumentException. This covers
          // non-digits and values outside the Int32 range.
          SupplierId = Convert.ToInt32(supplierIdString);
        } catch {
          throw new ArgumentException("Supplied 'SupplierId' must be a valid integer");
        }
      }

      var commandString = xDocument.Root.Attribute("command")?.Value;
      if (commandString == null) {
        throw new ArgumentException("Can't find command. It must be supplied on root node in an attribute named 'command'");
      }

      // Enum.TryParse is case-sensitive and also accepts numeric text. For example, "7" parses
      // even when no member has that value.
      if (Enum.TryParse(commandString, out SupplierItemCommandEnum commandEnumValue)) {
        Command = commandEnumValue;
      } else {
        throw new ArgumentException("Cannot recognize '" + commandString + "' as a valid SupplierItemCommand. Supplied command must be one " +
                                   "of '" + string.Join(", ", Enum.GetNames(typeof(SupplierItemCommandEnum))) + "'");
      }
      var items = xDocument.Root.Element("Items");
      if (items == null) {
        throw new ArgumentException("Items-element not found");
      }

      var itemsElements = items.Elements("Item");
      // The other constructors accept an empty item list, but here at least one Item is required.
      // An empty command written by ToXDocument therefore cannot be read back.
      if (itemsElements.Any() == false) {
        throw new ArgumentException("No Item-elements found");
      }

      //Finally transform all item elements to an Item-list
      var itemElements = itemsElements.Select(ie => new ItemElement(ie)).ToList();

      // Elements read from XML are stored without cloning. An Item Id that appears twice throws
      // ArgumentException, as documented above.
      itemElementDictionary = itemElements.ToDictionary(ie => ie.Id, ie => ie);

      var lockedItemHandlingString = xDocument.Root.Attribute("lockedItemHandling")?.Value;
      // Unlike command, a missing or unrecognised lockedItemHandling quietly falls back to the
      // default.
      LockedItemHandling = (Enum.TryParse<LockedItemHandling>(lockedItemHandlingString, out var lockedItemHandling))
                              ? lockedItemHandling
                              : SupplierItemCommandOptionDefaults.LockedItemHandling;
    }

    public XDocument ToXDocument() {
      // A null SupplierId adds a null child, which XElement skips, so the attribute is left out.
      // This matches how the reading constructor treats a missing attribute. Enums are written by
      // name.
      var xd = new XDocument(
        new XElement(Constants.RootName,
          new XAttribute("command", Command),
          (SupplierId != null) ? new XAttribute("supplierId", SupplierId) : null,
          new XAttribute("lockedItemHandling", LockedItemHandling),
          new XElement("Items",
            itemElementDictionary.Values.Select(ie => ie.AsXElement()))));
      return xd;
    }

    /// <summary>
    /// Construct a SupplierItemCommand XDocument direct from a bunch of ItemElements
    /// </summary>
    /// <param name="supplierItemCommandEnum"></param>
    /// <param name="supplierId"></param>
    /// <param name="itemElements"></param>
    /// <returns></returns>
    public static XDocument ConstructSupplierItemCommandXDocument(
        SupplierItemCommandEnum supplierItemCommandEnum,
        int? supplierId,
        List<ItemElement> itemElements) {

      var sic = new SupplierItemCommand(
                  supplierItemCommandEnum,
                  supplierId,
                  itemElements);
      var xd = sic.ToXDocument();
      return xd;

    }

    public object Clone() {
      // This goes through the dictionary constructor, so every item element is cloned again and
      // the copy shares no elements with this one.
      return new SupplierItemCommand(this.Command, this.SupplierId, this.itemElementDictionary, this.LockedItemHandling);
    }

    public SupplierItemCommand CloneAsSupplierItemCommand() {
      return Clone() as SupplierItemCommand;
    }

    /// <summary>
    /// Construct a clone with another supplier id (the reason being that the SupplierItemCommands are aggregated per supplierId
    /// just before sending the commands to the supplier)
    /// </summary>
    /// <param name="newSupplierId"></param>
    /// <returns></returns>
    public SupplierItemCommand CloneWithOtherSupplierId(int? newSupplierId) {
      return new SupplierItemCommand(this.Command, newSupplierId, this.itemElementDictionary, this.LockedItemHandling);
    }

    public bool Equals(SupplierItemCommand other) {
      // Items are sorted by Id before comparing, so dictionary order does not matter. Each pair is
      // compared with ItemElement's default equality.
      if (other != null && other.Command == this.Command
            && other.SupplierId == this.SupplierId
            && other.itemElementDictionary.Values.OrderBy(i => i.Id).SequenceEqual(itemElementDictionary.Values.OrderBy(i => i.Id))
            && other.LockedItemHandling == this.LockedItemHandling) {
        return true;
      }
      return false;
    }

    public override int GetHashCode() {

      // A null SupplierId hashes the same as 0. Equals still tells the two apart.
      var thisValues = new List<int>() { (int)Command, SupplierId ?? 0, (int)LockedItemHandling };

      thisValues.AddRange(itemElementDictionary.Select(ie => ie.GetHashCode()));

      var hashCode = HashUtil.GetHashCodeForIEnumerable(thisValues);
      return hashCode;
    }

    public override bool Equals(object other) {
      if (other == null) {
        return false;
      }
      return other is SupplierItemCommand sic && this.Equals(sic);
    }

    /// <summary>
    /// Implement IEnumnerable interface to enable looping all item elements
    /// </summary>
    /// <returns></returns>
    public IEnumerator<ItemElement> GetEnumerator() {
      return itemElementDictionary.Values.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return itemElementDictionary.Values.GetEnumerator();
    }

    /// <summary>
    /// Only usable when this is a value command (but can be AcceptValues or RejectValues...)
    /// </summary>
    /// <returns></returns>
    public DistinctList<string> GetFeaturesInvolved() {
      // Each item element enumerates its feature elements, and the result holds each feature's
      // NameOrId once.
      if (Constants.IsValuesCommand(Command) == false) {
        throw new Exception($"Only for value commands it makes sense to ask for features involved (Command is {Command})");
      }

      var features = itemElementDictionary.Values.SelectMany(ie => ie).Select(fe => fe.NameOrId).ToDistinctList();
      return features;
    }

    /// <summary>
    /// Only usable when this is an AcceptValues command as language information only exists in AcceptValues-commands
    /// </summary>
    /// <returns></returns>
    public DistinctList<string> GetLanguagesInvolved() {
      if (Command != SupplierItemCommandEnum.AcceptValues) {
        throw new Exception($"Only for command {SupplierItemCommandEnum.AcceptValues} it makes sense to ask for languages involved");
      }
      // Here the feature elements are enumerated in turn, and their strings are collected once
      // each.
      var languages = itemElementDictionary.Values.SelectMany(ie => ie).SelectMany(fe => fe).ToDistinctList();
      return languages;
    }

    public List<int> GetItemIdsInvolved() {
      var itemIds = itemElementDictionary.Values.Select(e => e.Id).ToList();
      return itemIds;
    }

    public ItemElement GetItemElementById(int itemId) {
      // A missing id throws a plain Exception, not KeyNotFoundException. Call IsItemIdInvolved
      // first to avoid it.
      if (itemElementDictionary.ContainsKey(itemId)) {
        return itemElementDictionary[itemId];
      } 
      throw new Exception($"No element found with the item id {itemId}");
    }

    public bool IsItemIdInvolved(int itemId) {
      return itemElementDictionary.ContainsKey(itemId);
    }

  }
}
