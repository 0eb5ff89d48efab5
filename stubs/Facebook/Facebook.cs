// Stand-in for Xamarin.Facebook (login and share), a sign-in service that can't be had here. Plain:
// login succeeds at once for a local stand-in user who has no picture; share prints the link.
using System;
using System.Collections.Generic;
using Android.App;

namespace Xamarin.Facebook
{
    public class Profile
    {
        public string Name { get; }
        internal Profile(string name)
        {
            Name = name;
        }
        public static Profile CurrentProfile { get; internal set; }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginResult
    {
    }

    public interface IFacebookCallback
    {
        void OnSuccess(LoginResult result);
    }

    public class LoginManager
    {
        IFacebookCallback callback;
        public static LoginManager Instance { get; } = new LoginManager();

        public void RegisterCallback(IFacebookCallback callback)
        {
            this.callback = callback;
        }

        public void LogInWithReadPermissions(Activity activity, IList<string> permissions)
        {
            // Unlike the real SDK, which opens a login screen and reports later, this ignores the
            // permissions, sets a profile named after the local user and calls OnSuccess at once.
            Profile.CurrentProfile = new Profile(Environment.UserName);
            callback?.OnSuccess(new LoginResult());
        }

        public void LogOut()
        {
            Profile.CurrentProfile = null;
        }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public class ShareContent
    {
        internal Android.Net.Uri contentUrl;
    }

    public class ShareLinkContent : ShareContent
    {
        public class Builder
        {
            Android.Net.Uri url;
            public Builder SetContentUrl(Android.Net.Uri contentUrl)
            {
                url = contentUrl;
                return this;
            }
            public ShareLinkContent Build()
            {
                return new ShareLinkContent { contentUrl = url };
            }
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    public class ShareDialog
    {
        public ShareDialog(Activity activity)
        {
        }
        public void Show(Xamarin.Facebook.Share.Model.ShareContent content)
        {
            Console.WriteLine("Share: " + content.contentUrl);
        }
    }
}
