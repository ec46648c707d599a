/*
 * Holds a report template: a name, a master report file as bytes, rich editor styles as text and
 * table designer styles as XML, plus creation and modification stamps. Instances come only from
 * the static factories, Clone or CreateCopy, each of which passes through the private constructor
 * and then init. Equality is checked field by field through ReportComparisonHelper.
 * ValidateForSave guards saving by throwing rather than returning false.
 */
using System;
using System.Xml.Linq;
using Renraro;

namespace Renraro.Report
{
	public class ReportTemplate : ICloneable
    {
        /// <summary>
        /// Changed only by SetId, init and CreateCopy; it is null in new templates and in copies.
        /// </summary>
        public int? Id { get; private set;}
        public string Name { get; set;}
        public byte[] MasterReportFile { get; set;}
        public string RichEditorStyles { get; set; }
        public XDocument TableDesignerStyles { get; set;}
        public DateTime? CreatedDate { get; set;}
        public string CreatedBy { get; set;}
        public DateTime? ModifiedDate { get; set;}
        public string ModifiedBy { get; set;}
        
        private ReportTemplate()
        {
            initNew();
        }

        /// <summary>
        /// Even an uninitialised template gets creation and modification stamps, both set to the
        /// same UTC instant and both by "(Unknown)".
        /// </summary>
        private void initNew()
        {
            Id = null;
            Name = null;
            MasterReportFile = null;
            RichEditorStyles = null;
            TableDesignerStyles = null;
            var now = DateTime.UtcNow;
			CreatedDate = now;
			CreatedBy = "(Unknown)";
			ModifiedDate = now;
			ModifiedBy = "(Unknown)";
        }
        private void init(int? id, string name, byte[] masterReportFile, string richEditorStyles, XDocument tableDesignerStyles, DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy)
        {
            Id = id;
            Name = name;
            MasterReportFile = masterReportFile;
            RichEditorStyles = richEditorStyles;
            TableDesignerStyles = tableDesignerStyles;
            CreatedDate = createdDate;
            CreatedBy = createdBy;
            ModifiedDate = modifiedDate;
            ModifiedBy = modifiedBy;
        }
        public static ReportTemplate CreateUninitialized() 
        {
            return new ReportTemplate();
        }
        /// <summary>
        /// Creation and modification share one UtcNow value and the same user, and Id stays null.
        /// </summary>
        public static ReportTemplate CreateReportTemplateFromGUI(string name, string userId, byte[] masterReportFile, string richEditorStyles, XDocument tableDesignerStyles)
        {
            var ret = new ReportTemplate();
            var now = DateTime.UtcNow;
            ret.init(null,name,masterReportFile,richEditorStyles,tableDesignerStyles,now,userId,now,userId);
            return ret;
        }
        public static ReportTemplate CreateReportTemplate(int? id, string name, byte[] masterReportFile, string richEditorStyles, XDocument tableDesignerStyles, DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy)
        {
            var ret = new ReportTemplate();
            ret.init(id,name,masterReportFile,richEditorStyles,tableDesignerStyles,createdDate,createdBy,modifiedDate,modifiedBy);
            return ret;
        }
		/// <summary>
		/// Copies references, so the clone and the source share the same MasterReportFile array and
		/// TableDesignerStyles document; changing either in place shows in both.
		/// </summary>
		public object Clone()
        {
            var ret = new ReportTemplate();
		    ret.init(Id,Name,MasterReportFile,RichEditorStyles,TableDesignerStyles,
                    CreatedDate,CreatedBy,ModifiedDate,ModifiedBy);
            return ret;
        }
        public ReportTemplate CloneReportTemplate()
        {
            return (this.Clone() as ReportTemplate);
        }

        /// <summary>
        /// Clears the Id but keeps the name, content and all four stamps from the source.
        /// </summary>
        public ReportTemplate CreateCopy()
        {
            var reportTemplate = this.CloneReportTemplate();
            reportTemplate.Id = null;
            return reportTemplate;
        }
        public void SetId(int? id)
        {
            Id = id;
        }

        /// <summary>
        /// Only a ReportTemplateComparisonException counts as a difference; other exceptions
        /// propagate.
        /// </summary>
        public bool IsSameReportTemplate(ReportTemplate reportTemplate)
        {
            try
            {
                ThrowExceptionIfNotSameReportTemplate(reportTemplate);
                return true;
            }
            catch (ReportTemplateComparisonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks all nine properties in declaration order and stops at the first difference; other
        /// must not be null.
        /// </summary>
        public void ThrowExceptionIfNotSameReportTemplate(ReportTemplate other)
        {
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.Id, other.Id);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.Name, other.Name);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.MasterReportFile, other.MasterReportFile);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.RichEditorStyles, other.RichEditorStyles);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.TableDesignerStyles, other.TableDesignerStyles);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.CreatedDate, other.CreatedDate);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.CreatedBy, other.CreatedBy);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.ModifiedDate, other.ModifiedDate);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.ModifiedBy, other.ModifiedBy);
        }

        /// <summary>
        /// Name must be non-null and non-empty; on failure this throws, so true is the only value
        /// it ever returns.
        /// </summary>
        public bool ValidateForSave()
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new ReportTemplateValidationException(MSG.ReportTemplate_NameMustBeSupplied());
            }
            
            return true;
        }
    }
}
