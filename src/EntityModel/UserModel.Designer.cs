namespace Quavazo.EntityModel {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("UserModel")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public class UserModel : global::System.Data.DataSet {
        private Lx_UserDataTable tableLx_User;

        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public UserModel() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler1;
            base.Relations.CollectionChanged += schemaChangedHandler1;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected UserModel(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["Lx_User"] != null)) {
                    base.Tables.Add(new Lx_UserDataTable(ds.Tables["Lx_User"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            this.GetSerializationData(info, context);
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Lx_UserDataTable Lx_User {
            get {
                return this.tableLx_User;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        new public global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        new public global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            UserModel cln = ((UserModel)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["Lx_User"] != null)) {
                    base.Tables.Add(new Lx_UserDataTable(ds.Tables["Lx_User"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableLx_User = ((Lx_UserDataTable)(base.Tables["Lx_User"]));
            if ((initTable == true)) {
                if ((this.tableLx_User != null)) {
                    this.tableLx_User.InitVars();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "UserModel";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/UserModel.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableLx_User = new Lx_UserDataTable();
            base.Tables.Add(this.tableLx_User);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeLx_User() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            UserModel ds = new UserModel();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            xs.Add(ds.GetSchemaSerializable());
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            return type;
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Lx_UserDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            private global::System.Data.DataColumn columnUser_ID;

            private global::System.Data.DataColumn columnUser_Name;

            private global::System.Data.DataColumn columnUser_EMail;

            private global::System.Data.DataColumn columnUser_Password;

            private global::System.Data.DataColumn columnUser_Image;

            private global::System.Data.DataColumn columnUser_Score;

            private global::System.Data.DataColumn columnUser_Role;

            private global::System.Data.DataColumn columnUser_Status;

            private global::System.Data.DataColumn columnUser_EMail_1;

            private global::System.Data.DataColumn columnUser_Address;

            private global::System.Data.DataColumn columnUser_Msn;

            private global::System.Data.DataColumn columnUser_QQ;

            private global::System.Data.DataColumn columnUser_Mobile;

            private global::System.Data.DataColumn columnUser_Phone;

            private global::System.Data.DataColumn columnUser_Fax;

            private global::System.Data.DataColumn columnUser_Other;

            private global::System.Data.DataColumn columnUser_Signature;

            private global::System.Data.DataColumn columnUser_Login_DateTime;

            private global::System.Data.DataColumn columnUser_Login_Times;

            private global::System.Data.DataColumn columnUser_Item_Number;

            private global::System.Data.DataColumn columnUser_Creation_DateTime;

            private global::System.Data.DataColumn columnUser_Region_ID;

            private global::System.Data.DataColumn columnUser_IP;

            private global::System.Data.DataColumn columnUser_Map_X;

            private global::System.Data.DataColumn columnUser_Map_Y;

            private global::System.Data.DataColumn columnUser_Map_Scale;

            private global::System.Data.DataColumn columnUser_Map_Flag;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Lx_UserDataTable() {
                this.TableName = "Lx_User";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Lx_UserDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected Lx_UserDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_IDColumn {
                get {
                    return this.columnUser_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_NameColumn {
                get {
                    return this.columnUser_Name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_EMailColumn {
                get {
                    return this.columnUser_EMail;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_PasswordColumn {
                get {
                    return this.columnUser_Password;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_ImageColumn {
                get {
                    return this.columnUser_Image;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_ScoreColumn {
                get {
                    return this.columnUser_Score;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_RoleColumn {
                get {
                    return this.columnUser_Role;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_StatusColumn {
                get {
                    return this.columnUser_Status;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_EMail_1Column {
                get {
                    return this.columnUser_EMail_1;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_AddressColumn {
                get {
                    return this.columnUser_Address;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_MsnColumn {
                get {
                    return this.columnUser_Msn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_QQColumn {
                get {
                    return this.columnUser_QQ;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_MobileColumn {
                get {
                    return this.columnUser_Mobile;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_PhoneColumn {
                get {
                    return this.columnUser_Phone;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_FaxColumn {
                get {
                    return this.columnUser_Fax;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_OtherColumn {
                get {
                    return this.columnUser_Other;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_SignatureColumn {
                get {
                    return this.columnUser_Signature;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Login_DateTimeColumn {
                get {
                    return this.columnUser_Login_DateTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Login_TimesColumn {
                get {
                    return this.columnUser_Login_Times;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Item_NumberColumn {
                get {
                    return this.columnUser_Item_Number;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Creation_DateTimeColumn {
                get {
                    return this.columnUser_Creation_DateTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Region_IDColumn {
                get {
                    return this.columnUser_Region_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_IPColumn {
                get {
                    return this.columnUser_IP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Map_XColumn {
                get {
                    return this.columnUser_Map_X;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Map_YColumn {
                get {
                    return this.columnUser_Map_Y;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Map_ScaleColumn {
                get {
                    return this.columnUser_Map_Scale;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn User_Map_FlagColumn {
                get {
                    return this.columnUser_Map_Flag;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Lx_UserRow this[int index] {
                get {
                    return ((Lx_UserRow)(this.Rows[index]));
                }
            }
            
            public event Lx_UserRowChangeEventHandler Lx_UserRowChanging;
            
            public event Lx_UserRowChangeEventHandler Lx_UserRowChanged;
            
            public event Lx_UserRowChangeEventHandler Lx_UserRowDeleting;
            
            public event Lx_UserRowChangeEventHandler Lx_UserRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddLx_UserRow(Lx_UserRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Lx_UserRow AddLx_UserRow(string User_Name, string User_EMail, string User_Password, string User_Image, int User_Score, int User_Role, bool User_Status, string User_EMail_1, string User_Address, string User_Msn, string User_QQ, string User_Mobile, string User_Phone, string User_Fax, string User_Other, string User_Signature, System.DateTime User_Login_DateTime, int User_Login_Times, int User_Item_Number, System.DateTime User_Creation_DateTime, int User_Region_ID, string User_IP, int User_Map_X, int User_Map_Y, int User_Map_Scale, bool User_Map_Flag) {
                Lx_UserRow rowLx_UserRow = ((Lx_UserRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        User_Name,
                        User_EMail,
                        User_Password,
                        User_Image,
                        User_Score,
                        User_Role,
                        User_Status,
                        User_EMail_1,
                        User_Address,
                        User_Msn,
                        User_QQ,
                        User_Mobile,
                        User_Phone,
                        User_Fax,
                        User_Other,
                        User_Signature,
                        User_Login_DateTime,
                        User_Login_Times,
                        User_Item_Number,
                        User_Creation_DateTime,
                        User_Region_ID,
                        User_IP,
                        User_Map_X,
                        User_Map_Y,
                        User_Map_Scale,
                        User_Map_Flag};
                rowLx_UserRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowLx_UserRow);
                return rowLx_UserRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Lx_UserRow FindByUser_ID(int User_ID) {
                return ((Lx_UserRow)(this.Rows.Find(new object[] {
                            User_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                Lx_UserDataTable cln = ((Lx_UserDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Lx_UserDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnUser_ID = base.Columns["User_ID"];
                this.columnUser_Name = base.Columns["User_Name"];
                this.columnUser_EMail = base.Columns["User_EMail"];
                this.columnUser_Password = base.Columns["User_Password"];
                this.columnUser_Image = base.Columns["User_Image"];
                this.columnUser_Score = base.Columns["User_Score"];
                this.columnUser_Role = base.Columns["User_Role"];
                this.columnUser_Status = base.Columns["User_Status"];
                this.columnUser_EMail_1 = base.Columns["User_EMail_1"];
                this.columnUser_Address = base.Columns["User_Address"];
                this.columnUser_Msn = base.Columns["User_Msn"];
                this.columnUser_QQ = base.Columns["User_QQ"];
                this.columnUser_Mobile = base.Columns["User_Mobile"];
                this.columnUser_Phone = base.Columns["User_Phone"];
                this.columnUser_Fax = base.Columns["User_Fax"];
                this.columnUser_Other = base.Columns["User_Other"];
                this.columnUser_Signature = base.Columns["User_Signature"];
                this.columnUser_Login_DateTime = base.Columns["User_Login_DateTime"];
                this.columnUser_Login_Times = base.Columns["User_Login_Times"];
                this.columnUser_Item_Number = base.Columns["User_Item_Number"];
                this.columnUser_Creation_DateTime = base.Columns["User_Creation_DateTime"];
                this.columnUser_Region_ID = base.Columns["User_Region_ID"];
                this.columnUser_IP = base.Columns["User_IP"];
                this.columnUser_Map_X = base.Columns["User_Map_X"];
                this.columnUser_Map_Y = base.Columns["User_Map_Y"];
                this.columnUser_Map_Scale = base.Columns["User_Map_Scale"];
                this.columnUser_Map_Flag = base.Columns["User_Map_Flag"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnUser_ID = new global::System.Data.DataColumn("User_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_ID);
                this.columnUser_Name = new global::System.Data.DataColumn("User_Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Name);
                this.columnUser_EMail = new global::System.Data.DataColumn("User_EMail", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_EMail);
                this.columnUser_Password = new global::System.Data.DataColumn("User_Password", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Password);
                this.columnUser_Image = new global::System.Data.DataColumn("User_Image", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Image);
                this.columnUser_Score = new global::System.Data.DataColumn("User_Score", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Score);
                this.columnUser_Role = new global::System.Data.DataColumn("User_Role", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Role);
                this.columnUser_Status = new global::System.Data.DataColumn("User_Status", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Status);
                this.columnUser_EMail_1 = new global::System.Data.DataColumn("User_EMail_1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_EMail_1);
                this.columnUser_Address = new global::System.Data.DataColumn("User_Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Address);
                this.columnUser_Msn = new global::System.Data.DataColumn("User_Msn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Msn);
                this.columnUser_QQ = new global::System.Data.DataColumn("User_QQ", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_QQ);
                this.columnUser_Mobile = new global::System.Data.DataColumn("User_Mobile", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Mobile);
                this.columnUser_Phone = new global::System.Data.DataColumn("User_Phone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Phone);
                this.columnUser_Fax = new global::System.Data.DataColumn("User_Fax", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Fax);
                this.columnUser_Other = new global::System.Data.DataColumn("User_Other", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Other);
                this.columnUser_Signature = new global::System.Data.DataColumn("User_Signature", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Signature);
                this.columnUser_Login_DateTime = new global::System.Data.DataColumn("User_Login_DateTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Login_DateTime);
                this.columnUser_Login_Times = new global::System.Data.DataColumn("User_Login_Times", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Login_Times);
                this.columnUser_Item_Number = new global::System.Data.DataColumn("User_Item_Number", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Item_Number);
                this.columnUser_Creation_DateTime = new global::System.Data.DataColumn("User_Creation_DateTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Creation_DateTime);
                this.columnUser_Region_ID = new global::System.Data.DataColumn("User_Region_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Region_ID);
                this.columnUser_IP = new global::System.Data.DataColumn("User_IP", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_IP);
                this.columnUser_Map_X = new global::System.Data.DataColumn("User_Map_X", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Map_X);
                this.columnUser_Map_Y = new global::System.Data.DataColumn("User_Map_Y", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Map_Y);
                this.columnUser_Map_Scale = new global::System.Data.DataColumn("User_Map_Scale", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Map_Scale);
                this.columnUser_Map_Flag = new global::System.Data.DataColumn("User_Map_Flag", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser_Map_Flag);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnUser_ID}, true));
                this.columnUser_ID.AutoIncrement = true;
                this.columnUser_ID.AllowDBNull = false;
                this.columnUser_ID.ReadOnly = true;
                this.columnUser_ID.Unique = true;
                this.columnUser_Name.AllowDBNull = false;
                this.columnUser_Name.MaxLength = 40;
                this.columnUser_EMail.AllowDBNull = false;
                this.columnUser_EMail.MaxLength = 50;
                this.columnUser_Password.AllowDBNull = false;
                this.columnUser_Password.MaxLength = 20;
                this.columnUser_Image.AllowDBNull = false;
                this.columnUser_Image.MaxLength = 50;
                this.columnUser_Score.AllowDBNull = false;
                this.columnUser_Role.AllowDBNull = false;
                this.columnUser_Status.AllowDBNull = false;
                this.columnUser_EMail_1.AllowDBNull = false;
                this.columnUser_EMail_1.MaxLength = 50;
                this.columnUser_Address.AllowDBNull = false;
                this.columnUser_Address.MaxLength = 100;
                this.columnUser_Msn.AllowDBNull = false;
                this.columnUser_Msn.MaxLength = 50;
                this.columnUser_QQ.AllowDBNull = false;
                this.columnUser_QQ.MaxLength = 20;
                this.columnUser_Mobile.AllowDBNull = false;
                this.columnUser_Mobile.MaxLength = 20;
                this.columnUser_Phone.AllowDBNull = false;
                this.columnUser_Phone.MaxLength = 20;
                this.columnUser_Fax.AllowDBNull = false;
                this.columnUser_Fax.MaxLength = 20;
                this.columnUser_Other.AllowDBNull = false;
                this.columnUser_Other.MaxLength = 200;
                this.columnUser_Signature.AllowDBNull = false;
                this.columnUser_Signature.MaxLength = 200;
                this.columnUser_Login_DateTime.AllowDBNull = false;
                this.columnUser_Login_Times.AllowDBNull = false;
                this.columnUser_Item_Number.AllowDBNull = false;
                this.columnUser_Creation_DateTime.AllowDBNull = false;
                this.columnUser_Region_ID.AllowDBNull = false;
                this.columnUser_IP.AllowDBNull = false;
                this.columnUser_IP.MaxLength = 24;
                this.columnUser_Map_X.AllowDBNull = false;
                this.columnUser_Map_Y.AllowDBNull = false;
                this.columnUser_Map_Scale.AllowDBNull = false;
                this.columnUser_Map_Flag.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Lx_UserRow NewLx_UserRow() {
                return ((Lx_UserRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Lx_UserRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Lx_UserRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.Lx_UserRowChanged != null)) {
                    this.Lx_UserRowChanged(this, new Lx_UserRowChangeEvent(((Lx_UserRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.Lx_UserRowChanging != null)) {
                    this.Lx_UserRowChanging(this, new Lx_UserRowChangeEvent(((Lx_UserRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.Lx_UserRowDeleted != null)) {
                    this.Lx_UserRowDeleted(this, new Lx_UserRowChangeEvent(((Lx_UserRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.Lx_UserRowDeleting != null)) {
                    this.Lx_UserRowDeleting(this, new Lx_UserRowChangeEvent(((Lx_UserRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveLx_UserRow(Lx_UserRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                UserModel ds = new UserModel();
                xs.Add(ds.GetSchemaSerializable());
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "Lx_UserDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Lx_UserRow : global::System.Data.DataRow {
            private Lx_UserDataTable tableLx_User;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Lx_UserRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLx_User = ((Lx_UserDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_ID {
                get {
                    return ((int)(this[this.tableLx_User.User_IDColumn]));
                }
                set {
                    this[this.tableLx_User.User_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Name {
                get {
                    return ((string)(this[this.tableLx_User.User_NameColumn]));
                }
                set {
                    this[this.tableLx_User.User_NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_EMail {
                get {
                    return ((string)(this[this.tableLx_User.User_EMailColumn]));
                }
                set {
                    this[this.tableLx_User.User_EMailColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Password {
                get {
                    return ((string)(this[this.tableLx_User.User_PasswordColumn]));
                }
                set {
                    this[this.tableLx_User.User_PasswordColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Image {
                get {
                    return ((string)(this[this.tableLx_User.User_ImageColumn]));
                }
                set {
                    this[this.tableLx_User.User_ImageColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Score {
                get {
                    return ((int)(this[this.tableLx_User.User_ScoreColumn]));
                }
                set {
                    this[this.tableLx_User.User_ScoreColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Role {
                get {
                    return ((int)(this[this.tableLx_User.User_RoleColumn]));
                }
                set {
                    this[this.tableLx_User.User_RoleColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool User_Status {
                get {
                    return ((bool)(this[this.tableLx_User.User_StatusColumn]));
                }
                set {
                    this[this.tableLx_User.User_StatusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_EMail_1 {
                get {
                    return ((string)(this[this.tableLx_User.User_EMail_1Column]));
                }
                set {
                    this[this.tableLx_User.User_EMail_1Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Address {
                get {
                    return ((string)(this[this.tableLx_User.User_AddressColumn]));
                }
                set {
                    this[this.tableLx_User.User_AddressColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Msn {
                get {
                    return ((string)(this[this.tableLx_User.User_MsnColumn]));
                }
                set {
                    this[this.tableLx_User.User_MsnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_QQ {
                get {
                    return ((string)(this[this.tableLx_User.User_QQColumn]));
                }
                set {
                    this[this.tableLx_User.User_QQColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Mobile {
                get {
                    return ((string)(this[this.tableLx_User.User_MobileColumn]));
                }
                set {
                    this[this.tableLx_User.User_MobileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Phone {
                get {
                    return ((string)(this[this.tableLx_User.User_PhoneColumn]));
                }
                set {
                    this[this.tableLx_User.User_PhoneColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Fax {
                get {
                    return ((string)(this[this.tableLx_User.User_FaxColumn]));
                }
                set {
                    this[this.tableLx_User.User_FaxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Other {
                get {
                    return ((string)(this[this.tableLx_User.User_OtherColumn]));
                }
                set {
                    this[this.tableLx_User.User_OtherColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_Signature {
                get {
                    return ((string)(this[this.tableLx_User.User_SignatureColumn]));
                }
                set {
                    this[this.tableLx_User.User_SignatureColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime User_Login_DateTime {
                get {
                    return ((global::System.DateTime)(this[this.tableLx_User.User_Login_DateTimeColumn]));
                }
                set {
                    this[this.tableLx_User.User_Login_DateTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Login_Times {
                get {
                    return ((int)(this[this.tableLx_User.User_Login_TimesColumn]));
                }
                set {
                    this[this.tableLx_User.User_Login_TimesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Item_Number {
                get {
                    return ((int)(this[this.tableLx_User.User_Item_NumberColumn]));
                }
                set {
                    this[this.tableLx_User.User_Item_NumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime User_Creation_DateTime {
                get {
                    return ((global::System.DateTime)(this[this.tableLx_User.User_Creation_DateTimeColumn]));
                }
                set {
                    this[this.tableLx_User.User_Creation_DateTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Region_ID {
                get {
                    return ((int)(this[this.tableLx_User.User_Region_IDColumn]));
                }
                set {
                    this[this.tableLx_User.User_Region_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string User_IP {
                get {
                    return ((string)(this[this.tableLx_User.User_IPColumn]));
                }
                set {
                    this[this.tableLx_User.User_IPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Map_X {
                get {
                    return ((int)(this[this.tableLx_User.User_Map_XColumn]));
                }
                set {
                    this[this.tableLx_User.User_Map_XColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Map_Y {
                get {
                    return ((int)(this[this.tableLx_User.User_Map_YColumn]));
                }
                set {
                    this[this.tableLx_User.User_Map_YColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int User_Map_Scale {
                get {
                    return ((int)(this[this.tableLx_User.User_Map_ScaleColumn]));
                }
                set {
                    this[this.tableLx_User.User_Map_ScaleColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool User_Map_Flag {
                get {
                    return ((bool)(this[this.tableLx_User.User_Map_FlagColumn]));
                }
                set {
                    this[this.tableLx_User.User_Map_FlagColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Lx_UserRowChangeEvent : global::System.EventArgs {
            private Lx_UserRow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Lx_UserRowChangeEvent(Lx_UserRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Lx_UserRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        public delegate void Lx_UserRowChangeEventHandler(object sender, Lx_UserRowChangeEvent e);
    }
}

#pragma warning restore 1591
