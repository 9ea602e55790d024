using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Diagnostics;

namespace Elude_Extinction
{
    public class Button
    {
        private Texture2D buttonTexture; //texture
        private SpriteFont buttonFont; //font for button texts
        private bool startsGame; //bool for if button starts the game

        public Color FontColor { get; set; } //color for button font color
        public Color ButtonColor { get; set; } //color for button

        public Vector2 Position { get; set; } //position of button on screen
        private GameState NextState { get; set; } //gamestate to go to if the button is pressed
        public string Text { get; set; } //text of the button
        public bool Hovering { get; set; } //bool checking if mouse is hovering over the button

        /// <summary>
        /// This adds a collision rectangle to the button
        /// </summary>
        public Rectangle ButtonCollisionRectangle
        {
            get
            {
                // Built on every read so it follows Position. The position is truncated to whole
                // pixels, and the size always matches the texture.
                return new Rectangle((int)Position.X, (int)Position.Y, buttonTexture.Width, buttonTexture.Height);
            }
        }

        public Button(Texture2D texture, SpriteFont font, GameState nextState, bool canStartGame)
        {
            buttonTexture = texture;
            buttonFont = font;
            FontColor = new Color(189, 169, 124);
            ButtonColor = Color.White;
            Hovering = false;

            NextState = nextState;

            startsGame = canStartGame;
        }

        /// <summary>
        /// This returns the position of the button text
        /// </summary>
        public Vector2 GetButtonTextPosition()
        {
            //returns the x and y position used when drawing button text, so the text is centered within the button
            float x = ButtonCollisionRectangle.X + ButtonCollisionRectangle.Width / 2 - buttonFont.MeasureString(Text).X / 2;
            // Width / 2 is integer division. For example, a button at X 100 that is 200 wide, with
            // text 50 wide, gives x = 100 + 100 - 25 = 175.
            float y = ButtonCollisionRectangle.Y + ButtonCollisionRectangle.Height / 2 - buttonFont.MeasureString(Text).Y / 2;

            return new Vector2(x, y);
        }

        public void CheckIfButtonActivated(ref GameState state, ref Stopwatch stopwatch, Rectangle mouseRectangle, MouseState mouseState, MouseState previousMouseState, Song soundEffect)
        {
            if(mouseRectangle.Intersects(ButtonCollisionRectangle))
            {
                Hovering = true;
                // Fires on the frame the left button goes from pressed to released, so holding it
                // down triggers only once, and only if the release happens over the button.
                if(mouseState.LeftButton == ButtonState.Released && previousMouseState.LeftButton == ButtonState.Pressed) //if the left mouse button is pressed on the button, the game proceeds to the next state that the button determines
                {
                    state = NextState;
                    // MediaPlayer plays one song at a time, so this replaces any song already
                    // playing.
                    MediaPlayer.Play(soundEffect);

                    if(startsGame)
                    {
                        // Only game-starting buttons start the timer. Starting a stopwatch that is
                        // already running leaves it running.
                        stopwatch.Start();
                    }
                }
            }
        }
    }
}
