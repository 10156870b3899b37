-- Test database of the SQL Server stand-in tests: one table in SQL Server DDL.
CREATE TABLE [dbo].[Notes] (
	[ID] int IDENTITY(1,1) NOT NULL,
	[Title] nvarchar(50) NOT NULL,
	[Amount] decimal(18,2) NULL,
	[Created] datetime NULL,
	[Done] bit NOT NULL DEFAULT ((0)),
	CONSTRAINT [PK_Notes] PRIMARY KEY CLUSTERED ([ID] ASC)
) ON [PRIMARY]
GO
INSERT INTO [dbo].[Notes] ([Title], [Amount], [Created], [Done]) VALUES ('seed', 1.50, '2026-01-31T10:00:00', '0')
GO
