/*
 * Declares output add-ins that write a data set, reporting through a progress informer, either to
 * their own target or to a caller-supplied stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace Renraro.API.AddIn
{
    public interface IOutput
    {
        Task Output(IPDataSet pset, ILongJobInformer informer);

        Task Output(IPDataSet pset, Stream outputStream, ILongJobInformer informer);
    }

    public interface IOutputInformative : IOutput
    {
        void InitializeNotification(ILongJobInformer informer);
    }
}
