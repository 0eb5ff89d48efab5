/*
 * Lets a tween engine read and write a Vector2 location. getValues copies the components chosen by
 * the tween type into the engine's buffer and returns how many it wrote, and setValues writes the
 * engine's new values back the same way.
 */
using Microsoft.Xna.Framework;
using TweenEngine;

namespace TweenAccesors
{
    /// <summary>A point to tween. Tween types: 0 moves X, 1 moves Y, 2 moves X and Y.</summary>
    public class TweenObject : TweenAccessor
    {
        public Vector2 Location;
        /// <summary>The ease ScreenManager.UpdateTween moves this object with.</summary>
        public TweenEquation Equation = TweenEquations.easeNone;

        public int getValues(int tweenType, float[] returnValues)
        {
            switch (tweenType)
            {
                case 0:
                    returnValues[0] = Location.X;
                    return 1;
                case 1:
                    returnValues[0] = Location.Y;
                    return 1;
                // Every type other than 0 and 1, not only 2, reads and writes both X and Y, so the
                // buffer must hold two values.
                default:
                    returnValues[0] = Location.X;
                    returnValues[1] = Location.Y;
                    return 2;
            }
        }

        public void setValues(int tweenType, float[] newValues)
        {
            switch (tweenType)
            {
                case 0:
                    Location.X = newValues[0];
                    break;
                case 1:
                    Location.Y = newValues[0];
                    break;
                default:
                    Location = new Vector2(newValues[0], newValues[1]);
                    break;
            }
        }
    }
}
