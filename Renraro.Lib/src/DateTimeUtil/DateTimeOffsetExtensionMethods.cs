using System;

namespace Renraro.DateTimeUtil
{
	public static class DateTimeOffsetExtensionMethods
	{
		/// <summary>
		/// A value of unspecified kind, as read from the database, is taken as UTC; local and UTC
		/// values keep their kind.
		/// </summary>
		public static DateTimeOffset ToDateTimeOffset(this DateTime dateTime)
		{
			if (dateTime.Kind == DateTimeKind.Unspecified)
			{
				dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
			}
			return new DateTimeOffset(dateTime);
		}
	}
}
