/*
 * A plain record of four settable string properties. It holds data only and has no behaviour.
 */
namespace DRAREREX.Intellect.DataTypes.TableModels
{
    /// <summary>
    /// Морда для DepartmentMF
    /// </summary>
    public class Department
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ParentDepartmentName { get; set; }
        public string Owner_id { get; set; }
    }
}
