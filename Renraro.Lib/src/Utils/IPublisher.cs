/*
 * Subscribers register an action under an integer id and unsubscribe by that id.
 */
using System;

namespace Renraro.Utils
{
    public interface IPublisher<T>
    {
        void Subscribe(int subscriberID, Action<T> actionWhenPublished);
        void UnSubscribe(int subscribeID);
        void Publish(T value);
    }
}
