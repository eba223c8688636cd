/*
 * Pairs one item's address, type and length with a list of untyped values and an integer status.
 */
using System;
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        public string Address { get; set; }

        public string Type { get; set; }

        public ushort Length { get; set; }

        public List<object> Values { get; set; }

        public int Status { get; set; }

        public string SVType { get; set; }
    }
}
