/*
 * Invokes a delegate late-bound through DynamicInvoke, putting the delegate's target object in
 * front of the given arguments as the sender; a null delegate is silently ignored.
 */
using System;

namespace Renraro
{
    public sealed class OnEvent
    {
        private OnEvent() { }

        public static void Raise( Delegate eventHandler, params object[] pars )
        {
            if ( eventHandler == null )
                return;

            // Example: Raise(handler, a, b) builds {handler.Target, a, b}; for a static handler
            // Target is null, so the sender passed is null.
            object[] args = new object[ pars.Length + 1 ];
            args[ 0 ] = eventHandler.Target;
            pars.CopyTo( args, 1 );

            eventHandler.DynamicInvoke( args );
        }

        public static void Raise( Delegate eventHandler )
        {
            // A single EventArgs argument binds to the overload below rather than the params one.
            Raise( eventHandler, new EventArgs() );
        }

        public static void Raise( Delegate eventHandler, EventArgs args )
        {
            if ( eventHandler != null )
                eventHandler.DynamicInvoke( new object[] {	eventHandler.Target, args } );
        }
    }
}
