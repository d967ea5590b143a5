// Stand-in for the Google Play Games plugin, a sign-in service: activating it makes it the Social
// platform, which signs the user in and records the progress reported for each achievement. The
// native video-capture calls are served from responses that the host makes, as the native library
// would hand them over.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) this.progress[achievementID] = progress;
            callback(authenticated);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success = 1, Error = -1 }
}

namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        public enum ResponseStatus { VALID = 1, ERROR_INTERNAL = -2 }
    }

    public static class VideoManager
    {
        static readonly Dictionary<IntPtr, (CommonErrorStatus.ResponseStatus status, IntPtr capabilities)> responses =
            new Dictionary<IntPtr, (CommonErrorStatus.ResponseStatus, IntPtr)>();
        static long next;

        // Host side: a native response with the given status, as the native library hands one over.
        public static IntPtr NewCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus status)
        {
            var self = new IntPtr(++next);
            responses[self] = (status, new IntPtr(++next));
            return self;
        }

        public static bool IsLive(IntPtr self) => responses.ContainsKey(self);

        public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
            if (!responses.Remove(self.Handle)) throw new InvalidOperationException("response released twice");
        }

        public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self) =>
            responses[self.Handle].status;

        public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self) =>
            responses[self.Handle].capabilities;
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public abstract class BaseReferenceHolder : IDisposable
    {
        readonly IntPtr selfPointer;
        bool disposed;

        protected BaseReferenceHolder(IntPtr pointer) { selfPointer = pointer; }

        public HandleRef SelfPtr() => new HandleRef(this, selfPointer);

        protected abstract void CallDispose(HandleRef selfPointer);

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            CallDispose(SelfPtr());
        }
    }

    // Capabilities belong to their response, which releases them.
    public class NativeVideoCapabilities : BaseReferenceHolder
    {
        NativeVideoCapabilities(IntPtr pointer) : base(pointer) { }

        protected override void CallDispose(HandleRef selfPointer) { }

        public static NativeVideoCapabilities FromPointer(IntPtr pointer) =>
            pointer == IntPtr.Zero ? null : new NativeVideoCapabilities(pointer);
    }
}
