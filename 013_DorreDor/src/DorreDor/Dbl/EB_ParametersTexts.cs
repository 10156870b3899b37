/*
 * Defines a row of EB_ParametersTexts: a text value keyed by Id, eMailText and Language. Each
 * public property reads and writes a typed data holder. The holders are hidden from EF mapping and
 * from JSON and XML serialization. The concrete subclass adds the table name and its configuration
 * type.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Json;
using Microarea.Generic.DataObj;
using Newtonsoft.Json;

namespace DorreDor.DorreDor.Dbl
{
	public class EB_ParametersTextsObj : BaseEntity
	{
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]

		public DataInt f_Id { get; } = new DataInt(0);
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataEnum f_eMailText { get; } = new DataEnum(2108424192u);
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]

		public DataStr f_Language { get; } = new DataStr("", 8, false, false);
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_TextValue { get; } = new DataStr("");
		public EB_ParametersTextsObj() : base()
		{ }


		/// <summary>
		/// The TbPrimaryKey indexes set the key column order: Id, then eMailText, then Language.
		/// </summary>
		[TbPrimaryKey(0)]
		public short Id { get { return f_Id.TypedDBValue; } set { f_Id.TypedDBValue = value; } }

		[TbPrimaryKey(1)]
		public int eMailText { get { return f_eMailText.TypedDBValue; } set { f_eMailText.TypedDBValue = value; } }

		[TbPrimaryKey(2)]
		public string Language { get { return f_Language.TypedDBValue; } set { f_Language.TypedDBValue = value; } }

		/// <summary>
		/// Unlike the key setters, TextValue is set through AssignNullableToDBValue, so a null text
		/// goes through the holder rather than being assigned directly.
		/// </summary>
		public string TextValue { get { return f_TextValue.TypedDBValue; } set { f_TextValue.AssignNullableToDBValue(value); } }

	}

	[Table("EB_ParametersTexts")]
	[TbEntityTypeConfiguration(typeof(EB_ParametersTextsConfiguration))]
	public class EB_ParametersTexts : EB_ParametersTextsObj
	{
		public EB_ParametersTexts() : base()
		{

		}
	}
}
