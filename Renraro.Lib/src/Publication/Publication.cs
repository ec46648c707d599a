using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Queries.Xml;
using Renraro.Utils;

namespace Renraro.Publication
{
    /// <summary>
    /// Publication with its identity, folder, XML settings and audit fields. The constructor is
    /// private, so instances come only from the static factories and Clone.
    /// </summary>
    public class Publication : ICloneable
    {
        public int? Id { get; private set; }
        public int? FolderId { get; set; }

        public string Name { get; set; }

        public PXmlPublication Settings { get; set; }

        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string ModifiedBy { get; set; }

        #region Constructors and factory methods

        /// <summary>
        /// Every factory calls this first, so values set through init later replace these defaults.
        /// </summary>
        private Publication()
        {
            initNew();
        }

        private void initNew()
        {
            Id = null;
            FolderId = null;
            Name = null;
            Settings = new PXmlPublication();
            // One UtcNow reading serves both fields, so a new publication starts with CreatedDate
            // equal to ModifiedDate.
            var now = DateTime.UtcNow;
            // Created fields gets values by default values
            CreatedDate = now;
            CreatedBy = "(Unknown)";
            // Modified fields gets same values
            ModifiedDate = now;
            ModifiedBy = "(Unknown)";
        }

        /// <summary>
        /// Sets every field, null values included, so nothing that initNew set survives this call.
        /// </summary>
        private void init(int? id, int? folderId, string name, PXmlPublication settings,
                          DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy)
        {
            Id = id;
            FolderId = folderId;
            Name = name;
            Settings = settings;
            CreatedDate = createdDate;
            CreatedBy = createdBy;
            ModifiedDate = modifiedDate;
            ModifiedBy = modifiedBy;
        }

        /// <summary>
        /// Creates new empty uninitialized publication.
        /// </summary>
        /// <returns>New--not valid--Publication instance</returns>
        public static Publication CreatePublicationUninitialized()
        {
            return new Publication();
        }

        /// <summary>
        /// Settings is passed as null here, replacing the default PXmlPublication, so the result
        /// fails ValidateForSave until Settings is assigned. The user id is recorded as both
        /// creator and last modifier under one UtcNow timestamp.
        /// </summary>
        public static Publication CreatePublicationFromGUI(int? folderId, string name, string userId)
        {
            var publication = new Publication();
            var now = DateTime.UtcNow;
            publication.init(null,
                           folderId,
                           name,
                           null,
                           now,
                           userId,
                           now,
                           userId);
            return publication;
        }

        /// <summary>
        /// Takes all values as given, for example from stored data. Nothing is checked here, so a
        /// null Name or Settings is accepted until ValidateForSave runs.
        /// </summary>
        public static Publication CreatePublication(int? id, int? folderId, string name, PXmlPublication settings, DateTime? createdDate,
                                                    string createdBy, DateTime? modifiedDate, string modifiedBy)
        {
            var publication = new Publication();
            publication.init(id,
                           folderId,
                           name,
                           settings,
                           createdDate,
                           createdBy,
                           modifiedDate,
                           modifiedBy);
            return publication;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            var publication = new Publication();
            // Settings is duplicated through its own Clone, so changes to the clone's settings do
            // not reach this instance. Null settings stay null.
            publication.init(Id, FolderId, Name, (PXmlPublication)Settings?.Clone(), CreatedDate, CreatedBy, ModifiedDate, ModifiedBy);
            return publication;
        }

        #endregion

        #region Utility methods

        public Publication ClonePublication()
        {
            return Clone() as Publication;
        }

        /// <summary>
        /// Same values as a clone, but with Id cleared to the state a freshly created publication
        /// has. The audit fields are copied unchanged.
        /// </summary>
        public Publication CreateCopy()
        {
            var publication = ClonePublication();
            publication.Id = null;
            return publication;
        }

        public string DisplayName
        {
            get
            {
                // Examples: "Catalog (id: 12)", and "(No name) (id: -)" for an unnamed publication
                // without an Id.
                var name = !string.IsNullOrEmpty(Name) ? Name : "(No name)";
                var id = (Id == null) ? "-" : Id.Value.ToString();
                return (name + " (id: " + id + ")");
            }
        }

