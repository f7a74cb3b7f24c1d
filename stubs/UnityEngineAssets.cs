// Stand-in for the Unity engine's sound, resources and scene loading (UnityEngine): not Unity's code.
// No sound is made: an AudioSource logs what it starts and stops, and a scene file is never read,
// so a loaded scene starts empty.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// A sound read from a WAV file; only its length is kept.
    /// </summary>
    public class AudioClip : Object
    {
        internal AudioClip(string name, byte[] wav)
        {
            this.name = name;
            length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28);
        }

        public float length { get; }
    }

    /// <summary>
    /// Plays a clip: it logs the start and the stop, and plays for the clip's length unless it loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private double playedAt = double.NaN;
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public bool isPlaying
        {
            get { return !double.IsNaN(playedAt) && (loop || Host.now - playedAt < clip.length); }
        }

        public void Play()
        {
            playedAt = Host.now;
            Debug.Log("[Audio] play " + clip.name);
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Debug.Log("[Audio] stop " + clip.name);
            }
            playedAt = double.NaN;
        }
    }

    /// <summary>
    /// Loads the files under Resources/ in the program's folder.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            return typeof(T) == typeof(AudioClip) && File.Exists(file) ? new AudioClip(Path.GetFileName(path), File.ReadAllBytes(file)) as T : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string loading, active = "";

        /// <summary>
        /// At the end of this frame destroys every object not kept with DontDestroyOnLoad.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            loading = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        internal static void finishLoad()
        {
            if (loading == null)
            {
                return;
            }
            foreach (var obj in Host.objects.ToArray())
            {
                if (!obj.keepOnLoad)
                {
                    obj.destroy();
                }
            }
            active = loading;
            loading = null;
        }
    }
}
