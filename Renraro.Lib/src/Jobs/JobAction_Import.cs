/*
 * Describes an import job: a context, an import type and a string-to-string parameter map,
 * together with a file that the upload base class carries. All three constructors end in init, so
 * the field initializers are always overwritten and the parameter map is a private copy or null.
 * The XML constructor first reads the values with getParametersFromXElement. AsXElement writes the
 * same child element names, so a serialized action can be rebuilt from them. Clone and
 * ThrowExceptionIfNotSameJobAction both work with the same five fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Renraro.Logging;

// $Id: 08b93c8ddd6859f45320268e4253eefe305131e2 $

namespace Renraro.Jobs
{
    public class JobAction_Import : JobAction_UploadAbstract
    {
        private string context;
        public string Context
        {
            get { return context; }
        }

        private string importType;
        public string ImportType
        {
            get { return importType; }
        }

        private Dictionary<string, string> parameters;
        /// <summary>
        /// Returns the copy that init made rather than a new one, so a caller that changes it
        /// changes this action and what AsXElement writes.
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get { return parameters; }
        }

        public override JobActionType ActionType
        {
            get { return JobActionType.Import; }
        }

        /// <summary>
        /// These defaults are replaced in every constructor by init. The XML constructor falls back
        /// to false, not true, when needUpload is absent.
        /// </summary>
        private bool needUpload = true;
        private BinaryStorageKind binaryStoragerKind = BinaryStorageKind.ZipFile;

        /// <summary>
        /// Always asks for an upload with ZipFile storage, and gives the base class no binary id.
        /// </summary>
        public JobAction_Import(string context, string importType, Dictionary<string, string> parameters, Stream importFile, string filename)
            : base(importFile, filename)
        {
            this.init(
                  context
                , importType
                , parameters
                , true
                , BinaryStorageKind.ZipFile
                );
        }
        public JobAction_Import(string context, string importType, Dictionary<string, string> parameters, Stream importFile, Guid? binaryId, string filename, bool needUpload, BinaryStorageKind binaryStoragerKind)
            : base(importFile, binaryId, filename)
        {
            this.init(
                  context
                , importType
                , parameters
                , needUpload
                , binaryStoragerKind
                );
        }
        /// <summary>
        /// The out arguments write context, importType and parameters directly. init then assigns
        /// them again, replacing parameters with its own copy.
        /// </summary>
        public JobAction_Import(XElement jobActionXElement)
            : base(jobActionXElement)
        {
            bool needUpload;
            BinaryStorageKind binaryStoragerKind;
            getParametersFromXElement(
                  jobActionXElement
                , out this.context
                , out this.importType
                , out this.parameters
                , out needUpload
                , out binaryStoragerKind
                );
            this.init(
                  this.context
                , this.importType
                , this.parameters
                , needUpload
                , binaryStoragerKind
                );
        }

        public override bool DoesNeedUpload()
        {
            return this.needUpload;
        }

        public override BinaryStorageKind GetBinaryStoragerKind()
        {
            return this.binaryStoragerKind;
        }

        public override XElement AsXElement()
        {
            XElement element = base.AsXElement();

            element.Add(new XElement("Context", context));
            element.Add(new XElement("ImportType", importType));

            // Each parameter becomes an element named by its key, e.g. {"mode":"full"} gives
            // <Parameters><mode>full</mode></Parameters>. Keys must be valid XML names or XElement
            // throws, and a null dictionary makes Select throw.
            element.Add(new XElement("Parameters",
                this.parameters.Select(kv => new XElement(kv.Key, kv.Value))
                ));
            // The bool is written as true or false and the enum by its name, which is the text
            // that getParametersFromXElement parses back.
            element.Add(new XElement("needUpload", this.needUpload));
            element.Add(new XElement("binaryStoragerKind", this.binaryStoragerKind));

            return element;
        }

        public override void Validate()
        {
        }

        public override object Clone()
        {
            // The clone receives the current BinaryId and streamToUpload, and init gives it its
            // own parameter dictionary.
            JobAction_Import clone = new JobAction_Import(this.context, this.importType, this.parameters, streamToUpload, this.BinaryId, this.Filename, this.needUpload, this.binaryStoragerKind);
            return clone;
        }

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            // Base fields are compared first, then each import field in turn under its XML name.
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);
            JobAction_Import otherImport = other as JobAction_Import;
            CompareHelper.ThrowIfValuesAreNotEqual("Context", this.context, otherImport.Context);
            CompareHelper.ThrowIfValuesAreNotEqual("ImportType", this.importType, otherImport.ImportType);
            CompareHelper.ThrowIfKeyValueDictionariesAreNotEqual("Parameters", this.parameters, otherImport.Parameters, true);
            CompareHelper.ThrowIfValuesAreNotEqual("needUpload", this.needUpload, otherImport.needUpload);
            CompareHelper.ThrowIfValuesAreNotEqual("binaryStoragerKind", this.binaryStoragerKind, otherImport.binaryStoragerKind);
        }


        // --- Private --- //
        private void init(string context, string importType, Dictionary<string, string> parameters, bool needUpload, BinaryStorageKind binaryStoragerKind)
        {
            this.context = context;
            this.importType = importType;
            // Copying keeps later changes to the caller's dictionary out of this action; null
            // stays null.
            this.parameters = parameters == null ? null : new Dictionary<string, string>(parameters);
            this.needUpload = needUpload;
            this.binaryStoragerKind = binaryStoragerKind;
        }
        private void getParametersFromXElement(XElement jobActionXElement,
              out string context
            , out string importType
            , out Dictionary<string, string> parameters
            , out bool needUpload, out BinaryStorageKind binaryStoragerKind)
        {
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Context", NullHandling.DoNotAllowNull, out context);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "ImportType", NullHandling.DoNotAllowNull, out importType);
            // Context, ImportType and Parameters are read with DoNotAllowNull, while the two later
            // settings allow null for XML that lacks them.
            XDocumentUtil.GetKeyValueDictionaryFromChildElement(jobActionXElement, "Parameters", NullHandling.DoNotAllowNull, out parameters);
            bool? needUploadNullable;
            XDocumentUtil.GetBoolFromChildElement(jobActionXElement, "needUpload", NullHandling.AllowNull, out needUploadNullable);
            // A missing or null needUpload reads as false; only an explicit true gives true.
            needUpload = needUploadNullable != null && needUploadNullable.Value;
            string binaryStoragerKindString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "binaryStoragerKind", NullHandling.AllowNull, out binaryStoragerKindString);
            // A missing kind falls back to ZipFile. Otherwise the stored enum name is parsed, e.g.
            // "ZipFile" yields BinaryStorageKind.ZipFile, and an unknown name makes Enum.Parse
            // throw.
            binaryStoragerKind = binaryStoragerKindString == null 
                ? BinaryStorageKind.ZipFile 
                : (BinaryStorageKind)Enum.Parse(typeof(BinaryStorageKind), binaryStoragerKindString);
        }
    }
}
