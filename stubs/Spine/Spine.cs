// Stand-in for the Spine runtime, a skeleton animation renderer. Plain: it reads no files and draws
// nothing; an AnimationState only keeps its time, so the game's spine animations run invisibly.
using Microsoft.Xna.Framework.Graphics;

namespace Spine
{
    public interface TextureLoader
    {
    }

    public class XnaTextureLoader : TextureLoader
    {
        public XnaTextureLoader(GraphicsDevice device)
        {
        }
    }

    public class Atlas
    {
        public Atlas(string path, TextureLoader textureLoader)
        {
        }
    }

    public class SkeletonData
    {
    }

    public class SkeletonJson
    {
        public float Scale { get; set; } = 1f;

        public SkeletonJson(params Atlas[] atlasArray)
        {
        }

        public SkeletonData ReadSkeletonData(string path)
        {
            return new SkeletonData();
        }
    }

    public class AnimationState
    {
        public float Time { get; private set; }

        public AnimationState(SkeletonData data)
        {
        }

        public void Update(float delta)
        {
            Time += delta;
        }
    }
}
