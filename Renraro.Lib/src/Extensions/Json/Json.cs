/*
 * Adds small helpers for writing JSON with Newtonsoft.Json: overloads that write a property name
 * and its value in one call, and a conversion of a JObject into a readable stream. Each overload
 * only picks the matching WriteValue, so the value's static type at the call site decides which
 * one runs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace Renraro.Extensions.Json
{
    public static class Json
    {
        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, string value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }

        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, int value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }

        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, uint value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }

        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, long value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }

        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, Guid value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }

        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, DateTime value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }

        /// <summary>
        /// Values whose static type matches none of the other overloads land here and are written
        /// by the writer's general object handling.
        /// </summary>
        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, object value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }

        public static void WritePropertyNameAndValue(this JsonTextWriter writer, string name, bool value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }


        /// <summary>
        /// The writers are left undisposed because disposing them would close the MemoryStream.
        /// Flushing pushes the text through the StreamWriter, and rewinding lets the caller read
        /// from the start. The caller owns the stream and must dispose it.
        /// </summary>
        public static Stream ToStream(this JObject value)
        {
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream);
            JsonTextWriter writer = new JsonTextWriter(streamWriter);
            var serializer = new JsonSerializer();
            serializer.Serialize(writer, value);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
