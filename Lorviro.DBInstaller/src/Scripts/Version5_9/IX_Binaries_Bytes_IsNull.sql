DROP INDEX IF EXISTS IX_Binaries_Bytes_IsNull ON dbo.Binaries;
CREATE INDEX IX_Binaries_Bytes_IsNull ON dbo.Binaries (BinaryID, VariantID) WHERE Bytes IS NULL;
