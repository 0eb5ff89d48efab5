using TweenAccesors;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A cube moved by a shuffle. Its image's position is the top left of the cell it is at and its
    /// scale holds the top left of the cell it goes to; GamePlay.Update writes it back there on arrival.
    /// </summary>
    class SwapElement
    {
        public TweenTexture2D _image;
        public int bomb_count;

        public SwapElement(TweenTexture2D image)
        {
            _image = image;
        }
    }
}
