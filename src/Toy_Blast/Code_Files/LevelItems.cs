using Microsoft.Xna.Framework;
using TweenAccesors;

// Element types of GamePlay's lists for board items that none of the levels here place. Each has
// only the members GamePlay calls.
namespace Toy_Blast.Code_Files
{
    /// <summary>A stone thrown across the board.</summary>
    class ProjectileStone
    {
        public Vector2 position;
        public Vector2 velocity;

        public void Update()
        {
            position += velocity;
        }
    }

    /// <summary>A piece moving to another cell; Update is true once it has arrived.</summary>
    class SwapObject
    {
        public Vector2 position;
        public Vector2 destination;

        public bool Update()
        {
            Vector2 way = destination - position;
            if (way.Length() <= 10)
            {
                position = destination;
                return true;
            }
            position += Vector2.Normalize(way) * 10;
            return false;
        }
    }

    /// <summary>A stack of layers on a cell; it can go once no layer is left.</summary>
    class Stack
    {
        public int row;
        public int col;
        public int layers;
        public bool can_remove;
        public Vector2 position;

        public void Update()
        {
            can_remove = layers <= 0;
        }

        public void UpdateConfiguration()
        {
            position = GamePlay.Instance.CellCentre(row, col);
        }
    }

    /// <summary>A score floating up from the board.</summary>
    class MovingScore
    {
        public Vector2 position;

        public void Update()
        {
            position.Y -= 1;
        }
    }

    /// <summary>The tick that grows over a finished goal.</summary>
    class Tick
    {
        public float scale;

        public void Update(int index)
        {
            scale = MathHelper.Min(1f, scale + 0.1f);
        }
    }

    /// <summary>Two specials merging; it lasts a number of frames, then leaves its list.</summary>
    class MergePower
    {
        public int frames = 30;

        public void Update(int remove)
        {
            if (--frames <= 0)
            {
                GamePlay.Instance._list_Of_Merge_Power.RemoveAt(remove);
            }
        }
    }

    /// <summary>An item fixed to a cell.</summary>
    class FixedItem
    {
        public int row;
        public int col;
        public Vector2 position;
        public float rotation;

        public void Update(int index)
        {
            rotation += 0.01f;
        }

        public void UpdateConfiguration()
        {
            position = GamePlay.Instance.CellCentre(row, col);
        }
    }

    /// <summary>A teddy animating on the board, frame by frame.</summary>
    class TeddyAnimation
    {
        public int frame;

        public void Update(int index)
        {
            frame = (frame + 1) % 24;
        }
    }

    /// <summary>An item shot onto a cell; GamePlay marks the cell once its tween is complete.</summary>
    class ShootItem
    {
        public TweenObject _position = new TweenObject();
        public OnComlpete complete = new OnComlpete();
        public int row;
        public int col;
    }

    /// <summary>A special appearing on a cell; it lasts a number of frames, then leaves its list.</summary>
    class SpecialCreate
    {
        public int frames = 20;

        public void Update(int remove)
        {
            if (--frames <= 0)
            {
                GamePlay.Instance._listOfSpecialCreate.RemoveAt(remove);
            }
        }
    }

    /// <summary>A bullet flying along a line.</summary>
    class LineBullet
    {
        public Vector2 position;
        public Vector2 velocity;

        public void Shooting(GameTime gameTime)
        {
            position += velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
    }

    /// <summary>A bowling pin on a cell.</summary>
    class Bowling
    {
        public int row;
        public int col;
        public Vector2 position;

        public void UpdateConfiguration()
        {
            position = GamePlay.Instance.CellCentre(row, col);
        }
    }
}
