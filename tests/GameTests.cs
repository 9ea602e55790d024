/*
 * Runs a real Game1 for each test and drives it without any real input: the constructor runs one
 * frame so LoadContent has built the buttons, then the tests call UpdateMenu and UpdateRound
 * directly with made mouse and keyboard states and chosen frame times, and check the game's public
 * fields. Tests run one at a time, each on its own game instance, which is disposed afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elude_Extinction.Tests
{
    //runs a real Game1 (under Xvfb with ALSOFT_DRIVERS=null), clicking its buttons with made MouseStates
    public class GameTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test starts from a
        /// fresh title screen.
        /// </summary>
        private Game1 game = new Game1();

        public GameTests()
        {
            // The first frame initializes the game and loads its content, without which buttons
            // and textures would not exist.
            game.RunOneFrame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        private static MouseState MouseAt(Point point, ButtonState leftButton)
        {
            // Only the position and the left button are set; the scroll wheel is 0 and every other
            // button is released.
            return new MouseState(point.X, point.Y, 0, leftButton, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        //presses and releases the left mouse button on a button of the current screen
        private void Click(int button)
        {
            // The button is looked up on the current screen before the press, and the release at
            // the same point then completes the click.
            Point center = game.buttons[game.state][button].ButtonCollisionRectangle.Center;
            game.UpdateMenu(MouseAt(center, ButtonState.Pressed));
            game.UpdateMenu(MouseAt(center, ButtonState.Released));
        }

        private void MeteoriteOnPlayer()
        {
            // Placed at the player's position so that its rectangles overlap the player's on the
            // next UpdateRound.
            game.meteorites.Add(new Meteorite { Position = game.player.playerPosition });
        }

        [Fact]
        public void StartShowsTheTitleScreenIn1920x1080()
        {
            Assert.Equal(GameState.Titlescreen, game.state);
            Assert.Equal(1920, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(1080, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.True(game.IsMouseVisible);
        }

        [Fact]
        public void TitleScreenButtonsHoverAndLeadToTheirScreens()
        {
            GameState[] nextStates = { GameState.Game, GameState.Instructions, GameState.Credits, GameState.Quit };
            // Start, index 0, comes last because once it starts the stopwatch, the check that no
            // other button starts the round's time would no longer hold.
            foreach (int i in new[] { 1, 2, 3, 0 })
            {
                game.state = GameState.Titlescreen;
                Button button = game.buttons[GameState.Titlescreen][i];
                game.UpdateMenu(MouseAt(button.ButtonCollisionRectangle.Center, ButtonState.Released));
                Assert.True(button.Hovering);
                // The top left corner lies above every title screen button, so nothing is hovered
                // there.
                game.UpdateMenu(MouseAt(Point.Zero, ButtonState.Released));
                Assert.False(button.Hovering);
                Assert.Equal(GameState.Titlescreen, game.state);

                Click(i);
                Assert.Equal(nextStates[i], game.state);
                Assert.Equal(i == 0, game.stopwatch.IsRunning); //only Start starts the round's time
            }
        }

        [Fact]
        public void InstructionsAndCreditsLeadBackToTheTitleScreen()
        {
            // Indexes 1 and 2 lead to Instructions and Credits; the frame in between draws that
            // screen, and index 0 there is its Back button.
            foreach (int screen in new[] { 1, 2 })
            {
                Click(screen);
                game.RunOneFrame();
                Click(0);
                Assert.Equal(GameState.Titlescreen, game.state);
            }
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            bool exiting = false;
            game.Exiting += (sender, e) => exiting = true;
            // The click only sets the Quit state; the Exit that raises Exiting happens in Update
            // during the next frame.
            Click(3);
            game.RunOneFrame();
            Assert.True(exiting);
        }

        [Fact]
        public void PlayerStopsAtTheEdgesFacingTheWayItWent()
        {
            Click(0);
            game.player.playerPosition.X = 5000;
            game.player.animationType = 5; //walking right, as D leaves it
            // An empty KeyboardState presses no key, so the frame only has to pull the player back
            // inside the screen and keep it facing right.
            game.UpdateRound(0.016f, new KeyboardState());
            Assert.Equal(1670, game.player.playerPosition.X);
            Assert.Equal(new Rectangle(0, 200, 250, 200), game.player.playerRectangle);

            game.player.playerPosition.X = -500;
            game.player.animationType = 4; //walking left, as A leaves it
            game.UpdateRound(0.016f, new KeyboardState());
            Assert.Equal(-10, game.player.playerPosition.X);
            Assert.Equal(0, game.player.playerRectangle.Y);
            game.RunOneFrame();
        }

        [Fact]
        public void MeteoritesFallAndAHitCostsOneLifeOutsideInvulnerability()
        {
            Click(0);
            // A step of 0.5 seconds reaches meteoriteInterval exactly, so one meteorite spawns.
            game.UpdateRound(0.5f, new KeyboardState());
            Assert.Single(game.meteorites);

            MeteoriteOnPlayer();
            game.UpdateRound(0.001f, new KeyboardState());
            Assert.Equal(2, game.player.playerLives);
            // The second frame on the same meteorite must not cost a life, because the first hit
            // left the player invulnerable.
            game.UpdateRound(0.001f, new KeyboardState());
            Assert.Equal(2, game.player.playerLives);

            // A 2 second step is expected to outlast the invulnerability and to carry the first
            // meteorites past the bottom, where they are removed.
            game.UpdateRound(2, new KeyboardState());
            Assert.DoesNotContain(game.meteorites, meteorite => meteorite.Position.Y > 1080);
            MeteoriteOnPlayer();
            game.UpdateRound(0.001f, new KeyboardState());
            Assert.Equal(1, game.player.playerLives);
        }

        [Fact]
        public void TimeOutWinsLivesOutLoseAndStartBeginsAFreshRound()
        {
            Click(0);
            // With gameDuration at 0, TimeLeft is already below zero and the round is won.
            game.gameDuration = 0;
            game.UpdateRound(0.016f, new KeyboardState());
            Assert.Equal(GameState.Won, game.state);

            game.player.playerLives = 1;
            game.player.playerSpeed = 400;
            MeteoriteOnPlayer();
            // Changes made to the old round are checked after the restart: Won's only button leads
            // to the title screen and the second click is Start.
            Click(0);
            Click(0);
            Assert.Equal(GameState.Game, game.state);
            Assert.Equal(3, game.player.playerLives);
            Assert.Equal(300, game.player.playerSpeed);
            Assert.Empty(game.meteorites);
            Assert.True(game.TimeLeft > 59);

            game.player.playerLives = 1;
            MeteoriteOnPlayer();
            // Lives are checked before time, so this hit ends the round as lost.
            game.UpdateRound(0.016f, new KeyboardState());
            Assert.Equal(GameState.Lost, game.state);
        }

        [Fact]
        public void CaughtPowerUpsApplyAndTheSpeedBoostEnds()
        {
            Click(0);
            // A long round keeps power-ups that change the time from ending it during the loop.
            game.gameDuration = 1000;
            Texture2D texture = new Texture2D(game.GraphicsDevice, 60, 60);
            // Power-ups are caught one after another until one leaves a speed boost running, at
            // most 100 times; each must be removed on the frame it is caught.
            for (int i = 0; i < 100 && game.speedBoostSeconds == 0; i++)
            {
                PowerUp powerUp = new PowerUp(texture) { Position = game.player.playerPosition + new Vector2(100, 100) };
                game.powerUps.Add(powerUp);
                game.UpdateRound(0.001f, new KeyboardState());
                Assert.Empty(game.powerUps);
                Assert.NotEqual("", game.powerUpText);
            }
            Assert.Equal(400, game.player.playerSpeed);

            // Together 12.1 seconds: the boost has to last beyond 11.9 seconds and be over within
            // 0.2 more.
            game.UpdateRound(11.9f, new KeyboardState());
            Assert.Equal(400, game.player.playerSpeed);
            game.UpdateRound(0.2f, new KeyboardState());
            Assert.Equal(300, game.player.playerSpeed);
            Assert.Equal(0, game.speedBoostSeconds);
        }

        [Fact]
        public void EscapePausesTheRoundAndResumeGoesOn()
        {
            Click(0);
            Player player = game.player;
            game.UpdateRound(0.016f, new KeyboardState(Keys.Escape));
            Assert.Equal(GameState.Paused, game.state);
            TimeSpan elapsed = game.stopwatch.Elapsed;
            // The sleep lets real time pass while paused, and the frame after it must not add any
            // of that time to the round.
            Thread.Sleep(50);
            game.RunOneFrame();
            Assert.Equal(elapsed, game.stopwatch.Elapsed);

            // On the paused screen index 0 is Resume, so the round goes on with the same player
            // and not a new one.
            Click(0);
            Assert.Equal(GameState.Game, game.state);
            Assert.True(game.stopwatch.IsRunning);
            Assert.Same(player, game.player);

            game.UpdateRound(0.016f, new KeyboardState(Keys.Escape));
            // Index 1 on the paused screen is Title screen.
            Click(1);
            Assert.Equal(GameState.Titlescreen, game.state);
        }
    }
}
