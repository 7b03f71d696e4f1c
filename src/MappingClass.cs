/*
 * Plain settable record pairing a source column name with a target column name, plus custom-field
 * options.
 */
namespace ExcelCsvToVCard
{
    public class MappingClass
    {
        public string ExcelColumn { get; set; }
        public string VCardColumn { get; set; }
        public bool IsCustom { get; set; }
        public string CustomFieldType { get; set; }
        public bool AllowMultiple { get; set; }
        public string Separator { get; set; }
    }
}
