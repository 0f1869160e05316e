/*
 * Typed tables and rows of the dataset, one table class and one row class per database table. Each
 * table constructor passes the table name to the base, declares the columns and marks one as the
 * key, and its NewRowFromBuilder override makes the rows of that table instances of the matching
 * row class; the New…Row methods cast on that. Row properties read and write their column by name
 * through Get and Set, so each name must match the string given to AddColumn exactly. Properties
 * that return a related entity take the stored foreign ID and find that row in another table. The
 * owning table's Lookup gets that table, given the Fill method of a new table adapter to load it.
 */
using System;
using System.Data;
using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.EntityTypes;

namespace AlbeBex.Configurator.DAL.Access
{
    public partial class AlbeBexAccessDataSet
    {
        #region Settings

        /// <summary>
        /// The settings table offers no typed New…Row or Add…Row method, only a find by ID.
        /// </summary>
        public class SettingsDataTable : AlbeBexDataTable<SettingsRow>
        {
            public SettingsDataTable()
                : base("Settings")
            {
                // Settings and Event_Types key on a plain int column added with AddColumn; every
                // other table here that has a key uses AddIdentityColumn.
                SetKey(AddColumn("ID", typeof(int)));
                AddColumn("Description", typeof(string));
                AddColumn("SettingsValue", typeof(string));
                AddColumn("Comments", typeof(string));
                AddColumn("Type", typeof(string));
            }

            public SettingsRow FindByID(int ID)
            {
                // Gives back whatever FindByKey gives back for the ID.
                return FindByKey(ID);
            }

            /// <summary>
            /// DataTable.NewRow calls this override, so every new row of this table is a
            /// SettingsRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SettingsRow(builder);
            }
        }

        public class SettingsRow : AlbeBexDataRow, ISetting
        {
            internal SettingsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Read-only here; the other columns have setters.
            /// </summary>
            public int ID { get { return Get<int>("ID"); } }
            public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
            public string SettingsValue { get { return Get<string>("SettingsValue"); } set { Set("SettingsValue", value); } }
            public string Comments { get { return Get<string>("Comments"); } set { Set("Comments", value); } }
            public string Type { get { return Get<string>("Type"); } set { Set("Type", value); } }
        }

        #endregion

        #region InternalSettings

        /// <summary>Keyed by Name; the table compares case-insensitively, so FindByName("foo") finds "Foo".</summary>
        public class InternalSettingsDataTable : AlbeBexDataTable<InternalSettingsRow>
        {
            public InternalSettingsDataTable()
                : base("InternalSettings")
            {
                // The key is the Name string, not a number.
                SetKey(AddColumn("Name", typeof(string)));
                AddColumn("Value", typeof(string));
            }

            public InternalSettingsRow NewInternalSettingsRow()
            {
                // The cast holds because NewRowFromBuilder below always builds an
                // InternalSettingsRow.
                return (InternalSettingsRow)NewRow();
            }

            public void AddInternalSettingsRow(InternalSettingsRow row)
            {
                // The row must come from NewInternalSettingsRow of this table, because a DataTable
                // accepts only rows it created.
                Rows.Add(row);
            }

            public InternalSettingsRow FindByName(string Name)
            {
                // Name is the key value; see the class comment for how case is compared.
                return FindByKey(Name);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new InternalSettingsRow(builder);
            }
        }

        public class InternalSettingsRow : AlbeBexDataRow, IInternalSetting
        {
            internal InternalSettingsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
            public string Value { get { return Get<string>("Value"); } set { Set("Value", value); } }
        }

        #endregion

        #region DefaultDeliveryType

        public class DefaultDeliveryTypeDataTable : AlbeBexDataTable<DefaultDeliveryTypeRow>
        {
            public DefaultDeliveryTypeDataTable()
                : base("DefaultDeliveryType")
            {
                // The key is the ID column from AddIdentityColumn; the row exposes it read-only.
                SetKey(AddIdentityColumn("ID"));
                AddColumn("Type", typeof(string));
            }

