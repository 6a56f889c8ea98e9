using System.Collections.Generic;

namespace LoaCheck.Code
{
    /// <summary>
    /// The columns of the custom check list.
    /// </summary>
    public class ColumnConfig
    {
        public List<Column> Columns { get; set; }
    }

    /// <summary>
    /// One column: its header and the key of the DataTemplate that draws its cells.
    /// </summary>
    public class Column
    {
        public string Header { get; set; }
        public string DataField { get; set; }
        public string Style { get; set; }
        public string DataTemplate { get; set; }
    }
}
