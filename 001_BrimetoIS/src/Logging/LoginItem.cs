using System;
using System.Data;
using System.Runtime.Serialization;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{	
	/// <summary>
	/// A user login record with its access level.
	/// </summary>
	[Serializable]
    public class LoginItem : BaseLogItem
    {
        public const string KEY_USERNAME = "UserName";
        public const string KEY_PASSWORD = "Password";
        public const string KEY_ACCESSLEVEL = "AccessLevel";

        public string UserName { get { return (string)(this.Fields[KEY_USERNAME].Value); } set { if (value == null) { value = string.Empty; } this.Fields[KEY_USERNAME].Value = value; } }
        /// <summary>
        /// The password is held as given; ToString replaces it with a mask.
        /// </summary>
        public string Password { get { return (string)(this.Fields[KEY_PASSWORD].Value); } set { if (value == null) { value = string.Empty; } this.Fields[KEY_PASSWORD].Value = value; } }
        public override int DeletePercentage { get { return 0; } }
        /// <summary>
        /// The getter casts the stored value directly to int.
        /// </summary>
        public int AccessLevel { get { return (int)(this.Fields[KEY_ACCESSLEVEL].Value); } set { this.Fields[KEY_ACCESSLEVEL].Value = value; } }

        /// <summary>
        /// Default constructor construct a login item that represents default administrator login
        /// </summary>
        public LoginItem()
            : base()
        {
            // The defaults describe the default administrator, with access level 4, the highest
            // level listed below.
            this.Fields.Add(KEY_USERNAME, new FieldDescriptor(KEY_USERNAME, "default_admin", FieldType.VarCharField255NotNull));
            this.Fields.Add(KEY_PASSWORD, new FieldDescriptor(KEY_PASSWORD, "<DEFAULT_PASSWORD>", FieldType.VarCharField255NotNull));
            this.Fields.Add(KEY_ACCESSLEVEL, new FieldDescriptor(KEY_ACCESSLEVEL, 4, FieldType.Int32));
        }

        /// <summary>
        /// Constructor using a userName, password, and accessLevel (as a int).
        /// </summary>
        /// <remarks>
        /// <p> When accessLevel is 0, this corresponds to lowest level of access, a "Viewer". </p>
        /// <p> When accessLevel is 1, this corresponds to being an "Operator". </p>
        /// <p> When accessLevel is 2, this corresponds to being a "Controller". </p>
        /// <p> When accessLevel is 3, this corresponds to being a "Surveyor". </p>
        /// <p> When accessLevel is 4, this corresponds to highest level of access, a "Developer". </p>
        /// </remarks>
        /// <param name="userName">User login name.</param>
        /// <param name="password">User login password.</param>
        /// <param name="accessLevel">User access level (ie. 0,1,2,3,4).</param>
        public LoginItem(string userName, string password, int accessLevel) : this()
        {
            this.UserName = userName;
            this.Password = password;
            this.AccessLevel = accessLevel;
        }

        public LoginItem(DataRow dataRow)
            : this()
        {
            // this() has registered the fields first, so the strict fill finds each one.
            BaseLogItem.FillItemFromRowStrictly(this, dataRow);
        }

        public LoginItem(SerializationInfo info, StreamingContext context)
            : this()
        {
            SetObjectData(info, context);
        }

		public override string ToString()
		{
			string s = "";
			s = s + "UserName=" + this.UserName;
			// The password is never written out, only a fixed mask.
			s = s + ", Password=****";
			s = s + ", AccessLevel=" + this.AccessLevel;
			return s;
		}

        public override string TableName { get { return "administrators"; } }
        
        public override int DefaultLifetime { get { return -1; } }
        
        public override string ShortDescription { get { return "LoginItem"; } }
		
        public override string LongDescription { get { return ShortDescription + "\n for user " + this.UserName + " with Access Level " + this.AccessLevel; } }
       
        /// <summary>
        /// Each read returns a new empty array: this item has no foreign keys and no dependent
        /// items.
        /// </summary>
        public override ForeignKey[] ForeignKeys { get { ForeignKey[] foreignKeys = { }; return foreignKeys; } }

        /// <summary>
        /// The user name alone is the primary key, so each name identifies one row.
        /// </summary>
        public override PrimaryKey PrimaryKey { get { FieldDescriptor[] pKey = { Fields[KEY_USERNAME] }; return new PrimaryKey(pKey); } }

        public override ILogItem[] DependentItems { get { ILogItem[] depItems = { }; return depItems; } }

        public override void FillDataRow( DataRow row) { BaseLogItem.FillRowFromItemStrictly(row, this); }
    }
}
