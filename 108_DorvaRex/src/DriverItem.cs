/*
 * Holds one driver entry as settable properties; nothing here checks that Length matches the count
 * in Values.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace DorvaRex
{
    public class DriverItem
    {
        public int Order { get; set; }
        public string Type { get; set; }
        public string Tx_Rx { get; set; }
        public int Length { get; set; }
        /// <summary>
        /// Elements are untyped objects, so readers must cast each one.
        /// </summary>
        public List<Object> Values { get; set; }
        public int Status { get; set; }
        public DriverItem() { }
    }
}
