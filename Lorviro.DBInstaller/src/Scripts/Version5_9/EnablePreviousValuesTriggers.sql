ENABLE TRIGGER dbo.SpecsChanged_EventHandlingTr ON dbo.Specs;
