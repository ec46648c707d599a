using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using OpenTelemetry.Resources;

namespace Renraro.Logging
{
    /// <summary>
    /// Central, single source of truth for OpenTelemetry resource attributes / identity 
    /// (service identity, customer / environment / license identity, host information).
    /// All services must obtain their <see cref="ResourceBuilder"/> from <see cref="CreateResourceBuilder"/>,
    /// so that metrics and traces produced by different services in the same deployment are
    /// consistently attributed and can be dashboarded/alerted on together.
    /// </summary>
    public static class TelemetryIdentity
    {
        // --- OpenTelemetry standard ---
        /// <summary>Product-wide service namespace (value of the <c>service.namespace</c> resource attribute).</summary>
        public const string ServiceNamespace = "Renraro";

        // --- Renraro semantic conventions (namespace "renraro.") ---
        public const string SystemIdAttribute = "renraro.system.id";
        public const string LicenseIdAttribute = "renraro.license.id";
        public const string CustomerNameAttribute = "renraro.customer.name";
        public const string EnvironmentIdAttribute = "renraro.environment.id";
        public const string EnvironmentTypeAttribute = "renraro.environment.type";
        public const string EnvironmentNameAttribute = "renraro.environment.name";

        /// <summary>
        /// Guards _serviceName so the first-call-wins rule of SetServiceName holds across threads.
        /// </summary>
        private static readonly object _lock = new();
        private static string _serviceName;

        /// <summary>
        /// Version of the running assembly, reported as the <c>service.version</c> resource attribute.
        /// </summary>
        public static string ServiceVersion { get; } = FileVersionInfo.GetVersionInfo(typeof(TelemetryIdentity).Assembly.Location).FileVersion;

        /// <summary>
        /// Identifier of the running process/IIS application, reported as the
        /// <c>service.instance.id</c> resource attribute.
        /// </summary>
        public static string ServiceInstanceId { get; } = createServiceInstanceId(System.Environment.MachineName, System.AppDomain.CurrentDomain.GetData(".appId") as string, getProcessName());

        /// <summary>
        /// Replaced as a whole list, never mutated, so readers on other threads see either the old
        /// or the new set; volatile makes a new list visible without taking the lock.
        /// </summary>
        private static volatile IReadOnlyList<KeyValuePair<string, object>> _databaseAttributes = System.Array.Empty<KeyValuePair<string, object>>();

        /// <summary>
        /// Gets the name of the service as reported in the OpenTelemetry <c>service.name</c>
        /// resource attribute. Must be a lowercase_snake_case identifier,
        /// for instance <c>renraroweb</c>, <c>background_service</c>, <c>translate_service</c>.
        /// </summary>
        public static string ServiceName
        {
            get
            {
                // Configuration wins over SetServiceName, which wins over the AppDomain friendly
                // name, so the name is non-null as long as the friendly name is.
                lock (_lock)
                {
                    return OpenTelemetryOptions.Current.ServiceName
                        ?? _serviceName
                        ?? System.AppDomain.CurrentDomain.FriendlyName;
                }
            }
        }

        /// <summary>
        /// The instance attributes read from the <c>instance</c> table: <c>renraro.license.id</c>,
        /// <c>renraro.customer.name</c>, <c>renraro.environment.type/name/id</c> and
        /// <c>renraro.system.id</c>. Empty until <see cref="PublishFromDatabase"/> has been called.
        /// A change is picked up by the next span started through <see cref="TelemetryIdentityProcessor"/>.
        /// </summary>
        public static IReadOnlyList<KeyValuePair<string, object>> DatabaseAttributes => _databaseAttributes;

        /// <summary>
        /// Publishes the identity attributes read from the database. Empty values and attributes
        /// overridden through <see cref="OpenTelemetryOptions.ResourceAttributeOverrides"/> are left out.
        /// </summary>
        public static void PublishFromDatabase(string licenseId, string customerName, string environmentType,
            string environmentName, System.Guid? environmentId, System.Guid? systemId)
        {
            // Overrides are read at publish time; an override added later does not remove a
            // database value already published.
            _databaseAttributes = createDatabaseAttributes(licenseId, customerName, environmentType, environmentName, environmentId, systemId, OpenTelemetryOptions.Current.ResourceAttributeOverrides);
        }

