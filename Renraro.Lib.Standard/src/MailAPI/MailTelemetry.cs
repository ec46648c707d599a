using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;

namespace Renraro.MailAPI
{
    /// <summary>
    /// System.Diagnostics telemetry surface for the SMTP email-delivery service.
    /// No-op when no listener is attached — Renraro.Lib.Standard ships without an OTel SDK; consuming
    /// apps wire one in to capture the activity (traces) and counter (metrics) this surface emits.
    /// </summary>
    public static class MailTelemetry
    {
        /// <summary>
        /// One name for both the activity source and the meter, so listeners subscribe to mail
        /// traces and metrics by the same string.
        /// </summary>
        public const string SourceName = "Renraro.Mail";

        public static readonly ActivitySource ActivitySource = new ActivitySource(SourceName);
        public static readonly Meter Meter = new Meter(SourceName);

        /// <summary>
        /// Created once per process; every RecordSent call adds to this single counter.
        /// </summary>
        private static readonly Counter<long> _sent = Meter.CreateCounter<long>(
            "renraro.mail.sent", unit: "{mail}", description: "Mails sent over SMTP by outcome");

        /// <summary>
        /// Starts an outbound mail-delivery span. SMTP is a low-level message protocol,
        /// not a resource-addressed data store, so this is an <see cref="ActivityKind.Client"/>
        /// span annotated with the peer host/port. CC/BCC/attachments are intentionally
        /// not tagged (PII / size). Null when unsampled.
        /// </summary>
        public static Activity? StartSend(string host, int port, string authenticationType, int recipientCount)
        {
            var activity = ActivitySource.StartActivity("Send mail", ActivityKind.Client);
            // Tags are set only when a listener created the activity. Callers must dispose the
            // returned activity to end the span.
            if (activity is not null)
            {
                activity.SetTag("server.address", host);
                activity.SetTag("server.port", port);
                activity.SetTag("renraro.mail.authentication", authenticationType);
                activity.SetTag("renraro.mail.recipient_count", recipientCount);
            }
            return activity;
        }

        /// <summary>
        /// Records one sent mail with its outcome (<c>success</c> / <c>error</c>). No-op on failure.
        /// </summary>
        public static void RecordSent(bool succeeded)
        {
            try
            {
                // Each call adds exactly 1, tagged with one of two outcome values.
                _sent.Add(1, new KeyValuePair<string, object?>(
                    "renraro.mail.outcome", succeeded ? "success" : "error"));
            }
            catch { /* telemetry must never disrupt mail sending */ }
        }
    }
}
