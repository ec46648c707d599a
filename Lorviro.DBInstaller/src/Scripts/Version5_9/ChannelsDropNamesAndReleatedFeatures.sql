DROP TABLE IF EXISTS dbo.ChannelNames, dbo.ChannelRelatedFeatures;
