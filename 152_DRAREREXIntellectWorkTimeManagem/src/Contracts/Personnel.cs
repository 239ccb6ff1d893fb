using System.Data.Linq.Mapping;

namespace DRAREREX.Intellect.WorkTimeManagement.Contracts
{
    // The distinct posts, courses, categories and specialties of the persons, each by its name
    // only.

    public class PostPersonnel
    {
        [Column(Name = "name", DbType = "NVarChar(max)")]
        public string Name { get; set; }
    }

    public class CoursePersonnel
    {
        public string Name { get; set; }
    }

    public class CategoryPersonnel
    {
        public string Name { get; set; }
    }

    public class SpecialtyPersonnel
    {
        public string Name { get; set; }
    }
}
