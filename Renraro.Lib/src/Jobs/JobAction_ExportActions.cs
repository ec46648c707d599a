/*
 * Wraps export settings (a file name, a content format and a list of action ids) as a job action
 * that reports a result. It can be written to an XElement and rebuilt from one by
 * getParametersFromXElement, which reads the same element names back. It can also be compared with
 * another export action or cloned through its parameter object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Api;
using Renraro.Model;

namespace Renraro.Jobs
{
	public class JobAction_ExportActions : JobAction_Base
	{
		#region Properties

		public override JobActionType ActionType { get { return JobActionType.ExportActions; } }
		public ExportActionParams Parameters { get; private set; }

		#endregion // Properties

		#region Constructors

		public JobAction_ExportActions(ExportActionParams parameters)
		{
			Parameters = parameters;
		}

		public JobAction_ExportActions(XElement jobActionXElement)
		{
			string fileName;
			ContentFormat contentFormat;
			List<int> actionIds;
			getParametersFromXElement(jobActionXElement, out fileName, out contentFormat, out actionIds);
			Parameters = new ExportActionParams(fileName, contentFormat, actionIds);
		}
		#endregion // Constructors

		#region Validate

		public override bool DoesProduceResult()
		{
			return true;
		}

		/// <summary>
		/// Performs no checks, so any parameters are accepted here.
		/// </summary>
		public override void Validate()
		{
		}

		#endregion // Validate

		#region AsXElement, Parameters

		public override XElement AsXElement()
		{
			return asXElement(
                    new XElement("FileName", Parameters.Filename),
                    new XElement("ContentFormat", Parameters.ContentFormat),
                    new XElement("ActionIds", from i in Parameters.ActionIds select new XElement("Id", i))
                );
		}

		public static void getParametersFromXElement(XElement jobActionXElement, out string fileName, out ContentFormat contentFormat, out List<int> actionIds)
		{
			// Only the file name may be missing; the content format and the action ids are
			// required.
			XDocumentUtil.GetStringFromChildElement(jobActionXElement, "FileName", NullHandling.AllowNull, out fileName);
			string contentFormatString;
			XDocumentUtil.GetStringFromChildElement(jobActionXElement, "ContentFormat", NullHandling.DoNotAllowNull, out contentFormatString);
			contentFormat = (ContentFormat)Enum.Parse(typeof(ContentFormat), contentFormatString);
			XDocumentUtil.GetListIntFromChildElement(jobActionXElement, "ActionIds", NullHandling.DoNotAllowNull, out actionIds);
		}

		#endregion // AsXElement, Parameters

		#region ThrowIfNotSameJobAction, Clone

		public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
		{
			base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

			var otherExportJobAction = other as JobAction_ExportActions;

			CompareHelper.ThrowIfValuesAreNotEqual("Filename", Parameters.Filename, otherExportJobAction.Parameters.Filename);
			CompareHelper.ThrowIfValuesAreNotEqual("ContentFormat", Parameters.ContentFormat, otherExportJobAction.Parameters.ContentFormat);
			CompareHelper.ThrowIfValuesAreNotEqual("ActionIds", Parameters.ActionIds, otherExportJobAction.Parameters.ActionIds);
		}

		public override object Clone()
		{
			// Copies go through the parameter object's own Clone rather than reusing the same
			// instance.
			return new JobAction_ExportActions(Parameters.Clone());
		}

		#endregion // ThrowIfNotSameJobAction, Clone
	}
}
