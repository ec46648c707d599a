UPDATE dbo.Tasks SET Enabled = 0 WHERE Actions.value('(/TaskActions/TaskAction/Type)[1]', 'nvarchar(100)') = N'SynchronizeContentStores';
