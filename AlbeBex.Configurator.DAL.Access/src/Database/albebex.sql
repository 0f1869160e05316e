-- albebex.mdb at database version 7, made by the build from this script (SQLite, through the
-- Jet database engine stand-in in stubs/JetOleDb). Written the way that stand-in writes Jet
-- tables: AUTOINCREMENT keys, text columns comparing case-insensitively, True stored as -1.

CREATE TABLE [InternalSettings] ([Name] NVARCHAR (255) COLLATE NOCASE NOT NULL, [Value] TEXT COLLATE NOCASE);
CREATE UNIQUE INDEX [PK_InternalSettings] ON [InternalSettings] ([Name]);

CREATE TABLE [Settings] (ID int, Description varchar(255) COLLATE NOCASE, SettingsValue TEXT COLLATE NOCASE,
    Comments TEXT COLLATE NOCASE, Type varchar(250) COLLATE NOCASE, Primary Key(ID));

CREATE TABLE [DefaultDeliveryType] (ID INTEGER PRIMARY KEY AUTOINCREMENT, [Type] varchar(255) COLLATE NOCASE);

CREATE TABLE [Users] (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID varchar(50) COLLATE NOCASE NOT NULL,
    EMail varchar(100) COLLATE NOCASE, [First Name] varchar(50) COLLATE NOCASE, Surname varchar(50) COLLATE NOCASE,
    Folder varchar(50) COLLATE NOCASE, Active bit, ObjectGUID varchar(255) COLLATE NOCASE, DefaultDeliveryTypeID int);

CREATE TABLE [AvailablePrinters] (ID INTEGER PRIMARY KEY AUTOINCREMENT, PrinterName varchar(255) COLLATE NOCASE,
    [Comment] varchar(255) COLLATE NOCASE);

CREATE TABLE [DefaultMetaData] (ID INTEGER PRIMARY KEY AUTOINCREMENT, Active bit, Sort int, AvailablePrinterID int,
    RoutingUserID int, SearchExpression varchar(255) COLLATE NOCASE, Command varchar(255) COLLATE NOCASE,
    MetaValue varchar(255) COLLATE NOCASE, [Description] TEXT(255) COLLATE NOCASE);

CREATE TABLE [Event_Types] (ID int, TypeText varchar(50) COLLATE NOCASE, Primary Key(ID));

CREATE TABLE [Events] (ID INTEGER PRIMARY KEY AUTOINCREMENT, [DateTime] datetime, UserID varchar(50) COLLATE NOCASE,
    EventText TEXT COLLATE NOCASE, [Type] int, ProcessID varchar(255) COLLATE NOCASE, [Source] TEXT(250) COLLATE NOCASE,
    ProcessStartDate DATETIME);

CREATE TABLE [PrintLog] (ID INTEGER PRIMARY KEY AUTOINCREMENT, [DateTime] datetime, UserID varchar(255) COLLATE NOCASE,
    PrinterID varchar(255) COLLATE NOCASE, PrinterName varchar(255) COLLATE NOCASE, PageCount int);

CREATE TABLE [MailServiceProvider] (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name varchar(100) COLLATE NOCASE NOT NULL,
    SmtpServerAddress varchar(100) COLLATE NOCASE NOT NULL, SmtpPort int NOT NULL, UseSSL bit NOT NULL,
    UsernameSuggestionTemplate varchar(100) COLLATE NOCASE);

CREATE TABLE [MailServiceProviderMapping] (ID INTEGER PRIMARY KEY AUTOINCREMENT, MailServiceProviderID int NOT NULL,
    AddressProviderString varchar(100) COLLATE NOCASE NOT NULL);

INSERT INTO [InternalSettings] ([Name], [Value]) VALUES ('DatabaseVersion', '7');
INSERT INTO [InternalSettings] ([Name], [Value]) VALUES ('FaxReplacements', '<?xml version="1.0" encoding="utf-8"?><faxReplacements><faxReplacement pattern="\+" replacement="00" flags="gi" orderPosition="1" remarks="Automatically generated." /><faxReplacement pattern="^0049" replacement="0" flags="gi" orderPosition="2" remarks="Automatically generated." /><faxReplacement pattern="\+49" replacement="0" flags="gi" orderPosition="3" remarks="Automatically generated." /><faxReplacement pattern="[\-/\(\)\[\]\\\{\}]" replacement="" flags="gi" orderPosition="4" remarks="Automatically generated." /><faxReplacement pattern="[^0-9+]" replacement="" flags="gi" orderPosition="5" remarks="Automatically generated." /></faxReplacements>');

INSERT INTO [DefaultDeliveryType] ([Type]) VALUES ('email');
INSERT INTO [DefaultDeliveryType] ([Type]) VALUES ('folder');
INSERT INTO [DefaultDeliveryType] ([Type]) VALUES ('both');

