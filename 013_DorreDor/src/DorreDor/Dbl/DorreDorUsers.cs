/*
 * Defines the DorreDorUsers entity and its mapping for Entity Framework Core. DorreDorUsersObj
 * keeps each column value in a Data* wrapper field and exposes it through a plain property that
 * the model maps. ConfigurationGUID, Product and Login make up the key, and IsAllow and IsDeny are
 * nullable flags. DorreDorUsers binds that object to the DorreDorUsers table and names
 * DorreDorUsersConfiguration as its mapping, which hands all setup to its generic base.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microarea.Generic.DataObj;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore.Storage;

namespace DorreDor.DorreDor.Dbl
{
//=================================================================================
	/// <summary>
	/// DorreDorUsersObj
	/// <remarks>
	/// Entity class that inherits <cref="Microarea.Tbf.Model.Database.BaseEntity"/> for the Standard table:
	/// <para>DorreDorUsers</para>
	/// </remarks>
	/// </summary>
	public class DorreDorUsersObj : Microarea.Tbf.Model.Database.BaseEntity
	{
		/// <summary>
		/// The attributes keep every f_ wrapper out of the EF model and out of System.Text.Json,
		/// Newtonsoft and XML serialization, so only the wrapping properties below are stored and
		/// serialized.
		/// </summary>
		[NotMapped, System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore, XmlIgnore]
		public DataStr f_ConfigurationGUID { get; } = new DataStr("", 40, false, false);
		[NotMapped, System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore, XmlIgnore]
		public DataStr f_Product { get; } = new DataStr("", 50, false, false);
		[NotMapped, System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore, XmlIgnore]
		public DataStr f_Login { get; } = new DataStr("", 100, false, false);
		[NotMapped, System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore, XmlIgnore]
		public DataBool f_IsAllow { get; } = new DataBool(false);
		[NotMapped, System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore, XmlIgnore]
		public DataBool f_IsDeny { get; } = new DataBool(false);

		public DorreDorUsersObj() { }

		/// <summary>
		/// TbPrimaryKey indices 0, 1 and 2 fix the key column order as ConfigurationGUID, Product,
		/// Login.
		/// </summary>
		[TbPrimaryKey(0)]
		public string ConfigurationGUID
		{
			// Getter and setter go straight to the wrapper, so the property and its f_ field
			// always show the same value.
			get { return f_ConfigurationGUID.TypedDBValue; }
			set { f_ConfigurationGUID.TypedDBValue = value; }
		}

		[TbPrimaryKey(1)]
		public string Product
		{
			get { return f_Product.TypedDBValue; }
			set { f_Product.TypedDBValue = value; }
		}

		[TbPrimaryKey(2)]
		public string Login
		{
			get { return f_Login.TypedDBValue; }
			set { f_Login.TypedDBValue = value; }
		}

		public bool? IsAllow
		{
			get { return f_IsAllow.TypedDBValue; }
			// The nullable setter passes value through AssignNullableToDBValue instead of
			// assigning TypedDBValue, since value can be null; DataBool decides how null is
			// stored.
			set { f_IsAllow.AssignNullableToDBValue(value); }
		}

		public bool? IsDeny
		{
			get { return f_IsDeny.TypedDBValue; }
			set { f_IsDeny.AssignNullableToDBValue(value); }
		}

	}

	//================================================================================= 
	/// <summary>
	/// Entity mapped to the table DorreDorUsers
	/// </summary>

	[Table("DorreDorUsers")]
	[Microarea.Tbf.Model.Database.TbEntityTypeConfiguration(typeof (DorreDorUsersConfiguration))]
	public class DorreDorUsers : DorreDorUsersObj
	{
		/// <summary>
		/// Adds no members; the Table attribute maps it to DorreDorUsers and the
		/// TbEntityTypeConfiguration attribute names the class that builds its model.
		/// </summary>
		public DorreDorUsers() { }
	}
    
	/// <summary>
	/// DorreDorUsersConfiguration
	/// <remarks>
	/// Class that inherits the abstract configuration class on <cref="DorreDorUsersConfiguration"/> for the Table:
	/// <para>DorreDorUsers</para>
	/// </remarks>
	/// </summary>
	public sealed class DorreDorUsersConfiguration : DorreDorUsersConfiguration<DorreDorUsers>
    {
	///<summary>
	/// Constructor
	/// </summary>
	//-----------------------------------------------------------------------------
    public DorreDorUsersConfiguration(DbType dbType, string subscription) : base (dbType, subscription)
    { }
    
    /// <summary>
    /// Configure
    /// </summary>
    /// <param name="entity"></param>
	public override void Configure(EntityTypeBuilder<DorreDorUsers> entity)
	{
        // Adds nothing of its own; all key and column setup comes from the generic
        // DorreDorUsersConfiguration<DorreDorUsers>.
        base.Configure(entity);
    }
}
}
