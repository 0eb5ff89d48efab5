/*
 * Moves a rocket sprite in a straight line with a tween and blasts board cells as it passes over
 * them. The first Update starts the tween toward the centre of the cell just past the board's
 * edge. Every Update then turns the current position back into a cell index and blasts each cell
 * from the last one handled up to that index, so no cell is skipped when the rocket crosses
 * several in one frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TweenAccesors;
using TweenEngine;

namespace Toy_Blast.Code_Files
{
    /// <summary>A rocket flying along a row or column from a cell to the board's edge, blasting each cell it reaches.</summary>
    class Rotor
    {
        readonly bool horizontal;
        readonly int line;
        readonly int direction;
        readonly int speed;
        /// <summary>
        /// The next cell along the line still to be blasted; it starts at the rocket's own cell.
        /// </summary>
        int next;
        bool started;
        readonly TweenObject _position = new TweenObject();
        readonly OnComlpete complete = new OnComlpete();

        /// <summary>Starts on cell (row, col), which may lie one past the board, and flies by (dRow, dCol).</summary>
        public Rotor(int row, int col, int dRow, int dCol, int speed)
        {
            horizontal = dCol != 0;
            line = horizontal ? row : col;
            direction = horizontal ? dCol : dRow;
            next = horizontal ? col : row;
            this.speed = speed;
            _position.Location = GamePlay.Instance.CellCentre(row, col);
        }

        /// <summary>True once the rocket has left the board.</summary>
        public bool Update(TweenManager tweenManager)
        {
            GamePlay game = GamePlay.Instance;
            if (!started)
            {
                started = true;
                // The row or column count, or -1, is the first index past the edge the rocket
                // heads for.
                int lastCell = direction > 0 ? (horizontal ? game.cols : game.rows) : -1;
                Vector2 end = horizontal ? game.CellCentre(line, lastCell) : game.CellCentre(lastCell, line);
                // Treats speed as pixels per frame at 60 frames a second: 300 pixels at speed 15
                // take 300 / 900 = 0.33 s.
                float seconds = Vector2.Distance(_position.Location, end) / (speed * 60f);
                Tween.to(_position, 2, seconds).target(end.X, end.Y).start(tweenManager).setCallback(complete);
            }
            int reached = horizontal
                ? (int)Math.Floor((_position.Location.X - GamePlay.leftGap) / GamePlay.imageWidth)
                : (int)Math.Floor((_position.Location.Y - GamePlay.upperGap) / GamePlay.imageHeight);
            while (direction > 0 ? next <= reached : next >= reached)
            {
                if (horizontal)
                {
                    game.BlastCell(line, next);
                }
                else
                {
                    game.BlastCell(next, line);
                }
                next += direction;
            }
            if (complete.is_finished)
            {
                tweenManager.killTarget(_position);
                return true;
            }
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay.Instance.DrawPiece("Rotor", _position.Location, 0.6f);
        }
    }
}
