/*
 * The constructor of this SP3 wrapper first runs the base constructor, then creates the object
 * through AxCom. Call then sends the method name and converted arguments to that object.
 */
using Renraro.Axapta.Com30sp3;

namespace Renraro.Axapta
{
    public class AXClass30Sp3Com : AXClass
    {
        IAxaptaObject axClass;

        public AXClass30Sp3Com(AXCon30Sp3Com axapta, string className, params object[] args) : base(axapta, className, args)
        {
            axClass = axapta.AxCom.CreateObjectEx(className, AXCon30Sp3Com.CreateAxaptaParameterList(args));
        }

        ~AXClass30Sp3Com()
        {
            Dispose(false);
        }

        public override object Call(string methodName, params object[] pars)
        {
            return axClass.CallEx(methodName, AXCon30Sp3Com.CreateAxaptaParameterList(pars));
        }
    }
}
