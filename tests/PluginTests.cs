/*
 * Checks what loading the plug-in sets up. The instance the chainloader registered is the
 * component on its manager object, and Enabled and IgnoreLeftRight start true. Each of the four
 * key bindings is Left Control plus its letter.
 */
using System.Linq;
using BepInEx.Bootstrap;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace MakerBuffering.Tests
{
    public class PluginTests : MakerTest
    {
        [Fact]
        public void J1_Load_binds_the_settings_and_patches_the_maker()
        {
            Assert.Same(Chainloader.PluginInfos[MakerBufferingPlugin.GUID].Instance, Chainloader.ManagerObject.GetComponent<MakerBufferingPlugin>());
            Assert.True(MakerBufferingPlugin.Enabled.Value);
            Assert.True(MakerBufferingPlugin.IgnoreLeftRight.Value);
            foreach (var (entry, key) in new[] { (MakerBufferingPlugin.KeyUndo, KeyCode.Z), (MakerBufferingPlugin.KeyRedo, KeyCode.Y), (MakerBufferingPlugin.KeySave, KeyCode.S), (MakerBufferingPlugin.KeyLoad, KeyCode.L) })
            {
                Assert.Equal(key, entry.Value.MainKey);
                Assert.Equal(new[] { KeyCode.LeftControl }, entry.Value.Modifiers);
            }
            // Only patches owned by the plug-in's GUID count. Sorting makes order irrelevant, and
            // any extra or missing method fails the equality.
            var patched = Harmony.GetAllPatchedMethods().Where(m => Harmony.GetPatchInfo(m).Owners.Contains(MakerBufferingPlugin.GUID)).Select(m => m.DeclaringType.FullName + "." + m.Name);
            Assert.Equal(new[] { "CharaCustom.CharaCustom.OnDestroy", "CharaCustom.CustomControl.Initialize" }, patched.OrderBy(x => x));
        }
    }
}
