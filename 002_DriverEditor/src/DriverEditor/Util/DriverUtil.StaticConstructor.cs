/*
 * Fills the static lookups of DriverUtil once, before the type is first used: single editor
 * instances, a name-to-ServerType map, and two arrays pairing each slot's editor with a
 * Kernel.Helpers.Paths path.
 */
using DriverEditor.Objects.Properties;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Memento;
using System.Collections.Generic;
using System.Windows;

namespace DriverEditor.Util
{
    /// <summary>
    /// Driver util
    /// </summary>
    public abstract partial class DriverUtil
    {
        static DriverUtil()
        {
            // These four instances are separate from those the editors array builds below.
            databaseEditor = new DatabaseEditor.DBEditor();
            driverEditor = new DriverEditor();
            opcDaEditor = new OPCDAClientEditor.OPCDAEditor();
            opcUaEditor = new OPCUAClientEditor.OPCUAEditor();

            // Aliases share a value, so "OPCDA" and "OPCDACLIENT" both give OPCDACLIENT; the
            // default comparer is case-sensitive, so "opcda" finds nothing.
            serverTypeByName = new System.Collections.Generic.Dictionary<string, ServerType>
            {
                { "DATABASE", ServerType.DATABASE },
                { "OPCDACLIENT", ServerType.OPCDACLIENT },
                { "OPCDA", ServerType.OPCDACLIENT },
                { "OPCHDACLIENT", ServerType.OPCHDACLIENT },
                { "OPCHDA", ServerType.OPCHDACLIENT },

                { "OPCUACLIENT", ServerType.OPCUACLIENT},
                { "OPCUA", ServerType.OPCUACLIENT},
            };

            // Read with Paths by position: index 5 pairs DBEditor with DatabasePath.
            editors = new AbstractEditor[]
            {
                null, //0
                null,
                new OPCHDAClientEditor.OPCHDAEditor(), //OPCHDACLIENT
                new OPCDAClientEditor.OPCDAEditor(), //OPCDACLIENT
                new OPCUAClientEditor.OPCUAEditor(),
                new DatabaseEditor.DBEditor(),
                new DriverEditor(),
                null,
            };

            // Slot 1 has a path but no editor; slots 0 and 7 have neither.
            Paths = new string[] { null, Kernel.Helpers.Paths.PIPath, Kernel.Helpers.Paths.OPCHDAClientPath, Kernel.Helpers.Paths.OPCDAClientPath, Kernel.Helpers.Paths.OPCUAClientPath, Kernel.Helpers.Paths.DatabasePath, Kernel.Helpers.Paths.DriverPath, null };
        }
    }
}
