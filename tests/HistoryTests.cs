/*
 * Exercises the undo history end to end through the MakerTest helpers. Each test edits the maker
 * by clicking controls or pressing key chords one frame at a time. It then reads the character
 * data back after Ctrl+Z, Ctrl+Y, Ctrl+S and Ctrl+L. Plug-in settings are static and shared by
 * every test, so a test that changes one restores it in a finally block.
 */
using System.IO;
using AIChara;
using CharaCustom;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

namespace MakerBuffering.Tests
{
    public class HistoryTests : MakerTest
    {
        [Fact]
        public void J4_The_keys_fire_on_the_main_key_with_exactly_their_modifiers()
        {
            OpenMaker();
            ToggleFutanari();
            // IgnoreLeftRight defaults to true, so right Control counts as the bound left Control:
            // this undoes the toggle and the flag turns false.
            Keys(RightControl, Z);
            Assert.False(Futanari);
            // The extra Shift makes the chord differ from the binding, so the redo does not fire.
            Keys(LeftControl, LeftShift, Y);
            Assert.False(Futanari);
            // The main key going down while the modifier is held fires; the other way round does not.
            Keyboard.Press(LeftControl);
            PlayerLoop.Step();
            Keys(Y);
            Keyboard.Release(LeftControl);
            Assert.True(Futanari);
            // Here Z goes down first and Control arrives later, so no undo fires and the flag
            // keeps the true from the redo above.
            Keyboard.Press(Z);
            PlayerLoop.Step();
            Keys(LeftControl);
            Keyboard.Release(Z);
            Assert.True(Futanari);

            // With IgnoreLeftRight off, only the exact left Control matches: right Control with Z
            // leaves the flag true, and left Control with Z undoes it.
            MakerBufferingPlugin.IgnoreLeftRight.Value = false;
            try
            {
                Keys(RightControl, Z);
                Assert.True(Futanari);
                Keys(LeftControl, Z);
                Assert.False(Futanari);
            }
            finally
            {
                MakerBufferingPlugin.IgnoreLeftRight.Value = true;
            }
        }

        [Fact]
        public void J5_Turning_buffering_off_stops_keys_and_recording_and_clears_the_history()
        {
            OpenMaker();
            ToggleFutanari();
            // While disabled, Ctrl+S saves nothing, and the click still flips the flag to false
            // without recording it.
            MakerBufferingPlugin.Enabled.Value = false;
            try
            {
                Keys(LeftControl, S);
                Click(CvsB_SubmenuEx.Instance.tglFutanari);
                Assert.False(Futanari);
            }
            finally
            {
                MakerBufferingPlugin.Enabled.Value = true;
            }
            // Nothing of before or while it was off is left, and nothing was saved.
            Undo();
            // Ctrl+L finds no quick save, and the Undo before it changed nothing, so the earlier
            // toggle entry is gone.
            Keys(LeftControl, L);
            Assert.False(Futanari);
            // Recording resumes: this click sets true and the Undo takes it back to false.
            Click(CvsB_SubmenuEx.Instance.tglFutanari);
            Undo();
            Assert.False(Futanari);
        }

        [Fact]
        public void J6_The_history_cursor()
        {
            OpenMaker();
            Undo();
            ToggleFutanari();
            Click(CvsB_SubmenuEx.Instance.tglFutanari);
            // Three undos against two entries give true, then false, then no change.
            Undo();
            Undo();
            Undo();
            Assert.False(Futanari);
            // Undo recorded nothing, so both steps are there to redo, and no more.
            Redo();
            Redo();
            Redo();
            Assert.False(Futanari);
            Undo();
            Assert.True(Futanari);
            // A new edit after an undo drops the entry that could have been redone.
            Click(CvsB_SubmenuEx.Instance.tglFutanari);
            // The click set false and this Redo finds nothing. The two undos then step back to
            // true and false.
            Redo();
            Assert.False(Futanari);
            Undo();
            Assert.True(Futanari);
            Undo();
            Assert.False(Futanari);
        }

        [Fact]
        public void J7_Quick_load_brings_back_the_quick_save_and_can_be_undone()
        {
            OpenMaker();
            ToggleFutanari();
            // Before any save, a load does nothing: not even a history entry.
            Keys(LeftControl, L);
            Undo();
            Assert.False(Futanari);
            Redo();
            // The quick save holds the flag true and moleId 0.
            Keys(LeftControl, S);
            Click(CvsB_SubmenuEx.Instance.tglFutanari);
            // moleId is written straight into the data with no control involved, yet the load
            // brings back 0 and its Undo returns 2.
            maker.chaCtrl.chaFile.custom.face.moleId = 2;
            Keys(LeftControl, L);
            Assert.True(Futanari);
            Assert.Equal(0, maker.chaCtrl.chaFile.custom.face.moleId);
            Undo();
            Assert.False(Futanari);
            Assert.Equal(2, maker.chaCtrl.chaFile.custom.face.moleId);
            Redo();
            Assert.True(Futanari);
        }

