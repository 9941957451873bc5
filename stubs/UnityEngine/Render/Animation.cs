// Stand-in for Unity's legacy Animation component: which clip plays and for how long, on game time; nothing moves.
using System;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip;

        /// <summary>The other clips that Play(name) can find.</summary>
        public AnimationClip[] clips = new AnimationClip[0];

        public bool playAutomatically = true;
        public WrapMode wrapMode;

        [NonSerialized]
        AnimationClip current;

        [NonSerialized]
        float startTime;

        /// <summary>True for the clip's length after Play, or until Stop when looping.</summary>
        public bool isPlaying =>
            current != null && (wrapMode == WrapMode.Loop || Time.time - startTime < current.length);

        public bool Play() => PlayClip(clip);

        public bool Play(string animation) =>
            PlayClip(clip != null && clip.name == animation ? clip : Array.Find(clips, c => c != null && c.name == animation));

        public void Stop() => current = null;

        public void Stop(string name)
        {
            if (current != null && current.name == name)
            {
                current = null;
            }
        }

        bool PlayClip(AnimationClip playing)
        {
            if (playing == null)
            {
                return false;
            }
            current = playing;
            startTime = Time.time;
            return true;
        }
    }
}
