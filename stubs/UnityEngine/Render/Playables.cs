// Stand-in for UnityEngine.Playables (PlayableDirector, PlayableGraph, Playable) and Timeline's TimelineAsset (Unity engine and Timeline package, not rebuilt here).
namespace UnityEngine.Playables
{
    /// <summary>Whether a director is playing.</summary>
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    /// <summary>What clock advances a director's time.</summary>
    public enum DirectorUpdateMode
    {
        GameTime = 1,
        Manual = 3
    }

    /// <summary>An asset a PlayableDirector plays.</summary>
    public abstract class PlayableAsset : Object
    {
        /// <summary>Length in seconds (infinite unless the asset says otherwise).</summary>
        public virtual double duration => double.PositiveInfinity;
    }

    /// <summary>The root playable of a director's graph; it holds the playback speed.</summary>
    internal sealed class PlayableNode
    {
        internal readonly PlayableDirector m_Director;
        internal double m_Speed = 1.0;

        internal PlayableNode(PlayableDirector director)
        {
            m_Director = director;
        }
    }

    /// <summary>Plays a PlayableAsset: time, duration and state (no tracks are evaluated).</summary>
    public class PlayableDirector : Behaviour
    {
        private PlayableNode m_Root;

        public PlayableAsset playableAsset { get; set; }

        /// <summary>Current time in seconds.</summary>
        public double time { get; set; }

        /// <summary>The asset's duration (0 without an asset).</summary>
        public double duration => playableAsset != null ? playableAsset.duration : 0.0;

        public PlayState state { get; private set; } = PlayState.Paused;

        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;

        /// <summary>The graph built by Play (invalid before).</summary>
        public PlayableGraph playableGraph => new PlayableGraph(m_Root);

        /// <summary>Builds the graph if needed (root speed 1) and starts playing.</summary>
        public void Play()
        {
            if (m_Root == null)
            {
                m_Root = new PlayableNode(this);
            }
            state = PlayState.Playing;
        }
    }

    /// <summary>A director's playable graph.</summary>
    public struct PlayableGraph
    {
        private readonly PlayableNode m_Root;

        internal PlayableGraph(PlayableNode root)
        {
            m_Root = root;
        }

        public Playable GetRootPlayable(int index) => new Playable(m_Root);

        /// <summary>Advances the director's time by deltaTime times the root speed, held within 0..duration.</summary>
        public void Evaluate(float deltaTime)
        {
            PlayableDirector director = m_Root.m_Director;
            double t = director.time + deltaTime * m_Root.m_Speed;
            director.time = System.Math.Clamp(t, 0.0, director.duration);
        }
    }

    /// <summary>A node of a playable graph.</summary>
    public struct Playable
    {
        internal readonly PlayableNode m_Node;

        internal Playable(PlayableNode node)
        {
            m_Node = node;
        }
    }

    /// <summary>Speed accessors for playables.</summary>
    public static class PlayableExtensions
    {
        public static void SetSpeed(this Playable playable, double value) => playable.m_Node.m_Speed = value;
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    /// <summary>A timeline of fixed length, for the host to give a PlayableDirector.</summary>
    public class TimelineAsset : PlayableAsset
    {
        /// <summary>Length in seconds.</summary>
        public double fixedDuration { get; set; }

        public override double duration => fixedDuration;
    }
}
