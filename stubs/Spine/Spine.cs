// Stand-in for the Spine runtime, a skeleton animation renderer. Plain: it reads no files and draws
// nothing; an AnimationState only keeps its time, so the game's spine animations run invisibly.
using System.IO;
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
        public string Name { get; internal set; }
        public float Scale { get; internal set; }
    }

    public class SkeletonJson
    {
        public float Scale { get; set; } = 1f;

        public SkeletonJson(params Atlas[] atlasArray)
        {
        }

        public SkeletonData ReadSkeletonData(string path)
        {
            return new SkeletonData { Name = Path.GetFileNameWithoutExtension(path), Scale = Scale };
        }
    }

    public class AnimationState
    {
        public SkeletonData Data { get; }
        public float Time { get; private set; }

        public AnimationState(SkeletonData data)
        {
            Data = data;
        }

        public void Update(float delta)
        {
            Time += delta;
        }
    }
}
