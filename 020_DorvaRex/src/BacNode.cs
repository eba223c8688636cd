/*
 * Stores a BACnet device's address under its device id, and lets a caller get that address back by
 * device id and, optionally, by IP text. Also defines a plain settings holder for IP, port, device
 * id and device instance.
 */
using System.Linq;
using System.IO.BACnet;
using System;

namespace DorvaRex
{
    #region Structs

    public class BacNode
    {
        BacnetAddress Address; 
        uint DeviceId; 
        string FullName;

        public BacNode(BacnetAddress adr, uint device_id)
        {
            Address = adr;
            DeviceId = device_id;
            // FullName is the address text and the device id joined by a hyphen. getAdd searches
            // it for the requested IP.
            FullName = adr.ToString() + "-" + device_id.ToString();
        }

        /// <summary>
        /// Returns Address only when the device id matches and the IP is empty or found in
        /// FullName; otherwise returns null.
        /// </summary>
        public BacnetAddress getAdd(string ip, uint device_id)
        {
            if (device_id != DeviceId) return null;  // first check the device_id because int comparison is faster than string check
            // A null or empty ip skips the address check, so the device id alone selects the node.
            if (string.IsNullOrEmpty(ip)) return Address;
            
            // The ip has to appear in FullName bounded by non-digits, so x.x.x.1 does not match x.x.x.12.
            if (!System.Text.RegularExpressions.Regex.IsMatch(FullName, @"(?<!\d)" + System.Text.RegularExpressions.Regex.Escape(ip) + @"(?!\d)")) return null;
            return Address;
        }

        
    }

    public class Configuration
    {
        string _Ip;
        public string Ip { get => _Ip; set { _Ip = value; } }

        int _Port;
        public int Port { get => _Port; set { _Port = value; } }

        uint _DeviceId;
        public uint DeviceId { get => _DeviceId; set { _DeviceId = value; } }

        int _DeviceInstance;
        public int DeviceInstance { get => _DeviceInstance; set { if (_DeviceInstance == value) return; _DeviceInstance = value; } }

        public Configuration()
        {
        }

    }

    #endregion
}
