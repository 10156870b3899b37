-- WOXS site database (T-SQL): the tables and views the site's code reads and writes.
-- Flag columns are char(1) '0'/'1'; text columns the code casts to string are NOT NULL.

-- Workers who may log in to the site
CREATE TABLE [dbo].[RM_Workers] (
    [Worker] int NOT NULL PRIMARY KEY,
    [Name] varchar(64) NOT NULL DEFAULT '',
    [UP_WOXSLogin] varchar(50) NOT NULL DEFAULT '',
    [UP_WOXSPassword] varchar(50) NOT NULL DEFAULT '',
    [UP_WOXSDisabled] char(1) NOT NULL DEFAULT '0',
    [UP_WOXSIPAddress] varchar(64) NULL,
    [UP_WOXSPwdExpiration] datetime NOT NULL DEFAULT '20991231',
    [UP_WOXSLastGUID] varchar(36) NOT NULL DEFAULT '',
    [UP_WOXSLastGUIDDate] datetime NULL
)
GO

-- Job requests posted by a save with "run job"
CREATE TABLE [dbo].[UP_OnLine_Requests] (
    [Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [RequestDate] datetime NOT NULL,
    [RequestGUID] varchar(36) NOT NULL,
    [RunAtDate] datetime NOT NULL,
    [Login] varchar(50) NOT NULL DEFAULT '',
    [GUID] varchar(36) NOT NULL DEFAULT '',
    [Description] varchar(255) NOT NULL DEFAULT '',
    [Job] varchar(50) NOT NULL DEFAULT '',
    [Flt_UseDefault] char(1) NOT NULL DEFAULT '0',
    [Flt_Category] char(1) NOT NULL DEFAULT '0',
    [Flt_FromCategory] varchar(50) NULL,
    [Flt_ToCategory] varchar(50) NULL,
    [Flt_UniqueID] char(1) NOT NULL DEFAULT '0',
    [Flt_FromUniqueID] varchar(128) NULL,
    [Flt_ToUniqueID] varchar(128) NULL,
    [Set_UseDefault] char(1) NOT NULL DEFAULT '1'
)
GO

-- Auto-number counters (CounterType 1312358433 = document counters, CounterSubType = the field's AutoNum)
CREATE TABLE [dbo].[K2_Counters] (
    [CounterYear] int NOT NULL,
    [CounterType] int NOT NULL,
    [CounterSubType] varchar(20) NOT NULL,
    [PrefixFormat] int NOT NULL DEFAULT 24969217,
    [PostfixCharacters] varchar(10) NOT NULL DEFAULT '',
    [Divider] varchar(5) NOT NULL DEFAULT '',
    [PostfixLength] smallint NOT NULL DEFAULT 0,
    [LastDate] datetime NOT NULL,
    [LastNumber] int NOT NULL DEFAULT 0,
    PRIMARY KEY ([CounterYear], [CounterType], [CounterSubType])
)
GO

-- Document menu: [Login] '' = every user
CREATE TABLE [dbo].[UP_WOXS] (
    [DocNumber] int NOT NULL PRIMARY KEY,
    [Document] varchar(64) NOT NULL,
    [Login] varchar(50) NOT NULL DEFAULT '',
    [AllowNew] char(1) NOT NULL DEFAULT '1',
    [AllowList] char(1) NOT NULL DEFAULT '1',
    [AllowEdit] char(1) NOT NULL DEFAULT '1',
    [AllowDelete] char(1) NOT NULL DEFAULT '1',
    [RunJob] varchar(50) NOT NULL DEFAULT ''
)
GO

-- Sections of a document; SecDataSource names the source tables UP_IbyQ_SRC_<src> and UP_IbyQ_SRC_SESS_<src>
CREATE TABLE [dbo].[UP_WOXSSections] (
    [DocNumber] int NOT NULL,
    [SubId] int NOT NULL,
    [Position] int NOT NULL,
    [Section] varchar(32) NOT NULL,
    [SecTitle] varchar(64) NOT NULL DEFAULT '',
    [SecDataSource] varchar(32) NOT NULL,
    [AutoEnd] char(1) NOT NULL DEFAULT '0',
    [AllowEmpty] char(1) NOT NULL DEFAULT '0',
    [Multiple] char(1) NOT NULL DEFAULT '0',
    PRIMARY KEY ([DocNumber], [SubId])
)
GO

-- Fields of a section
CREATE TABLE [dbo].[UP_WOXSFields] (
    [DocNumber] int NOT NULL,
    [SectionSubId] int NOT NULL,
    [FieldName] varchar(32) NOT NULL,
    [FieldLabel] varchar(64) NOT NULL DEFAULT '',
    [FieldType] varchar(20) NOT NULL DEFAULT 'VARCHAR(10)',
    [TableRow] int NOT NULL DEFAULT 1,
    [TableCol] int NOT NULL DEFAULT 1,
    [InputLen] int NOT NULL DEFAULT 0,
    [ShowLen] int NOT NULL DEFAULT 0,
    [ShowLenDecode] int NOT NULL DEFAULT 0,
    [DefaultValue] varchar(255) NOT NULL DEFAULT '',
    [SkipValue] varchar(255) NOT NULL DEFAULT '',
    [FldReadOnly] char(1) NOT NULL DEFAULT '0',
    [NoTabStop] char(1) NOT NULL DEFAULT '0',
    [AllowEmpty] char(1) NOT NULL DEFAULT '0',
    [IsKEY] char(1) NOT NULL DEFAULT '0',
    [AutoNum] varchar(20) NOT NULL DEFAULT '',
    [AutoNumActive] char(1) NOT NULL DEFAULT '0',
    [AutoNumOnSave] char(1) NOT NULL DEFAULT '0',
    [DecodeView] varchar(32) NOT NULL DEFAULT '',
    [DecVWSort] varchar(128) NOT NULL DEFAULT '',
    [DecVWParam] varchar(255) NOT NULL DEFAULT '',
    [DecVWBehavior] varchar(20) NOT NULL DEFAULT '',
    [DecVWAutoConfirm] char(1) NOT NULL DEFAULT '0',
    [DecVWSize] int NOT NULL DEFAULT 0,
    [DecVWTitle] varchar(64) NOT NULL DEFAULT '',
    [DecVWUnfiltered] char(1) NOT NULL DEFAULT '0',
    PRIMARY KEY ([DocNumber], [SectionSubId], [FieldName])
)
GO

-- Lookup views (ViewType 1314783233 = view UP_IEbyQ_VIEW_<Code>, 1314783234 = function UP_IEbyQ_FUNC_<Code>)
CREATE TABLE [dbo].[UP_IEbyQ_Views] (
    [Code] varchar(32) NOT NULL PRIMARY KEY,
    [Description] varchar(64) NOT NULL DEFAULT '',
    [ViewType] int NOT NULL DEFAULT 1314783233
)
GO

CREATE TABLE [dbo].[UP_IEbyQ_ViewsFields] (
    [Code] varchar(32) NOT NULL,
    [Number] int NOT NULL,
    [ViewField] varchar(32) NOT NULL,
    [ViewFieldType] varchar(20) NOT NULL DEFAULT 'VARCHAR(10)',
    [WOXSShowLen] int NOT NULL DEFAULT 0,
    [WOXSColumnLabel] varchar(64) NOT NULL DEFAULT '',
    [WOXSAllowFilter] char(1) NOT NULL DEFAULT '0',
    PRIMARY KEY ([Code], [Number])
)
GO

-- Import log of the source tables, one row per source and ImportGUID
CREATE TABLE [dbo].[UP_IbyQ_SourcesImport] (
    [Code] varchar(32) NOT NULL,
    [ImportGUID] varchar(100) NOT NULL,
    [FileName] varchar(255) NOT NULL DEFAULT '',
    [TableName] varchar(128) NOT NULL DEFAULT '',
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [RecordNumber] int NOT NULL DEFAULT 0,
    [Done] char(1) NOT NULL DEFAULT '0',
    [Error] varchar(255) NOT NULL DEFAULT '',
    [Managed] char(1) NOT NULL DEFAULT '0',
    PRIMARY KEY ([Code], [ImportGUID])
)
GO

-- Lookup data
CREATE TABLE [dbo].[UP_Customers] (
    [Code] varchar(10) NOT NULL PRIMARY KEY,
    [Name] varchar(64) NOT NULL,
    [City] varchar(64) NOT NULL DEFAULT ''
)
GO

CREATE TABLE [dbo].[UP_Items] (
    [Code] varchar(15) NOT NULL PRIMARY KEY,
    [Description] varchar(64) NOT NULL,
    [Unit] varchar(5) NOT NULL DEFAULT ''
)
GO

CREATE TABLE [dbo].[UP_Payments] (
    [Code] varchar(3) NOT NULL PRIMARY KEY,
    [Description] varchar(64) NOT NULL
)
GO

CREATE VIEW [dbo].[UP_IEbyQ_VIEW_CUSTOMERS] AS
    SELECT [Code] AS [CODE], [Name] AS [DESCRIPTION], [City] AS [CITY] FROM [dbo].[UP_Customers]
GO

CREATE VIEW [dbo].[UP_IEbyQ_VIEW_ITEMS] AS
    SELECT [Code] AS [CODE], [Description] AS [DESCRIPTION], [Unit] AS [UNIT] FROM [dbo].[UP_Items]
GO

CREATE VIEW [dbo].[UP_IEbyQ_VIEW_PAYMENTS] AS
    SELECT [Code] AS [CODE], [Description] AS [DESCRIPTION] FROM [dbo].[UP_Payments]
GO

-- Source tables of document 1 (order): header ORDH, rows ORDR; SESS_ tables hold the drafts (text, with the
-- leading '§' of skipped values), the others the saved documents.
CREATE TABLE [dbo].[UP_IbyQ_SRC_ORDH] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [NUMBER] varchar(10) NULL,
    [DOCDATE] datetime NULL,
    [CUSTOMER] varchar(10) NULL,
    [URGENT] char(1) NULL,
    [PAYMENT] varchar(3) NULL,
    [NOTES] varchar(50) NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO

CREATE TABLE [dbo].[UP_IbyQ_SRC_SESS_ORDH] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [NUMBER] varchar(20) NULL,
    [DOCDATE] varchar(30) NULL,
    [CUSTOMER] varchar(20) NULL,
    [URGENT] varchar(5) NULL,
    [PAYMENT] varchar(10) NULL,
    [NOTES] varchar(60) NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO

CREATE TABLE [dbo].[UP_IbyQ_SRC_ORDR] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [ITEM] varchar(15) NULL,
    [ITEM_SKIP] varchar(15) NULL,
    [QUANTITY] float NULL,
    [PIECES] int NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO

CREATE TABLE [dbo].[UP_IbyQ_SRC_SESS_ORDR] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [ITEM] varchar(20) NULL,
    [ITEM_SKIP] varchar(20) NULL,
    [QUANTITY] varchar(30) NULL,
    [PIECES] varchar(20) NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO

-- Source tables of document 2 (stock count): header INVH, rows INV
CREATE TABLE [dbo].[UP_IbyQ_SRC_INVH] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [NUMBER] varchar(10) NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO

CREATE TABLE [dbo].[UP_IbyQ_SRC_SESS_INVH] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [NUMBER] varchar(20) NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO

CREATE TABLE [dbo].[UP_IbyQ_SRC_INV] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [ITEM] varchar(15) NULL,
    [COUNTED] float NULL,
    [LOT] varchar(20) NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO

CREATE TABLE [dbo].[UP_IbyQ_SRC_SESS_INV] (
    [ImportGUID] varchar(100) NOT NULL,
    [RecordNumber] int NOT NULL,
    [MasD] varchar(50) NOT NULL DEFAULT '',
    [Skip] char(1) NOT NULL DEFAULT '0',
    [ITEM] varchar(20) NULL,
    [COUNTED] varchar(30) NULL,
    [LOT] varchar(20) NULL,
    PRIMARY KEY ([ImportGUID], [RecordNumber])
)
GO
