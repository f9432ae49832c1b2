// Stand-in for the maker API plug-in (marco.kkapi): it tells when the maker has loaded.
// MakerAPI.InsideAndLoaded turns true a few frames after the maker opens, once it has loaded,
// and false when it closes.
using BepInEx;
using CharaCustom;
using UnityEngine;

namespace KKAPI
{
    [BepInPlugin(GUID, "Modding API", "1.0.0")]
    public class KoikatuAPI : BaseUnityPlugin
    {
        public const string GUID = "marco.kkapi";

        /// <summary>How many frames the maker takes to load after it opens.</summary>
        public const int LoadFrames = 3;

        private void Update() => Maker.MakerAPI.Update();
    }
}

namespace KKAPI.Maker
{
    public static class MakerAPI
    {
        private static int loadedFrame = -1;

        public static bool InsideMaker => loadedFrame >= 0;

        public static bool InsideAndLoaded => InsideMaker && PlayerLoop.frameCount >= loadedFrame;

        internal static void Update()
        {
            bool inside = Singleton<CustomBase>.Instance;
            if (inside && loadedFrame < 0)
                loadedFrame = PlayerLoop.frameCount + KoikatuAPI.LoadFrames;
            else if (!inside)
                loadedFrame = -1;
        }
    }
}
