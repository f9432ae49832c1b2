using System;
using System.Linq;
using BepInEx.Bootstrap;
using CharaCustom;
using HarmonyLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MakerBuffering.Tests
{
    /// <summary>
    /// The host's part: the chainloader stand-in loads the plug-in once per run; each test opens
    /// the maker, works its controls as a user does, one frame at a time, and closes it.
    /// </summary>
    public abstract class MakerTest : IDisposable
    {
        static MakerTest()
        {
            Chainloader.LoadPlugin(typeof(MakerBufferingPlugin));
            // The plug-in's helpers look up the other plug-ins once, as after BepInEx has loaded them all.
            Chainloader.LoadPlugin(typeof(KK_Plugins.MaterialEditor.MaterialEditorPlugin));
            Chainloader.LoadPlugin(typeof(MoreAccessoriesAI.MoreAccessories));
            PlayerLoop.Step();
        }

        protected CustomBase maker;

        /// <summary>Opens the maker and runs frames until the plug-in has hooked it.</summary>
        protected CustomBase OpenMaker(byte sex = 1, AIChara.ChaFileControl file = null)
        {
            maker = MakerScene.Open(sex, file);
            for (int i = 0; i < 10 && !Hooked(); i++)
                PlayerLoop.Step();
            Assert.True(Hooked());
            return maker;
        }

        /// <summary>Whether any method carries a patch of MakerHook.</summary>
        protected static bool Hooked()
            => Harmony.GetAllPatchedMethods().Any(m => Harmony.GetPatchInfo(m).Owners.Contains("SolmeRix.MakerBuffering.MakerHook"));

        public virtual void Dispose()
        {
            MakerScene.Close();
            PlayerLoop.Step();
        }

        protected static readonly PointerEventData Left = new PointerEventData(null) { button = PointerEventData.InputButton.Left };

        protected static void Click(Toggle toggle)
        {
            toggle.OnPointerClick(Left);
            PlayerLoop.Step();
        }

        protected static void Click(Button button)
        {
            button.OnPointerClick(Left);
            PlayerLoop.Step();
        }

        /// <summary>Presses the keys together on one frame, then releases them.</summary>
        protected static void Keys(params KeyCode[] keys)
        {
            Keyboard.Press(keys);
            PlayerLoop.Step();
            Keyboard.Release(keys);
            PlayerLoop.Step();
        }

        protected static void Undo() => Keys(KeyCode.LeftControl, KeyCode.Z);

        protected static void Redo() => Keys(KeyCode.LeftControl, KeyCode.Y);

        /// <summary>Opens a main menu and one of its sub-menu screens.</summary>
        protected void Open(int menu, int item = -1)
        {
            Click(maker.customCtrl.cvsA_Slot.mainMenu.items[menu].tglItem);
            if (item >= 0)
                Click(SubMenus()[menu].items[item].btnItem);
        }

        protected bool Futanari => maker.chaCtrl.chaFile.parameter.futanari;

        /// <summary>Opens the body menu and clicks its futanari toggle.</summary>
        protected void ToggleFutanari()
        {
            Open(1);
            Click(CvsB_SubmenuEx.Instance.tglFutanari);
        }

        protected static CvsSelectWindow[] SubMenus() => GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu").GetComponentsInChildren<CvsSelectWindow>();
    }
}
