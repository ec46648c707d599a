/*
 * Describes a test job that logs every X seconds until Y seconds have passed, with an optional
 * cancellation handling mode. The three values flow from the constructor or XML into init.
 * Validate checks only the two integers. AsXElement writes the children that
 * getParametersFromXElement parses back, with the enum stored by name and converted back with
 * Enum.Parse.
 */
using System;
using System.Xml.Linq;

using Renraro.Utils;

namespace Renraro.Jobs
{
	public class JobAction_TestJob_LogsEveryXSecondsInYSeconds : JobAction_Base
	{
		#region Public Methods

		public override JobActionType ActionType
		{
			get { return JobActionType.TestJob_LogsEveryXSecondsInYSeconds; }
		}

		public int? LogEveryXSeconds { get; private set; }

		public int? StopAfterYSecs { get; private set; }

		/// <summary>
		/// Null means no cancellation handling mode was given, and Validate accepts that.
		/// </summary>
		public CancellationHandling? CancellationHandling { get; private set; }

		public JobAction_TestJob_LogsEveryXSecondsInYSeconds( int? logEveryXSeconds, int? stopAfterYSecs, CancellationHandling? cancellationRequests )
		{
			init( logEveryXSeconds, stopAfterYSecs, cancellationRequests );
		}

		public JobAction_TestJob_LogsEveryXSecondsInYSeconds( XElement jobActionXElement )
		{
		    int? logEveryXSeconds;
		    int? stopAfterYSecs;
		    CancellationHandling? cancellationRequests;

			getParametersFromXElement( jobActionXElement, out logEveryXSeconds, out stopAfterYSecs, out cancellationRequests );

			init( logEveryXSeconds, stopAfterYSecs, cancellationRequests );
		}

		private void init( int? logEveryXSeconds, int? stopAfterYSecs, CancellationHandling? cancellationHandling )
		{
			LogEveryXSeconds = logEveryXSeconds;
			StopAfterYSecs = stopAfterYSecs;
            CancellationHandling = cancellationHandling;
		}

		public override void Validate()
		{
			// X must be set and at least 1. A null X fails through the HasValue check, since null
			// < 1 is false in C#.
			if ( !LogEveryXSeconds.HasValue || LogEveryXSeconds < 1 )
			{
				throw new JobValidationException( "When using test job 'Log every X seconds in Y seconds', then X must be set to a value that is at least 1." );
			}

			// Y follows the same rule. Validate never compares X with Y, so X = 10 with Y = 5
			// passes.
			if ( !StopAfterYSecs.HasValue || StopAfterYSecs < 1 )
			{
				throw new JobValidationException( "When using test job 'Log every X seconds in Y seconds', then Y must be set to a value that is at least 1." );
			}
		}

		private static void getParametersFromXElement( XElement jobActionXElement, out int? logEveryXSeconds, out int? stopAfterYSecs, 
            out CancellationHandling? cancellationRequests )
		{
			XDocumentUtil.GetIntegerFromChildElement( jobActionXElement, "LogEveryXSeconds", NullHandling.DoNotAllowNull, out logEveryXSeconds );
			XDocumentUtil.GetIntegerFromChildElement( jobActionXElement, "StopAfterYSecs", NullHandling.DoNotAllowNull, out stopAfterYSecs );
		    // The enum is read as a string because the XML stores it by name.
		    string cancellationRequestsStr;
		    XDocumentUtil.GetStringFromChildElement( jobActionXElement, "CancellationHandling", NullHandling.AllowNull, out cancellationRequestsStr );
		    // A missing or empty element yields null. Otherwise Enum.Parse maps the name back to
		    // the enum, matching case exactly, and throws ArgumentException for a name that is not
		    // defined.
		    cancellationRequests = string.IsNullOrEmpty( cancellationRequestsStr ) ? default( CancellationHandling? ) : ( CancellationHandling ) Enum.Parse( typeof (CancellationHandling), cancellationRequestsStr );
		}

		public override XElement AsXElement()
        {
            // The nullable enum is passed as content, so XElement writes its name. Null yields an
            // empty element, which the reader turns back into null.
            var CancellationHandlingAsString = CancellationHandling;
            XElement retval = asXElement(new XElement("LogEveryXSeconds", LogEveryXSeconds), new XElement("StopAfterYSecs", StopAfterYSecs), 
                    new XElement( "CancellationHandling", CancellationHandlingAsString ) );

			return retval;
		}

		public override void ThrowExceptionIfNotSameJobAction( JobAction_Base other, BinaryCompareKind binaryCompareKind )
		{
			base.ThrowExceptionIfNotSameJobAction( other, binaryCompareKind );

			JobAction_TestJob_LogsEveryXSecondsInYSeconds otherCast = other as JobAction_TestJob_LogsEveryXSecondsInYSeconds;

			CompareHelper.ThrowIfValuesAreNotEqual( "LogEveryXSeconds", LogEveryXSeconds, otherCast.LogEveryXSeconds );
			CompareHelper.ThrowIfValuesAreNotEqual( "StopAfterYSecs", StopAfterYSecs, otherCast.StopAfterYSecs );
            // The cancellation mode is compared too, so two actions that differ only in it are not
            // the same.
            CompareHelper.ThrowIfValuesAreNotEqual( "CancellationHandling", CancellationHandling, otherCast.CancellationHandling );
        }

        public override object Clone()
        {
            var clone = new JobAction_TestJob_LogsEveryXSecondsInYSeconds(LogEveryXSeconds, StopAfterYSecs, CancellationHandling );

            return clone;
        }
        #endregion Public Methods
    }
}
