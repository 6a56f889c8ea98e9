/*
 * Collects a character name, server name and API key from bound fields, and when AddCommand runs,
 * passes them to LoaAPI.GetCharacterInfo.
 */
using System.Windows;
using System.Windows.Input;

namespace LoaCheck.ViewModel
{
    public class CharacterAddVM : ViewModelBase
    {
        private string _characterName;
        private string _serverName;
        private string _apiKey;

        public string CharacterName
        {
            get { return _characterName; }
            set { _characterName = value; OnPropertyChanged("CharacterName");  }
        }
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; OnPropertyChanged("ServerName"); }
        }
        public string ApiKey
        {
            get { return _apiKey; }
            set { _apiKey = value; OnPropertyChanged("ApiKey"); }
        }
        ICommand _addCommand;

        public ICommand AddCommand
        {
            get
            {
                // The command is created on first read and reused after that, so every binding
                // shares one RelayCommand.
                if (_addCommand == null)
                {
                    _addCommand = new Code.RelayCommand(param => this.AddMethod(param));
                }
                return _addCommand;
            }
        }
        public void AddMethod(object sender)
        {
            // Values are passed as bound, so a field that was never set is still null here.
            Code.LoaAPI.GetCharacterInfo(CharacterName, ServerName, ApiKey);
        }
    }
}
