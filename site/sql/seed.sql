-- WOXS site seed data: workers, document menu, the order document (header + multi-row lines) and its lookups.

-- mario may log in; anna's password has expired; luigi may log in only from 192.0.2.10
INSERT INTO [dbo].[RM_Workers] ([Worker], [Name], [UP_WOXSLogin], [UP_WOXSPassword], [UP_WOXSDisabled], [UP_WOXSIPAddress], [UP_WOXSPwdExpiration])
VALUES (1, 'Mario Rossi', 'mario', 'mario2026', '0', NULL, '20991231')
INSERT INTO [dbo].[RM_Workers] ([Worker], [Name], [UP_WOXSLogin], [UP_WOXSPassword], [UP_WOXSDisabled], [UP_WOXSIPAddress], [UP_WOXSPwdExpiration])
VALUES (2, 'Anna Verdi', 'anna', 'anna2026', '0', NULL, '20200101')
INSERT INTO [dbo].[RM_Workers] ([Worker], [Name], [UP_WOXSLogin], [UP_WOXSPassword], [UP_WOXSDisabled], [UP_WOXSIPAddress], [UP_WOXSPwdExpiration])
VALUES (3, 'Luigi Neri', 'luigi', 'luigi2026', '0', '192.0.2.10', '20991231')
GO

-- Document menu: 1 for everyone, 2 for mario only, 3 for luigi only
INSERT INTO [dbo].[UP_WOXS] ([DocNumber], [Document], [Login], [AllowNew], [AllowList], [AllowEdit], [AllowDelete], [RunJob])
VALUES (1, 'Ordine cliente', '', '1', '1', '1', '1', 'ORDERS')
INSERT INTO [dbo].[UP_WOXS] ([DocNumber], [Document], [Login], [AllowNew], [AllowList], [AllowEdit], [AllowDelete], [RunJob])
VALUES (2, 'Inventario', 'mario', '1', '0', '1', '0', '')
INSERT INTO [dbo].[UP_WOXS] ([DocNumber], [Document], [Login], [AllowNew], [AllowList], [AllowEdit], [AllowDelete], [RunJob])
VALUES (3, 'Resi', 'luigi', '1', '1', '1', '1', '')
GO

-- Document 1: header (one row) and order lines (multi-row, may be left empty)
INSERT INTO [dbo].[UP_WOXSSections] ([DocNumber], [SubId], [Position], [Section], [SecTitle], [SecDataSource], [AutoEnd], [AllowEmpty], [Multiple])
VALUES (1, 1, 1, 'HEADER', 'Testata ordine', 'ORDH', '0', '0', '0')
INSERT INTO [dbo].[UP_WOXSSections] ([DocNumber], [SubId], [Position], [Section], [SecTitle], [SecDataSource], [AutoEnd], [AllowEmpty], [Multiple])
VALUES (1, 2, 2, 'LINES', 'Righe ordine', 'ORDR', '0', '1', '1')
GO

-- Header: auto-number (key), date, customer lookup, check, choice, text with a skip value
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [IsKEY], [AutoNum], [AutoNumActive], [AutoNumOnSave])
VALUES (1, 1, 'NUMBER', 'Numero', 'VARCHAR(10)', 1, 1, 10, 10, '1', 'ORD', '1', '0')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [DefaultValue])
VALUES (1, 1, 'DOCDATE', 'Data', 'DATE', 2, 1, 10, 10, '{NOW}')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [ShowLenDecode], [DecodeView], [DecVWSort], [DecVWSize], [DecVWTitle])
VALUES (1, 1, 'CUSTOMER', 'Cliente', 'VARCHAR(10)', 3, 1, 10, 10, 20, 'CUSTOMERS', '[CODE]', 10, 'Clienti')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [AllowEmpty])
VALUES (1, 1, 'URGENT', 'Urgente', 'BOOLEAN', 4, 1, 1, 1, '1')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [DecodeView], [DecVWSort])
VALUES (1, 1, 'PAYMENT', 'Pagamento', 'CHOICE(3)', 5, 1, 3, 15, 'PAYMENTS', '[CODE]')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [AllowEmpty], [SkipValue])
VALUES (1, 1, 'NOTES', 'Note', 'VARCHAR(50)', 6, 1, 50, 20, '1', 'NESSUNA')
GO

