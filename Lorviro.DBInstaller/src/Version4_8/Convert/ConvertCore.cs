/*
 * Moves Link-type spec values (types whose DataType is 10) out of string columns into text
 * columns, first in Specs (String to Text) and then in ConfigSpecs (StringDefaultValue to
 * TextDefaultValue). Convert sets the shared DBU command timeout to zero for both steps and
 * restores the saved value in a finally block, so the change never outlives the call even when a
 * step throws.
 */
using Renraro.Data;
using System;

namespace Lorviro.DBInstaller.Version4_8.Convert
{
	public class ConvertCore : DBSetupBase
	{
		#region Constructors
		public ConvertCore(System.Collections.IDictionary state) : base(state) { }
		#endregion

		#region Instance Methods
		public override void Convert(Action<string> updateProgress)
		{
			var originalTimeout = DBU.CommandTimeout;
			DBU.CommandTimeout = 0;
			try
			{
				convertSpecLinkStringToText(updateProgress);
				convertConfigSpecLinkStringToText(updateProgress);
			}
			finally
			{
				DBU.CommandTimeout = originalTimeout;
			}
		}

		private void convertSpecLinkStringToText(Action<string> updateProgress)
		{
			ConvertConstants.OutputHeader(updateProgress, TAB, "Converting database Link types in Specs table", 50);

			var sql = "SELECT TOP 1 1 FROM Specs s JOIN Types t on s.[SpecType] = t.[ID] where t.[DataType] = 10 and ISNULL(s.[String], '') != ''";
			// The probe returns a value only when at least one Link-type row still holds a
			// non-empty string, so an empty or already converted table is reported as skipped and
			// the update never runs.
			if (DBU.ExecuteScalar(sql) != DBNull.Value)
			{
				// SQL Server evaluates every SET expression against the row's old values, so Text
				// receives the original String before String is nulled.
				var updateSql = "UPDATE s SET s.[Text] = s.[String], s.[String] = null FROM Specs AS s JOIN Types t ON s.[SpecType] = t.[ID] WHERE t.[DataType] = 10";
				DBU.ExecuteNonQuery(updateSql);
				if (updateProgress != null)
					updateProgress(TAB + TAB + "Conversion completed!");
			}
			else if (updateProgress != null)
				updateProgress(TAB + TAB + "No data found, conversion skipped!");
		}

		private void convertConfigSpecLinkStringToText(Action<string> updateProgress)
		{
			ConvertConstants.OutputHeader(updateProgress, TAB, "Converting database Link types in ConfigSpecs table", 50);

			var sql = "SELECT TOP 1 1 FROM ConfigSpecs s JOIN [Types] t on s.ConfigRefID = t.ID WHERE t.DataType = 10 AND ISNULL(s.StringDefaultValue, '') != ''";
			if (DBU.ExecuteScalar(sql) != DBNull.Value)
			{
				// Same move as for Specs, and the same old-value rule ensures TextDefaultValue
				// gets the string before it is cleared.
				var updateSql = "UPDATE s SET s.TextDefaultValue = s.StringDefaultValue, s.StringDefaultValue = null FROM ConfigSpecs AS s JOIN Types t ON s.ConfigRefID = t.ID WHERE t.DataType = 10";
				DBU.ExecuteNonQuery(updateSql);
				if (updateProgress != null)
					updateProgress(TAB + TAB + "Conversion completed!");
			}
			else if (updateProgress != null)
				updateProgress(TAB + TAB + "No data found, conversion skipped!");
		}

		#endregion
	}
}
