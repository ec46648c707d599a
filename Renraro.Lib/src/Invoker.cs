using System;
using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    ///  Description of the invoker instance used to retrieve data by the Renraro.Worker layer
    /// </summary>
    [Flags, PublicAPI]
    public enum Invoker
    {
        /// <summary> Not specified </summary>
        Unknown = 0,

        /// <summary> Graphical user interface </summary>
        GUI = 1,

        /// <summary> Renraro actions used as a part of business logic </summary>
        Actions = 2,

        /// <summary>
        /// The Renraro.Worker library itself called this method from AppServer context
        /// </summary>
        ApplicationServer = 4,

        /// <summary>
        /// A scheduler triggered an action
        /// </summary>
        /// <remarks>Value 8</remarks>
        Scheduler = 8,

        /// <summary>
        /// The Renraro.Trigger/Renraro.Event caused this method invoke
        /// </summary>
        /// <remarks>Value 16</remarks>
        TriggersAndEvents = 16,

        /// <summary>
        /// The Renraro.ReportServer library itself called this method
        /// </summary>
        /// <remarks>Value 32</remarks>
        ReportServer = 32,

        /// <summary>
        /// Command prompt batch import invocation
        /// </summary>
        /// <remarks>Value 64</remarks>
        CommandPromptBatchImport = 64,

        /// <summary>
        /// Invoker is Interface
        /// </summary>
        /// <remarks>Value 128</remarks>
        Interface = 128,

        /// <summary>
        /// Invoker is a CI Test
        /// </summary>
        /// <remarks>Value 256</remarks>
        CITests = 256,
    }
}
