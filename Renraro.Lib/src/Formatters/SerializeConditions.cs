using System;
using System.Buffers;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;
using Newtonsoft.Json;

namespace Renraro.Formatters {
    #region Enums ..

    /// <summary>
    /// Conditions that indicate how data was processed during serialization or deserialization.
    /// </summary>
    internal enum SerializeConditions: byte {
        /// <summary>
        /// The serialized data is compressed using the GZip algorithm.
        /// </summary>
        Zip = 1,

        /// <summary>
        /// Indicates that an exception occurred and was handled during processing.
        /// </summary>
        Exception = 2
    }


    #endregion  // Enums

} // end of Formatters namespace
