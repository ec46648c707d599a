/*
 * Handles the SP4 COM types: the named class object is created once in the constructor and kept
 * for every later Call by method name.
 */
using Renraro.Axapta.Com30sp4;

namespace Renraro.Axapta
{
    public class AXClass30Sp4Com : AXClass
    {
        /// <summary>
        /// Assigned only in the constructor. Each Call goes to this one object.
        /// </summary>
        IAxaptaObject axClass;

        public AXClass30Sp4Com(AXCon30Sp4Com axapta, string className, params object[] args) : base(axapta, className, args)
        {
            axClass = axapta.AxCom.CreateObjectEx(className, AXCon30Sp4Com.CreateAxaptaParameterList(args));
        }

        ~AXClass30Sp4Com()
        {
            Dispose(false);
        }

        public override object Call(string methodName, params object[] pars)
        {
            return axClass.CallEx(methodName, AXCon30Sp4Com.CreateAxaptaParameterList(pars));
        }
    }
}
