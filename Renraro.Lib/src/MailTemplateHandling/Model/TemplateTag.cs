using System.Collections.Generic;

namespace Renraro.MailTemplateHandling.Model
{
    public abstract class TemplateBase
    {
        public readonly TemplateSubModel? Parent;
        public readonly string Name;

        public TemplateBase(TemplateSubModel? parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public string Tag
        {
            get
            {
                // Only the outermost result gets the braces; parents contribute their bare path,
                // so parent "Order" and name "Id" give "{{ Order.Id }}". An image tag is already a
                // Liquid block ({% if ... %}) and is not wrapped again.
                var tag = getTag();
                var res = tag.StartsWith("{%") ? tag : "{{ " + tag + " }}";
                return res;
            }
        }

        protected virtual string getTag()
        {
            // Ancestor names are joined with dots from the root down; a null Name ends up empty
            // whether or not there is a parent.
            var res = Parent != null ? Parent.getTag() + "." + Name : Name ?? "";
            return res;
        }
    }

    public class TemplateTag : TemplateBase
    {
        private Base64Wrap base64Wrap;

        public TemplateTag(TemplateSubModel? parent, string name, Base64Wrap base64Wrap = Base64Wrap.DoNotWrapInConvertToBase64) : base(parent, name)
        {
            this.base64Wrap = base64Wrap;
        }

        protected override string getTag()
        {
            var res = base.getTag();
            if (base64Wrap == Base64Wrap.DoWrapInConvertToBase64)
            {
                // The dotted path is handed to the image helper, whose {% block Tag does not wrap
                // in braces.
                res = RazorTagUtil.GetImageTagForEmbeddedImage(res, 128, 64);
            }
            return res;
        }
    }

    public class TemplateSubModel : TemplateBase
    {
        /// <summary>
        /// Null until AddTemplateTags is called, which replaces the list rather than appending.
        /// </summary>
        public List<TemplateBase> TemplateBaseList { get; private set; }

        public TemplateSubModel(TemplateSubModel? parent, string name) : base(parent, name)
        {
        }

        public void AddTemplateTags(List<TemplateBase> templateBases)
        {
            TemplateBaseList = templateBases;
        }
    }
}
