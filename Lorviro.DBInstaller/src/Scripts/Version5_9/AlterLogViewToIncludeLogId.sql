CREATE OR ALTER VIEW dbo.LogView AS
SELECT L.LogID, L.ItemID, L.SpecType, L.Language, L.BinaryID, L.LogKind, L.LogDate FROM dbo.SpecsLog L;