        [Fact]
        public void J8_Loading_a_card_clears_the_history()
        {
            var path = Path.GetTempFileName();
            try
            {
                var card = new ChaFileControl();
                card.parameter.fullname = "Card";
                card.parameter.futanari = true;
                using (var st = File.Create(path))
                    card.SaveFile(st, false, 0);
                OpenMaker();
                ToggleFutanari();
                maker.chaCtrl.chaFile.LoadFileLimited(path, 1, true, true, true, true, true);
                Assert.Equal("Card", maker.chaCtrl.chaFile.parameter.fullname);
                // The card also has the flag set, so an undo still holding the toggle entry would
                // make it false. True shows the history was cleared.
                Undo();
                Assert.True(Futanari);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void J9_Fusion_is_recorded_as_one_step()
        {
            OpenMaker();
            int head = maker.chaCtrl.chaFile.custom.face.headId;
            ToggleFutanari();
            Open(5);
            Click(Singleton<CvsO_SubmenuEx>.Instance.btnFusion);
            var fusion = Singleton<CvsO_Fusion>.Instance;
            Click(fusion.btnFusion);
            int fused = maker.chaCtrl.chaFile.custom.face.headId;
            Assert.NotEqual(head, fused);
            // Inside fusion, recording and the keys pause.
            Undo();
            Assert.True(Futanari);
            Click(fusion.btnExit);
            // After exit, one Undo returns headId to its value before fusion, so the whole fusion
            // is one entry.
            Undo();
            Assert.Equal(head, maker.chaCtrl.chaFile.custom.face.headId);
            Redo();
            Assert.Equal(fused, maker.chaCtrl.chaFile.custom.face.headId);
        }

        [Fact]
        public void J10_Undo_goes_back_to_the_menu_screen_and_tab_of_the_edit()
        {
            var mainMenu = OpenMaker().customCtrl.cvsA_Slot.mainMenu;
            var eyes = Singleton<CvsF_EyeLR>.Instance;
            Open(0, 3);
            Click(eyes.tglTab[1]);
            Click(maker.tglEyesSameSetting);
            Open(1, 2);
            Undo();
            // Undo reopens menu 0 and shows the eyes screen (CanvasGroup alpha 1) on tab 1, as it
            // was at the edit, although menu 1 was open.
            Assert.True(mainMenu.items[0].tglItem.isOn);
            Assert.Equal(1f, eyes.GetComponent<CanvasGroup>().alpha);
            Assert.True(eyes.tglTab[1].isOn);
            Assert.True(maker.chaCtrl.chaFile.status.eyesSameSetting);

            var slot = maker.customCtrl.cvsA_Slot;
            Open(4, 2);
            var selectMenu = GameObject.Find("CharaCustom/CustomControl/CanvasSub/SettingWindow/WinAccessory/A_Slot/SelectMenu").transform;
            Click(selectMenu.GetChild(1).GetComponent<UnityEngine.UI.Toggle>());
            Click(slot.tglNoShake);
            Open(4, 5);
            Click(selectMenu.GetChild(0).GetComponent<UnityEngine.UI.Toggle>());
            Open(0, 0);
            Undo();
            // The undo of noShake on slot 2 reopens menu 4 and that slot, with child 1 of its
            // select menu on again.
            Assert.True(mainMenu.items[4].tglItem.isOn);
            Assert.Equal(1f, slot.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(2, slot.SNo);
            Assert.True(selectMenu.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.False(maker.chaCtrl.nowCoordinate.accessory.parts[2].noShake);

            // A slot that the accessory-slot plug-in added: its button sits under CategoryTop.
            var categoryTop = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop").transform;
            Click(categoryTop.Find("AddButtons/AddOne").GetComponent<UI_ButtonEx>());
            Click(categoryTop.Find("AddSlot20").GetComponent<UI_ButtonEx>());
            Click(slot.tglNoShake);
            Open(4, 3);
            Undo();
            // Undo returns the window to slot 20, reached by the AddSlot20 button, and clears its
            // noShake.
            Assert.Equal(20, slot.SNo);
            Assert.False(maker.chaCtrl.GetNowAccessory(20).noShake);
        }
    }
}
