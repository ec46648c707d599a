/*
 * Carries an error message and stack trace as a serializable job result. Instances come from the
 * static factories, which wrap the private constructor. AsXDocument writes an Exception element
 * holding the non-null fields, and initFromXDocument reads the same element back, normalizing
 * stack trace line breaks. Comparison and cloning work on the two strings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Renraro.Api;
using Renraro.Config;
using Renraro.Data;
using Renraro.Model;
using Renraro.Utils;

using Renraro.Logging;

namespace Renraro.Jobs
{
	[RenraroClass( "Renraro.Jobs.JobException", "Describes the result of a job", ConfigureType.ListDetails )]
	public class JobException : ICloneable
	{
		#region Properties
		[RenraroProperty( "Message", "Error message.", RenraroPropertyType.String, false,
			true, Design_RenraroControls.RenraroTextBox, Design_Behavior.NoLabel, Common_RenraroControls.PublishTemplate )]
		public String Message { get; private set; }

		[RenraroProperty( "StackTrace", "Exception stack trace.", RenraroPropertyType.String, false,
			true, Design_RenraroControls.RenraroTextBox, Design_Behavior.NoLabel, Common_RenraroControls.PublishTemplate )]
		public String StackTrace { get; private set; }
		#endregion Properties

		#region Public Methods
		private JobException()
		{
			initDefaultSettings();
		}

		private void initDefaultSettings()
		{
			Message = null;
			StackTrace = null;
		}

		private void init( String message, String stackTrace )
		{
			Message = message;
			StackTrace = stackTrace;
		}

		public static JobException CreateFromXmlString( string jobExceptionXmlAsString )
		{
			// XDocument.Parse runs before initFromXDocument's try block, so malformed XML surfaces
			// as an XmlException rather than a JobSerializationException.
			XDocument jobExceptionXDocument = XDocument.Parse( jobExceptionXmlAsString );
			JobException retval = CreateFromXDocument( jobExceptionXDocument );

			return retval;
		}

		public static JobException CreateFromXDocument( XDocument jobExceptionXDocument )
		{
			JobException retval = new JobException();

			retval.initFromXDocument( jobExceptionXDocument );

			return retval;
		}

		public static JobException CreateDefaultSettings()
		{
			JobException retval = new JobException();

			return retval;
		}
		public static JobException CreateJobException( String message, String stackTrace )
		{
			JobException retval = new JobException();
			retval.init( message, stackTrace );

			return retval;
		}

		public static JobException CreateFromException( Exception exception )
		{
			// exception must not be null. Only its message and stack trace are kept, not its type
			// or inner exceptions.
			JobException retval = CreateJobException( exception.Message, exception.StackTrace );
			return retval;
		}

		public XDocument AsXDocument()
		{
			List<XElement> jobExceptionElements = new List<XElement>();
			// Null fields are left out, and the reader turns a missing element back into null.
			if ( Message != null )
			{
				jobExceptionElements.Add( new XElement( "Message", Message ) );
			}

			if ( StackTrace != null )
			{
				jobExceptionElements.Add( new XElement( "StackTrace", StackTrace ) );
			}

			XDocument retval = XDocumentUtility.BuildEmptyResponse( new XElement( "Exception", jobExceptionElements ) );

			return retval;
		}

		public void initFromXDocument( XDocument jobExceptionXDocument )
		{
			// Values are staged in locals and written only through init at the end, so a failed
			// read leaves the existing fields unchanged.
			var tmpMessage		= Message;
			var tmpStackTrace	= StackTrace;

			try
			{
				XElement jobExceptionXElement = jobExceptionXDocument.Root?.Element( "Exception" );

				if ( jobExceptionXElement == null )
				{
					throw new Exception( "Error finding Exception-Element!" );
				}

				tmpMessage = jobExceptionXElement.Element( "Message" )?.Value;

				var tmpStackTraceValue = jobExceptionXElement.Element("StackTrace")?.Value;
				// XML parsing turns CRLF into LF, so a stack trace with no CRLF is split on LF and
				// rejoined with CRLF: 'a\nb' becomes 'a\r\nb'. A trace that already holds any CRLF
				// is kept as it is, and a missing element gives null.
				tmpStackTrace = tmpStackTraceValue != null ? tmpStackTraceValue.IndexOf( "\r\n" ) == -1 ? string.Join( "\r\n", tmpStackTraceValue.Split( '\n' ) ) : tmpStackTraceValue : null;

				init( tmpMessage, tmpStackTrace );
            }
            catch ( JobSerializationException )
			{
				// Serialization errors that already have this type are rethrown unchanged, so they
				// are not wrapped twice.
				throw;
			}
			catch ( Exception e )
			{
				throw new JobSerializationException( "Error deserializing JobException. Exception thrown was '" + e.Message + "'", e );
			}
		}

		public static void ThrowExceptionIfNotSame( JobException x, JobException y )
		{
			// Two nulls count as equal, and a single null is left to the null check.
			if ( x == null && y == null )
				return;

			CompareHelper.ThrowIfNullCheckFails( x, y );

			CompareHelper.ThrowIfValuesAreNotEqual( "Message", x.Message, y.Message );
			CompareHelper.ThrowIfValuesAreNotEqual( "StackTrace", x.StackTrace, y.StackTrace );
		}

		public object Clone()
		{
			JobException clone = new JobException();
			clone.init( Message, StackTrace );

			return clone;
		}

		public JobException CloneJobException()
		{
			return Clone() as JobException;
		}
		#endregion Public Methods
	}
}
