/*
 * A plain cancellation flag implementing ILocker; it starts as not cancelled and any holder may
 * set it.
 */
namespace Renraro.API
{
    public class Locker : ILocker
    {
        private bool _IsCanceled;
        public bool IsCanceled
        {
            get { return _IsCanceled; }
            set { _IsCanceled = value; }
        }

        public Locker()
        {
            _IsCanceled = false;
        }
    }
}
