/*
 * Defines the tax system choices as an enum numbered from zero.
 */
namespace AccDataAccess
{
    public class TaxInfo
    {
        public enum TaxSystem
        {
            None = 0,
            Egyptioan = 1,
            SoudiArabia = 2
        }
    }
}
