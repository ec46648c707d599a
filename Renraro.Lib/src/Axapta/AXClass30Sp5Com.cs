/*
 * Wraps an object made through the SP5 connection's AxCom. Call passes each method name and
 * converted arguments to it, and a finalizer calls Dispose(false).
 */
using Renraro.Axapta.Com30sp5;

namespace Renraro.Axapta
{
    public class AXClass30Sp5Com : AXClass
    {
        IAxaptaObject axClass;

        public AXClass30Sp5Com(AXCon30Sp5Com axapta, string className, params object[] args) : base(axapta, className, args)
        {
            axClass = axapta.AxCom.CreateObjectEx(className, AXCon30Sp5Com.CreateAxaptaParameterList(args));
        }

        ~AXClass30Sp5Com()
        {
            Dispose(false);
        }

        public override object Call(string methodName, params object[] pars)
        {
            // The value CallEx returns goes back to the caller as is, with no conversion here.
            return axClass.CallEx(methodName, AXCon30Sp5Com.CreateAxaptaParameterList(pars));
        }
    }
}
