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

-- Header: auto-number (key, counter ORD of K2_Counters), date, customer lookup, check, choice, text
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
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [AllowEmpty])
VALUES (1, 1, 'NOTES', 'Note', 'VARCHAR(50)', 6, 1, 50, 20, '1')
GO

-- Lines: item lookup (skipped with 'NESSUNO': the rest of the line is left empty), quantity (real), pieces (integer)
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [ShowLenDecode], [SkipValue], [DecodeView], [DecVWSort], [DecVWSize], [DecVWTitle])
VALUES (1, 2, 'ITEM', 'Articolo', 'VARCHAR(15)', 1, 1, 15, 15, 20, 'NESSUNO', 'ITEMS', '[CODE]', 10, 'Articoli')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen])
VALUES (1, 2, 'QUANTITY', 'Quantità', 'REAL', 2, 1, 12, 12)
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [AllowEmpty])
VALUES (1, 2, 'PIECES', 'Colli', 'INTEGER', 2, 2, 5, 5, '1')
GO

-- Document 2: header (one row: the number, counter INV, made on first use) and stock count lines, filled from a
-- scanned barcode of the line: the item from a QR code's first line, the count from GS1-128 AI 37 or else the QR
-- code's second line, the lot from GS1-128 AI 10
INSERT INTO [dbo].[UP_WOXSSections] ([DocNumber], [SubId], [Position], [Section], [SecTitle], [SecDataSource], [AutoEnd], [AllowEmpty], [Multiple])
VALUES (2, 1, 1, 'HEADER', 'Testata inventario', 'INVH', '0', '0', '0')
INSERT INTO [dbo].[UP_WOXSSections] ([DocNumber], [SubId], [Position], [Section], [SecTitle], [SecDataSource], [AutoEnd], [AllowEmpty], [Multiple])
VALUES (2, 2, 2, 'COUNT', 'Conteggio', 'INV', '0', '0', '1')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [IsKEY], [AutoNum], [AutoNumActive], [AutoNumOnSave])
VALUES (2, 1, 'NUMBER', 'Numero', 'VARCHAR(10)', 1, 1, 10, 10, '1', 'INV', '1', '0')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [IsKEY], [DefaultValue], [DecodeView], [DecVWSort], [DecVWTitle])
VALUES (2, 2, 'ITEM', 'Articolo', 'VARCHAR(15)', 1, 1, 15, 15, '1', '{BARCODE.QR-CODE§1|}', 'ITEMS', '[CODE]', 'Articoli')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [DefaultValue])
VALUES (2, 2, 'COUNTED', 'Contati', 'REAL', 2, 1, 12, 12, '{BARCODE.GSI-128§37|{BARCODE.QR-CODE§2|}}')
INSERT INTO [dbo].[UP_WOXSFields] ([DocNumber], [SectionSubId], [FieldName], [FieldLabel], [FieldType], [TableRow], [TableCol], [InputLen], [ShowLen], [AllowEmpty], [DefaultValue])
VALUES (2, 2, 'LOT', 'Lotto', 'VARCHAR(20)', 3, 1, 20, 20, '1', '{BARCODE.GSI-128§10|}')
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

-- Counter ORD: year prefix and '/'; a year without its row starts from the previous year's format
INSERT INTO [dbo].[K2_Counters] ([CounterYear], [CounterType], [CounterSubType], [PrefixFormat], [PostfixCharacters], [Divider], [PostfixLength], [LastDate], [LastNumber])
VALUES (2025, 1312358433, 'ORD', 24969218, '', '/', 0, '20251231', 37)
GO

-- Saved orders 2025/00001..2025/00014 (header + a line each) and two drafts of mario (session tables)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00001', 1, '', '0', '2025/00001', '20251001', 'C002', '0', 'RB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00001', 1, '', '0', 'A100', 1, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00002', 1, '', '0', '2025/00002', '20251002', 'C003', '0', 'CON', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00002', 1, '', '0', 'A100', 2, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00003', 1, '', '0', '2025/00003', '20251003', 'C001', '0', 'BB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00003', 1, '', '0', 'A100', 3, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00004', 1, '', '0', '2025/00004', '20251004', 'C002', '1', 'RB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00004', 1, '', '0', 'A100', 4, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00005', 1, '', '0', '2025/00005', '20251005', 'C003', '0', 'CON', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00005', 1, '', '0', 'A100', 5, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00006', 1, '', '0', '2025/00006', '20251006', 'C001', '0', 'BB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00006', 1, '', '0', 'A100', 6, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00007', 1, '', '0', '2025/00007', '20251007', 'C002', '0', 'RB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00007', 1, '', '0', 'A100', 7, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00008', 1, '', '0', '2025/00008', '20251008', 'C003', '1', 'CON', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00008', 1, '', '0', 'A100', 8, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00009', 1, '', '0', '2025/00009', '20251009', 'C001', '0', 'BB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00009', 1, '', '0', 'A100', 9, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00010', 1, '', '0', '2025/00010', '20251010', 'C002', '0', 'RB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00010', 1, '', '0', 'A100', 10, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00011', 1, '', '0', '2025/00011', '20251011', 'C003', '0', 'CON', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00011', 1, '', '0', 'A100', 11, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00012', 1, '', '0', '2025/00012', '20251012', 'C001', '1', 'BB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00012', 1, '', '0', 'A100', 12, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00013', 1, '', '0', '2025/00013', '20251013', 'C002', '0', 'RB', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00013', 1, '', '0', 'A100', 13, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('2025/00014', 1, '', '0', '2025/00014', '20251014', 'C003', '0', 'CON', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('2025/00014', 1, '', '0', 'A100', 14, 1)
INSERT INTO [dbo].[UP_IbyQ_SRC_SESS_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('WXS_mario_2026-01-05T10:00:00', 1, 'XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX', '0', '2026/00050', '2026-01-05T00:00:00', 'C003', '0', 'CON', 'bozza')
INSERT INTO [dbo].[UP_IbyQ_SRC_SESS_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('WXS_mario_2026-01-05T10:00:00', 1, 'XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX', '0', 'A200', '7.5', '2')
INSERT INTO [dbo].[UP_IbyQ_SRC_SESS_ORDR] ([ImportGUID], [RecordNumber], [MasD], [Skip], [ITEM], [QUANTITY], [PIECES]) VALUES ('WXS_mario_2026-01-05T10:00:00', 2, 'XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX', '0', 'B300', '1', '')
INSERT INTO [dbo].[UP_IbyQ_SRC_SESS_ORDH] ([ImportGUID], [RecordNumber], [MasD], [Skip], [NUMBER], [DOCDATE], [CUSTOMER], [URGENT], [PAYMENT], [NOTES]) VALUES ('WXS_mario_2026-01-06T11:30:00', 1, 'XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX', '0', '2026/00051', '2026-01-06T00:00:00', 'C001', '1', 'BB', 'da eliminare')
GO
