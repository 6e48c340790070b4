// Stand-in for FishNet.Transporting.Transport (FishNet 3.10): base of transports; keeps the server bind addresses and port.
using FishNet.Managing;
using UnityEngine;

namespace FishNet.Transporting
{
    public abstract class Transport : MonoBehaviour
    {
        private string bindAddressIPv4 = "0.0.0.0";
        private string bindAddressIPv6 = "::";
        private ushort port = 7770;

        public NetworkManager NetworkManager { get; private set; }

        internal virtual void Initialize(NetworkManager networkManager)
        {
            NetworkManager = networkManager;
        }

        /// <summary>Sets the address the server listens on for that address family.</summary>
        public virtual void SetServerBindAddress(string address, IPAddressType addressType)
        {
            if (addressType == IPAddressType.IPv6)
            {
                bindAddressIPv6 = address;
            }
            else
            {
                bindAddressIPv4 = address;
            }
        }

        /// <summary>The address the server listens on for that address family.</summary>
        public virtual string GetServerBindAddress(IPAddressType addressType)
        {
            return addressType == IPAddressType.IPv6 ? bindAddressIPv6 : bindAddressIPv4;
        }

        /// <summary>Sets the port the server listens on and the client connects to.</summary>
        public virtual void SetPort(ushort value)
        {
            port = value;
        }

        public virtual ushort GetPort()
        {
            return port;
        }
    }
}
