/*
 * Provides the base exception for the library, adding an optional Remarks text that ToString
 * appends. Remarks survives binary serialization through GetObjectData and the serialization
 * constructor. A static helper rethrows a fixed set of critical runtime exceptions and lets every
 * other type pass.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Renraro
{
    [Serializable]
    public class PException : Exception
    {
        public const int DEADLOCK_SQL_EXCEPTION_NUMBER = 1205;      // Note: this one is the SQL SERVER

		public PException()
        {
        }

        public PException( string message ) : base( message )
        {
        }

        public PException( string message, Exception innerException ) : base( message, innerException )
        {
        }

        public PException( string message, string remarks ) : base( message )
        {
            Remarks = remarks;
        }

        public PException( string message, string remarks, Exception innerException ) : base( message, innerException )
        {
            Remarks = remarks;
        }

        /// <summary>
        /// Starts as an empty string, so ToString adds no remarks section until a value is set.
        /// </summary>
        private string remarks = "";

        public virtual string Remarks
        {
            get
            {
                return remarks;
            }
            set
            {
                if ( remarks == value )
                {
                    return;
                }
                remarks = value;
            }
        }

        public override string ToString()
        {
            var message = base.ToString();
            // Remarks can be null here through the setter or through deserialization; both null
            // and empty skip the section.
            if ( Remarks != "" && Remarks != null )
            {
				message = $"{message}\r\n\r\nRemarks:\r\n\r\n{Remarks}";
			}
            return message;
        }

		public static void ThrowIfCriticalException( Exception ex )
		{
			// Returns for every other type, including a null argument, since a null reference
			// matches none of these is checks. Subclasses of the listed types also match and are
			// rethrown.
			if ( ex is OutOfMemoryException == false
				&& ex is StackOverflowException == false
				&& ex is NullReferenceException == false
				&& ex is IndexOutOfRangeException == false
				&& ex is InvalidCastException == false
				&& ex is ObjectDisposedException == false )
			{
				return;
			}

			throw ex;
		}

        protected PException( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            // Reads the same "Remarks" key that GetObjectData writes; renaming either side breaks
            // the round trip.
            Remarks = ( string ) info.GetValue( "Remarks", typeof( string ) );
        }

        [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            base.GetObjectData( info, context );
            info.AddValue( "Remarks", Remarks );
        }
    }
}
