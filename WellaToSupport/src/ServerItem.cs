/*
 * A serializable record of one listed server, with its id, name, address, port, client counts,
 * lock flag and mode.
 */
namespace WellaTo.Support
{
    using System;

    [Serializable]
    public class ServerItem
    {
        public Int64 Id;
        public String Name;
        public String IpAddress;
        public Int32 Port;
        public Int16 Clients;
        public Int16 MaxClients;
        public Boolean Locked;
        public String Mode;
    }
}
