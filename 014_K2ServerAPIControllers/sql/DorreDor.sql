-- Configuration database of K2_ServerAPI: the tables RemoteConfig and K2_ServerAPI.K2Configuration use,
-- as 013_DorreDor's model maps them on SQL Server (column names, types, lengths, defaults, keys).

CREATE TABLE [DorreDor] (
    [ConfigurationGUID] nvarchar(40) NOT NULL DEFAULT (('')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [TbGuid] uniqueidentifier NOT NULL DEFAULT (NEWID()),
    [MaxHosts] smallint NULL DEFAULT (('0')),
    [MaxCompanies] smallint NULL DEFAULT (('0')),
    [CompanyValidityMinH] int NULL DEFAULT (('0')),
    [CompanyValidityMaxH] int NULL DEFAULT (('0')),
    [HostValidityMinH] int NULL DEFAULT (('0')),
    [HostValidityMaxH] int NULL DEFAULT (('0')),
    [ConfigurationValidityMinH] smallint NULL DEFAULT (('0')),
    [ConfigurationValidityMaxH] smallint NULL DEFAULT (('0')),
    [NFS] nchar(1) NULL,
    [IsDisabled] nchar(1) NULL,
    [DisableReason] nvarchar(500) NULL DEFAULT (('')),
    [WebInstance] nvarchar(25) NULL DEFAULT (('')),
    [WebSubscription] nvarchar(25) NULL DEFAULT (('')),
    [WebCustomer] nvarchar(12) NULL DEFAULT (('')),
    [WebDealer] nvarchar(12) NULL DEFAULT (('')),
    [PingService] nvarchar(20) NULL DEFAULT (('')),
    [MaxUsers] smallint NULL DEFAULT (('0')),
    [DeskCustomer] nvarchar(12) NULL DEFAULT (('')),
    [DeskDealer] nvarchar(12) NULL DEFAULT (('')),
    [DeskServerSerial] nvarchar(20) NULL DEFAULT (('')),
    [DeskVersion] nvarchar(30) NULL DEFAULT (('')),
    [WebVersion] nvarchar(30) NULL DEFAULT (('')),
    [DeskMaxRelease] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [WebMaxRelease] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [Annotations] ntext NULL DEFAULT (('')),
    [DeskConfiguration] nvarchar(25) NULL DEFAULT (('')),
    CONSTRAINT [PK_DorreDor] PRIMARY KEY NONCLUSTERED ([ConfigurationGUID])
);
GO

CREATE TABLE [DorreDorCompanies] (
    [ConfigurationGUID] nvarchar(40) NOT NULL DEFAULT (('')),
    [DBServer] nvarchar(50) NOT NULL DEFAULT (('')),
    [Name] nvarchar(100) NOT NULL DEFAULT (('')),
    [EnableDate] datetime NOT NULL DEFAULT (('1799-12-31T00:00:00')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [DBName] nvarchar(50) NULL DEFAULT (('')),
    [PingDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [DisableDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [CompanyGUID] nvarchar(40) NULL DEFAULT (('')),
    [CompanyName] nvarchar(250) NULL DEFAULT (('')),
    [TaxIdNumber] nvarchar(50) NULL DEFAULT (('')),
    [FiscalCode] nvarchar(50) NULL DEFAULT (('')),
    CONSTRAINT [PK_DorreDorCompanies] PRIMARY KEY NONCLUSTERED ([ConfigurationGUID], [DBServer], [Name], [EnableDate])
);
GO

CREATE TABLE [DorreDorDeskModules] (
    [ConfigurationGUID] nvarchar(40) NOT NULL DEFAULT (('')),
    [DeskModule] nvarchar(50) NOT NULL DEFAULT (('')),
    [EnableDate] datetime NOT NULL DEFAULT (('1799-12-31T00:00:00')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [PingDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [DisableDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [MaxUsers] smallint NULL DEFAULT (('0')),
    [DefaultAllow] nchar(1) NULL,
    [DefaultDeny] nchar(1) NULL,
    CONSTRAINT [PK_DorreDorDeskModules] PRIMARY KEY NONCLUSTERED ([ConfigurationGUID], [DeskModule], [EnableDate])
);
GO

CREATE TABLE [DorreDorHosts] (
    [ConfigurationGUID] nvarchar(40) NOT NULL DEFAULT (('')),
    [HostName] nvarchar(50) NOT NULL DEFAULT (('')),
    [MACAddress] nvarchar(50) NOT NULL DEFAULT (('')),
    [EnableDate] datetime NOT NULL DEFAULT (('1799-12-31T00:00:00')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [M4GOHost] nvarchar(50) NULL DEFAULT (('')),
    [M4GOInstance] nvarchar(50) NULL DEFAULT (('')),
    [IPAddress] nvarchar(50) NULL DEFAULT (('')),
    [DNSSuffix] nvarchar(100) NULL DEFAULT (('')),
    [PingDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [DisableDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [HostGUID] nvarchar(40) NULL DEFAULT (('')),
    [ClientToken] nvarchar(10) NULL DEFAULT (('')),
    [EscapeTo] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    CONSTRAINT [PK_DorreDorHosts] PRIMARY KEY NONCLUSTERED ([ConfigurationGUID], [HostName], [MACAddress], [EnableDate])
);
GO

CREATE TABLE [DorreDorInformations] (
    [ConfigurationGUID] nvarchar(40) NOT NULL DEFAULT (('')),
    [Name] nvarchar(50) NOT NULL DEFAULT (('')),
    [EnableDate] datetime NOT NULL DEFAULT (('1799-12-31T00:00:00')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [Value] nvarchar(250) NOT NULL DEFAULT (('')),
    [PingDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [DisableDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    CONSTRAINT [PK_DorreDorInformations] PRIMARY KEY NONCLUSTERED ([ConfigurationGUID], [Name], [EnableDate])
);
GO

CREATE TABLE [DorreDorSubscriptions] (
    [ConfigurationGUID] nvarchar(40) NOT NULL DEFAULT (('')),
    [AuxSubscription] nvarchar(25) NOT NULL DEFAULT (('')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [AuxInstance] nvarchar(25) NULL DEFAULT (('')),
    CONSTRAINT [PK_DorreDorSubscriptions] PRIMARY KEY NONCLUSTERED ([ConfigurationGUID], [AuxSubscription])
);
GO

CREATE TABLE [DorreDorWebFragments] (
    [ConfigurationGUID] nvarchar(40) NOT NULL DEFAULT (('')),
    [WebFragment] nvarchar(50) NOT NULL DEFAULT (('')),
    [EnableDate] datetime NOT NULL DEFAULT (('1799-12-31T00:00:00')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [PingDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [DisableDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [MaxUsers] smallint NULL DEFAULT (('0')),
    [DefaultAllow] nchar(1) NULL,
    [DefaultDeny] nchar(1) NULL,
    CONSTRAINT [PK_DorreDorWebFragments] PRIMARY KEY NONCLUSTERED ([ConfigurationGUID], [WebFragment], [EnableDate])
);
GO

CREATE TABLE [EB_ProductsModules] (
    [Code] nvarchar(10) NOT NULL DEFAULT (('')),
    [Module] nvarchar(10) NOT NULL DEFAULT (('')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [Description] nvarchar(250) NULL DEFAULT (('')),
    [Released] nchar(1) NULL,
    [MultiCAL] nchar(1) NULL,
    [MAModule] nvarchar(50) NULL DEFAULT (('')),
    [IsServer] nchar(1) NULL,
    [IsNFS] nchar(1) NULL,
    [WebFragment] nchar(1) NULL,
    [DeskModule] nchar(1) NULL,
    CONSTRAINT [PK_EB_ProductsModules] PRIMARY KEY NONCLUSTERED ([Code], [Module])
);
GO

CREATE TABLE [EB_ProductsVersions] (
    [Code] nvarchar(10) NOT NULL DEFAULT (('')),
    [Version] nvarchar(50) NOT NULL DEFAULT (('')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [ReleaseDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    CONSTRAINT [PK_EB_ProductsVersions] PRIMARY KEY NONCLUSTERED ([Code], [Version])
);
GO

CREATE TABLE [EB_Serials] (
    [Product] nvarchar(10) NOT NULL DEFAULT (('')),
    [Module] nvarchar(10) NOT NULL DEFAULT (('')),
    [Serial] nvarchar(20) NOT NULL DEFAULT (('')),
    [TbCreated] datetime NOT NULL DEFAULT (getutcdate()),
    [TbModified] datetime NOT NULL DEFAULT (getutcdate()),
    [TbCreatedId] int NOT NULL DEFAULT (0),
    [TbModifiedId] int NOT NULL DEFAULT (0),
    [TbGuid] uniqueidentifier NOT NULL DEFAULT (NEWID()),
    [CALs] smallint NOT NULL DEFAULT (('0')),
    [MAEdition] nvarchar(5) NULL DEFAULT (('')),
    [MADatabase] nvarchar(5) NULL DEFAULT (('')),
    [MAOpSystem] nvarchar(5) NULL DEFAULT (('')),
    [MACountry] nvarchar(2) NULL DEFAULT (('')),
    [OrderDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [FulfillmentDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [IsDistributed] nchar(1) NULL,
    [Distributor] nvarchar(12) NULL DEFAULT (('')),
    [Reseller] nvarchar(12) NULL DEFAULT (('')),
    [Customer] nvarchar(12) NULL DEFAULT (('')),
    [Activated] nchar(1) NULL,
    [ActivationGUID] nvarchar(40) NULL DEFAULT (('')),
    [Confirmed] nchar(1) NULL,
    [ConfirmationGUID] nvarchar(40) NULL DEFAULT (('')),
    [Notes] nvarchar(250) NULL DEFAULT (('')),
    [DBMS] nvarchar(20) NULL DEFAULT (('')),
    [ServerIP] nvarchar(20) NULL DEFAULT (('')),
    [AnyIP] nchar(1) NULL,
    [ActivationSession] nvarchar(50) NULL DEFAULT (('')),
    [AnySN] nchar(1) NULL,
    [ServerSN] nvarchar(20) NULL DEFAULT (('')),
    [Version] nvarchar(50) NULL DEFAULT (('')),
    [MaxRelease] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    [ConfigurationGUID] nvarchar(40) NULL DEFAULT (('')),
    [PingDate] datetime NULL DEFAULT (('1799-12-31T00:00:00')),
    CONSTRAINT [PK_EB_Serials] PRIMARY KEY NONCLUSTERED ([Product], [Module], [Serial])
);
GO
