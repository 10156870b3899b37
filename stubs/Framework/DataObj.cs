// Stands in for the outside ORM framework's typed column holders (DataStr, DataInt, DataLng, DataBool,
// DataDate, DataEnum): each holds one column value, which the entity properties read and write.
using System;

namespace Microarea.Generic.DataObj
{
	//=========================================================================
	public class DataStr
	{
		public DataStr(string value, int length = 0, bool fixedLength = false, bool useUnicode = true) { TypedDBValue = value; }
		public string TypedDBValue { get; set; }
		// a null from the caller or the database is held as the empty string
		public void AssignNullableToDBValue(string value) { TypedDBValue = value ?? string.Empty; }
	}

	//=========================================================================
	public class DataInt
	{
		public DataInt(short value) { TypedDBValue = value; }
		public short TypedDBValue { get; set; }
		public void AssignNullableToDBValue(short? value) { TypedDBValue = value ?? 0; }
	}

	//=========================================================================
	public class DataLng
	{
		public DataLng(int value) { TypedDBValue = value; }
		public int TypedDBValue { get; set; }
		public void AssignNullableToDBValue(int? value) { TypedDBValue = value ?? 0; }
	}

	//=========================================================================
	public class DataBool
	{
		public DataBool(bool value = false) { TypedDBValue = value; }
		public bool TypedDBValue { get; set; }
		public void AssignNullableToDBValue(bool? value) { TypedDBValue = value ?? false; }
	}

	//=========================================================================
	public class DataDate
	{
		// the empty date the columns default to
		public static readonly DateTime NullDate = new DateTime(1799, 12, 31);

		public DataDate(DateTime value) { TypedDBValue = value; }
		public DateTime TypedDBValue { get; set; }
		public void AssignNullableToDBValue(DateTime? value) { TypedDBValue = value ?? NullDate; }
	}

	//=========================================================================
	public class DataEnum
	{
		// an enum value is its tag and item packed in 32 bits
		public DataEnum(uint value) { TypedDBValue = unchecked((int)value); }
		public int TypedDBValue { get; set; }
	}
}