            public DefaultDeliveryTypeRow NewDefaultDeliveryTypeRow()
            {
                return (DefaultDeliveryTypeRow)NewRow();
            }

            public void AddDefaultDeliveryTypeRow(DefaultDeliveryTypeRow row)
            {
                Rows.Add(row);
            }

            public DefaultDeliveryTypeRow FindByID(int ID)
            {
                return FindByKey(ID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DefaultDeliveryTypeRow(builder);
            }
        }

        public class DefaultDeliveryTypeRow : AlbeBexDataRow, IDefaultDeliveryType
        {
            internal DefaultDeliveryTypeRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID { get { return Get<int>("ID"); } }
            /// <summary>
            /// The delivery type's text, such as the value a user's DefaultDeliveryTypeID points
            /// at.
            /// </summary>
            public string Type { get { return Get<string>("Type"); } set { Set("Type", value); } }
        }

        #endregion

        #region Users

        public class UsersDataTable : AlbeBexDataTable<UsersRow>
        {
            public UsersDataTable()
                : base("Users")
            {
                SetKey(AddIdentityColumn("ID"));
                AddColumn("UserID", typeof(string));
                AddColumn("EMail", typeof(string));
                // The column name contains a space; the row maps it to the property First_Name.
                AddColumn("First Name", typeof(string));
                AddColumn("Surname", typeof(string));
                AddColumn("Folder", typeof(string));
                AddColumn("Active", typeof(bool));
                AddColumn("ObjectGUID", typeof(string));
                // Foreign key to DefaultDeliveryType.ID, resolved by UsersRow.DefaultDeliveryType.
                AddColumn("DefaultDeliveryTypeID", typeof(int));
            }

            public UsersRow NewUsersRow()
            {
                return (UsersRow)NewRow();
            }

            public void AddUsersRow(UsersRow row)
            {
                Rows.Add(row);
            }

            public UsersRow FindByID(int ID)
            {
                return FindByKey(ID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UsersRow(builder);
            }
        }

        /// <summary>The ID is settable: the rules screen adds an "&lt;all&gt;" user with ID -1.</summary>
        public class UsersRow : AlbeBexDataRow, IUser
        {
            internal UsersRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID { get { return Get<int>("ID"); } set { Set("ID", value); } }
            public string UserID { get { return Get<string>("UserID"); } set { Set("UserID", value); } }
            public string EMail { get { return Get<string>("EMail"); } set { Set("EMail", value); } }
            /// <summary>
            /// C# names cannot hold a space, so this property maps "First Name" by its exact column
            /// string.
            /// </summary>
            public string First_Name { get { return Get<string>("First Name"); } set { Set("First Name", value); } }
            public string Surname { get { return Get<string>("Surname"); } set { Set("Surname", value); } }
            public string Folder { get { return Get<string>("Folder"); } set { Set("Folder", value); } }
            public bool Active { get { return Get<bool>("Active"); } set { Set("Active", value); } }
            public string ObjectGUID { get { return Get<string>("ObjectGUID"); } set { Set("ObjectGUID", value); } }
            /// <summary>
            /// Read with Get&lt;int&gt;, unlike the rule columns, which read as int? and map NULL
            /// to -1.
            /// </summary>
            public int DefaultDeliveryTypeID { get { return Get<int>("DefaultDeliveryTypeID"); } set { Set("DefaultDeliveryTypeID", value); } }

            public IDefaultDeliveryType DefaultDeliveryType
            {
                // Finds the delivery type in the DefaultDeliveryType table by this user's
                // DefaultDeliveryTypeID, loaded through a new DefaultDeliveryTypeTableAdapter's
                // Fill.
                get { return ((UsersDataTable)Table).Lookup<DefaultDeliveryTypeDataTable>(new DefaultDeliveryTypeTableAdapter().Fill).FindByID(DefaultDeliveryTypeID); }
                // The cast to object gives both branches of the conditional one type: a null
                // delivery type stores null, otherwise its ID is boxed and stored; for example a
                // type with ID 2 writes 2.
                set { Set("DefaultDeliveryTypeID", value == null ? (object)null : value.ID); }
            }
        }

