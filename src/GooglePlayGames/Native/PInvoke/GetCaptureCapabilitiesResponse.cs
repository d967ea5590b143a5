/*
 * Wraps a native pointer to a capture-capabilities response from the video manager. FromPointer
 * gives null for a zero pointer and a wrapper otherwise. The status and the video-capabilities
 * data are read through native calls on the held pointer. The capabilities pointer is converted by
 * NativeVideoCapabilities.FromPointer.
 */
using C = GooglePlayGames.Native.Cwrapper.VideoManager;
using CommonErrorStatus = GooglePlayGames.Native.Cwrapper.CommonErrorStatus;

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>
    /// Wraps a video manager get capture capabilities response object.
    /// </summary>
    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
    {
        internal GetCaptureCapabilitiesResponse(System.IntPtr selfPointer)
            : base(selfPointer)
        {
        }

        protected override void CallDispose(System.Runtime.InteropServices.HandleRef selfPointer)
        {
            C.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
        }

        internal CommonErrorStatus.ResponseStatus GetStatus()
        {
            return C.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
        }

        internal bool RequestSucceeded()
        {
            // Any status value above zero counts as success; zero and negative values count as
            // failure.
            return GetStatus() > 0;
        }

        internal NativeVideoCapabilities GetData()
        {
            return NativeVideoCapabilities.FromPointer(
                C.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(
                    SelfPtr()));
        }

        internal static GetCaptureCapabilitiesResponse FromPointer(System.IntPtr pointer)
        {
            // A zero pointer yields null instead of a wrapper, so callers must check the result
            // before use.
            if (pointer.Equals(System.IntPtr.Zero))
            {
                return null;
            }

            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}
