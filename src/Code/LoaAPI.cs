using LoaCheck.Model.Item;
using LoaCheck.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Windows;

namespace LoaCheck.Code
{
    /// <summary>
    /// The game's web API: the sibling list of a character is every character of that player's
    /// roster, across servers. LOACHECK_API_URL points it at another address, such as the
    /// stand-in in stubs/.
    /// </summary>
    public static class LoaAPI
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        static string BaseUrl
        {
            get { return Environment.GetEnvironmentVariable("LOACHECK_API_URL") ?? "https://developer-lostark.game.onstove.com"; }
        }

        /// <summary>
        /// Every character of the named character's roster, or null when the call fails: no key,
        /// a bad key, an unknown name or no network.
        /// </summary>
        public static List<CharacterItem> GetSiblings(string characterName, string apiKey)
        {
            if (string.IsNullOrEmpty(characterName) || string.IsNullOrEmpty(apiKey))
                return null;
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get,
                    BaseUrl.TrimEnd('/') + "/characters/" + Uri.EscapeDataString(characterName) + "/siblings");
                request.Headers.Add("accept", "application/json");
                request.Headers.TryAddWithoutValidation("authorization", "bearer " + apiKey);
                using (var response = client.Send(request))
                {
                    if (!response.IsSuccessStatusCode)
                        return null;
                    string json = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    return JsonSerializer.Deserialize<List<CharacterItem>>(json);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The characters of the roster on the given server, or null when there are none.
        /// </summary>
        static List<CharacterItem> GetServerCharacters(string characterName, string serverName, string apiKey)
        {
            var siblings = GetSiblings(characterName, apiKey);
            var characters = siblings?.Where(x => x != null && x.ServerName == serverName).ToList();
            return characters == null || characters.Count == 0 ? null : characters;
        }

        /// <summary>
        /// Imports the roster on the given server as the new expedition. On a failure the stored
        /// roster stays as it is.
        /// </summary>
        public static void GetCharacterInfo(string characterName, string serverName, string apiKey)
        {
            var characters = GetServerCharacters(characterName, serverName, apiKey);
            if (characters == null)
            {
                MessageBox.Show("캐릭터 정보를 불러오지 못했습니다. API 키, 캐릭터 명, 서버를 확인하세요");
                return;
            }
            var mainWindowVM = Application.Current.MainWindow.DataContext as MainWindowVM;
            foreach (var character in characters)
                mainWindowVM.GetCharacter(character);
            mainWindowVM.SetExpedition();
        }

        /// <summary>
        /// Refreshes the levels of the stored characters; on a failure they stay as they are.
        /// </summary>
        public static void GetLevel(string characterName, string serverName, string apiKey)
        {
            var characters = GetServerCharacters(characterName, serverName, apiKey);
            if (characters == null)
                return;
            var mainWindowVM = Application.Current.MainWindow.DataContext as MainWindowVM;
            foreach (var character in characters)
                mainWindowVM.GetCharacter(character);
            mainWindowVM.UpdateLevel();
        }
    }
}
