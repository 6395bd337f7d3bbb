// Stand-in for Xamarin.Essentials' device side (its netstandard2.0 assembly throws for these):
// the permission dialog, answered by the device user's setting, and a browser that opens nothing.
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using AndroidPermission = Android.Content.PM.Permission;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        /// <summary>
        /// The device user's answer to a permission request: Granted (Allow) unless a caller sets
        /// Denied.
        /// </summary>
        public static PermissionStatus UserAnswer { get; set; } = PermissionStatus.Granted;

        /// <summary>
        /// What the user last answered, which a check reports; Denied before any request.
        /// </summary>
        public static PermissionStatus LastAnswer { get; set; } = PermissionStatus.Denied;

        public abstract class BasePermission
        {
            public Task<PermissionStatus> CheckStatusAsync()
            {
                return Task.FromResult(LastAnswer);
            }

            public Task<PermissionStatus> RequestAsync()
            {
                return Platform.RequestPermission(AndroidPermissionName);
            }

            internal abstract string AndroidPermissionName { get; }
        }

        public class StorageWrite : BasePermission
        {
            internal override string AndroidPermissionName => "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public static class Platform
    {
        static Activity activity;
        static TaskCompletionSource<PermissionStatus> pendingRequest;

        public static void Init(Activity activity, Bundle bundle)
        {
            Platform.activity = activity;
        }

        /// <summary>
        /// As Android does, the user's answer reaches the activity's OnRequestPermissionsResult,
        /// which must hand it on to OnRequestPermissionsResult here for the request to answer.
        /// </summary>
        internal static Task<PermissionStatus> RequestPermission(string permission)
        {
            pendingRequest = new TaskCompletionSource<PermissionStatus>();
            var task = pendingRequest.Task;
            var result = Permissions.UserAnswer == PermissionStatus.Granted ? AndroidPermission.Granted : AndroidPermission.Denied;
            activity.OnRequestPermissionsResult(0, new[] { permission }, new[] { result });
            return task;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
        {
            Permissions.LastAnswer = grantResults.All(r => r == AndroidPermission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied;
            pendingRequest?.TrySetResult(Permissions.LastAnswer);
            pendingRequest = null;
        }
    }

    public static class Browser
    {
        /// <summary>
        /// The last address that OpenAsync was given; nothing is opened.
        /// </summary>
        public static Uri LastOpened { get; private set; }

        public static Task OpenAsync(Uri uri)
        {
            LastOpened = uri;
            return Task.CompletedTask;
        }
    }
}
