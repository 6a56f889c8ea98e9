using System.Collections.Generic;

namespace LoaCheck.Model
{
    /// <summary>
    /// The column order of the two grids: entry i is the XAML column shown at position i + 1,
    /// between the fixed first and last columns.
    /// </summary>
    public class ContentsOrder
    {
        public List<int> CommanderOrder { get; set; } = new List<int> { 1, 2, 3, 4, 5 };
        public List<int> AbyssOrder { get; set; } = new List<int> { 1, 2, 3, 4, 5 };
    }
}
