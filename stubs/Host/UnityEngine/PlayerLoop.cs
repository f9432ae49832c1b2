// Stand-in for the engine's player loop: the frame step that tests and the example call. Each
// step reads the keyboard, calls Start once before the first Update, Update on every active
// MonoBehaviour, resumes coroutines that yielded null, then those waiting for the end of frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static int frameCount { get; private set; }

        internal static void Add(MonoBehaviour mb) => behaviours.Add(mb);

        internal static void RefreshActive(GameObject go)
        {
            foreach (var x in go.SelfAndDescendants().ToArray())
                x.OnActiveChanged();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        private static void Frame()
        {
            frameCount++;
            Keyboard.BeginFrame();
            behaviours.RemoveAll(x => x.destroyed);
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    mb.SendMessage("Start");
                }
            }
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled)
                    mb.SendMessage("Update");
            }
            foreach (var c in coroutines.ToArray())
            {
                if (!c.endOfFrame && c.resumeFrame <= frameCount)
                    Resume(c);
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.endOfFrame)
                    Resume(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(x => x.owner == (object)owner);

        private static void Resume(Coroutine c)
        {
            if (!coroutines.Contains(c))
                return;
            // Here a behaviour that is only disabled has its coroutines dropped; Unity keeps them
            // until the behaviour is destroyed or its GameObject is deactivated.
            if (!c.owner.isActiveAndEnabled || !c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            // Any yielded value other than WaitForEndOfFrame resumes on the next frame. A
            // WaitForSeconds, for example, waits one frame here, unlike in Unity.
            c.resumeFrame = frameCount + 1;
        }
    }
}
