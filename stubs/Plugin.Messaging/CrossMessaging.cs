// Stand-in for the Xam.Plugins.Messaging package, which NuGet does not serve here. There is no
// phone line: the dialer reports the number it was asked to call through its Dialing event.
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();
    }

    public class Messaging
    {
        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
    }

    public class PhoneDialer
    {
        /// <summary>
        /// Raised with the number to call; the phone stand-in shows it.
        /// </summary>
        public event Action<string> Dialing;

        public bool CanMakePhoneCall
        {
            get { return true; }
        }

        public void MakePhoneCall(string number, string name = null)
        {
            Dialing?.Invoke(number);
        }
    }
}
