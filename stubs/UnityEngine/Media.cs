// Stand-in for Unity's AudioSource, Animator, Collider and RaycastHit. What a player would hear or
// see prints one line: a clip played or stopped, an animation crossfade or trigger.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool _playing;

        public float volume { get; set; }

        public bool loop { get; set; }

        public float panStereo { get; set; }

        public AudioClip clip { get; set; }

        public void Play()
        {
            _playing = true;
            Console.WriteLine("Audio: play {0}{1}", clip.name, loop ? " (loop)" : string.Empty);
        }

        public void Stop()
        {
            if (_playing)
            {
                _playing = false;
                Console.WriteLine("Audio: stop {0}", clip.name);
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Audio: one shot {0}", clip.name);
        }
    }

    /// <summary>With no animation clips, every state that a trigger or crossfade enters plays for half a second.</summary>
    public class Animator : Behaviour
    {
        private const float StateLength = 0.5f;
        private string _state = string.Empty;
        private float _stateEnds;

        public void SetTrigger(string name)
        {
            Console.WriteLine("Animator {0}: trigger {1}", gameObject.name, name);
            Enter(name);
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Console.WriteLine("Animator {0}: crossfade to {1} over {2}", gameObject.name, stateName, transitionDuration);
            Enter(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(Time.time < _stateEnds ? _state : string.Empty);
        }

        private void Enter(string state)
        {
            _state = state;
            _stateEnds = Time.time + StateLength;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name)
        {
            _name = name;
        }

        public bool IsName(string name)
        {
            return name == _name;
        }
    }

    public class Collider : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
    }
}