INSERT INTO [Event_Types] (ID, TypeText) VALUES (0, 'Unknown');
INSERT INTO [Event_Types] (ID, TypeText) VALUES (1, 'Normal');
INSERT INTO [Event_Types] (ID, TypeText) VALUES (2, 'Information');
INSERT INTO [Event_Types] (ID, TypeText) VALUES (3, 'Error');
INSERT INTO [Event_Types] (ID, TypeText) VALUES (4, 'Notification');

INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (4, 'SmtpServerName', 'EnterYourEMailServerHere', 'Use following SMTP server. Name or IP of server.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (5, 'AdministratorEMailAddress', 'your@admin-email-address-here.com', 'E-mail address of the administrator to send notifications to.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (6, 'SenderEMailAddress', 'your@sender-email-address-here.com', 'E-mail address used as sender of e-mail messages.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (7, 'SenderDisplayName', 'Your Sender Display Name here', 'Use display name to send e-mail messages to.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (8, 'EMailSubject', 'Default e-mail subject', 'Default e-mail subject.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (9, 'EMailBody', 'Default e-mail body', 'Default e-mail body.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (10, 'DefaultFolderPath', '$$WorkingFolders$$\Default', 'Default folder path for users not in routing table.', 'File folders');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (11, 'TemporaryFolderPath', '$$WorkingFolders$$\Temp', 'Folder path for temporary files.', 'File folders');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (19, 'SendSuccessEMailMessageToSender', '0', 'Send success e-mail message to sender (Values: 1,0).', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (20, 'CreateFaxFiles', '0', 'Create fax files for albebex_Fax (Values: 1,0).', 'Fax settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (30, 'MaxFileSizeBytes', '30000000', 'MaxFileSizeInBytes', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (100, 'FaxFolderPath', '$$WorkingFolders$$\FaxFolder', 'The folder path for facsimile handover.', 'File folders');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (101, 'FaxWaitDelayInSeconds', '0', 'Wait x seconds for fax success (Values: 0 - 15).', 'Fax settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (200, 'MaximumNumberOfLogLines', '10000', 'Maximum number of log lines.', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (300, 'AdministratorPassword', '', 'Password to enable remote commands.', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (400, 'FormFeedCharacters', '##$##', 'Characters used as form feed for ''BCBODY'' data.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (401, 'AddedEMailSignatureFooter', 'http://www.albebex.example', 'E-mail signature that is added to BCBODY.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (402, 'RemoveMetaTagsFromPrintout', '0', 'Remove meta tags from printout.', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (403, 'FaxGatewaySuffix', 'MYDOMAIN.COM', 'Suffix for fax number.', 'Fax settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (404, 'FaxSenderAddress', 'service.faxmaker@faxgateway.example', 'Fax sender address.', 'Fax settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (405, 'FaxMethod', '1', 'Fax method (Values: 0 = old, 1 = new).', 'Fax settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (406, 'AlwaysCreateXmlFile', '0', 'Always create xml-file.', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (500, 'AlwaysUseSenderEMail', '0', 'Always use sender e-mail address.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (502, 'PdfFileName', '[yyyy]-[MM]-[dd]_[hh]-[mm]-[ss]_[un]', 'The file name of the generated PDF file.', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (503, 'RemoveMetaInfoBCBodyForFax', '0', 'Remove ''bcbody'' meta info when sending a fax.', 'Fax settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (504, 'RemoveMetaInfoBCSubjectForFax', '0', 'Remove ''bcsubject'' meta info when sending a fax.', 'Fax settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (505, 'TemplateZOrderBackground', '1', 'Configure whether template is in the background (TRUE) or the foreground (FALSE).', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (506, 'SysCallerFolder', '$$WorkingFolders$$\SysCaller', 'Folder path for batch and script files that can be executed after printing.', 'File folders');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (600, 'ImpersonationUse', '0', '1 = Enable impersonation, 0 = Disable impersonation', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (601, 'ImpersonationUserName', NULL, 'Name of user for impersonation to store files in a destination path', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (602, 'ImpersonationPassword', NULL, 'Password of impersonate user', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (603, 'ImpersonationDomain', NULL, 'Domain name of impersonate user', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (10001, 'TemplatePdfFolderPath', '$$WorkingFolders$$\TP_Templates', 'Folder path for template files.', 'File folders');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (20000, 'PCID', '$$PCID$$', 'PC ID of this machine, for the licence key.', 'Licence');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (20001, 'LicenseNumber', '$$FreewareLicenceKey$$', 'License number for albebex.', 'Licence');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (25000, 'SmtpServerPort', '25', 'Port of the SMTP server.', 'E-mail settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (25001, 'SmtpUserName', NULL, 'Optional, set username required by your SMTP Server', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (25002, 'SmtpUserPassword', NULL, 'Optional, set password required by your SMTP Server', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (25003, 'SmtpEnableSSL', '0', '1 = Enable SSL, 0 = Disable SSL', 'System settings');
INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type) VALUES (26000, 'LaunchWizardOnStartup', '1', '1 = Enable, 0 = Disable', 'System settings');

INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Gmail','smtp.gmail.com',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('WEB.DE FreeMail','smtp.web.de',587,-1,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('AOL (aol.com)','smtp.de.aol.com',587,0,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('AOL (aim.com & aol.de)','smtp.aim.com',587,0,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Arcor','mail.arcor.de',25,-1,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('bluewin.ch','smtpauth.bluewin.ch',587,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('directBOX','smtp.directbox.com',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('GMX','mail.gmx.net',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Hotmail','smtp.live.com',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('iCloud','smtp.mail.me.com',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('mail.de','smtp.mail.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('My Opera Mail','smtp.myopera.com',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Smart-Mail','smtp.smart-mail.de',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('SX Mail','sxmail.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Yahoo! Mail','smtp.mail.yahoo.com',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Yahoo! Mail Plus','plus.smtp.mail.yahoo.com',587,-1,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Alice DSL','smtp.alice.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Chello','mgate.chello.at',25,0,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Kabel BW','smtp.kabelbw.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Kabel Deutschland','smtp.kabelmail.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('NetCologne','smtp.netcologne.de',587,-1,'nc-{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('O2 Online','smtp.o2online.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('T-Online','smtp.t-online.com',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Unitymedia','mail.unitybox.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Vodafone DSL E-Mail','smtp.uc.vodafone.de',587,-1,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Vodafone MobileMail','smtp.email.vodafone.de',587,-1,'{0}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('1&1','smtp.1und1.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('goneo','smtp.goneo.de',465,-1,'');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Kontent','smtp.kontent.com',587,0,'');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('one.com','send.one.com',465,-1,'');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Strato','smtp.strato.de',587,0,'');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Freenet','smtp.freenet.de',587,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Yahoo! (France)','smtp.mail.yahoo.fr',465,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Orange (France)','smtp.orange.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Wanadoo','smtp.wanadoo.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Neuf Telecom','smtp.neuf.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Alice (France)','smtp.alice.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Lycos Caramail','smtp.lycos.co.uk',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Cegetel','smtp.cegetel.net',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Club-Internet','mail.club-internet.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Free','smtp.free.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Laposte','smtp.laposte.net',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Liberty Surf','mail.libertysurf.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Noos','mail.noos.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Tele2','smtp.tele2.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Tiscali (France)','smtp.tiscali.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('SFR','smtp-auth.sfr.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Bouygues Telecom','smtp.bouygtel.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Bouygues Telecom bbox','smtp.bbox.fr',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Tin','mail.tin.it',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Tim.it','mail.poste.tim.it',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Virgilio Mail','out.virgilio.it',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Libero','mail.libero.it',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('FastWebNet','smtp.fastwebnet.it',25,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Vodafone (Italy)','smtp.net.vodafone.it',25,-1,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Tre.it','smtp.tre.it',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Tiscali (Italy)','smtp.tiscali.it',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Terra','smtp.terra.es',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Telefonica','mailhost.telefonica.net',25,0,'{0}@{1}');
INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ('Yahoo! (Spain)','smtp.mobile.mail.yahoo.com',25,-1,'{0}@{1}');

INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (1,'gmail.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (1,'googlemail.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (2,'web.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (3,'aol.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (4,'aim.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (4,'aol.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (5,'arcor.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (6,'bluemail.ch');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (7,'directbox.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.at');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.ch');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.net');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.tm');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.info');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.eu');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.org');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (8,'gmx.biz');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.co.uk');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.al');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.es');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.co.jp');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.co.th');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.yu');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.ko');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.at');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'hotmail.ch');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.ie');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.nl');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.hk');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.co.kr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.be');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.at');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'live.cn');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'msn.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (9,'windowslive.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (10,'me.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (10,'icloud.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (11,'mail.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (12,'myopera.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (13,'smart-mail.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (14,'sxmail.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (14,'ico.to');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (15,'yahoo.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (15,'yahoo.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (17,'alice.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (18,'chello.hu');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (18,'chello.at');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (18,'chello.nl');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (18,'chello.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (19,'kabelbw.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (20,'kabelmail.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (21,'netcologne.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (22,'o2mail.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (23,'t-online.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (24,'unitybox.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (25,'vodafone.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (27,'1und1.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (32,'freenet.de');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (33,'yahoo.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (34,'orange.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (35,'wanadoo.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (36,'neuf.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (37,'aliceadsl.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (37,'alice.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (38,'caramail.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (38,'lycos.co.uk');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (39,'cegetel.net');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (39,'cegetel.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (40,'club-internet.net');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (40,'club-internet.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (41,'free.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (42,'laposte.net');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (43,'libertysurf.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (34,'netcourrier.com');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (44,'noos.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (45,'tele2.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (46,'tiscali.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (47,'sfr.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (48,'bouygtel.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (49,'bbox.fr');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (50,'tin.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (51,'tim.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (52,'virgilio.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (53,'libero.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (54,'fastwebnet.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (55,'vodafone.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (56,'tre.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (57,'tiscali.it');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (58,'terra.es');
INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES (59,'telefonice.net');
