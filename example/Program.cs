// The host's part and no more: BepInEx's chainloader loads the plug-in and the maker API, frames
// run, the game opens its character maker, frames run until the plug-in has hooked it, and the
// maker closes.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Bootstrap;
using BepInEx.Logging;
using CharaCustom;
using HarmonyLib;
using UnityEngine;

ManualLogSource.LogEvent += Console.WriteLine;
Chainloader.LoadPlugins(Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "MakerBuffering.dll")));
Chainloader.LoadPlugins(typeof(KKAPI.KoikatuAPI).Assembly);
PlayerLoop.Step();

string[] Hooks() => Harmony.GetAllPatchedMethods()
    .Where(m => Harmony.GetPatchInfo(m).Owners.Contains("SolmeRix.MakerBuffering.MakerHook"))
    .Select(m => $"{m.DeclaringType.FullName}.{m.Name}").OrderBy(x => x).ToArray();

Console.WriteLine("Opening the maker");
MakerScene.Open(1);
int frames = 0;
while (Hooks().Length == 0 && frames < 100)
{
    PlayerLoop.Step();
    frames++;
}
Console.WriteLine($"The maker is hooked after {frames} frames; patched methods:");
foreach (var hook in Hooks())
    Console.WriteLine("  " + hook);

Console.WriteLine("Closing the maker");
MakerScene.Close();
PlayerLoop.Step();
Console.WriteLine($"Patched methods left: {Hooks().Length}");
return Hooks().Length == 0 && frames < 100 ? 0 : 1;
