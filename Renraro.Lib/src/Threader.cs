/*
 * Starts a new thread that calls a method of the wrapped object by name through reflection. Only
 * public or non-public instance methods declared on the object's own runtime type can match;
 * inherited ones cannot. Spin also records the name and arguments on the instance.
 */
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Renraro
{
    public class Threader
    {
        #region thread friendly 
        protected object classInstance = null;
        string methodName;
        object[] methodArgs;

        public Threader( object classInstance )
        {
            this.classInstance = classInstance;
        }

        /// <summary>
        /// The name and the arguments are stored on the instance; the new thread uses the values
        /// passed to this call.
        /// </summary>
        public Thread Spin( string methodName, params object[] methodArgs )
        {
            this.methodName = methodName;
            this.methodArgs = methodArgs;

            // The lambda captures this call's parameters, so a later Spin that overwrites the
            // fields does not change what an already started thread invokes.
            Thread thread = new Thread( () => anyMethod( methodName, methodArgs ) );
            thread.Start();
            return thread;
        }

        private void anyMethod()
        {
            anyMethod( methodName, methodArgs );
        }

        private void anyMethod( string methodName, object[] methodArgs )
        {
            // Exceptions from the invoked method are raised on the worker thread, wrapped in
            // TargetInvocationException.
            classInstance.GetType().InvokeMember(
                methodName
                , BindingFlags.DeclaredOnly |
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod,
                null, classInstance, methodArgs
            );
        }
        #endregion
    }
}
