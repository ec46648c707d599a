/*
 * Base for mail template models that describe their fields as template tags, either as a tree of
 * TemplateSubModel nodes or as a flat list of dotted names.
 */
using Renraro.Model;
using System.Collections.Generic;

namespace Renraro.MailTemplateHandling.Model
{
    public abstract class BaseMailTemplateModel
    {
        public abstract List<TemplateBase> GetTemplateTags(TemplateSubModel parent);

        public abstract List<TemplateTag> GetTemplateTagsFlatten(string subModelName);

        /// <summary>
        /// The new node becomes the parent of the sub-model's own tags, so tags nest one level
        /// deeper for each addSubModel call.
        /// </summary>
        protected TemplateSubModel addSubModel(TemplateSubModel parent, string subModelName, BaseMailTemplateModel subModel)
        {
            var result = new TemplateSubModel(parent, subModelName);
            result.AddTemplateTags(subModel.GetTemplateTags(result));
            return result;
        }

        /// <summary>
        /// Depth-first walk that appends each leaf's Tag to result in list order, descending into
        /// sub-model nodes where they appear.
        /// </summary>
        private static void outputTemplateTag(List<TemplateBase> templateBaseList, List<string> result)
        {
            foreach (var templateBase in templateBaseList)
            {
                if (templateBase is TemplateSubModel)
                {
                    var templateSubModel = (TemplateSubModel)templateBase;
                    outputTemplateTag(templateSubModel.TemplateBaseList, result);
                }
                else
                {
                    result.Add(templateBase.Tag);
                }
            }
        }
    }
}
