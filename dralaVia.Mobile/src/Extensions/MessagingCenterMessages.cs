using System;
using Xamarin.Forms;

namespace dralaVia.Mobile.Extensions
{
    /// <summary>
    /// Subscriptions to MessagingCenter messages that end with the first message received: the
    /// subscriber is unsubscribed before its callback runs.
    /// </summary>
    public static class MessagingCenterMessages
    {
        public static void SubscribeOneTime<TSender>(object subscriber, string message, Action<TSender> callback)
            where TSender : class
        {
            MessagingCenter.Subscribe<TSender>(subscriber, message, sender =>
            {
                MessagingCenter.Unsubscribe<TSender>(subscriber, message);
                callback(sender);
            });
        }

        public static void SubscribeOneTime<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback)
            where TSender : class
        {
            MessagingCenter.Subscribe<TSender, TArgs>(subscriber, message, (sender, args) =>
            {
                MessagingCenter.Unsubscribe<TSender, TArgs>(subscriber, message);
                callback(sender, args);
            });
        }
    }
}
