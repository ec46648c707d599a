/*
 * Creates an object of the named class through the SP2 connection's AxCom and sends each Call to
 * that object by method name, with arguments passed through the connection's parameter-list
 * helper.
 */
using Renraro.Axapta.Com30sp2;

namespace Renraro.Axapta
{
    public class AXClass30Sp2Com : AXClass
    {
        IAxaptaObject axClass;

        public AXClass30Sp2Com(AXCon30Sp2Com axapta, string className, params object[] args) : base(axapta, className, args)
        {
            axClass = axapta.AxCom.CreateObjectEx(className, AXCon30Sp2Com.CreateAxaptaParameterList(args));
        }

        ~AXClass30Sp2Com()
        {
            // Runs when the garbage collector finalizes the wrapper; false follows the dispose
            // pattern for a call made from a finalizer.
            Dispose(false);
        }

        public override object Call(string methodName, params object[] pars)
        {
            return axClass.CallEx(methodName, AXCon30Sp2Com.CreateAxaptaParameterList(pars));
        }
    }
}
