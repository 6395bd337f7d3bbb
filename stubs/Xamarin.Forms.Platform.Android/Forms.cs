// Stand-in for Xamarin.Forms' Android platform: Forms.Init, the activity that shows the app's pages,
// and the renderer base class. Nothing is drawn; showing a page creates the renderers of its
// elements and runs the page's lifecycle as the real platform does.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class AndroidSystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // An empty dictionary here, while the Android provider fills it with the system
                // text styles.
                return new ResourceDictionary();
            }
        }

        class AndroidPlatformServices : IPlatformServices
        {
            /// <summary>
            /// Always false here, so callers never marshal; on Android it is true off the main
            /// thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            /// <summary>
            /// Fixed to Light here; on Android it follows the device's dark-theme setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action)
            {
                // Runs the action at once on the calling thread, unlike Android, which posts it to
                // the main thread's queue to run later.
                action();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            // Not called by the app: nothing here animates, loads images, keeps files or runs timers.
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return (IVisualElementRenderer)element.GetValue(RendererProperty);
        }

        /// <summary>
        /// Creates the registered renderer of the element and of each element below it that has
        /// one, with the given context, and hands each its element.
        /// </summary>
        internal static void CreateRenderers(Element element, Context context)
        {
            if (element is VisualElement visual && GetRenderer(visual) == null)
            {
                var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(visual, context);
                if (renderer != null)
                {
                    visual.SetValue(RendererProperty, renderer);
                    renderer.SetElement(visual);
                }
            }
            if (element is NavigationPage)
            {
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                CreateRenderers(child, context);
            }
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer
        where TView : View
        where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context)
        {
        }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }
    }

    public class FormsAppCompatActivity : Activity
    {
        /// <summary>
        /// Makes the application current, starts it and shows its main page; on a NavigationPage,
        /// each pushed page is shown and the page beneath a pop appears again.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
            if (application.MainPage is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    stack[stack.Count - 2].SendDisappearing();
                    Show(e.Page);
                };
                navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    Show(navigation.CurrentPage);
                };
            }
            Show(application.MainPage);
        }

        void Show(Page page)
        {
            Platform.CreateRenderers(page, this);
            ((IVisualElementController)page).IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
            {
                Show(navigation.CurrentPage);
            }
            page.SendAppearing();
        }
    }
}