        #endregion

        #region Methods to set values

        public void SetId(int? id)
        {
            Id = id;
        }
        #endregion

        #region Methods for comparison

        /// <summary>
        /// Any difference found by ThrowExceptionIfNotSamePublication becomes false. other must not
        /// be null. Exceptions other than PublicationComparisonException, such as an XmlException
        /// from parsing settings, pass through to the caller.
        /// </summary>
        public bool IsSamePublication(Publication other)
        {
            try
            {
                ThrowExceptionIfNotSamePublication(other);
            }
            catch (PublicationComparisonException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the fields in this order and stops at the first difference, so the exception
        /// message names only that field. CreatedDate and ModifiedDate get the 10 ms tolerance in
        /// equals.
        /// </summary>
        public void ThrowExceptionIfNotSamePublication(Publication other)
        {
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.Id, other.Id);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.FolderId, other.FolderId);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.Name, other.Name);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.Settings, other.Settings);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.CreatedDate, other.CreatedDate);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.CreatedBy, other.CreatedBy);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.ModifiedDate, other.ModifiedDate);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(this.ModifiedBy, other.ModifiedBy);
        }

        #endregion

        #region Methods for validation

        /// <summary>
        /// Returns true or throws; it never returns false. Name is checked before Settings, so when
        /// both are missing the message is about the name.
        /// </summary>
        public bool ValidateForSave()
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new PublicationValidationException(MSG.Publication_NameMustBeSupplied());
            }
            if (Settings == null)
            {
                throw new PublicationValidationException(MSG.Publication_PublicationSettingsMustBeSupplied());
            }
            return true;
        }

        #endregion

    }

    #region helper-class PublicationComparisonHelper

    public static class PublicationComparisonHelper
    {

        /// <summary>
        /// Passes silently when equals is true, which includes both values being null. The type
        /// name in the message comes from whichever value is not null.
        /// </summary>
        public static void ThrowIfValuesAreNotEqual<T>(T x, T y)
        {
            if (!equals(x, y))
            {
                var type = x != null ? x.GetType().Name : y.GetType().Name;
                throw new PublicationComparisonException(
                    string.Format("Values compared are not the same. {0} differs: '{1}' vs. '{2}' )", type, x, y));
            }
        }

        /// <summary>
        /// The null rules come first, then the type check. Values of different runtime types throw
        /// instead of returning false.
        /// </summary>
        public static bool equals(object x, object y)
        {
            // both are null
            if (x == null && y == null)
            {
                return true;
            }

            // One is null, the other is not
            if ((x == null && y != null) || (x != null && y == null))
            {
                return false;
            }

            if (x.GetType() != y.GetType())
            {
                throw new PublicationComparisonException(
                    string.Format("Values are not of the same type. '{0}' vs '{1}'", x.GetType(), y.GetType()));
            }

            if (x is DateTime)
            {
                // Example: x at 12:00:00.000 and y at 12:00:00.008 differ by 8 ms and count as
                // equal. The test is on the absolute difference of y and x being under 10 ms.
                var timeSpan = ((DateTime)y) - ((DateTime)x);
                return timeSpan.Duration() < TimeSpan.FromMilliseconds(10);
            }

            if (x is XDocument)
            {
                // XML documents are compared by their string form, so any difference in formatting
                // or attribute order counts as a difference.
                var xml1 = x.ToString();
                var xml2 = y.ToString();
                return String.Compare(xml1, xml2) == 0;
            }

            if (x is PXmlPublication)
            {
                // ToString of both settings must be parseable XML. Attributes named "input" are
                // stripped with RemoveAttributesByName before the string comparison, so settings
                // that differ only there count as equal.
                var publicationXml1 = XDocument.Parse(x.ToString());
                var publicationXml2 = XDocument.Parse(y.ToString());
                XDocumentUtility.RemoveAttributesByName(publicationXml1, "input");
                XDocumentUtility.RemoveAttributesByName(publicationXml2, "input");
                return String.Compare(publicationXml1.ToString(), publicationXml2.ToString()) == 0;
            }

            return x.Equals(y);
        }

        /// <summary>
        /// Passes when both are null. Otherwise the sequences must hold equal elements in the same
        /// order, compared with the default equality of T.
        /// </summary>
        public static void ThrowIfIEnumerablesNotEqual<T>(IEnumerable<T> thisIEnumerable,
                                                          IEnumerable<T> otherIEnuerable)
        {
            if (thisIEnumerable == null && otherIEnuerable == null)
            {
                return;
            }
            // Xor: One is null - the other is not
            var ResultXor = thisIEnumerable == null ^ otherIEnuerable == null;

            if (ResultXor || !thisIEnumerable.SequenceEqual(otherIEnuerable))
            {
                throw new PublicationComparisonException("Objects compared are not the same. " + (thisIEnumerable ?? otherIEnuerable).GetType().Name +
                                                  " differs: \r\n\r\n x: " +
                                                  OutputHelper.OutputList(thisIEnumerable) + " \r\n\r\n x: " + OutputHelper.OutputList(otherIEnuerable));
            }

        }
    }
    #endregion

    #region PublicationExceptions

    /// <summary>
    /// Common base of all publication and publication template exceptions, so a caller can catch
    /// all of them with one handler.
    /// </summary>
    public class PublicationBaseException : Exception
    {
        // <summary>
        // Initializes a new instance of the <see cref="PublicationBaseException"/> class.
        // </summary>
        public PublicationBaseException()
        {
        }

        // <summary>
        // Initializes a new instance of the <see cref="PublicationBaseException"/> class with a specified error message.
        // </summary>
        // <param name="message">The message that describes the error. </param>
        public PublicationBaseException(string message) : base(message)
        {

        }

        // <summary>
        // Initializes a new instance of the <see cref="PublicationBaseException"/> class with a specified inner exception.
        // </summary>
        // <param name="message">The message that describes the error. </param>
        // <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public PublicationBaseException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class PublicationValidationException : PublicationBaseException
    {

        // <summary>
        // Initializes a new instance of the <see cref="PublicationValidationException"/> class.
        // </summary>
        public PublicationValidationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationValidationException"/>
        /// class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        public PublicationValidationException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationValidationException"/>
        /// class with a specified inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public PublicationValidationException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Thrown for any mismatch in the comparison helpers. IsSamePublication and
    /// IsSamePublicationFolder turn it into false.
    /// </summary>
    public class PublicationComparisonException : PublicationBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationComparisonException"/> class.
        /// </summary>
        public PublicationComparisonException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationComparisonException"/>
        /// class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        public PublicationComparisonException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationComparisonException"/>
        /// class with a specified inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public PublicationComparisonException(string message, Exception inner) : base(message, inner) { }
    }


    public class PublicationDatabaseException : PublicationBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationDatabaseException"/> class.
        /// </summary>
        public PublicationDatabaseException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationDatabaseException"/>
        /// class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        public PublicationDatabaseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationDatabaseException"/>
        /// class with a specified inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public PublicationDatabaseException(string message, Exception inner) : base(message, inner) { }
    }

    public class PublicationTemplateValidationException : PublicationBaseException
    {
        public PublicationTemplateValidationException()
        {
        }

        public PublicationTemplateValidationException(string message) : base(message) { }
        public PublicationTemplateValidationException(string message, Exception inner) : base(message, inner) { }
    }

    public class PublicationTemplateComparisonException : PublicationBaseException
    {
        public PublicationTemplateComparisonException()
        {
        }

        public PublicationTemplateComparisonException(string message) : base(message) { }
        public PublicationTemplateComparisonException(string message, Exception inner) : base(message, inner) { }
    }

    public class PublicationTemplateDatabaseException : PublicationBaseException
    {
        public PublicationTemplateDatabaseException()
        {
        }

        public PublicationTemplateDatabaseException(string message) : base(message) { }
        public PublicationTemplateDatabaseException(string message, Exception inner) : base(message, inner) { }
    }

    #endregion
}
