/*
 * A serializable entry tying an audio key to a clip and a volume. Initialize creates a GameObject
 * named after the clip, kept across scene loads, with an AudioSource holding that clip.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class AudioObject
    {
        [SerializeField] AudioKey key;
        [SerializeField] AudioClip clip;
        [SerializeField] float volume = 1;
        [HideInInspector] AudioSource source;

        public AudioKey Key { get => key; set => key = value; }
        public AudioClip Clip { get => clip; set => clip = value; }
        public float Volume { get => volume; set => volume = value; }
        public AudioSource Source { get => source; set => source = value; }

        public void Initialize()
        {
            // Clip must be set before Initialize is called, since its name is read first.
            GameObject sourceObject = new GameObject(Clip.name);
            Object.DontDestroyOnLoad(sourceObject);

            Source = sourceObject.AddComponent<AudioSource>();
            Source.clip = Clip;
        }
    }
}
