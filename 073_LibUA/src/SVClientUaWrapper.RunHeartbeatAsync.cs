/*
 * Every five seconds, until the given cancellation source is cancelled, calls
 * DelegateCache.Instance.UnsubscribeAt for each index below the RegisteredClients count, with at
 * most ten running at once. HeartbeatTimer is static, so each call replaces the timer shared by
 * the class.
 */
using System;
using System.Threading;
using LibUA;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using Kernel;
using ConfigSuite;
using ConfigSuite.Configuration;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net.Sockets;
using LibUA.Core;
using Kernel.Helpers;

using Kernel.Exceptions;
using Kernel.Tag;
using System.Security.Cryptography;

namespace LibUA {
    public partial class SVClientUaWrapper
    {
        private static async Task RunHeartbeatAsync(object obj)
        {
            HeartbeatTimer = new (TimeSpan.FromSeconds(5));
            // Anything other than a CancellationTokenSource ends the method before any tick.
            CancellationTokenSource? tokenSource = obj as CancellationTokenSource;

            if (tokenSource == null)
            {
                return;
            }

            while (await HeartbeatTimer.WaitForNextTickAsync(tokenSource.Token))
            {
                // Errors from a pass are swallowed here so that later ticks still run.
                try
                {
                    CancellationToken token = tokenSource.Token;

                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    // The count is read once per tick: with 25 clients, indices 0 to 24 run.
                    Parallel.For(
                        0,
                        RegisteredClients.Count,
                        new ParallelOptions { MaxDegreeOfParallelism = 10 },  // Throttling is enabled.
                        DelegateCache.Instance.UnsubscribeAt);
                }
                catch
                {
                }
            }
        }
    }
}
