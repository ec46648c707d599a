/*
 * Holds one report's metadata and gives ways to build, copy, compare and check it before saving.
 * The constructor is private, so every instance comes from a static factory or from Clone. Each of
 * these runs the constructor, which sets defaults through initNew, and then, except
 * CreateReportUninitialized, overwrites all eleven properties through init.
 * ThrowExceptionIfNotSameReport compares the properties one by one through ReportComparisonHelper,
 * which raises ReportComparisonException at the first difference. IsSameReport turns that
 * exception into false. All the exception types derive from ReportBaseException, so callers can
 * catch that one type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using Renraro.Utils;

namespace Renraro.Report {
  public class Report : ICloneable {

    /// <summary>
    /// The setter is private, so only init, SetId and CreateCopy change the id after construction.
    /// </summary>
    public int? Id {
      get;
      private set;
    }


    public int? FolderId {
      get;
      set;
    }

    public bool? Visible {
      get;
      set;
    }

    public string Name {
      get;
      set;
    }

    public int? TemplateId {
      get;
      set;
    }

    public XDocument SuperQuery {
      get;
      set;
    }

    public DataSet CustomData {
      get;
      set;
    }

    public DateTime? CreatedDate {
      get;
      set;
    }

    public string CreatedBy {
      get;
      set;
    }

    public DateTime? ModifiedDate {
      get;
      set;
    }

    public string ModifiedBy {
      get;
      set;
    }

    /// <summary>
    /// This is kind of private ctor as the DB returns all fields, mostly with null as value. This we do not want to set - we want the defaults 
    /// </summary>
    private Report() {
      // Every factory passes through here, but only CreateReportUninitialized keeps these
      // defaults, because the others overwrite all of them in init.
      initNew();
    }

    private void initNew() {
      Id = null;
      FolderId = null;
      Visible = null;
      Name = null;
      TemplateId = null;
      SuperQuery = null;
      CustomData = null;

      // One UtcNow reading feeds both stamps, so a new report starts with CreatedDate equal to
      // ModifiedDate.
      DateTime modDate = DateTime.UtcNow;
      CreatedDate = modDate;
      CreatedBy = "(Unknown)";

      ModifiedDate = modDate;
      ModifiedBy = "(Unknown)";
    }

    private void init(int? id, int? folderId, bool? visible,
      string name, int? templateId, XDocument superQuery, DataSet customData, DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy) {

      // Assigns every argument as given, nulls included, so nothing set by initNew survives a call
      // to init.
      this.Id = id;
      this.FolderId = folderId;
      this.Visible = visible;
      this.Name = name;
      this.TemplateId = templateId;
      this.SuperQuery = superQuery;
      this.CustomData = customData;
      this.CreatedDate = createdDate;
      this.CreatedBy = createdBy;
      this.ModifiedDate = modifiedDate;
      this.ModifiedBy = modifiedBy;
    }

    /// <summary>
    /// Create an uninitialized Report. Can be used when calling methods used to create a new report (with defaults)
    /// </summary>
    /// <returns></returns>
    public static Report CreateReportUninitialized() {
      // The result has null fields, Visible null and "(Unknown)" for both users, so
      // ValidateForSave throws on it until Name, Visible and SuperQuery are filled.
      return new Report();
    }


    /// <summary>
    /// Create a new report. Some defaults are used: CreatedDate, ModifiedDate, UserId, Visible is set to false. The rest is from arguments.
    /// </summary>
    /// <param name="folderId"></param>
    /// <param name="name"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public static Report CreateReportFromReportGUI(int? folderId, string name, string userId) {
      var report = new Report();

      DateTime modDate = DateTime.UtcNow;
      // Id, TemplateId, SuperQuery and CustomData stay null. Visible is false and the same user
      // and time fill both the created and the modified fields.
      report.init(null, folderId, false, name, null, null, null, modDate, userId, modDate, userId);
      return report;
    }


    public static Report CreateReport(int? id, int? folderId, bool? visible, string name,
              int? templateId, XDocument superQuery, DataSet customData, DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy) {
      var report = new Report();

      report.init(id, folderId, visible, name, templateId, superQuery, customData, createdDate, createdBy, modifiedDate, modifiedBy);

      return report;
    }

    public object Clone() {
      var report = new Report();

      // Only references are assigned, so the clone shares this report's XDocument and DataSet
      // objects, and a change made through either report shows in both.
      report.init(this.Id, this.FolderId, this.Visible, this.Name, this.TemplateId, this.SuperQuery, this.CustomData, this.CreatedDate, this.CreatedBy, this.ModifiedDate, this.ModifiedBy);

      return report;
    }

    public Report CloneReport() {
      // Clone always builds a Report, so the cast here never yields null.
      return Clone() as Report;
    }

    /// <summary>
    /// Create a non-saved copy of a report/template. This must be save at a later time. Used when copying.
    /// </summary>
    /// <returns></returns>
    public Report CreateCopy() {
      var copyReport = Clone() as Report;
      // Clearing Id means the copy is no longer the same report as its source. The name, template,
      // query, data, dates and users are kept.
      copyReport.Id = null;
      copyReport.Visible = false;
      return copyReport;
    }

    public void SetId(int? id) {
      this.Id = id;
    }

    public bool IsSameReport(Report other) {
      // Any ReportComparisonException gives false, including the one raised when two values have
      // different runtime types. A null other is not caught, because other.Id throws a
      // NullReferenceException instead.
      try {
        ThrowExceptionIfNotSameReport(other);
        return true;
      } catch (ReportComparisonException) {
        return false;
      }
    }

    public void ThrowExceptionIfNotSameReport(Report other) {
      // The checks run in this order and stop at the first field that differs, so the message
      // names only that one field.
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(FolderId, other.FolderId);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(Visible, other.Visible);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(Name, other.Name);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(TemplateId, other.TemplateId);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(SuperQuery, other.SuperQuery);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(CustomData, other.CustomData);
      // A DateTime? that holds a value is boxed as a plain DateTime, so dates reach the tolerance
      // branch of equals.
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(CreatedDate, other.CreatedDate);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(CreatedBy, other.CreatedBy);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(ModifiedDate, other.ModifiedDate);
      ReportComparisonHelper.ThrowIfValuesAreNotEqual(ModifiedBy, other.ModifiedBy);
    }

    public bool ValidateForSave() {
      // An empty name fails as well as a null name. The checks throw instead of returning false,
      // so the method returns only true.
      if (string.IsNullOrEmpty(this.Name)) {
        throw new ReportValidationException(MSG.Report_NameMustBeSupplied());
      }
      if (this.Visible == null) {
        throw new ReportValidationException(MSG.Report_VisibleMustBeSupplied());
      }
      if (this.SuperQuery == null) {
        throw new ReportValidationException(MSG.Report_SuperQueryMustBeSupplied());
      }
      return true;
    }
  }

  public static class ReportComparisonHelper {
    public static void ThrowIfValuesAreNotEqual<T>(T x, T y) {
      if (!equals(x, y)) {
        // At least one value is non-null here, because equals returns true when both are null.
        string typeName = x != null ? x.GetType().Name : y.GetType().Name;
        throw new ReportComparisonException(string.Format("Values compared are not the same. {0} differs: '{1}' vs. '{2}' )",
            typeName, x, y));
      }
    }



    /// <summary>
    /// The order of the branches matters: the null checks come before GetType, and a type mismatch
    /// throws instead of returning false.
    /// </summary>
    public static bool equals(object x, object y) {
      if (x == null && y == null) {
        return true;
      } else if (x == null && y != null || x != null && y == null) {
        return false;
      } else if (x.GetType() != y.GetType()) {
        throw new ReportComparisonException(string.Format("Values are not of the same type. '{0}' vs '{1}'",
            x.GetType(), y.GetType()));
      }

      if (x is DateTime) {
        // Duration makes the difference absolute. For example, 12:00:00.000 against 12:00:00.009
        // counts as equal, but a gap of exactly 10 ms does not.
        TimeSpan diff = (DateTime)y - (DateTime)x;
        return diff.Duration() < TimeSpan.FromMilliseconds(10);
      } else if (x is XDocument) {
        // Both documents are compared as serialized text with the culture-sensitive
        // string.Compare, so whitespace or attribute order can make them differ.
        string sx = x.ToString();
        string sy = y.ToString();
        return string.Compare(sx, sy) == 0;
      } else if (x is byte[]) {
        // Arrays count as equal when their lengths match and each element matches in order.
        return (x as byte[]).SequenceEqual(y as byte[]);
      } else {
        return x.Equals(y);
      }
    }

    /// <summary>
    /// Use with IEnumerables containing non-primitive types. Ie. equals methods must be implemented. 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="thisIEnumerable"></param>
    /// <param name="otherIEnuerable"></param>
    public static void ThrowIfIEnumerablesNotEqual<T>(IEnumerable<T> thisIEnumerable, IEnumerable<T> otherIEnuerable) {
      if (thisIEnumerable == null && otherIEnuerable == null) {
        return;
      }

      // XOR is true when exactly one side is null. If it is true, the || stops before
      // SequenceEqual is called on a null sequence.
      bool eitherIsNull = thisIEnumerable == null ^ otherIEnuerable == null;
      // SequenceEqual uses each element's Equals and takes order into account, so [a,b] against
      // [b,a] throws.
      if (eitherIsNull || !thisIEnumerable.SequenceEqual(otherIEnuerable)) {
        // At least one side is non-null here, so the ?? gives the sequence to name.
        string typeName = (thisIEnumerable ?? otherIEnuerable).GetType().Name;
        throw new ReportComparisonException("Objects compared are not the same. " + typeName + " differs: \r\n" +
                                            "\r\n x: " + OutputHelper.OutputList(thisIEnumerable) + 
                                            " \r\n" +
                                            "\r\n x: " + OutputHelper.OutputList(otherIEnuerable));
      }
    }
  }

  public class ReportBaseException : Exception {

    public ReportBaseException() : base() {
    }

    public ReportBaseException(string message) : base(message) {
    }

    public ReportBaseException(string message, Exception inner) : base(message, inner) {
    }
  }

  /// <summary>
  /// Thrown by ValidateForSave when Name, Visible or SuperQuery is missing.
  /// </summary>
  public class ReportValidationException : ReportBaseException {

    public ReportValidationException() : base() {
    }

    public ReportValidationException(string message) : base(message) {
    }

    public ReportValidationException(string message, Exception inner) : base(message, inner) {
    }
  }
  /// <summary>
  /// Thrown by ReportComparisonHelper on a value, type or sequence mismatch. IsSameReport catches
  /// it.
  /// </summary>
  public class ReportComparisonException : ReportBaseException {

    public ReportComparisonException() : base() {
    }

    public ReportComparisonException(string message) : base(message) {
    }
    public ReportComparisonException(string message, Exception inner) : base(message, inner) {
    }
  }
  /// <summary>
  /// This and the exception types below each forward only to the matching ReportBaseException
  /// constructor and add nothing else.
  /// </summary>
  public class ReportDatabaseException : ReportBaseException {

    public ReportDatabaseException() : base() {
    }

    public ReportDatabaseException(string message) : base(message) {
    }

    public ReportDatabaseException(string message, Exception inner) : base(message, inner) {
    }
  }

  public class ReportParseException : ReportBaseException {

    public ReportParseException() : base() {
    }

    public ReportParseException(string message) : base(message) {
    }

    public ReportParseException(string message, Exception inner) : base(message, inner) {
    }
  }
  public class ReportTemplateValidationException : ReportBaseException {

    public ReportTemplateValidationException() : base() {
    }

    public ReportTemplateValidationException(string message) : base(message) {
    }

    public ReportTemplateValidationException(string message, Exception inner) : base(message, inner) {
    }
  }
  public class ReportTemplateComparisonException : ReportBaseException {

    public ReportTemplateComparisonException() : base() {
    }

    public ReportTemplateComparisonException(string message) : base(message) {
    }
    public ReportTemplateComparisonException(string message, Exception inner) : base(message, inner) {
    }
  }
  public class ReportTemplateDatabaseException : ReportBaseException {

    public ReportTemplateDatabaseException() : base() {
    }

    public ReportTemplateDatabaseException(string message) : base(message) {
    }

    public ReportTemplateDatabaseException(string message, Exception inner) : base(message, inner) {
    }
  }

  public class ReportTemplateParseException : ReportBaseException {

    public ReportTemplateParseException() : base() {
    }

    public ReportTemplateParseException(string message) : base(message) {
    }

    public ReportTemplateParseException(string message, Exception inner) : base(message, inner) {
    }
  }
}