-- Lines: item lookup, quantity (real), pieces (integer)
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [ShowLenDecode], [DecodeView], [DecVWSort], [DecVWSize], [DecVWTitle])
VALUES (1, 2, 'ITEM', 'Articolo', 'VARCHAR(15)', 1, 1, 15, 15, 20, 'ITEMS', '[CODE]', 10, 'Articoli')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen])
VALUES (1, 2, 'QUANTITY', 'Quantità', 'REAL', 2, 1, 12, 12)
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [AllowEmpty])
VALUES (1, 2, 'PIECES', 'Colli', 'INTEGER', 2, 2, 5, 5, '1')
GO

-- Document 2: stock count lines
INSERT INTO [dbo].[UP_WOXSSections] ([DocNumber], [SubId], [Position], [Section], [SecTitle], [SecDataSource], [AutoEnd], [AllowEmpty], [Multiple])
VALUES (2, 1, 1, 'COUNT', 'Conteggio', 'INV', '0', '0', '1')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [IsKEY], [DecodeView], [DecVWSort], [DecVWTitle])
VALUES (2, 1, 'ITEM', 'Articolo', 'VARCHAR(15)', 1, 1, 15, 15, '1', 'ITEMS', '[CODE]', 'Articoli')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen])
VALUES (2, 1, 'COUNTED', 'Contati', 'REAL', 2, 1, 12, 12)
GO

-- Lookup views and their columns
INSERT INTO [dbo].[UP_IEbyQ_Views] ([Code], [Description], [ViewType]) VALUES ('CUSTOMERS', 'Clienti', 1314783233)
INSERT INTO [dbo].[UP_IEbyQ_Views] ([Code], [Description], [ViewType]) VALUES ('ITEMS', 'Articoli', 1314783233)
INSERT INTO [dbo].[UP_IEbyQ_Views] ([Code], [Description], [ViewType]) VALUES ('PAYMENTS', 'Pagamenti', 1314783233)
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('CUSTOMERS', 1, 'CODE', 'VARCHAR(10)', 10, 'Codice', '1')
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('CUSTOMERS', 2, 'DESCRIPTION', 'VARCHAR(64)', 20, 'Ragione sociale', '1')
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('CUSTOMERS', 3, 'CITY', 'VARCHAR(64)', 12, 'Città', '0')
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('ITEMS', 1, 'CODE', 'VARCHAR(15)', 15, 'Codice', '1')
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('ITEMS', 2, 'DESCRIPTION', 'VARCHAR(64)', 20, 'Descrizione', '1')
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('ITEMS', 3, 'UNIT', 'VARCHAR(5)', 5, 'UM', '0')
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('PAYMENTS', 1, 'CODE', 'VARCHAR(3)', 3, 'Codice', '0')
INSERT INTO [dbo].[UP_IEbyQ_ViewsFields] ([Code], [Number], [ViewField], [ViewFieldType], [WOXSShowLen], [WOXSColumnLabel], [WOXSAllowFilter]) VALUES ('PAYMENTS', 2, 'DESCRIPTION', 'VARCHAR(64)', 20, 'Descrizione', '0')
GO

INSERT INTO [dbo].[UP_Customers] ([Code], [Name], [City]) VALUES ('C001', 'Rossi Srl', 'Milano')
INSERT INTO [dbo].[UP_Customers] ([Code], [Name], [City]) VALUES ('C002', 'Bianchi Spa', 'Torino')
INSERT INTO [dbo].[UP_Customers] ([Code], [Name], [City]) VALUES ('C003', 'L''Angolo Snc', 'Roma')
INSERT INTO [dbo].[UP_Items] ([Code], [Description], [Unit]) VALUES ('A100', 'Vite M6', 'PZ')
INSERT INTO [dbo].[UP_Items] ([Code], [Description], [Unit]) VALUES ('A200', 'Dado M6', 'PZ')
INSERT INTO [dbo].[UP_Items] ([Code], [Description], [Unit]) VALUES ('B300', 'Olio idraulico', 'LT')
INSERT INTO [dbo].[UP_Payments] ([Code], [Description]) VALUES ('BB', 'Bonifico bancario')
INSERT INTO [dbo].[UP_Payments] ([Code], [Description]) VALUES ('RB', 'Ricevuta bancaria')
INSERT INTO [dbo].[UP_Payments] ([Code], [Description]) VALUES ('CON', 'Contanti')
GO
