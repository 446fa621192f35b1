// Stands in for FormsToolkit's MessagingService (not served by NuGet): messages by name over Xamarin.Forms MessagingCenter.
using System;
using Xamarin.Forms;

namespace FormsToolkit
{
    /// <summary>
    /// Only the argument-carrying Subscribe and SendMessage exist; FormsToolkit's interface also
    /// has argument-less overloads and Unsubscribe.
    /// </summary>
    public interface IMessagingService
    {
        void Subscribe<TArgs>(string message, Action<IMessagingService, TArgs> callback);

        void SendMessage<TArgs>(string message, TArgs args);
    }

    public class MessagingService : IMessagingService
    {
        public static IMessagingService Current { get; } = new MessagingService();

        public void Subscribe<TArgs>(string message, Action<IMessagingService, TArgs> callback)
        {
            MessagingCenter.Subscribe(this, message, callback);
        }

        public void SendMessage<TArgs>(string message, TArgs args)
        {
            MessagingCenter.Send<IMessagingService, TArgs>(this, message, args);
        }
    }
}
