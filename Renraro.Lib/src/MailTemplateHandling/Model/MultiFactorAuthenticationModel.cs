/*
 * Provides the mail template model for a multi-factor sign-in code. It holds one nullable code and
 * exposes it as a single tag, either nested under a parent sub-model or as a flat dotted name.
 * CreateEmpty gives an instance whose code is null.
 */
using System.Collections.Generic;

namespace Renraro.MailTemplateHandling.Model;

public class MultiFactorAuthenticationModel : BaseMailTemplateModel
{
	public readonly int? SignInCode;

	public static MultiFactorAuthenticationModel CreateEmpty()
	{
		MultiFactorAuthenticationModel multiFactorAuthenticationModel = new MultiFactorAuthenticationModel(null);
		return multiFactorAuthenticationModel;
	}

	public MultiFactorAuthenticationModel(int? signInCode)
	{
		SignInCode = signInCode;
	}

	public override List<TemplateBase> GetTemplateTags(TemplateSubModel parent)
	{
		// The sign-in code is inserted as plain text, so the tag is not wrapped in Base64.
		List<TemplateBase> list = new List<TemplateBase>
		{
			new TemplateTag(parent, "SignInCode", Base64Wrap.DoNotWrapInConvertToBase64)
		};
		return list;
	}

	/// <summary>
	/// With subModelName "Mfa", the flat list holds one tag named "Mfa.SignInCode".
	/// </summary>
	public override List<TemplateTag> GetTemplateTagsFlatten(string subModelName)
	{
		// The flat list has no parent, so the tag is named under subModelName, as in the other models.
		List<TemplateTag> list = new List<TemplateTag>
		{
			new TemplateTag(null, $"{subModelName}.{nameof(SignInCode)}", Base64Wrap.DoNotWrapInConvertToBase64)
		};
		return list;
	}
}
