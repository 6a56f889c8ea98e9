namespace LoaCheck.Model.Item
{
    /// <summary>
    /// One character as the web API's sibling list gives it.
    /// </summary>
    public class CharacterItem
    {
        public string ServerName { get; set; }
        public string CharacterName { get; set; }
        public int CharacterLevel { get; set; }
        public string CharacterClassName { get; set; }
        /// <summary>
        /// Item level as text with a group separator, such as "1,540.00".
        /// </summary>
        public string ItemAvgLevel { get; set; }
        public string ItemMaxLevel { get; set; }
    }
}
