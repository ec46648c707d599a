/*
 * Describes a test job configured to fail after X seconds, optionally only on its first Y
 * attempts. Values come from the constructor or from XML and pass through init. Validate checks
 * them. AsXElement writes both children under the same names the XML reader expects, so
 * serialization round-trips.
 */
using System.Xml.Linq;

using Renraro.Utils;

namespace Renraro.Jobs
{
	public class JobAction_TestJob_FailsAfterXSec : JobAction_Base
	{
		#region Public Methods

		public override JobActionType ActionType
		{
			get { return JobActionType.TestJob_FailsAfterXSec_OnlyFirstYAttempts; }
		}

		public int? FailsAfterXSeconds { get; private set; }

		public int? OnlyFailFirstYAttempts { get; private set; }

		public JobAction_TestJob_FailsAfterXSec( int? failsAfterXSeconds, int? onlyFailFirstYAttempts )
		{
			init( failsAfterXSeconds, onlyFailFirstYAttempts );
		}

		public JobAction_TestJob_FailsAfterXSec( XElement jobActionXElement )
		{
			int? failsAfterXSeconds;
			int? onlyFailFirstYAttempts;

			getParametersFromXElement( jobActionXElement, out failsAfterXSeconds, out onlyFailFirstYAttempts );

			init( failsAfterXSeconds, onlyFailFirstYAttempts );
		}

		/// <summary>
		/// init is public, so callers can reset both values after construction, and it does not run
		/// Validate.
		/// </summary>
		public void init( int? failsAfterXSeconds, int? onlyFailFirstYAttempts )
		{
			FailsAfterXSeconds = failsAfterXSeconds;
			OnlyFailFirstYAttempts = onlyFailFirstYAttempts;
		}

		public override void Validate()
		{
			// X is mandatory and must be at least 1: null or 0 fail, while 1 passes.
			if ( !FailsAfterXSeconds.HasValue || FailsAfterXSeconds < 1 )
			{
				throw new JobValidationException( "When using test job 'Fails after X seconds, only first Y attempts', then X must be set to a value that is at least 1." );
			}

			// Y is optional: null passes, 0 passes, and only a negative value such as -1 fails.
			if ( OnlyFailFirstYAttempts.HasValue && OnlyFailFirstYAttempts < 0 )
			{
				throw new JobValidationException( "When using test job 'Fails after X seconds, only first Y attempts', then Y must be set to a non-negative value." );
			}
		}

		public override XElement AsXElement()
		{
			XElement retval = asXElement( new XElement( "FailsAfterXSeconds", FailsAfterXSeconds ), new XElement( "OnlyFailFirstYAttempts", OnlyFailFirstYAttempts ) );

			return retval;
		}

		private static void getParametersFromXElement( XElement jobActionXElement, out int? failsAfterXSeconds, out int? onlyFailFirstYAttempts )
		{
			// X is read with nulls disallowed and Y with nulls allowed, which matches Validate
			// treating only Y as optional.
			XDocumentUtil.GetIntegerFromChildElement( jobActionXElement, "FailsAfterXSeconds", NullHandling.DoNotAllowNull, out failsAfterXSeconds );
			XDocumentUtil.GetIntegerFromChildElement( jobActionXElement, "OnlyFailFirstYAttempts", NullHandling.AllowNull, out onlyFailFirstYAttempts );
		}

		public override void ThrowExceptionIfNotSameJobAction( JobAction_Base other, BinaryCompareKind binaryCompareKind )
		{
			base.ThrowExceptionIfNotSameJobAction( other, binaryCompareKind );

			JobAction_TestJob_FailsAfterXSec otherCast = other as JobAction_TestJob_FailsAfterXSec;

			// Both parameters are compared after the shared base fields.
			CompareHelper.ThrowIfValuesAreNotEqual( "FailsAfterXSeconds", FailsAfterXSeconds, otherCast.FailsAfterXSeconds );
			CompareHelper.ThrowIfValuesAreNotEqual( "OnlyFailFirstYAttempts", OnlyFailFirstYAttempts, otherCast.OnlyFailFirstYAttempts );
		}

		public override object Clone()
		{
			// The clone is built from the current values through the value constructor.
			var clone = new JobAction_TestJob_FailsAfterXSec( FailsAfterXSeconds, OnlyFailFirstYAttempts );

			return clone;
		}
		#endregion Public Methods
	}
}
