CREATE OR ALTER VIEW dbo.BinariesLogView AS
SELECT L.LogID, L.ItemID, L.SpecType, L.Language, L.BinaryID, L.LogKind, L.LogDate FROM dbo.SpecsLog L WHERE L.BinaryID IS NOT NULL;
