// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton's animation state whose track entries fire their Complete event when the animation's duration has passed.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public Unity.AnimationReferenceAsset Animation { get; internal set; }
        public bool Loop { get; internal set; }
        internal float elapsed;
        public event AnimationState.TrackEntryDelegate Complete;
        internal void OnComplete() { Complete?.Invoke(this); }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, Unity.AnimationReferenceAsset animation, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        internal void Update(float dt)
        {
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                TrackEntry e = pair.Value;
                e.elapsed += dt;
                if (e.elapsed < (e.Animation == null ? 0 : e.Animation.duration)) continue;
                if (e.Loop) e.elapsed = 0;
                else tracks.Remove(pair.Key);
                e.OnComplete();
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>An animation of the skeleton; the prefab gives its name and duration.</summary>
    public class AnimationReferenceAsset : UnityEngine.Object
    {
        public float duration;
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        [System.NonSerialized] readonly AnimationState state = new AnimationState();
        public AnimationState AnimationState { get { return state; } }
        void Update() { state.Update(Time.deltaTime); }
    }
}
