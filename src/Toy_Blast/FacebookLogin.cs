using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;

namespace Toy_Blast
{
    /// <summary>
    /// Facebook login state that the level map draws: the login/logout button, and the connecting
    /// overlay with its status line and, once connected, the button that closes it.
    /// </summary>
    class FacebookLogin : IFacebookCallback
    {
        readonly Activity1 activity;
        public Texture2D profilePicture;
        /// <summary>0 shows the login button, 1 the logout button.</summary>
        public int login_status_button;
        public bool fb_login_start;
        public string connecting_status = "";
        public bool is_successful_connected;

        public FacebookLogin(Activity1 activity)
        {
            this.activity = activity;
            LoginManager.Instance.RegisterCallback(this);
        }

        /// <summary>Logs in, or logs out when already logged in.</summary>
        public void LoginToFacebook()
        {
            if (login_status_button == 1)
            {
                LoginManager.Instance.LogOut();
                login_status_button = 0;
                profilePicture = null;
                return;
            }
            fb_login_start = true;
            is_successful_connected = false;
            connecting_status = "Connecting...";
            LoginManager.Instance.LogInWithReadPermissions(activity, new List<string> { "public_profile" });
        }

        public void OnSuccess(LoginResult result)
        {
            login_status_button = 1;
            connecting_status = "Connected as " + Profile.CurrentProfile.Name;
            is_successful_connected = true;
        }
    }
}
