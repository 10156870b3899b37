-- Seed of the configuration database for a run of K2_ServerAPI:
-- CFG1 (desktop key KEY1, two hosts) is activated on host H1 and company C1 with module SALES;
-- CFG2 (KEY2) is disabled; CFG3 (KEY3) is licensed for SALES and not yet activated;
-- CFG4 (KEY4, ten hosts) is activated on company C4 with module SALES, its hosts left to the machine that runs it.
INSERT INTO [DorreDor] ([ConfigurationGUID], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [TbGuid], [MaxHosts], [MaxCompanies], [ConfigurationValidityMinH], [ConfigurationValidityMaxH], [NFS], [IsDisabled], [DisableReason], [DeskConfiguration], [DeskCustomer], [DeskMaxRelease], [WebMaxRelease], [PingService])
VALUES ('CFG1', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '0D1B9F4E-5A41-4C7C-8E0A-000000000001', 2, 1, 150, 350, '0', '0', '', 'KEY1', 'C0001', '1799-12-31T00:00:00', '1799-12-31T00:00:00', '')
GO
INSERT INTO [DorreDor] ([ConfigurationGUID], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [TbGuid], [MaxHosts], [MaxCompanies], [ConfigurationValidityMinH], [ConfigurationValidityMaxH], [NFS], [IsDisabled], [DisableReason], [DeskConfiguration], [DeskCustomer], [DeskMaxRelease], [WebMaxRelease], [PingService])
VALUES ('CFG2', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '0D1B9F4E-5A41-4C7C-8E0A-000000000002', 1, 1, 150, 350, '0', '1', 'Licence revoked', 'KEY2', 'C0002', '1799-12-31T00:00:00', '1799-12-31T00:00:00', '')
GO
INSERT INTO [DorreDor] ([ConfigurationGUID], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [TbGuid], [MaxHosts], [MaxCompanies], [ConfigurationValidityMinH], [ConfigurationValidityMaxH], [NFS], [IsDisabled], [DisableReason], [DeskConfiguration], [DeskCustomer], [DeskMaxRelease], [WebMaxRelease], [PingService])
VALUES ('CFG3', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '0D1B9F4E-5A41-4C7C-8E0A-000000000003', 1, 1, 150, 350, '0', '0', '', 'KEY3', 'C0003', '1799-12-31T00:00:00', '1799-12-31T00:00:00', '')
GO
INSERT INTO [DorreDorDeskModules] ([ConfigurationGUID], [DeskModule], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [PingDate], [DisableDate], [MaxUsers])
VALUES ('CFG1', 'SALES', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '1799-12-31T00:00:00', '1799-12-31T00:00:00', 5)
GO
INSERT INTO [DorreDorDeskModules] ([ConfigurationGUID], [DeskModule], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [PingDate], [DisableDate], [MaxUsers])
VALUES ('CFG3', 'SALES', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '1799-12-31T00:00:00', '1799-12-31T00:00:00', 5)
GO
INSERT INTO [DorreDorInformations] ([ConfigurationGUID], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [Value], [PingDate], [DisableDate])
VALUES ('CFG1', 'CONFIGURATIONKEY', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'KEY1', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDorInformations] ([ConfigurationGUID], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [Value], [PingDate], [DisableDate])
VALUES ('CFG1', 'COMPANY', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'ACME', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDorInformations] ([ConfigurationGUID], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [Value], [PingDate], [DisableDate])
VALUES ('CFG3', 'EMAIL', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'customer@example.com', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDorHosts] ([ConfigurationGUID], [HostName], [MACAddress], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [HostGUID], [IPAddress], [PingDate], [DisableDate])
VALUES ('CFG1', 'HOST1', '001122334455', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'H1', '10.0.0.1', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDorHosts] ([ConfigurationGUID], [HostName], [MACAddress], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [HostGUID], [IPAddress], [PingDate], [DisableDate])
VALUES ('CFG2', 'HOST2', '001122334466', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'H2', '10.0.0.2', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDorCompanies] ([ConfigurationGUID], [DBServer], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [CompanyGUID], [DBName], [PingDate], [DisableDate])
VALUES ('CFG1', '127.0.0.1,14330', 'ACME', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'C1', 'ACMEDB', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDorCompanies] ([ConfigurationGUID], [DBServer], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [CompanyGUID], [DBName], [PingDate], [DisableDate])
VALUES ('CFG2', '127.0.0.1,14330', 'BETA', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'C2', 'BETADB', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDor] ([ConfigurationGUID], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [TbGuid], [MaxHosts], [MaxCompanies], [ConfigurationValidityMinH], [ConfigurationValidityMaxH], [NFS], [IsDisabled], [DisableReason], [DeskConfiguration], [DeskCustomer], [DeskMaxRelease], [WebMaxRelease], [PingService])
VALUES ('CFG4', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '0D1B9F4E-5A41-4C7C-8E0A-000000000004', 10, 1, 150, 350, '0', '0', '', 'KEY4', 'C0004', '1799-12-31T00:00:00', '1799-12-31T00:00:00', '')
GO
INSERT INTO [DorreDorDeskModules] ([ConfigurationGUID], [DeskModule], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [PingDate], [DisableDate], [MaxUsers])
VALUES ('CFG4', 'SALES', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '1799-12-31T00:00:00', '1799-12-31T00:00:00', 5)
GO
INSERT INTO [DorreDorInformations] ([ConfigurationGUID], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [Value], [PingDate], [DisableDate])
VALUES ('CFG4', 'CONFIGURATIONKEY', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'KEY4', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [DorreDorCompanies] ([ConfigurationGUID], [DBServer], [Name], [EnableDate], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [CompanyGUID], [DBName], [PingDate], [DisableDate])
VALUES ('CFG4', '127.0.0.1,14330', 'DELTA', '2026-01-01T00:00:00', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'C4', 'DELTADB', '1799-12-31T00:00:00', '1799-12-31T00:00:00')
GO
INSERT INTO [EB_ProductsModules] ([Code], [Module], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [Description], [MAModule], [DeskModule])
VALUES ('ERP', 'SAL', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, 'Sales', 'SALES', '1')
GO
INSERT INTO [EB_ProductsVersions] ([Code], [Version], [TbCreated], [TbModified], [TbCreatedId], [TbModifiedId], [ReleaseDate])
VALUES ('ERP', '4 4', '2026-01-01T00:00:00', '2026-01-01T00:00:00', 0, 0, '2025-06-01T00:00:00')
GO
