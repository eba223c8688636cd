/*
 * Manages the connection lifecycle and event plumbing of a partial Runtime class that works with
 * Allen Bradley PLC tags through libplctag. Three events (read finished, write finished, log) keep
 * their handlers in private delegate fields, and custom add and remove accessors update those
 * fields with a compare-and-swap retry loop, so concurrent subscribers cannot overwrite each
 * other. Connect resets the tag dictionaries, stores the configuration, picks a random curTRIG,
 * logs the settings and always returns 0. IsConnected checks only that a configuration is stored,
 * and Disconnect runs Shutdown, turning any exception into a logged message and return code 2.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using libplctag;
namespace DorvaRex
{
    public partial class Runtime
    {
        private ReadFinishHandler readFinishCallback;
        public event ReadFinishHandler ReadFinishEvent
        {
            add
            {
                // Snapshot the field, build the combined delegate, and publish it only if the
                // field still holds the snapshot. If another thread subscribed in between,
                // CompareExchange returns that thread's delegate, which differs from previous, so
                // the loop combines again on top of it and no handler is lost.
                ReadFinishHandler current = readFinishCallback, previous;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref readFinishCallback, (ReadFinishHandler)Delegate.Combine(previous, value), previous);
                } while (current != previous);
            }
            remove
            {
                ReadFinishHandler current = readFinishCallback, previous;
                do
                {
                    previous = current;
                    // Delegate.Remove returns null once the last handler is gone, so the field
                    // goes back to null and the null checks before each log call skip logging.
                    current = Interlocked.CompareExchange(ref readFinishCallback, (ReadFinishHandler)Delegate.Remove(previous, value), previous);
                } while (current != previous);
            }
        }

        private WriteFinishHandler writeFinishCallback;
        public event WriteFinishHandler WriteFinishEvent
        {
            add
            {
                WriteFinishHandler current = writeFinishCallback, previous;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref writeFinishCallback, (WriteFinishHandler)Delegate.Combine(previous, value), previous);
                } while (current != previous);
            }
            remove
            {
                WriteFinishHandler current = writeFinishCallback, previous;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref writeFinishCallback, (WriteFinishHandler)Delegate.Remove(previous, value), previous);
                } while (current != previous);
            }
        }

        private SendLogHandler sendLogCallback;
        public event SendLogHandler SendLogEvent
        {
            add
            {
                SendLogHandler current = sendLogCallback, previous;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref sendLogCallback, (SendLogHandler)Delegate.Combine(previous, value), previous);
                } while (current != previous);
            }
            remove
            {
                SendLogHandler current = sendLogCallback, previous;
                do
                {
                    previous = current;
                    current = Interlocked.CompareExchange(ref sendLogCallback, (SendLogHandler)Delegate.Remove(previous, value), previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Both maps go from a DriverItem to its libplctag Tag and stay null until Connect creates
        /// them.
        /// </summary>
        Dictionary<DriverItem, libplctag.Tag> tagsByItem = null;
        Dictionary<DriverItem, libplctag.Tag> pendingTags = null;

        /// <summary>
        /// Keyed by tag name, one entry can list several DriverItems, and lastReadTimes holds a
        /// timestamp per name.
        /// </summary>
        Dictionary<string, List<DriverItem>> itemsByTagName = null;
        Dictionary<string, DateTime> lastReadTimes = null;
        Configuration configuration = null;

        private int curTRIG = 0;
        private bool allowInit = false;

        private int autoReadIntervalMs = 0;
        private object myTaglistLock = new object();
        private List<DriverItem> driverItems = null;
        private static Runtime instance;

        public int Connect(Configuration config)
        {
            // Every Connect call replaces all four maps with empty ones, so entries from an
            // earlier connection are dropped.
            tagsByItem = new Dictionary<DriverItem, libplctag.Tag>();
            pendingTags = new Dictionary<DriverItem, libplctag.Tag>();
            itemsByTagName = new Dictionary<string, List<DriverItem>>();
            lastReadTimes = new Dictionary<string, DateTime>();

            this.configuration = config;

            Random rd = new Random();
            // Random.Next excludes its upper bound, so curTRIG falls in 1..999.
            curTRIG = rd.Next(1, 1000);

            // Each log call passes a numeric level and a message, and is skipped when nobody has
            // subscribed to SendLogEvent.
            if (this.sendLogCallback != null)
                this.sendLogCallback(4, "Connecting AB Driver v1.1");

            if (this.sendLogCallback != null)
                this.sendLogCallback(4, "AB Driver IP: " + config.Ip);

            if (this.sendLogCallback != null)
                this.sendLogCallback(4, "AB Driver Timeout: " + config.Timeout);

            if (sendLogCallback != null)
                this.sendLogCallback(4, "Connected AB Driver");

            return 0;
        }

        public bool IsConnected()
        {
            // This stays true after Disconnect, because nothing shown here clears configuration.
            return configuration != null;
        }

        public int Disconnect()
        {
            try
            {
                // The return codes are 0 when Shutdown completes and 2 when it throws, with the
                // exception message logged at level 1.
                Shutdown();
            }
            catch (Exception e)
            {
                if(sendLogCallback != null)
                    this.sendLogCallback(1, "Allen Bradley - Unexpected exception on disconnect: " + e.Message);
                return 2;
            }
            return 0;
        }
    }
}