        /// <summary>
        /// Environment type is lowercased and the Guids are turned into strings, so every value is
        /// a string and the emptiness filter below applies to all of them.
        /// </summary>
        internal static IReadOnlyList<KeyValuePair<string, object>> createDatabaseAttributes(string licenseId, string customerName, string environmentType,
            string environmentName, System.Guid? environmentId, System.Guid? systemId,
            IReadOnlyDictionary<string, string> overrides)
        {
            var attributes = new[]
            {
                new KeyValuePair<string, object>(LicenseIdAttribute, licenseId),
                new KeyValuePair<string, object>(CustomerNameAttribute, customerName),
                new KeyValuePair<string, object>(EnvironmentTypeAttribute, environmentType?.ToLowerInvariant()),
                new KeyValuePair<string, object>(EnvironmentNameAttribute, environmentName),
                new KeyValuePair<string, object>(EnvironmentIdAttribute, environmentId?.ToString()),
                new KeyValuePair<string, object>(SystemIdAttribute, systemId?.ToString())
            };

            // database values only fill gaps: empty values and anything overridden per resource are skipped
            return attributes.Where(a => !string.IsNullOrEmpty(a.Value as string) && overrides?.ContainsKey(a.Key) != true).ToList();
        }

        /// <summary>
        /// Sets the name of the service. Only the first call takes effect. Prefer setting this
        /// through the <c>OpenTelemetry:ServiceName</c> configuration property, which takes precedence.
        /// </summary>
        public static void SetServiceName(string serviceName)
        {
            lock (_lock)
            {
                // Later calls are ignored silently, even with a different name.
                if (_serviceName == null)
                {
                    _serviceName = serviceName;
                }
            }
        }

        /// <summary>
        /// Creates a <see cref="ResourceBuilder"/> carrying the canonical resource attributes for a
        /// Renraro service: OpenTelemetry <c>service.*</c> attributes, host information and finally
        /// any resource attributes configured through
        /// <see cref="OpenTelemetryOptions.ResourceAttributeOverrides"/> which take precedence over
        /// the standard attributes.
        /// </summary>
        /// <param name="serviceName">name of the service, must be a lowercase_snake_case identifier.</param>
        /// <param name="additionalAttributes">optional service specific attributes.</param>
        public static ResourceBuilder CreateResourceBuilder(string serviceName, IEnumerable<KeyValuePair<string, object>> additionalAttributes = null)
        {
            var builder = ResourceBuilder.CreateDefault()
                .AddService(serviceName, ServiceNamespace, ServiceVersion, autoGenerateServiceInstanceId: false, serviceInstanceId: ServiceInstanceId)
                .AddAttributes(new[]
                {
                    new KeyValuePair<string, object>("host.name", System.Environment.MachineName)
                });

            if (additionalAttributes != null)
            {
                builder.AddAttributes(additionalAttributes);
            }

            // Added last so configured overrides replace standard and additional attributes with
            // the same key.
            var overrides = OpenTelemetryOptions.Current.ResourceAttributeOverrides;
            if (overrides.Count > 0)
            {
                builder.AddAttributes(overrides.Select(o => new KeyValuePair<string, object>(o.Key, o.Value)));
            }

            return builder;
        }

        /// <summary>
        /// With an IIS application id the machine name and id are concatenated without a separator,
        /// e.g. "WEB01" + "/LM/W3SVC/1/ROOT" gives "WEB01/LM/W3SVC/1/ROOT"; otherwise "WEB01/w3wp".
        /// </summary>
        internal static string createServiceInstanceId(string machineName, string iisApplicationId, string processName)
        {
            if (!string.IsNullOrEmpty(iisApplicationId))
            {
                return machineName + iisApplicationId;
            }

            return machineName + "/" + processName;
        }

        private static string getProcessName()
        {
            // Process holds an OS handle, so it is disposed once the name is read.
            using (Process p = Process.GetCurrentProcess())
            {
                return p.ProcessName;
            }
        }
    }
}
