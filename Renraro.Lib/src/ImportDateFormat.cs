namespace Renraro
{
	/// <summary>
	/// Layout of dates in imported data; Auto leaves it to the culture.
	/// </summary>
	public enum ImportDateFormat
	{
		Auto,
		DmyWithSeparators2Digits,
		DmyWithSeparators4Digits,
		MdyWithSeparators2Digits,
		MdyWithSeparators4Digits,
		YdmWithSeparators2Digits,
		YmdWithSeparators2Digits,
		YdmWithSeparators4Digits,
		YmdWithSeparators4Digits,
		YmdWithSeparatorsWithTime,
		DateTimeWithSeconds
	}
}
