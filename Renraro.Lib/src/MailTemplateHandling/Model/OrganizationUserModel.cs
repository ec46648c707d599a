using Renraro.Model;
using System;
using System.Collections.Generic;

namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>
    /// User fields exposed to templates. ActivationGuid mirrors the value that ends the activation
    /// link.
    /// </summary>
    public class OrganizationUserModel : BaseMailTemplateModel
    {
        public readonly int? Id;
        public readonly string OrgUserId;
        public readonly string Name;
        public readonly string Email;
        public readonly string UserId;
        public readonly Guid? ActivationGuid;

        /// <summary>
        /// Strings are empty and Id and ActivationGuid are null, so every member exists, with a
        /// blank value.
        /// </summary>
        public static OrganizationUserModel CreateEmpty()
        {
            var result = new OrganizationUserModel(null, "", "", "", "", null);
            return result;
        }

        /// <summary>
        /// organizationUser must be non-null. Its fields are copied as given.
        /// </summary>
        public OrganizationUserModel(OrganizationUser organizationUser) : this(organizationUser.Id, organizationUser.OrgUserId, organizationUser.Name, organizationUser.Email, organizationUser.UserId, organizationUser.ActivationGuid) { }

        public OrganizationUserModel(int? id, string orgUserId, string name, string email, string userId, Guid? activationGuid)
        {
            Id = id;
            OrgUserId = orgUserId;
            Name = name;
            Email = email;
            UserId = userId;
            ActivationGuid = activationGuid;
        }

        /// <summary>
        /// Nothing here is marked for base64 wrapping, because this model holds no image data.
        /// Names come from nameof, so renaming a field keeps its tag matched.
        /// </summary>
        public override List<TemplateBase> GetTemplateTags(TemplateSubModel parent)
        {
            var list = new List<TemplateBase>();
            list.Add(new TemplateTag(parent, nameof(Id), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(OrgUserId), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(Name), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(Email), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(UserId), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(ActivationGuid), Base64Wrap.DoNotWrapInConvertToBase64));
            return list;
        }

        /// <summary>
        /// Keep this list in step with GetTemplateTags, with the same fields in the same order. The
        /// names are string literals that nameof does not protect, built as
        /// "&lt;subModelName&gt;.&lt;field&gt;".
        /// </summary>
        public override List<TemplateTag> GetTemplateTagsFlatten(string subModelName)
        {
            var list = new List<TemplateTag>();
            list.Add(new TemplateTag(null, subModelName + ".Id", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".OrgUserId", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".Name", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".Email", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".UserId", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".ActivationGuid", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            return list;
        }
    }
}
