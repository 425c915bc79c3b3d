/*
 * An inspector-set record that pairs an audio clip with its sound type and name.
 */
using UnityEngine;

namespace DinoRunner
{
    public class Sound : MonoBehaviour
    {
        public SoundTypes SoundType;
        public SoundNames Name;
        public AudioClip AudioClip;
    }
}
