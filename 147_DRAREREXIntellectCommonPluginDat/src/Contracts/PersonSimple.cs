namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    /// <summary>
    /// A person of OBJ_PERSON by id and name parts only, under the column names.
    /// </summary>
    public class PersonSimple
    {
        public string id { get; set; }
        public string name { get; set; }
        public string patronymic { get; set; }
        public string surname { get; set; }
    }
}
