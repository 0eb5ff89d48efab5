using TweenEngine;

namespace TweenAccesors
{
    /// <summary>Tween callback whose is_finished turns true when the tween it is set on ends.</summary>
    public class OnComlpete : TweenCallback
    {
        public bool is_finished;

        public void onEvent(int type, BaseTween source)
        {
            if (type == TweenCallback.COMPLETE)
            {
                is_finished = true;
            }
        }
    }
}
