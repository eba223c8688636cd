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
            // The key joins the address text and device number, so a later IP check is a bounded
            // substring match on this text.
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
                    // Substring match bounded by non-digits, so an IP that is a prefix of another does not match.
                    if (ContainsWhole(ipDeviceId, ip))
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

        private static bool ContainsWhole(string text, string part)
        {
            int idx = text.IndexOf(part, StringComparison.Ordinal);
            while (idx >= 0)
            {
                int end = idx + part.Length;
                if ((idx == 0 || !char.IsDigit(text[idx - 1])) && (end == text.Length || !char.IsDigit(text[end])))
                {
                    return true;
                }
                idx = text.IndexOf(part, idx + 1, StringComparison.Ordinal);
            }
            return false;
        }

    }
    
}
