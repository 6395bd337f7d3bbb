// Stand-in for Mono.Android (the Android host's API): a plain model of the few types that the
// app's Android head and the other stand-ins call. No device is behind it.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}

namespace Android.Content
{
    public abstract class Context
    {
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        /// <summary>
        /// The application's context, one for the process.
        /// </summary>
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        /// <summary>
        /// What the device does to start an activity: it runs the activity's OnCreate.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
        }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }
    }

    public class ViewGroup
    {
        public class LayoutParams
        {
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
            }
        }
    }
}

namespace Android.Widget
{
    public class LinearLayout
    {
        public class LayoutParams : Android.Views.ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}
