using System.Linq;
using Cubicule.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Cubicule.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameOpensOnTheTitleBackgroundWithTheMainMenuToTheMenuMusic()
        {
            Player.Play(player =>
            {
                player.WaitForTop<MainMenuScreen>();
                Assert.IsType<BackgroundScreenBuyGame>(player.Screens.GetScreens()[0]);

                Color[] picture = player.Capture();
                Assert.Equal(1280 * 720, picture.Length);
                // The title placeholder's colour, in a corner that the menu leaves free.
                Assert.Equal(new Color(0x2E, 0x4A, 0x7A), picture[10 * 1280 + 10]);
                // The selected entry, "Play", is drawn in yellow below the title.
                Assert.Contains(picture.Skip(240 * 1280).Take(40 * 1280), c => c == Color.Yellow);

                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Equal("MenuMusic", MediaPlayer.Queue.ActiveSong.Name);
            });
        }
    }
}
