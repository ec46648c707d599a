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
        /// The name and the arguments are stored on the instance and read by the new thread when it
        /// runs.
        /// </summary>
        public Thread Spin( string methodName, params object[] methodArgs )
        {
            this.methodName = methodName;
            this.methodArgs = methodArgs;

            Thread thread = new Thread( anyMethod );
            thread.Start();
            return thread;
        }

        private void anyMethod()
        {
            // Finds the method by name among public and non-public instance methods declared on
            // the runtime type itself, not inherited ones. Exceptions thrown by it arrive wrapped
            // in TargetInvocationException on the new thread.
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
