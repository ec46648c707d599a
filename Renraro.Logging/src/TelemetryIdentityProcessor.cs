using System.Diagnostics;
using OpenTelemetry;

namespace Renraro.Logging
{
    /// <summary>
    /// Adds the shared identity tags to every span, read from the <c>instance</c> table
    /// (<c>renraro.license.id</c>, <c>renraro.customer.name</c>, <c>renraro.environment.type/name/id</c>,
    /// <c>renraro.system.id</c>). The database identity may change at runtime, which is why this is
    /// a processor and not a <c>ResourceBuilder</c> resource attribute (resources cannot change at
    /// runtime). A changed identity is picked up by the next span.
    /// </summary>
    public sealed class TelemetryIdentityProcessor : BaseProcessor<Activity>
    {
        /// <summary>
        /// Tags are set at span start, so a span already running keeps the identity it began with.
        /// </summary>
        public override void OnStart(Activity data)
        {
            if (data == null) return;

            // Reads the current list once per span; an empty list before PublishFromDatabase adds
            // no tags.
            foreach (var attribute in TelemetryIdentity.DatabaseAttributes)
            {
                data.SetTag(attribute.Key, attribute.Value);
            }
        }
    }
}
