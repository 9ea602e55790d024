/*
 * Drives the player sprite: MovePlayer reads the A and D keys, moves the position horizontally and
 * clamps it to the back buffer, and DoAnimation picks a sprite-sheet cell from animationType and a
 * running frame index. Three collision rectangles (head, body, tail) are laid out relative to the
 * position. animationType is shared state: MovePlayer sets it to 4 or 5 while a key is held and
 * turns it back to 0 or 1 on its next call, and DoAnimation uses it to choose the row. RemoveLife
 * changes the lives and the two timers, and SetPlayerBackToNormalSpeed restores the starting
 * speeds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Elude_Extinction
{
    class Player
    {
        public Vector2 playerPosition;
        public Rectangle playerRectangle;
        public Rectangle playerCollisionRectangleHead;
        public Rectangle playerCollisionRectangleBody;
        public Rectangle playerCollisionRectangleTail;
        public double Invulnerability { get; set; }
        public double Invisibility { get; set; }

        public Vector2 playerStartPosition = new Vector2(864, 700);
        private int xTiles = 9;
        private int yTiles = 8;
        private int collisionRectangleXStartPosition = 47;
        private int collisionRectangleStandingHeadPositionY = 18;
        private int collisionRectangleMovingHeadPositionX = 5;
        private int collisionRectangleMovingHeadPositionY = 40;
        private int collisionRectangleBodyPositionY = 10;
        private int collisionRectangleTailPositionX = 18;
        private int collisionRectangleStandingTailPositionY = 70;
        private int collisionRectangleMovingTailPositionY = 15;
        private int headWidth = 66;
        private int headHeight = 43;
        private int standingTailWidth = 52;
        private int standingTailHight = 32;
        private int movingTailWidth = 88;
        private int movingTailHeight = 33;
        private int standingBodyWidth = 66;
        private int standingBodyHeight = 111;
        private int movingBodyWidth = 102;

        public int playerSpeed = 300;
        public int playerStartSpeed = 300;
        public int playerLives = 3;
        public int animationType;
        public float animationIndex;
        public float animationSpeed = 14;
        public float animationStartSpeed = 14;

        public Player(Texture2D playerTexture)
        {
            // Each cell of the 9-column, 8-row sheet is the texture size divided with integer
            // division, so any leftover edge pixels are never sampled.
            playerRectangle = new Rectangle(0, 0, playerTexture.Width / xTiles, playerTexture.Height / yTiles);
            playerPosition = playerStartPosition;
            // The initial layout matches standing case 0 of MovePlayer: head, then the body to its
            // right, then the tail to the body's right.
            playerCollisionRectangleHead = new Rectangle((int)playerPosition.X + collisionRectangleXStartPosition, (int)playerPosition.Y + collisionRectangleStandingHeadPositionY, headWidth, headHeight);
            playerCollisionRectangleBody = new Rectangle(playerCollisionRectangleHead.X + playerCollisionRectangleHead.Width, playerCollisionRectangleHead.Y + playerCollisionRectangleHead.Height + collisionRectangleBodyPositionY, standingBodyWidth, standingBodyHeight);
            playerCollisionRectangleTail = new Rectangle(playerCollisionRectangleBody.X + playerCollisionRectangleBody.Width, playerCollisionRectangleBody.Y + collisionRectangleStandingTailPositionY, standingTailWidth, standingTailHight);
        }

        public void DoAnimation(float deltaTime) {
            // The index grows by animationSpeed cells per unit of deltaTime; at 14 and a deltaTime
            // of 1/60 it rises about 0.23 per call.
            animationIndex += deltaTime * animationSpeed;
            if (animationType == 5 || animationType == 4)
            {
                // The index resets only after it exceeds 8, so the truncated values 0–8 cover all
                // nine columns.
                if (animationIndex > 8)
                {
                    animationIndex = 0;
                }
            }
            else {
                // Standing types show only the first column.
                animationIndex = 0;
            }

            playerRectangle.X = (int)animationIndex * playerRectangle.Width;
            // The row equals the type, so MovePlayer can select rows 0, 1, 4 and 5; for example,
            // type 5 at index 3.7 reads column 3, row 5.
            playerRectangle.Y = animationType * playerRectangle.Height;
        }

        public void MovePlayer(float deltaTime, GraphicsDeviceManager _graphics)
        {
            // The layout uses the type left by the previous call, before this call's key check, so
            // the rectangles follow the previous update's position and pose.
            switch (animationType)
            {
                // Head left of body, tail to the right: from (864,700) the head sits at (911,718),
                // the body at (977,771) sized 66×111, and the tail at (1043,841).
                case 0:
                    playerCollisionRectangleHead.X = (int)playerPosition.X + collisionRectangleXStartPosition;
                    playerCollisionRectangleHead.Y = (int)playerPosition.Y + collisionRectangleStandingHeadPositionY;
                    playerCollisionRectangleBody.Width = standingBodyWidth;
                    playerCollisionRectangleBody.X = playerCollisionRectangleHead.X + playerCollisionRectangleHead.Width;
                    playerCollisionRectangleBody.Y = playerCollisionRectangleHead.Y + playerCollisionRectangleHead.Height + collisionRectangleBodyPositionY;
                    playerCollisionRectangleTail.Width = standingTailWidth;
                    playerCollisionRectangleTail.Height = standingTailHight;
                    playerCollisionRectangleTail.X = playerCollisionRectangleBody.X + playerCollisionRectangleBody.Width;
                    playerCollisionRectangleTail.Y = playerCollisionRectangleBody.Y + collisionRectangleStandingTailPositionY;
                    break;
                // Mirror of case 0: the tail takes the left offset 47, then comes the body, then
                // the head on the right.
                case 1:
                    playerCollisionRectangleTail.Width = standingTailWidth;
                    playerCollisionRectangleTail.Height = standingTailHight;
                    playerCollisionRectangleBody.Width = standingBodyWidth;
                    playerCollisionRectangleTail.X = (int)playerPosition.X + collisionRectangleXStartPosition;
                    playerCollisionRectangleBody.X = playerCollisionRectangleTail.X + playerCollisionRectangleTail.Width;
                    playerCollisionRectangleHead.X = playerCollisionRectangleBody.X + playerCollisionRectangleBody.Width;
                    playerCollisionRectangleHead.Y = (int)playerPosition.Y + collisionRectangleStandingHeadPositionY;
                    playerCollisionRectangleBody.Y = playerCollisionRectangleHead.Y + playerCollisionRectangleHead.Height + collisionRectangleBodyPositionY;
                    playerCollisionRectangleTail.Y = playerCollisionRectangleBody.Y + collisionRectangleStandingTailPositionY;
                    break;
                case 4:
                    // Moving types drop back to their standing type here, so if no key is held
                    // below, the next call lays out the standing pose in the same direction.
                    animationType = 0;
                    playerCollisionRectangleHead.X = (int)playerPosition.X + collisionRectangleMovingHeadPositionX;
                    playerCollisionRectangleHead.Y = (int)playerPosition.Y + collisionRectangleMovingHeadPositionY;
                    playerCollisionRectangleBody.Width = movingBodyWidth;
                    playerCollisionRectangleBody.X = playerCollisionRectangleHead.X + playerCollisionRectangleHead.Width;
                    // The body height stays 111 from the standing layout; integer maths puts the
                    // body at head.Y + (43/3)*2 = head.Y + 28 and the tail at body.Y + 111/6 + 15
                    // = body.Y + 33.
                    playerCollisionRectangleBody.Y = playerCollisionRectangleHead.Y + (playerCollisionRectangleHead.Height / 3) * 2;
                    playerCollisionRectangleTail.Width = movingTailWidth;
                    playerCollisionRectangleTail.Height = movingTailHeight;
                    playerCollisionRectangleTail.X = playerCollisionRectangleBody.X + playerCollisionRectangleBody.Width;
                    playerCollisionRectangleTail.Y = playerCollisionRectangleBody.Y + (playerCollisionRectangleBody.Height / 6) + collisionRectangleMovingTailPositionY;
                    break;
                case 5:
                    animationType = 1;
                    playerCollisionRectangleTail.Width = movingTailWidth;
                    playerCollisionRectangleTail.Height = movingTailHeight;
                    playerCollisionRectangleBody.Width = movingBodyWidth;
                    // The right-moving layout runs tail, body, head from left to right, starting
                    // 18 in from the position.
                    playerCollisionRectangleTail.X = (int)playerPosition.X + collisionRectangleTailPositionX;
                    playerCollisionRectangleBody.X = playerCollisionRectangleTail.X + playerCollisionRectangleTail.Width;
                    playerCollisionRectangleHead.X = playerCollisionRectangleBody.X + playerCollisionRectangleBody.Width;
                    playerCollisionRectangleHead.Y = (int)playerPosition.Y + collisionRectangleMovingHeadPositionY;
                    playerCollisionRectangleBody.Y = playerCollisionRectangleHead.Y + (playerCollisionRectangleHead.Height / 3) * 2;
                    playerCollisionRectangleTail.Y = playerCollisionRectangleBody.Y + (playerCollisionRectangleBody.Height / 6) + collisionRectangleMovingTailPositionY;
                    break;
                default:
                    break;
            }
            var kstate = Keyboard.GetState();

            // A is checked first, so holding both keys moves left.
            if (kstate.IsKeyDown(Keys.A))
            {
                playerPosition.X -= playerSpeed * deltaTime;
                animationType = 4;
            }
            else if (kstate.IsKeyDown(Keys.D))
            {
                playerPosition.X += playerSpeed * deltaTime;
                animationType = 5;
            }

            // Keeps x between -10 and the back-buffer width minus 250; with a 1920-wide buffer the
            // right limit is 1670.
            if (playerPosition.X > _graphics.PreferredBackBufferWidth - 250)
            {
                playerPosition.X = _graphics.PreferredBackBufferWidth - 250;
            }
            else if (playerPosition.X < -10) {
                playerPosition.X = -10;
            }
        }

        

        /// <summary>
        /// Undoes the speed boost from GetPowerUp by restoring both start values rather than
        /// subtracting; it always returns 0.
        /// </summary>
        public int SetPlayerBackToNormalSpeed() {
            playerSpeed = playerStartSpeed;
            animationSpeed = animationStartSpeed;
            return 0;
        }

        public void RemoveLife() {
            // Lives are not clamped, so further calls take the count below zero; both timers are
            // set fresh, not added to.
            Invulnerability = 2;
            Invisibility = 0.06;
            playerLives -= 1;
        }
    }
}
