/*
 * Models one falling meteorite: it spawns above the top edge at a random x with a random speed and
 * slope, then drifts down and to the left on each update in proportion to delta time. Three
 * stacked collision rectangles are built from the position in the constructor and rebuilt on every
 * MoveMeteorite call, so they follow the sprite only through that method.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Elude_Extinction
{
    public class Meteorite
    {
        private Vector2 position;
        private Random random = new Random();
        private int diagonally;
        private int minXPosition = 200;
        private int maxXPosition = 1980;
        public Rectangle[] collisionRectangle = new Rectangle[4];

        int xPosition1 = 24;
        int xPosition2 = 4;
        int collisionRectangleWidth1 = 93;
        int collisionRectangleWidth2 = 131;
        int collisionRectangleWidth3 = 79;
        int collisionRectangleHeight1 = 30;
        int collisionRectangleHeight2 = 61;
        int collisionRectangleHeight3 = 20;
        int meteoriteSpeedMin = 200;
        int meteoriteSpeedMax = 401;

        public float meteoriteSpeed;

        public Meteorite()
        {
            // Random.Next excludes its upper bound, so x falls in 200–1979.
            position.X = random.Next(minXPosition, maxXPosition);
            position.Y = -100;
            // Likewise the speed is 200–400.
            meteoriteSpeed = random.Next(meteoriteSpeedMin, meteoriteSpeedMax);
            // The divisor is 2, 3 or 4 and sets the horizontal drift: at speed 300 with divisor 3
            // the meteorite moves 100 left for every 300 down.
            diagonally = random.Next(2, 5);
            collisionRectangle[0] = new Rectangle((int)position.X + xPosition1, (int)position.Y, collisionRectangleWidth1, collisionRectangleHeight1);
            // The rows stack downward: row 1 starts 30 below row 0, and row 2 starts 91 below row
            // 0.
            collisionRectangle[1] = new Rectangle((int)position.X + xPosition2, collisionRectangle[0].Y + collisionRectangle[0].Height, collisionRectangleWidth2, collisionRectangleHeight2);
            collisionRectangle[2] = new Rectangle((int)position.X + xPosition1, collisionRectangle[1].Y + collisionRectangle[1].Height, collisionRectangleWidth3, collisionRectangleHeight3);
        }

        /// <summary>
        /// Setting Position does not move the collision rectangles until the next MoveMeteorite
        /// call.
        /// </summary>
        public Vector2 Position { get => position; set => position = value; }

        public void MoveMeteorite(float deltaTime) {
            position.X -= (meteoriteSpeed / diagonally) * deltaTime;
            position.Y += meteoriteSpeed * deltaTime;
            collisionRectangle[0].X = (int)position.X + xPosition1;
            collisionRectangle[0].Y = (int)position.Y;
            collisionRectangle[1].X = (int)position.X + xPosition2;
            collisionRectangle[1].Y = collisionRectangle[0].Y + collisionRectangle[0].Height;
            collisionRectangle[2].X = (int)position.X + xPosition1;
            collisionRectangle[2].Y = collisionRectangle[1].Y + collisionRectangle[1].Height;
        }
    }
}
