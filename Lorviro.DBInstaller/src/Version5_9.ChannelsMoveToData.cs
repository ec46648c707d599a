/*
 * Moves channel names and related feature ids from the ChannelNames and ChannelRelatedFeatures
 * tables into each channel's JSON Data column. Converting first checks that ChannelNames still
 * exists, then loads both old tables and all channels into memory. It merges the matching rows
 * into each channel's deserialized Data and writes it back with one UPDATE per channel. Existing
 * Data JSON is kept except for Names and RelatedFeatureIds, which are replaced; once ChannelNames
 * is gone, a further call does nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class ChannelsMoveToData
    {
        public class ChannelNameOld
        {
            public int? Id { get; set; }
            public Guid? ChannelId { get; set; }
            public string Language { get; set; }
            public string Value { get; set; }

            public ChannelNameOld(int? id, Guid? channelId, string language, string value)
            {
                Id = id;
                ChannelId = channelId;
                Language = language;
                Value = value;
            }
        }

        public class ChannelRelatedFeatureOld
        {
            public int Id { get; set; }
            public Guid ChannelId { get; set; }
            public int FeatureId { get; set; }

            public ChannelRelatedFeatureOld(int id, Guid channelId, int featureId)
            {
                Id = id;
                ChannelId = channelId;
                FeatureId = featureId;
            }
        }

        /// <summary>
        /// Shape of the JSON stored in Channels.Data; RelatedNames is never filled here and only
        /// carries over from existing JSON.
        /// </summary>
        private class ChannelDataDto
        {
            public List<ChannelName> Names { get; set; } = new();
            public List<ChannelName> RelatedNames { get; set; } = new();
            public List<int> RelatedFeatureIds { get; set; } = new();
        }

        /// <summary>
        /// Has only a parameterized constructor, which Json.NET uses when deserializing, matching
        /// JSON properties to the parameter names.
        /// </summary>
        private class ChannelName
        {
            public string Language { get; set; }
            public string Value { get; set; }

            public ChannelName(string language, string value)
            {
                Language = language;
                Value = value;
            }
        }

        private class ChannelRow
        {
            public Guid Id { get; }
            public string? Data { get; }

            public ChannelRow(Guid id, string? data)
            {
                Id = id;
                Data = data;
            }
        }

        public static void Converting(DbUtils dbu, DatabaseProperties dbProps)
        {
            // Proceeds only while dbo.ChannelNames exists as a user table, which keeps a repeated
            // run from doing the work again.
            if (!needConverting(dbu))
                return;

            var nameList = getNameListFromSql(dbu, createNameSelectStatement());
            var relatedFeatureList = getRelatedFeatureListFromSql(dbu, createRelatedFeatureSelectStatement());
            var allChannels = getAllChannels(dbu);

            foreach (var channel in allChannels)
            {
                // NULL or empty Data starts from an empty DTO; otherwise the stored JSON is kept,
                // so fields other than the two set below carry over.
                var data = string.IsNullOrEmpty(channel.Data)
                    ? new ChannelDataDto()
                    : JsonConvert.DeserializeObject<ChannelDataDto>(channel.Data);

                // Replaces any stored names, and a channel with no ChannelNames rows gets an empty
                // list; rows (en, "Web") and (de, "Netz") give Names [en/Web, de/Netz] in the
                // order they were read.
                data.Names = nameList
                    .Where(n => n.ChannelId == channel.Id)
                    .Select(n => new ChannelName(n.Language, n.Value))
                    .ToList();

                // Feature ids likewise replace the stored list; rows with FeatureId 7 and 9 for
                // this channel give [7, 9].
                data.RelatedFeatureIds = relatedFeatureList
                    .Where(rf => rf.ChannelId == channel.Id)
                    .Select(rf => rf.FeatureId)
                    .ToList();

                updateChannelData(dbu, channel.Id, JsonConvert.SerializeObject(data));
            }
        }

        private static bool needConverting(DbUtils dbu)
        {
            // OBJECT_ID with type 'U' matches only a user table; the query returns 1 or 0, which
            // Convert.ToBoolean maps to true or false.
            return Convert.ToBoolean(dbu.ExecuteScalar("IF OBJECT_ID('dbo.ChannelNames', 'U') IS NOT NULL SELECT 1 ELSE SELECT 0"));
        }

        private static List<ChannelRow> getAllChannels(DbUtils dbu)
        {
            var sql = new SqlBuilder("SELECT Id, Data FROM Channels");

            var table = new DataTable("Channels");
            dbu.Fill(sql, table);

            // Id must be non-null; a NULL Data is read as a null string.
            return table.Rows.Cast<DataRow>()
                .Select(row => new ChannelRow(row.Field<Guid>("Id"), row.Field<string?>("Data")))
                .ToList();
        }

        private static void updateChannelData(DbUtils dbu, Guid channelId, string data)
        {
            var sql = new SqlBuilder("UPDATE Channels SET Data = @Data, ModifiedDate = @ModifiedDate WHERE Id = @Id");
            sql.Parameters.AddWithValue("Id", channelId);
            sql.Parameters.AddWithValue("Data", data);
            // Each updated channel also gets the current UTC time as its ModifiedDate.
            sql.Parameters.AddWithValue("ModifiedDate", DateTime.UtcNow);

            dbu.ExecuteNonQuery(sql);
        }

        private static SqlBuilder createNameSelectStatement()
        {
            var sql = new SqlBuilder();
            // Selects every column; rows are mapped by column name, so extra columns are ignored.
            sql.AppendLine("SELECT *");
            sql.AppendLine("FROM ChannelNames");
            return sql;
        }

        private static List<ChannelNameOld> getNameListFromSql(DbUtils dbu, SqlBuilder sql)
        {
            var table = new DataTable("Channels");
            dbu.Fill(sql, table);

            var list = new List<ChannelNameOld>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(createNameFromRow(row));
            }
            return list;
        }

        private static ChannelNameOld createNameFromRow(DataRow row)
        {
            // Field<int> and Field<Guid> throw on NULL, so Id and ChannelId must be non-null,
            // while Language and Value may be null.
            int id = row.Field<int>("Id");
            Guid channelId = row.Field<Guid>("ChannelId");
            string language = row.Field<string>("Language");
            string value = row.Field<string>("Value");

            return new ChannelNameOld(id, channelId, language, value);
        }

        private static SqlBuilder createRelatedFeatureSelectStatement()
        {
            var sql = new SqlBuilder();
            sql.AppendLine("SELECT *");
            sql.AppendLine("FROM ChannelRelatedFeatures");
            return sql;
        }

        private static List<ChannelRelatedFeatureOld> getRelatedFeatureListFromSql(DbUtils dbu, SqlBuilder sql)
        {
            var table = new DataTable("ChannelRelatedFeatures");
            dbu.Fill(sql, table);

            var list = new List<ChannelRelatedFeatureOld>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(createRelatedFeatureFromRow(row));
            }
            return list;
        }

        private static ChannelRelatedFeatureOld createRelatedFeatureFromRow(DataRow row)
        {
            // Same rule here: Id, ChannelId and FeatureId must all be non-null.
            int id = row.Field<int>("Id");
            Guid channelId = row.Field<Guid>("ChannelId");
            int featureId = row.Field<int>("FeatureId");

            return new ChannelRelatedFeatureOld(id, channelId, featureId);
        }
    }
}
