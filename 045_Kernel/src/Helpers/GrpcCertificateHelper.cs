/*
 * Builds gRPC channels over HTTPS that present a client certificate and accept the server's
 * certificate through a custom check. The parameterless CreateGrpcChannel keeps one shared static
 * channel, guarded by a lock and rebuilt when the resolved host changes, and CloseGrpcChannel
 * shuts it down and clears it so the next call rebuilds it. The other factories return uncached
 * channels or HttpClients that the caller owns. Each validation callback passes a certificate file
 * name to the private four-argument ValidationClientCertificate, which accepts a presented
 * certificate only if it matches that file.
 */
using System;
using System.IO;
using System.Net.Http;
using Grpc.Net.Client;
using Grpc.Net.Client.Configuration;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.RuntimeConfiguration;

namespace Kernel.Helpers
{
    /// <summary>
    /// This is an utility class to mitigate repetition of code while allowing all entities to use a proper certificate to execute gRPC requests.
    /// </summary>
    public abstract class GrpcCertificateHelper
    {
        /// <summary>
        /// Shared channel returned by CreateGrpcChannel(bool); it is replaced or cleared only while
        /// locker is held.
        /// </summary>
        private static GrpcChannel grpcChannel;
        /// <summary>
        /// Serializes replacing, disposing and clearing grpcChannel between threads.
        /// </summary>
        private static readonly object locker = new();

        /// <summary>
        /// Reuses the cached channel when possible. The retry flag only matters when a new channel
        /// is built, so a later call with a different flag gets the existing channel unchanged.
        /// </summary>
        public static GrpcChannel CreateGrpcChannel(bool retry = false)
        {
            var address = GetGrpcHost();
            var target = $"https://{address}/";

            // The first check skips the lock when the cached channel can be reused.
            if (grpcChannel is null
                || grpcChannel.Target != address)
            {
                lock (locker)
                {
                    // Checked again inside the lock, because another thread may have replaced the
                    // channel after the first check.
                    if (grpcChannel is null
                        || grpcChannel.Target != address)
                    {
                        // The old channel is disposed before being overwritten so its HTTP
                        // resources are released.
                        grpcChannel?.Dispose();
                        grpcChannel = CreateGrpcChannel(target, retry);
                    }
                }
            }

            return grpcChannel;
        }

        /// <summary>
        /// Always builds a fresh channel with no retry policy and does not touch the cache, so the
        /// caller must dispose it.
        /// </summary>
        public static GrpcChannel CreateNewGrpcChannel(TimeSpan timeout)
        {
            var address = GetGrpcHost();
            var target = $"https://{address}/";

            return CreateGrpcChannel(target, false, timeout);
        }

        /// <summary>
        /// Picks the loopback host in local mode and the configured remote IP otherwise, both on
        /// the same gRPC port.
        /// </summary>
        private static string GetGrpcHost()
        {
            if (Program.IsLocal)
            {
                return $"localhost:{ValroVoPorts.GrpcServerPort}";
            }
            else
            {
                return $"{Program.RemoteIP}:{ValroVoPorts.GrpcServerPort}";
            }
        }
        
        public static void CloseGrpcChannel()
        {
            lock (locker)
            {
                if (grpcChannel is not null)
                {
                    // A graceful shutdown is tried first, with the wait limited to 60000 ms (one
                    // minute).
                    var task = grpcChannel.ShutdownAsync();
                    try
                    {
                        task.Wait(60000);
                    }
                    catch
                    {
                        // ignored
                    }
                    finally
                    {
                        // Runs even if the wait throws or times out, so the cache is always
                        // cleared and the next CreateGrpcChannel builds a new channel.
                        grpcChannel.Dispose();
                        grpcChannel = null;
                    }
                }
            }
        }

        public static GrpcChannel CreateGrpcChannel(string address, bool retry = false,
                                                    TimeSpan? timeout = null)
        {
            MethodConfig retryMethodConfig = null;

            // With retry on, every method retries only on Unavailable, with at most 3 attempts in
            // total. Backoff starts at 1 s and is multiplied by 1.5 each time, so 1 s, then 1.5 s,
            // capped at 5 s.
            if (retry)
            {
                retryMethodConfig = new()
                {
                    Names = { MethodName.Default },
                    RetryPolicy = new RetryPolicy
                    {
                        MaxAttempts = 3,
                        InitialBackoff = TimeSpan.FromSeconds(1),
                        MaxBackoff = TimeSpan.FromSeconds(5),
                        BackoffMultiplier = 1.5,
                        RetryableStatusCodes = { global::Grpc.Core.StatusCode.Unavailable }
                    }
                };
            }

            // Without retry, ServiceConfig is null, so the channel uses the library's default
            // behaviour.
            return GrpcChannel.ForAddress(address,
                                          new GrpcChannelOptions
                                          {
                                            HttpClient = GetHttpClient(timeout),
                                            ServiceConfig = retryMethodConfig != null ? new ServiceConfig {MethodConfigs = {retryMethodConfig}} : null,

                                            // The default limit of both values is 4MB.
                                            // By setting them from the client and server, we allow a maximum of 2GB.
                                            MaxSendMessageSize = null,
                                            MaxReceiveMessageSize = null
                                          });
        }

