using System;
using Applications.SciencesAppsShared.InfrastructureWpf.Annotations;
using ToolReadiness.Client.Interfaces;

namespace Applications.Epu.InfrastructureWpf.Helpers
{
    /// <summary>
    /// The ToolReadinessAvailabilityService
    /// </summary>
    public class ToolReadinessAvailabilityService : IToolReadinessAvailabilityService
    {
        /// <summary>
        /// The Tool Readiness client
        /// </summary>
        private readonly IToolReadinessClient toolReadinessClient;

        /// <summary>
        /// The value wheter ToolReadiness is available or not
        /// </summary>
        private bool? isAvailable;

        /// <summary>
        /// The string for unsupported L120 system
        /// </summary>
        private readonly string unsupportedSystem = "L120C";

        /// <summary>
        /// Lock object to perform the locking mechanism
        /// </summary>
        private readonly object syncLock = new object();

        /// <summary>
        /// Initializes a new instance of <see cref="ToolReadinessAvailabilityService"/> class.
        /// </summary>
        /// <param name="toolReadinessClient">The Tool Readiness client.</param>
        /// <exception cref="ArgumentNullException">Thrown when 'toolReadinessClient' is null.</exception>
        public ToolReadinessAvailabilityService([NotNull] IToolReadinessClient toolReadinessClient)
        {
            // A null client is rejected here, so IsAvailable can call it without a null check.
            this.toolReadinessClient =
                toolReadinessClient ?? throw new ArgumentNullException(nameof(toolReadinessClient));
        }

        /// <summary>
        /// Gets a value indicating whether the tool readiness server is available or not.
        /// </summary>
        /// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
        public bool IsAvailable
        {
            get
            {
                // Fast path without the lock. Once set, the cached value never changes for this
                // instance, and a false result is cached just like true.
                if (isAvailable != null)
                {
                    return isAvailable.Value;
                }

                lock (syncLock)
                {
                    // Checked again inside the lock so that only one thread queries the server
                    // when several arrive while the value is unset.
                    if (isAvailable == null)
                    {
                        // Blocks on both tasks. The && skips GetSystemType when the server is
                        // unavailable. If either call throws, nothing is assigned, so the next
                        // read tries again.
                        isAvailable = toolReadinessClient.IsServerAvailable().Result &&
                                      !toolReadinessClient.GetSystemType().Result.Equals(unsupportedSystem);
                    }
                }

                return isAvailable.Value;
            }
        }
    }
}
