namespace LoaCheck.Code
{
    /// <summary>
    /// Program settings kept across restarts.
    /// </summary>
    public class Setting
    {
        private bool _isCardChecked = Database.Database.LoadCardCheck();

        /// <summary>
        /// Which of the two card views shows; saved on every change.
        /// </summary>
        public bool IsCardChecked
        {
            get { return _isCardChecked; }
            set
            {
                _isCardChecked = value;
                Database.Database.UpdateCardCheck(value);
            }
        }
    }
}
