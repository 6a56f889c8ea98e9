namespace LoaCheck.Model
{
    /// <summary>
    /// One character's homework: the weekly contents and the daily runs.
    /// </summary>
    public class HomeWork
    {
        public Weekly Weekly { get; set; }
        public Daily Daily { get; set; }

        public HomeWork(Character character)
        {
            Weekly = new Weekly(character);
            Daily = new Daily(character);
        }
    }

    /// <summary>
    /// The weekly contents of one character: the raids and the abyss contents.
    /// </summary>
    public class Weekly
    {
        public Commander Commander { get; set; }
        public Abyss Abyss { get; set; }

        public Weekly(Character character)
        {
            Commander = new Commander(character);
            Abyss = new Abyss(character);
        }
    }
}