        #endregion

        #region AvailablePrinters

        public class AvailablePrintersDataTable : AlbeBexDataTable<AvailablePrintersRow>
        {
            public AvailablePrintersDataTable()
                : base("AvailablePrinters")
            {
                SetKey(AddIdentityColumn("ID"));
                // The name of the print spooler queue; it must match the installed queue for the
                // printer commands to find it.
                AddColumn("PrinterName", typeof(string));
                AddColumn("Comment", typeof(string));
            }

            public AvailablePrintersRow NewAvailablePrintersRow()
            {
                return (AvailablePrintersRow)NewRow();
            }

            public void AddAvailablePrintersRow(AvailablePrintersRow row)
            {
                Rows.Add(row);
            }

            public AvailablePrintersRow FindByID(int ID)
            {
                return FindByKey(ID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new AvailablePrintersRow(builder);
            }
        }

        /// <summary>The ID is settable: the rules screen adds an "&lt;all&gt;" printer with ID -1.</summary>
        public class AvailablePrintersRow : AlbeBexDataRow, IAvailablePrinter
        {
            internal AvailablePrintersRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Settable, unlike most keys here; see the class comment.
            /// </summary>
            public int ID { get { return Get<int>("ID"); } set { Set("ID", value); } }
            public string PrinterName { get { return Get<string>("PrinterName"); } set { Set("PrinterName", value); } }
            public string Comment { get { return Get<string>("Comment"); } set { Set("Comment", value); } }
        }

        #endregion

        #region DefaultMetaData

        public class DefaultMetaDataDataTable : AlbeBexDataTable<DefaultMetaDataRow>
        {
            public DefaultMetaDataDataTable()
                : base("DefaultMetaData")
            {
                // Each rule has its own ID; Sort and Active are stored per rule.
                SetKey(AddIdentityColumn("ID"));
                AddColumn("Active", typeof(bool));
                AddColumn("Sort", typeof(int));
                // Foreign key to AvailablePrinters.ID; a NULL value stands for all printers, as
                // the row class describes.
                AddColumn("AvailablePrinterID", typeof(int));
                // Foreign key to Users.ID, NULL for all users.
                AddColumn("RoutingUserID", typeof(int));
                AddColumn("SearchExpression", typeof(string));
                AddColumn("Command", typeof(string));
                AddColumn("MetaValue", typeof(string));
                AddColumn("Description", typeof(string));
            }

            public DefaultMetaDataRow NewDefaultMetaDataRow()
            {
                return (DefaultMetaDataRow)NewRow();
            }

            public void AddDefaultMetaDataRow(DefaultMetaDataRow row)
            {
                Rows.Add(row);
            }

            public DefaultMetaDataRow FindByID(int ID)
            {
                return FindByKey(ID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DefaultMetaDataRow(builder);
            }
        }

