/*
 * Base for job outputs: each subclass reports its JobOutputType and ResultSize, writes itself
 * inside an Output element through asXElement and fills itself from one through
 * InitializeFromOutputXElement. CreateFromOutputXElement reads the type attribute, creates the
 * matching subclass empty and lets it initialize from the same element, so writer and reader share
 * one Output layout.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;


namespace Renraro.Jobs
{
    /// <summary>
    /// KnownType attributes tell a data contract serializer which subclasses may appear where this
    /// base type is declared.
    /// </summary>
    [KnownType(typeof(JobOutput_File))]
    [KnownType(typeof(JobOutput_Message))]
    [KnownType(typeof(JobOutput_NoOutput))]
    [KnownType(typeof(JobOutput_RenraroQuery))]
    [KnownType(typeof(JobOutput_Report_Native))]
    public abstract class JobOutputBase : ICloneable
    {
        /// <summary>
        /// Supplied by each subclass; the public JobOutputType property forwards to it.
        /// </summary>
        protected abstract JobOutputType jobOutputType();

        public JobOutputType JobOutputType
        {
            get
            {
                return jobOutputType();
            }
        }
        public abstract XElement AsXElement();
        public abstract void InitializeFromOutputXElement(XElement outputXElement);
        public abstract long? ResultSize { get; }

        public abstract void ThrowIfNotSame(JobOutputBase y, BinaryCompareKind binaryCompare);
        public abstract object Clone();

        /// <summary>
        /// Builds the shared Output wrapper with a type attribute; a size attribute appears only
        /// when ResultSize is non-null, because XElement drops null content, and the subclass's
        /// content goes inside.
        /// </summary>
        protected XElement asXElement(params object[] content)
        {
            var result = new XElement("Output",
                        new XAttribute("type", JobOutputType),
                        ResultSize == null ? null : new XAttribute("size", ResultSize),
                        content
                    );
            return result;
        }

        // Overridable
        public virtual List<JobBinaryInfo> GetJobOutputBinaryInfoList()
        {
            // Returns a new empty list on each call; subclasses that hold binaries override it.
            return new List<JobBinaryInfo>();
        }

        public static JobOutputBase CreateFromOutputXElement(XElement outputXElement)
        {
            string typeString = outputXElement.Attribute("type").Value;
            // Enum.TryParse also accepts numeric text, so a number matching no member passes here
            // and reaches the default branch below instead.
            if (!Enum.TryParse(typeString, out JobOutputType outputType))
            {
                throw new JobSerializationException($"Unknown type found on Output-element. Type read was '{typeString}')");
            }

            JobOutputBase result;
            switch (outputType)
            {
                case JobOutputType.NoOutput:
                    result = new JobOutput_NoOutput();
                    break;
                case JobOutputType.Message:
                    result = new JobOutput_Message();
                    break;
                case JobOutputType.File:
                    result = new JobOutput_File();
                    break;
                case JobOutputType.ReportNative:
                    result = new JobOutput_Report_Native();
                    break;
                case JobOutputType.RenraroQuery:
                    result = new JobOutput_RenraroQuery();
                    break;
                case JobOutputType.StandardItemsImport:
                    result = new JobOutput_StandardItemsImport();
                    break;
                default:
                    throw new JobSerializationException($"{nameof(JobOutputType)} '{outputType}' cannot be handled!");
            }

            // The subclass was created empty, so all of its state comes from the element in this
            // call.
            result.InitializeFromOutputXElement(outputXElement);
            return result;
        }

        public static void ThrowExceptionIfNotSameJobOutput(JobOutputBase x, JobOutputBase y)
        {
            // Two nulls count as the same; otherwise the null and runtime type checks are left to
            // CompareHelper.
            if (x == null && y == null)
            {
                return;
            }

            CompareHelper.ThrowIfNullCheckFails(x, y);

            CompareHelper.ThrowIfNotSameType(x, y);
        }

        public JobOutputBase CloneJobOutputBase()
        {
            return Clone() as JobOutputBase;
        }

        /// <summary>
        /// Puts this same instance, not a copy, into a new list.
        /// </summary>
        public List<JobOutputBase> ToOneElementList()
        {
            List<JobOutputBase> result = new List<JobOutputBase>() { this };

            return result;
        }
    }
}
