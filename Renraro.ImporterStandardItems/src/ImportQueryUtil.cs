/*
 * Builds an XML query document that selects items of a base feature whose key matches a set of
 * imported key values. When parent ids are given, the query also selects the items with those ids
 * and their children. GetSelectQueryForBaseFeature assembles the Where element from the key clause
 * and the optional id and parent-id clauses, and getQueryForClause wraps it in Query with Select,
 * From and an optional Order element. The key clause switches to matching on file names when the
 * key is the base feature's own binary value without an id designator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Lorviro;
using Lorviro.Api.Queries;
using Renraro.ImporterCommon;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using System;
using System.IO;

namespace Renraro.ImporterStandardItems
{
    public static class ImportQueryUtil
	{
        public static XDocument GetSelectQueryForBaseFeature(string baseFeature, KeyInfo keyInfo, IEnumerable<string> featureNames, IEnumerable<string> languages, IEnumerable<ImportValue> keyImportValues, IEnumerable<int> parentIds, OrderMode orderMode = OrderMode.None)
        {
            // The Where children are laid out flat as clause, Or, clause, Or, clause: for
            // parentIds {5, 7} this gives key In(...) Or id In(5, 7) Or parentid In(5, 7). A null
            // or empty parentIds leaves only the key clause.
            var parentIdClauses = new List<XElement>
            {
                getKeyClause(baseFeature, keyInfo, keyImportValues),
            };

            // Only add these if necessary
            if (parentIds != null && parentIds.Any())
            {
                parentIdClauses.Add(new XElement("Or"));
                parentIdClauses.Add(getIdClause(baseFeature, keyInfo, parentIds));
                parentIdClauses.Add(new XElement("Or"));
                parentIdClauses.Add(getParentIdClause(baseFeature, keyInfo, parentIds));
            }
            XElement whereClause = new XElement("Where", parentIdClauses);
            
            var query = getQueryForClause(baseFeature, featureNames, languages, whereClause, orderMode);
            return query;
        }


		private static XDocument getQueryForClause(string baseFeature, IEnumerable<string> featureNames, IEnumerable<string> languages, XElement whereClause, OrderMode orderMode)
		{
			// The options are written as a comma-separated list of their enum names in the Options
			// attribute.
			var selectOptions = new List<SelectOption>
			{
				SelectOption.Lists,
				SelectOption.IncludeAllCommentQualifiers,
			};

			return new XDocument(
				new XElement("Query",
					new XElement("Select",
						new XAttribute("languages", languages.Any() ? string.Join(",", languages) : nameof(Language.NoLanguage)),
						new XAttribute("Options", string.Join(",", selectOptions)),
						featureNames.Select(fn => new XElement("Feature", new XAttribute("id", fn)))),
					new XElement("From", new XAttribute("id", baseFeature)),
					whereClause,
					
					// only take the path if necessary. and always hierarchical if taking the path
					orderMode == OrderMode.Path ?
						new XElement("Order", new XAttribute("mode", "Hierarchical"))
						: null
				));
		}


        private static XElement getKeyClause(string baseFeature, KeyInfo keyInfo, IEnumerable<ImportValue> keyImportValues)
		{
			var iskeyFeatureBaseFeatureImportedToAndImageFeature = isKeyFeatureBaseFeatureImportedToAndImageFeature(baseFeature, keyInfo);

			// For a binary base-feature key, the clause targets "string" and each value is the
			// file name without extension, so "images/pic01.jpg" becomes "pic01". Otherwise the
			// clause id comes from the key info and values use AsPqlString.
			var keyClause =
				iskeyFeatureBaseFeatureImportedToAndImageFeature ?
					new XElement("Clause",
						new XAttribute("id", @"string"),
						new XAttribute("operator", ClauseOperator.In),
						keyImportValues.Select(iv => new XElement("Value", Path.GetFileNameWithoutExtension(iv.String))))
					: new XElement("Clause",
						new XAttribute("id", keyInfo.ToClauseIdentifier()),
						new XAttribute("operator", ClauseOperator.In),
						keyImportValues.Select(iv => new XElement("Value", iv.AsPqlString))); // Need to use AsPqlString to support binary
			return keyClause;

			
		}

		

		/// <summary>
		/// Matches items whose own id is in the given set, one Value element per id.
		/// </summary>
		private static XElement getIdClause(string baseFeature, KeyInfo keyInfo, IEnumerable<int> ids)
		{
			var clause =
				new XElement("Clause",
						new XAttribute("id", @"id"),
						new XAttribute("operator", ClauseOperator.In),
						ids.Select(id => new XElement("Value", id)));
			return clause;
		}

		/// <summary>
		/// Matches items whose parent id is in the given set, which together with the id clause
		/// brings in children of the listed parents.
		/// </summary>
		private static XElement getParentIdClause(string baseFeature, KeyInfo keyInfo, IEnumerable<int> ids)
		{
			var clause =
				new XElement("Clause",
						new XAttribute("id", @"parentid"),
						new XAttribute("operator", ClauseOperator.In),
						ids.Select(id => new XElement("Value", id)));
			return clause;
		}

		

		/// <summary>
		/// All four conditions must hold: base key, no id designator, binary data type, and a key
		/// feature name equal to the base feature name, compared case-insensitively.
		/// </summary>
		private static bool isKeyFeatureBaseFeatureImportedToAndImageFeature(string baseFeature, KeyInfo keyInfo)
		{
			var res = keyInfo.IsBase && !keyInfo.HasIdDesignator && keyInfo.DataType.IsBinary()
				&& string.Equals(keyInfo.FeatureNameLanguageExt.Name, baseFeature, StringComparison.OrdinalIgnoreCase);
			return res;
		}



    }
}
