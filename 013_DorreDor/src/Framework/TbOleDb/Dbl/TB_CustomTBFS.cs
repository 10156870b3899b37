/*
 * Declares the concrete entity for the TB_CustomTBFS table; it inherits every column from
 * TB_CustomTBFSObj and adds no members of its own.
 */
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microarea.Tbf.Model.Database;
using System.Text.Json.Serialization;
using System.Text.Json;



namespace DorreDor.Framework.TbOleDb.Dbl
{
	/// <summary>
	/// Table fixes the table name, and TbEntityTypeConfiguration binds the entity to the class that
	/// configures its mapping.
	/// </summary>
	[Table("TB_CustomTBFS")]
	[TbEntityTypeConfiguration(typeof(TB_CustomTBFSConfiguration))]
	public	class TB_CustomTBFS : TB_CustomTBFSObj
	{
		#region AdditionalPartialClass

			//Qui puoi inserire proprietĆ  aggiuntive non garantite su successive rigenerazioni

		#endregion
	}
}
