// Stand-in for the Spine runtime (Spine, Spine.Unity): the skeleton remembers the animation set on
// each track and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation;
        public float TrackTime;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            tracks[trackIndex] = new TrackEntry { Animation = animationName };

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var entry) ? entry : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState state = new AnimationState();

        protected internal override void Cloned()
        {
            base.Cloned();
            state = new AnimationState();
        }
    }
}
