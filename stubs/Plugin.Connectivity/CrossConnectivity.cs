// Stand-in for the Xam.Plugin.Connectivity package, which NuGet does not serve here. It reads the
// machine's real network state and adds a flight-mode switch for the phone stand-in. Only the
// members that ElnoRa calls.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; private set; } = new Connectivity();

        /// <summary>
        /// A fresh instance, as a new start of the app process would get.
        /// </summary>
        public static void Reset()
        {
            Current = new Connectivity();
        }
    }

    public class Connectivity
    {
        bool flightMode;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// Any network interface that is up counts, loopback included: the gym service the app
        /// talks to here runs on this machine.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return !flightMode && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up);
            }
        }

        /// <summary>
        /// Switched by the phone stand-in; raises ConnectivityChanged when the state changes.
        /// </summary>
        public bool FlightMode
        {
            get { return flightMode; }
            set
            {
                var before = IsConnected;
                flightMode = value;
                if (before != IsConnected)
                {
                    ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });
                }
            }
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
