using LoaCheck.Code;
using LostArkApi;
using Microsoft.AspNetCore.Builder;
using System;
using System.Linq;
using Xunit;

namespace LoaCheck.Tests
{
    /// <summary>
    /// Starts the stand-in in stubs/ on 127.0.0.1 and points the client at it.
    /// </summary>
    public class StubFixture : IDisposable
    {
        readonly WebApplication app;

        public StubFixture()
        {
            // Port 0 lets the system choose a free port.
            app = StubServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--ApiKey", "test-key" });
            app.StartAsync().GetAwaiter().GetResult();
            // The real address is only known after StartAsync, and setting the environment
            // variable sends the client's calls to that address.
            Environment.SetEnvironmentVariable("LOACHECK_API_URL", app.Urls.First());
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }
    }

    public class LoaAPITests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Taking the fixture here makes xUnit start the server before any test runs.
        /// </summary>
        public LoaAPITests(StubFixture stub)
        {
        }

        [Fact]
        public void SiblingsAreTheNamedCharactersRoster()
        {
            var siblings = LoaAPI.GetSiblings("새벽음유", "test-key");

            Assert.Equal(new[] { "새벽검객", "새벽음유", "새벽포격", "새벽창술" }, siblings.Select(x => x.CharacterName));
            // The item level comes back as the server's text, group separator included.
            Assert.Equal("1,540.83", siblings[1].ItemAvgLevel);
            Assert.Equal("실리안", siblings[3].ServerName);
        }

        [Fact]
        public void WrongKeyAndUnknownNameFail()
        {
            // A wrong key, an unknown name and a null key should each give null.
            Assert.Null(LoaAPI.GetSiblings("새벽음유", "wrong-key"));
            Assert.Null(LoaAPI.GetSiblings("없는캐릭터", "test-key"));
            Assert.Null(LoaAPI.GetSiblings("새벽음유", null));
        }
    }
}
