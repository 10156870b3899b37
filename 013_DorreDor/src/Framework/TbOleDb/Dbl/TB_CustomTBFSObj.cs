/*
 * Holds one TB_CustomTBFS row as a set of typed DataObj wrappers, with plain .NET properties that
 * read and write through them. Each wrapped property's getter returns the wrapper's TypedDBValue
 * and its setter writes into that same wrapper, so the property always reflects the wrapper's
 * current value. The wrappers are excluded from EF mapping and from Newtonsoft, System.Text.Json
 * and XML serialization. That leaves only the plain properties visible to those libraries. The two
 * content properties skip the wrappers and use private backing fields instead.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microarea.Tbf.Model;
using System.Reflection;
using Newtonsoft.Json;
using JsonIgnoreAttribute = Newtonsoft.Json.JsonIgnoreAttribute;
using System.Xml.Serialization;
using System.Text.Json.Serialization;


namespace DorreDor.Framework.TbOleDb.Dbl
{
	/// <summary>
	/// Carries the full column set; TB_CustomTBFS derives from it without adding members.
	/// </summary>
	public	class TB_CustomTBFSObj : BaseEntity
	{
		#region Variabili di appoggio

		/// <summary>
		/// Backing store for FileContent. It has no DataObj wrapper, so it holds exactly the array
		/// last assigned, and null until one is set.
		/// </summary>
		private		byte[]		__FileContent;
		/// <summary>
		/// Backing store for FileTextContent; it may hold null, which the getter turns into an
		/// empty string.
		/// </summary>
		private		string		__FileTextContent;
    
		#endregion

		public TB_CustomTBFSObj()
		{
		}

		//Dati di tipo DataObj
		#region Dichiarazione dati membro DataObj
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataLng	f_FileID { get; } = new DataLng(0);
		/// <summary>
		/// Each wrapper is created once per instance with a default value and exposed get-only, so
		/// the setters below change its contents rather than replace it.
		/// </summary>
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataLng	f_ParentID { get; } = new DataLng(0);
		/// <summary>
		/// The lengths passed here (512 for the path, 256 for the name, 780 for the complete name)
		/// are the string sizes each wrapper is built with.
		/// </summary>
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_PathName { get; } = new DataStr("", 512, false, false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_FileName { get; } = new DataStr("", 256, false, false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_CompleteFileName { get; } = new DataStr("", 780, false, false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_FileType { get; } = new DataStr("", 20, false, false);
		/// <summary>
		/// FileSize uses the same DataLng wrapper as the IDs but is exposed as int? through the
		/// FileSize property.
		/// </summary>
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataLng	f_FileSize { get; } = new DataLng(0);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_Namespace { get; } = new DataStr("", 256, false, false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_Application { get; } = new DataStr("", 20, false, false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_Module { get; } = new DataStr("", 40, false, false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_ObjectType { get; } = new DataStr("", 50, false, false);
		/// <summary>
		/// Both date wrappers start from the fixed early DateTime given here rather than from a
		/// null value.
		/// </summary>
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataDate	f_CreationTime { get; } = new DataDate(new System.DateTime(1799, 12, 31, 0, 0, 0));
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataDate	f_LastWriteTime { get; } = new DataDate(new System.DateTime(1799, 12, 31, 0, 0, 0));
		/// <summary>
		/// IsDirectory starts false even though its property type is bool?.
		/// </summary>
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataBool	f_IsDirectory { get; } = new DataBool(false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataStr	f_AccountName { get; } = new DataStr("", 128, false, false);
		[NotMapped][JsonIgnore][System.Text.Json.Serialization.JsonIgnore][XmlIgnore]	public DataBool	f_IsOpen { get; } = new DataBool(false);
		#endregion

		//Attributi come proprietĆ .NET
		[TbPrimaryKey(0)]
		public	int	FileID { get { return this.f_FileID.TypedDBValue; } set { this.f_FileID.TypedDBValue = value; } }
		/// <summary>
		/// Nullable columns are set through AssignNullableToDBValue, whereas FileID assigns
		/// TypedDBValue directly and accepts only a plain int.
		/// </summary>
		public	int?	ParentID { get { return this.f_ParentID.TypedDBValue; } set { this.f_ParentID.AssignNullableToDBValue(value); } }
		public	string	PathName { get { return this.f_PathName.TypedDBValue; } set { f_PathName.AssignNullableToDBValue(value); } }
		public	string	FileName { get { return this.f_FileName.TypedDBValue; } set { f_FileName.AssignNullableToDBValue(value); } }
		public	string	CompleteFileName { get { return this.f_CompleteFileName.TypedDBValue; } set { f_CompleteFileName.AssignNullableToDBValue(value); } }
		public	string	FileType { get { return this.f_FileType.TypedDBValue; } set { f_FileType.AssignNullableToDBValue(value); } }
		public	int?	FileSize { get { return this.f_FileSize.TypedDBValue; } set { this.f_FileSize.AssignNullableToDBValue(value); } }
		public	string	Namespace { get { return this.f_Namespace.TypedDBValue; } set { f_Namespace.AssignNullableToDBValue(value); } }
		public	string	Application { get { return this.f_Application.TypedDBValue; } set { f_Application.AssignNullableToDBValue(value); } }
		public	string	Module { get { return this.f_Module.TypedDBValue; } set { f_Module.AssignNullableToDBValue(value); } }
		public	string	ObjectType { get { return this.f_ObjectType.TypedDBValue; } set { f_ObjectType.AssignNullableToDBValue(value); } }
		public	DateTime?	CreationTime { get { return this.f_CreationTime.TypedDBValue; } set { this.f_CreationTime.AssignNullableToDBValue(value); } }
		public	DateTime?	LastWriteTime { get { return this.f_LastWriteTime.TypedDBValue; } set { this.f_LastWriteTime.AssignNullableToDBValue(value); } }
		public	bool?	IsDirectory { get { return this.f_IsDirectory.TypedDBValue; } set { this.f_IsDirectory.AssignNullableToDBValue(value); } }
		/// <summary>
		/// Returns the stored array itself, not a copy, so changes to it through the caller's
		/// reference show up in the entity; it is null when nothing was assigned.
		/// </summary>
		public	byte[]	FileContent { get { if (this.__FileContent != null) return this.__FileContent; else return null; } set { this.__FileContent = value; } }
		/// <summary>
		/// Returns string.Empty when nothing or null was assigned, so callers never get null here,
		/// unlike FileContent.
		/// </summary>
		public	string	FileTextContent { get { if (this.__FileTextContent != null) return this.__FileTextContent; else return string.Empty; } set { this.__FileTextContent = value; } }
		/// <summary>
		/// AccountName and IsOpen follow the same wrapper pattern as the columns above.
		/// </summary>
		public	string	AccountName { get { return this.f_AccountName.TypedDBValue; } set { f_AccountName.AssignNullableToDBValue(value); } }
		public	bool?	IsOpen { get { return this.f_IsOpen.TypedDBValue; } set { this.f_IsOpen.AssignNullableToDBValue(value); } }
	}
}
