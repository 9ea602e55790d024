/*
 * Represents a falling pickup: it spawns above the top edge in one of five columns and moves down
 * and to the left at a fixed speed. CheckIfIntersects tests it against the player's three
 * rectangles and plays a song on a hit. GetPowerUp applies one of five random effects by writing
 * through its ref arguments and returns a duration for the timed effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;

namespace Elude_Extinction
{
    public class PowerUp
    {
        private Texture2D powerUpTexture;
        private Vector2 position = new Vector2(0, -100);
        private Rectangle collisionRectangle;
        private Random random = new Random();
        private int powerupSpeed = 280;

        public PowerUp(Texture2D texture) {
            this.powerUpTexture = texture;
            // Next(1, 6) yields 1–5, giving x of 384, 768, 1152, 1536 or 1920.
            position.X = 384 * random.Next(1, 6);
            collisionRectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }

        public Vector2 Position { get => position; set => position = value; }
        public Rectangle CollisionRectangle { get => collisionRectangle; set => collisionRectangle = value; }

        public void MovePowerUp(float deltaTime) {
            float diagonally = 4;
            // With speed 280 and divisor 4 it moves 70 left for every 280 down.
            position.X -= (powerupSpeed / diagonally) * deltaTime;
            position.Y += powerupSpeed * deltaTime;
            // The rectangle is rebuilt from the new position and keeps the texture-sized width and
            // height set in the constructor.
            CollisionRectangle = new Rectangle((int)position.X, (int)position.Y, CollisionRectangle.Width, CollisionRectangle.Height);
        }

        public bool CheckIfIntersects(Rectangle playerCollisionRectangleTail, Rectangle playerCollisionRectangleBody, Rectangle playerCollisionRectangleHead, Song powerupSound)
        {
            if (playerCollisionRectangleTail.Intersects(collisionRectangle) || playerCollisionRectangleBody.Intersects(collisionRectangle) || playerCollisionRectangleHead.Intersects(collisionRectangle))
            {
                MediaPlayer.Play(powerupSound);
                return true;
            }
            return false;
        }

        public int GetPowerUp(ref float gameDuration, ref int playerLives, ref List<Meteorite> meteorites, ref int playerSpeed, ref float animationSpeed, out string powerUpText) {
            // Each of the five effects has an equal chance; only case 5 returns a nonzero
            // duration, 12.
            int powerUp = random.Next(1, 6);
            int seconds = 0;
            powerUpText = "";
            switch (powerUp)
            {
                case 1:
                    powerUpText = "Time reduced by 10 seconds!";
                    gameDuration -= 10;
                    break;
                case 2:
                    powerUpText = "Time increased by 10 seconds!";
                    gameDuration += 10;
                    break;
                case 3:
                    // At full lives (3 or more) this effect instead sets every existing
                    // meteorite's speed to 380.
                    if (playerLives < 3)
                    {
                        powerUpText = "+1 Life";
                        playerLives += 1;
                    }
                    else {
                        powerUpText = "Existing meteorites' speed increased!";
                        foreach (var meteorite in meteorites)
                        {
                            meteorite.meteoriteSpeed = 380;
                        }
                    }
                    break;
                case 4:
                    // A fixed speed replaces each meteorite's random 200–400 speed; meteorites
                    // created later keep their own random speed.
                    powerUpText = "Existing meteorites' speed decreased!";
                    foreach (var meteorite in meteorites)
                    {
                        meteorite.meteoriteSpeed = 150;
                    }
                    break;
                case 5:
                    powerUpText = "Increased player's speed for 12 seconds!";
                    // Player.SetPlayerBackToNormalSpeed undoes these increments by resetting both
                    // values to their start values.
                    playerSpeed += 100;
                    animationSpeed += 4.6f;
                    seconds = 12;
                    break;
                default:
                    break;
            }
            return seconds;
        }

    }
}
