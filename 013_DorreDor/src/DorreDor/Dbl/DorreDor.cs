using Microarea.Tbf.Model.Database;
using System.ComponentModel.DataAnnotations.Schema;


namespace DorreDor.DorreDor.Dbl
{
    /// <summary>
    /// Concrete entity bound to the DorreDor table; table name and configuration class are
    /// attached here, not on the base object, so the column mapping stays separate from the table
    /// binding.
    /// </summary>
    [Table("DorreDor")]
    [TbEntityTypeConfiguration(typeof(DorreDorConfiguration))]
    public class DorreDor : DorreDorObj
    {
        public DorreDor()
            : base()
        {

        }
    }
}