        /// <summary>
        /// A rule for a user and a printer. The rules screen offers "&lt;all&gt;" as ID -1; the
        /// database (and the engine reading it) says "all" with NULL, so -1 is stored as NULL and
        /// NULL reads as -1.
        /// </summary>
        public class DefaultMetaDataRow : AlbeBexDataRow, IDefaultMetadatum
        {
            internal DefaultMetaDataRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID { get { return Get<int>("ID"); } }
            public bool Active { get { return Get<bool>("Active"); } set { Set("Active", value); } }
            public int Sort { get { return Get<int>("Sort"); } set { Set("Sort", value); } }
            /// <summary>
            /// Get&lt;int?&gt; lets a NULL column read as null, which ?? turns into -1; on write -1
            /// stores null and any other value is stored as given, so 7 writes 7 and reads back 7.
            /// </summary>
            public int RoutingUserID { get { return Get<int?>("RoutingUserID") ?? -1; } set { Set("RoutingUserID", value == -1 ? (object)null : value); } }
            /// <summary>
            /// Same mapping as RoutingUserID: NULL reads as -1 and writing -1 stores null.
            /// </summary>
            public int AvailablePrinterID { get { return Get<int?>("AvailablePrinterID") ?? -1; } set { Set("AvailablePrinterID", value == -1 ? (object)null : value); } }
            public string SearchExpression { get { return Get<string>("SearchExpression"); } set { Set("SearchExpression", value); } }
            public string Command { get { return Get<string>("Command"); } set { Set("Command", value); } }
            public string MetaValue { get { return Get<string>("MetaValue"); } set { Set("MetaValue", value); } }
            public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }

            public IUser User
            {
                // Looks up the user in the Users table by RoutingUserID, loaded through a new
                // UsersTableAdapter's Fill; for a rule for all users the ID searched is -1.
                get { return ((DefaultMetaDataDataTable)Table).Lookup<UsersDataTable>(new UsersTableAdapter().Fill).FindByID(RoutingUserID); }
                // Goes through RoutingUserID, so both a null user and the "<all>" user with ID -1
                // end up as NULL in the column.
                set { RoutingUserID = value == null ? -1 : value.ID; }
            }

            public IAvailablePrinter AvailablePrinter
            {
                // Looks up the printer in the AvailablePrinters table by AvailablePrinterID,
                // loaded through a new AvailablePrintersTableAdapter's Fill; a rule for all
                // printers searches for -1.
                get { return ((DefaultMetaDataDataTable)Table).Lookup<AvailablePrintersDataTable>(new AvailablePrintersTableAdapter().Fill).FindByID(AvailablePrinterID); }
                // A null printer and the "<all>" printer with ID -1 both become -1, which
                // AvailablePrinterID stores as NULL.
                set { AvailablePrinterID = value == null ? -1 : value.ID; }
            }
        }

        #endregion

        #region Events

        public class Event_TypesDataTable : AlbeBexDataTable<Event_TypesRow>
        {
            public Event_TypesDataTable()
                : base("Event_Types")
            {
                // The IDs are set with the rows, not generated; the row class exposes ID and
                // TypeText read-only.
                SetKey(AddColumn("ID", typeof(int)));
                AddColumn("TypeText", typeof(string));
            }

            public Event_TypesRow FindByID(int ID)
            {
                return FindByKey(ID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new Event_TypesRow(builder);
            }
        }

        /// <summary>IDs as in LoggingType (0 Unknown … 4 Notification); shown by its text.</summary>
        public class Event_TypesRow : AlbeBexDataRow, IEventType
        {
            internal Event_TypesRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID { get { return Get<int>("ID"); } }
            /// <summary>
            /// Read-only: the event type texts are only read through this row.
            /// </summary>
            public string TypeText { get { return Get<string>("TypeText"); } }

            public override string ToString()
            {
                // Lists and grids that show an event's type show this text rather than the class
                // name.
                return TypeText;
            }
        }

        public class EventsDataTable : AlbeBexDataTable<EventsRow>
        {
            public EventsDataTable()
                : base("Events")
            {
                SetKey(AddIdentityColumn("ID"));
                AddColumn("DateTime", typeof(DateTime));
                AddColumn("UserID", typeof(string));
                AddColumn("EventText", typeof(string));
                // Holds the event type ID; EventsRow reads it as TypeID and resolves it through
                // Type.
                AddColumn("Type", typeof(int));
                // Stored as a string, not a number.
                AddColumn("ProcessID", typeof(string));
                AddColumn("Source", typeof(string));
            }

            public EventsRow NewEventsRow()
            {
                return (EventsRow)NewRow();
            }

