using System.IO.BACnet;

namespace DorvaRex
{
    using System;

    public class BacNode
    {
        private BacnetAddress address;
        
        private uint device_id;

        private string ipDeviceId;

        public BacNode(BacnetAddress adr, uint device_id)
        {
            address = adr;
            this.device_id = device_id;
            // The key joins the address text and device number, so a later IP check is a substring
            // match on this text.
            ipDeviceId = adr + "-" + device_id;
        }

        /// <summary>
        /// Returns the stored address only when the device number matches and the IP is empty or
        /// appears in the key, otherwise null.
        /// </summary>
        public BacnetAddress getAdd(string ip, uint device_id)
        {
            if (device_id==this.device_id)
            {
                if (string.IsNullOrEmpty(ip))
                {
                    return address;
                }
                else
                {
                    // Substring match: an IP that is a prefix of another also matches.
                    if (ipDeviceId.Contains(ip))
                    {
                        return address;
                    }
                    else
                    {
                        return null;
                    }
                }
            } else
            {
                return null;
            }

        } 

    }
    
}
