/*
 * Gives a list view an expedition, an empty Products list and a two-column layout description.
 * Each Column pairs a header with a DataField, a style name and a data template name; the
 * DataField values Name and Attributes match Product's property names.
 */
using LoaCheck.Code;
using System.Collections.Generic;

namespace LoaCheck.ViewModel
{
    public class Product
    {
        public string Name { get; set; }
        public string Attributes { get; set; }
    }
    public class CustomCheckListVM : ViewModelBase
    {
        public Model.Expedition Expedition { get; set; }
        public ColumnConfig ColumnConfig { get; set; }

        public IEnumerable<Product> Products { get; set; }

        public CustomCheckListVM(Model.Expedition expedition)
        {
            Products = new List<Product>();
            Expedition = expedition;
            ColumnConfig = new ColumnConfig()
            {
                Columns = new List<Column>
                    {
                        new Column { Header = "캐릭터 명", DataField = "Name", Style = "Default" , DataTemplate = "CharacterNameTemplate"},
                        new Column { Header = "골드 획득", DataField = "Attributes", Style = "Default", DataTemplate = "GoldTemplate" },
                    }
            };
        }
    }
}