        /// <summary>
        /// Uses a plain handler with no client certificate and a fixed address, but still checks
        /// the server's certificate with ValidationServerCertificate.
        /// </summary>
        public static GrpcChannel CreateGrpcChannelInsecure()
        {
            var clientHandler = new HttpClientHandler();
            clientHandler.ServerCertificateCustomValidationCallback = ValidationServerCertificate;
            return GrpcChannel.ForAddress("https://192.168.1.123:5002", new GrpcChannelOptions {HttpHandler = clientHandler});
        }

        /// <summary>
        /// Loads the client certificate file again on every call and attaches it to a new handler.
        /// The timeout is applied only when one is given; otherwise HttpClient keeps its default.
        /// </summary>
        private static HttpClient GetHttpClient(TimeSpan? timeout = null)
        {
            var certificatePath = Paths.AppendInstallPath($"certs{Path.DirectorySeparatorChar}ValroVoGrpcClient.pfx");
            var handler = new HttpClientHandler();
            var certificate = new X509Certificate2(certificatePath, "<certificate-password>");
            handler.ClientCertificates.Add(certificate);
            handler.ServerCertificateCustomValidationCallback = ValidationServerCertificate;
            var httpClient = new HttpClient(handler);
            if (timeout != null) httpClient.Timeout = timeout.Value;
            return httpClient;
        }

        /// <summary>
        /// Unlike the main channel, this one is never cached or retried, and its certificates come
        /// from the remote tools files.
        /// </summary>
        public static GrpcChannel CreateRemoteToolsChannel(string ip, int port)
        {
            return GrpcChannel.ForAddress($"https://{ip}:{port}",
                new GrpcChannelOptions
                {
                    HttpClient = CreateHttpClientRemoteTools(),

                    // The default limit of both values is 4MB.
                    // By setting them from the client and server, we allow a maximum of 2GB.
                    MaxSendMessageSize = null,
                    MaxReceiveMessageSize = null
                });
        }

        public static HttpClient CreateHttpClientRemoteTools()
        {
            var certificatePath = Paths.AppendInstallPath($"certs{Path.DirectorySeparatorChar}RemoteToolsClient.pfx");
            var httpHandler = new HttpClientHandler();
            var certificate = new X509Certificate2(certificatePath, "<certificate-password>");
            httpHandler.ClientCertificates.Add(certificate);
            httpHandler.ServerCertificateCustomValidationCallback = ValidationRemoteToolsServerCertificate;

            return new HttpClient(httpHandler);
        }

        /// <summary>
        /// Accepts the remote tools server only if its certificate matches the RemoteToolsService
        /// file.
        /// </summary>
        private static bool ValidationRemoteToolsServerCertificate(
                        object _, object cert, object certChain,
                        SslPolicyErrors sslPolicyErrors)
        {
            return ValidationClientCertificate(cert, certChain, sslPolicyErrors, "RemoteToolsService");
        }

        /// <summary>
        /// Public check for certificates presented by remote tools clients, compared against the
        /// RemoteToolsClient file.
        /// </summary>
        public static bool ValidationRemoteToolsClientCertificate(X509Certificate2 certificate, X509Chain certChain, SslPolicyErrors sslErrors)
        {
            return ValidationClientCertificate(certificate, certChain, sslErrors, "RemoteToolsClient");
        }

        /// <summary>
        /// Accepts the main gRPC server only if its certificate matches the ValroVoGrpcServer file.
        /// </summary>
        private static bool ValidationServerCertificate(object _, object cert, object certChain,
                                                        SslPolicyErrors sslPolicyErrors)
        {
            return ValidationClientCertificate(cert, certChain, sslPolicyErrors, "ValroVoGrpcServer");
        }

        public static bool ValidationClientCertificate(X509Certificate2 certificate, X509Chain certChain,
                                                       SslPolicyErrors sslErrors)
        {
            return ValidationClientCertificate(certificate, certChain, sslErrors, "ValroVoGrpcClient");
        }

        /// <summary>
        /// Returns true at once if there are no policy errors. Otherwise the certificate must be
        /// self-signed and exactly equal to the one in designation's pfx file. A null chain makes
        /// the length test false and rejects the certificate.
        /// </summary>
        private static bool ValidationClientCertificate(object o, object o1, SslPolicyErrors sslErrors, object designation)
        {
            if (sslErrors == SslPolicyErrors.None) return true;

            var certificate = o as X509Certificate2;
            var certChain = o1 as X509Chain;

            // Exactly one chain status entry is required, which is expected when the only problem
            // is an unknown self-signed root.
            if (certChain?.ChainStatus.Length != 1) return false;

            if (sslErrors != SslPolicyErrors.RemoteCertificateChainErrors
                && certificate.Subject != certificate.Issuer) return false;

            // That single status must be UntrustedRoot; any other failure, such as expiry, is
            // rejected.
            if (certChain.ChainStatus[0].Status != X509ChainStatusFlags.UntrustedRoot) return false;

            // Compares the encoded subject and issuer bytes to confirm the certificate is
            // self-issued.
            if (!certificate.SubjectName.RawData.SequenceEqual(certificate.IssuerName.RawData)) return false;

            // The final byte-for-byte comparison with the local pfx file binds acceptance to that
            // exact certificate, not just to matching names.
            return certificate.GetNameInfo(X509NameType.SimpleName, false) == "Quamelin"
                   && certificate.GetNameInfo(X509NameType.EmailName, false) == "info@quamelin.example"
                   && certificate.RawData.SequenceEqual(new X509Certificate2(Paths.AppendInstallPath($"certs{Path.DirectorySeparatorChar}{designation}.pfx"), "<certificate-password>").RawData);
        }
    }
}