            public void AddEventsRow(EventsRow row)
            {
                Rows.Add(row);
            }

            public EventsRow FindByID(int ID)
            {
                return FindByKey(ID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new EventsRow(builder);
            }
        }

        /// <summary>The column Type holds the ID of the event type (TypeID).</summary>
        public class EventsRow : AlbeBexDataRow, IEvent
        {
            internal EventsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID { get { return Get<int>("ID"); } }
            public DateTime DateTime { get { return Get<DateTime>("DateTime"); } set { Set("DateTime", value); } }
            public string UserID { get { return Get<string>("UserID"); } set { Set("UserID", value); } }
            public string EventText { get { return Get<string>("EventText"); } set { Set("EventText", value); } }
            /// <summary>
            /// The property name differs from the column name "Type", which the Type property below
            /// would otherwise hide.
            /// </summary>
            public int TypeID { get { return Get<int>("Type"); } set { Set("Type", value); } }
            public string Source { get { return Get<string>("Source"); } set { Set("Source", value); } }
            public string ProcessID { get { return Get<string>("ProcessID"); } set { Set("ProcessID", value); } }

            public IEventType Type
            {
                // Resolves TypeID to the Event_Types row, loaded through a new
                // Event_TypesTableAdapter's Fill.
                get { return ((EventsDataTable)Table).Lookup<Event_TypesDataTable>(new Event_TypesTableAdapter().Fill).FindByID(TypeID); }
                // Writes the same "Type" column as TypeID; a null type stores null, otherwise the
                // type's ID is boxed and stored.
                set { Set("Type", value == null ? (object)null : value.ID); }
            }
        }

        #endregion

        #region MailServiceProvider

        /// <summary>
        /// Offers no typed find, New…Row or Add…Row method, only the columns and the typed rows.
        /// </summary>
        public class MailServiceProviderDataTable : AlbeBexDataTable<MailServiceProviderRow>
        {
            public MailServiceProviderDataTable()
                : base("MailServiceProvider")
            {
                SetKey(AddIdentityColumn("ID"));
                AddColumn("Name", typeof(string));
                AddColumn("SmtpServerAddress", typeof(string));
                AddColumn("SmtpPort", typeof(int));
                AddColumn("UseSSL", typeof(bool));
                // The template that GetSuggestedSmtpUserName applies to a sample address.
                AddColumn("UsernameSuggestionTemplate", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new MailServiceProviderRow(builder);
            }
        }

        /// <summary>
        /// A known mail provider. SampleMailAddress is the address it was found for (not stored);
        /// the suggested SMTP user name is made from it with UsernameSuggestionTemplate.
        /// </summary>
        public class MailServiceProviderRow : AlbeBexDataRow, IMailServiceProvider
        {
            internal MailServiceProviderRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID { get { return Get<int>("ID"); } }
            public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
            public string SmtpServerAddress { get { return Get<string>("SmtpServerAddress"); } set { Set("SmtpServerAddress", value); } }
            public int SmtpPort { get { return Get<int>("SmtpPort"); } set { Set("SmtpPort", value); } }
            public bool UseSSL { get { return Get<bool>("UseSSL"); } set { Set("UseSSL", value); } }
            public string UsernameSuggestionTemplate { get { return Get<string>("UsernameSuggestionTemplate"); } set { Set("UsernameSuggestionTemplate", value); } }

            /// <summary>
            /// A plain property of the row object, with no column behind it; set it before calling
            /// GetSuggestedSmtpUserName.
            /// </summary>
            public string SampleMailAddress { get; set; }

            public string GetSuggestedSmtpUserName()
            {
                // Hands the stored template and the sample address to SmtpUserNameTemplate.Format
                // and returns its result unchanged; with SampleMailAddress unset, null is passed.
                return SmtpUserNameTemplate.Format(UsernameSuggestionTemplate, SampleMailAddress);
            }
        }

        #endregion
    }
}
