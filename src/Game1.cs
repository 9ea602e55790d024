/*
 * Runs the game as one state machine on the field state: Update either plays a frame of the round,
 * closes the program, or lets the current screen's buttons change state, and Draw renders whatever
 * that state shows with the same screen's buttons on top. A round begins only when a click on the
 * title screen's Start moves the state to Game; that is when the player, lists, timers and
 * stopwatch are reset. The round's clock is the stopwatch measured against gameDuration, so
 * pausing stops the stopwatch and power-ups can lengthen or shorten the round by changing
 * gameDuration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Elude_Extinction
{
    public class Game1 : Game
    {
        private GraphicsDeviceManager _graphics;
        private SpriteBatch _spriteBatch;
        private Texture2D buttonTexture; //texture for the buttons
        private Texture2D playerTexture; //sprite sheet of the player
        private Texture2D meteoriteTexture; //texture for the meteorites
        private Texture2D powerUpTexture; //texture for the power-ups
        private SpriteFont font; //font for all texts
        private Song buttonClick; //sound of a clicked button
        private Song powerUpSound; //sound of a caught power-up
        private MouseState previousMouseState; //mouse state of the last frame
        /// <summary>
        /// Copied into gameDuration at the start of each round, so power-ups never change this
        /// value.
        /// </summary>
        private float gameStartDuration = 60; //seconds a new round lasts
        private float meteoriteInterval = 0.5f; //seconds between two meteorites
        private float powerUpInterval = 6; //seconds between two power-ups
        /// <summary>
        /// Reset to 0 when a meteorite spawns, so any time beyond the interval is dropped and at
        /// most one meteorite spawns per frame.
        /// </summary>
        private float meteoriteTimer; //seconds since the last meteorite
        private float powerUpTimer; //seconds since the last power-up

        /// <summary>
        /// Passed by ref into the buttons, so a click changes the screen directly.
        /// </summary>
        public GameState state = GameState.Titlescreen; //the current screen
        /// <summary>
        /// Also passed by ref into the buttons; Restart at a new round and Stop on Escape are done
        /// here.
        /// </summary>
        public Stopwatch stopwatch = new Stopwatch(); //time of the round, stopped while paused
        public Dictionary<GameState, Button[]> buttons; //buttons of each screen
        internal Player player; //the dinosaur
        public List<Meteorite> meteorites = new List<Meteorite>(); //falling meteorites
        public List<PowerUp> powerUps = new List<PowerUp>(); //falling power-ups
        public float gameDuration; //seconds the round lasts, changed by power-ups
        public float speedBoostSeconds; //seconds left until the player's speed is back to normal
        public string powerUpText = ""; //text of the last caught power-up
        public float powerUpTextSeconds; //seconds the power-up text is still shown

        /// <summary>
        /// Goes negative once the round is over; with gameDuration 60 and 45.2 seconds elapsed it
        /// is 14.8, which Draw shows as 15.
        /// </summary>
        public double TimeLeft => gameDuration - stopwatch.Elapsed.TotalSeconds; //seconds left of the round

        public Game1()
        {
            _graphics = new GraphicsDeviceManager(this);
            // This size also serves as the screen bounds: it centers buttons and texts and decides
            // when meteorites and power-ups have fallen off the bottom.
            _graphics.PreferredBackBufferWidth = 1920;
            _graphics.PreferredBackBufferHeight = 1080;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            buttonTexture = Content.Load<Texture2D>("button");
            playerTexture = Content.Load<Texture2D>("player");
            meteoriteTexture = Content.Load<Texture2D>("meteorite");
            powerUpTexture = Content.Load<Texture2D>("powerUp");
            font = Content.Load<SpriteFont>("font");
            buttonClick = Content.Load<Song>("buttonClick");
            powerUpSound = Content.Load<Song>("powerUpSound");

            // Game and Quit have no entry, which is why Update never calls UpdateMenu in those
            // states and Draw uses TryGetValue; Start and Resume are the two buttons made with
            // canStartGame set.
            buttons = new Dictionary<GameState, Button[]>
            {
                [GameState.Titlescreen] = new[] { MakeButton("Start", GameState.Game, 400, true), MakeButton("Instructions", GameState.Instructions, 550, false), MakeButton("Credits", GameState.Credits, 700, false), MakeButton("Quit", GameState.Quit, 850, false) },
                [GameState.Instructions] = new[] { MakeButton("Back", GameState.Titlescreen, 850, false) },
                [GameState.Credits] = new[] { MakeButton("Back", GameState.Titlescreen, 850, false) },
                [GameState.Paused] = new[] { MakeButton("Resume", GameState.Game, 550, true), MakeButton("Title screen", GameState.Titlescreen, 700, false) },
                [GameState.Won] = new[] { MakeButton("Title screen", GameState.Titlescreen, 850, false) },
                [GameState.Lost] = new[] { MakeButton("Title screen", GameState.Titlescreen, 850, false) }
            };
        }

        private Button MakeButton(string text, GameState nextState, float y, bool canStartGame)
        {
            // Width and texture width are ints, so the division truncates; a 401 pixel wide
            // texture gives x = 1519 / 2 = 759.
            return new Button(buttonTexture, font, nextState, canStartGame) { Text = text, Position = new Vector2((_graphics.PreferredBackBufferWidth - buttonTexture.Width) / 2, y) };
        }

        protected override void Update(GameTime gameTime)
        {
            // Quit is only set by a button here; Exit runs on the next Update after the click.
            switch (state)
            {
                case GameState.Game:
                    UpdateRound((float)gameTime.ElapsedGameTime.TotalSeconds, Keyboard.GetState());
                    break;
                case GameState.Quit:
                    Exit();
                    break;
                default:
                    UpdateMenu(Mouse.GetState());
                    break;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// This checks the buttons of the current screen, and starts a new round when the title screen's Start is clicked
        /// </summary>
        public void UpdateMenu(MouseState mouseState)
        {
            // The screen is kept before the buttons can change state, because Start and Resume
            // both lead to Game and only the screen they were clicked on tells a new round from a
            // resumed one.
            GameState screen = state;
            Rectangle mouseRectangle = new Rectangle(mouseState.X, mouseState.Y, 1, 1);
            // The array of the screen at the start of the call is walked to its end, so buttons
            // after one that changed state are still checked against the same mouse state.
            foreach (Button button in buttons[screen])
            {
                // Cleared before every check, so a button the mouse has left is no longer drawn
                // gray.
                button.Hovering = false;
                button.CheckIfButtonActivated(ref state, ref stopwatch, mouseRectangle, mouseState, previousMouseState, buttonClick);
            }
            // Kept for the next call, since each check compares this frame's mouse with the last.
            previousMouseState = mouseState;

            // Every field a round changes is reset here, so nothing of a won, lost or abandoned
            // round carries over; Resume from Paused skips this and keeps the round as it was.
            if (screen == GameState.Titlescreen && state == GameState.Game)
            {
                player = new Player(playerTexture);
                meteorites.Clear();
                powerUps.Clear();
                gameDuration = gameStartDuration;
                speedBoostSeconds = 0;
                powerUpTextSeconds = 0;
                meteoriteTimer = 0;
                powerUpTimer = 0;
                stopwatch.Restart();
            }
        }

        /// <summary>
        /// This plays one frame of the round: Escape pauses it, else everything moves and the hits, power-ups and the time are checked
        /// </summary>
        public void UpdateRound(float deltaTime, KeyboardState keyboardState)
        {
            // Checked before anything moves, so the frame that pauses changes nothing but the
            // state and the stopped stopwatch.
            if (keyboardState.IsKeyDown(Keys.Escape))
            {
                state = GameState.Paused;
                stopwatch.Stop();
                return;
            }

            player.MovePlayer(deltaTime, _graphics);
            player.DoAnimation(deltaTime);
            if (player.Invulnerability > 0)
            {
                player.Invulnerability -= deltaTime;
            }

            // With frames of 0.016 seconds the timer reaches 0.512 on the 32nd frame, spawns one
            // meteorite and starts again from 0.
            meteoriteTimer += deltaTime;
            if (meteoriteTimer >= meteoriteInterval)
            {
                meteoriteTimer = 0;
                meteorites.Add(new Meteorite());
            }
            powerUpTimer += deltaTime;
            if (powerUpTimer >= powerUpInterval)
            {
                powerUpTimer = 0;
                powerUps.Add(new PowerUp(powerUpTexture));
            }

            // Meteorites are moved and checked before the list is culled, so one that leaves the
            // screen this frame is still tested for a hit.
            foreach (Meteorite meteorite in meteorites)
            {
                meteorite.MoveMeteorite(deltaTime);
                foreach (Rectangle rectangle in meteorite.collisionRectangle)
                {
                    // Invulnerability is read again for every rectangle, so a change RemoveLife
                    // makes to it already counts for the remaining rectangles and meteorites of
                    // this frame.
                    if (player.Invulnerability <= 0 && (rectangle.Intersects(player.playerCollisionRectangleHead) || rectangle.Intersects(player.playerCollisionRectangleBody) || rectangle.Intersects(player.playerCollisionRectangleTail)))
                    {
                        player.RemoveLife();
                    }
                }
            }
            // Removal runs after the loop because removing inside a foreach over the same list
            // would throw.
            meteorites.RemoveAll(meteorite => meteorite.Position.Y > _graphics.PreferredBackBufferHeight);

            // Walks backwards so that RemoveAt does not shift a power-up that has not been checked
            // yet into the current index.
            for (int i = powerUps.Count - 1; i >= 0; i--)
            {
                powerUps[i].MovePowerUp(deltaTime);
                if (powerUps[i].CheckIfIntersects(player.playerCollisionRectangleTail, player.playerCollisionRectangleBody, player.playerCollisionRectangleHead, powerUpSound))
                {
                    // The power-up writes straight into the round's time, the lives, the meteorite
                    // list and the player's speeds through the refs, and returns seconds that are
                    // added to any speed boost still running.
                    speedBoostSeconds += powerUps[i].GetPowerUp(ref gameDuration, ref player.playerLives, ref meteorites, ref player.playerSpeed, ref player.animationSpeed, out powerUpText);
                    powerUpTextSeconds = 3;
                    powerUps.RemoveAt(i);
                }
                else if (powerUps[i].Position.Y > _graphics.PreferredBackBufferHeight)
                {
                    powerUps.RemoveAt(i);
                }
            }

            // When the boost runs out, the value SetPlayerBackToNormalSpeed returns becomes the
            // new remaining time.
            if (speedBoostSeconds > 0)
            {
                speedBoostSeconds -= deltaTime;
                if (speedBoostSeconds <= 0)
                {
                    speedBoostSeconds = player.SetPlayerBackToNormalSpeed();
                }
            }
            // Allowed to go below zero; Draw shows the text only while it is above zero.
            powerUpTextSeconds -= deltaTime;

            // Lives are checked before time, so losing the last life on the frame the time runs
            // out counts as a loss.
            if (player.playerLives <= 0)
            {
                state = GameState.Lost;
            }
            else if (TimeLeft <= 0)
            {
                state = GameState.Won;
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(new Color(40, 30, 60));
            // Everything of a frame, menu texts and buttons included, is drawn in this single
            // batch, which must be ended before the frame finishes.
            _spriteBatch.Begin();
            switch (state)
            {
                case GameState.Game:
                    foreach (Meteorite meteorite in meteorites)
                    {
                        _spriteBatch.Draw(meteoriteTexture, meteorite.Position, Color.White);
                    }
                    foreach (PowerUp powerUp in powerUps)
                    {
                        _spriteBatch.Draw(powerUpTexture, powerUp.Position, Color.White);
                    }
                    // With Invulnerability 0.35 and Invisibility 0.1 the quotient truncates to 3,
                    // which is odd, so the player is hidden; at 0.25 it is 2 and the player is
                    // drawn, giving the flicker.
                    if (player.Invulnerability <= 0 || (int)(player.Invulnerability / player.Invisibility) % 2 == 0) //flickers while invulnerable
                    {
                        _spriteBatch.Draw(playerTexture, player.playerPosition, player.playerRectangle, Color.White);
                    }
                    // Math.Ceiling keeps the display at 1 until the last fraction of a second has
                    // gone.
                    _spriteBatch.DrawString(font, "Time: " + Math.Ceiling(TimeLeft) + "    Lives: " + player.playerLives, new Vector2(20, 20), Color.White);
                    if (powerUpTextSeconds > 0)
                    {
                        DrawCentered(powerUpText, 100, 1);
                    }
                    break;
                case GameState.Titlescreen:
                    DrawCentered("Elude Extinction", 200, 2);
                    break;
                case GameState.Instructions:
                    DrawCentered("Move the dinosaur left and right with A and D.\nDodge the meteorites until the time runs out.\nYou have 3 lives, and every hit costs one.\nCatch power-ups: they change the time, your lives,\nthe meteorites' speed or the dinosaur's speed.\nPress Escape to pause.", 200, 1);
                    break;
                case GameState.Credits:
                    DrawCentered("Elude Extinction\n\nMade with MonoGame", 250, 1);
                    break;
                case GameState.Paused:
                    DrawCentered("Paused", 300, 2);
                    break;
                case GameState.Won:
                    DrawCentered("You survived! You won!", 300, 2);
                    break;
                case GameState.Lost:
                    DrawCentered("You lost all your lives! Extinct!", 300, 2);
                    break;
            }
            // The Game screen has no entry, so during a round no buttons are drawn.
            if (buttons.TryGetValue(state, out Button[] screenButtons))
            {
                foreach (Button button in screenButtons)
                {
                    // Gray while hovered replaces the button's own color.
                    _spriteBatch.Draw(buttonTexture, button.Position, button.Hovering ? Color.Gray : button.ButtonColor);
                    _spriteBatch.DrawString(font, button.Text, button.GetButtonTextPosition(), button.FontColor);
                }
            }
            _spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// This draws a text centered on the screen at the given height
        /// </summary>
        private void DrawCentered(string text, float y, float scale)
        {
            // The measured size is multiplied by scale so that the x position centers the text as
            // it is drawn, not at its unscaled size.
            Vector2 size = font.MeasureString(text) * scale;
            _spriteBatch.DrawString(font, text, new Vector2((_graphics.PreferredBackBufferWidth - size.X) / 2, y), Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
    }
}
