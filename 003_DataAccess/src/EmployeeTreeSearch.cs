namespace DataAccess
{
    /// <summary>
    /// Employee Tree Search
    /// </summary>
    public class EmployeeTreeSearch : BaseClass
    {
    }
}
