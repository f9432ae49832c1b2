// Stand-in for the members of HarmonyX (the Harmony that BepInEx ships) that Lib.Harmony lacks,
// handing on to Lib.Harmony.
using System;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        extension(Harmony harmony)
        {
            /// <summary>Makes an instance with the id and applies the [HarmonyPatch] methods of one class.</summary>
            public static Harmony CreateAndPatchAll(Type type, string harmonyInstanceId = null)
            {
                var instance = new Harmony(harmonyInstanceId ?? $"harmony-auto-{Guid.NewGuid()}");
                instance.PatchAll(type);
                return instance;
            }

            /// <summary>Applies the [HarmonyPatch] methods of one class.</summary>
            public void PatchAll(Type type) => harmony.CreateClassProcessor(type).Patch();

            /// <summary>Removes every patch made under this instance's id.</summary>
            public void UnpatchSelf() => harmony.UnpatchAll(harmony.Id);
        }
    }
}
