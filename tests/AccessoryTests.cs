/*
 * Drives the character maker's accessory controls with clicks, then checks what the current
 * accessory parts hold after each Undo and Redo, so each test pins down how many steps an edit
 * makes. Tests that need an added slot first press AddOne, which yields slot 20. Slots below 20
 * are opened with Open(4, slot) and added slots through their AddSlot button. Each slot in Slots
 * is edited in turn within the same maker. The outfit test writes a coordinate file to a temp path
 * and loads it through the clothes-load panel.
 */
using System.IO;
using AIChara;
using CharaCustom;
using MakerBuffering.Buffers;
using MoreAccessoriesAI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MakerBuffering.Tests
{
    /// <summary>Each accessory edit on a slot of the game's and on one the accessory-slot plug-in added.</summary>
    public class AccessoryTests : MakerTest
    {
        /// <summary>
        /// Slot 0 stands for the game's own slots and slot 20 for the first one AddOne adds;
        /// OpenSlot treats 20 as the boundary between the two.
        /// </summary>
        private static readonly int[] Slots = { 0, 20 };

        private CvsA_Slot Slot => maker.customCtrl.cvsA_Slot;

        private ChaFileAccessory.PartsInfo Parts(int slot) => maker.chaCtrl.GetNowAccessory(slot);

        private static Transform CategoryTop => GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop").transform;

        /// <summary>Opens the maker with one slot added by the accessory-slot plug-in.</summary>
        private void OpenMakerWithAddedSlot()
        {
            OpenMaker();
            Open(4);
            Click(CategoryTop.Find("AddButtons/AddOne").GetComponent<UI_ButtonEx>());
        }

        /// <summary>
        /// Opens the slot, then picks the accessory type at index type; the AddSlot20 button is
        /// only there after OpenMakerWithAddedSlot.
        /// </summary>
        private void OpenSlot(int slot, int type)
        {
            if (slot < 20)
                Open(4, slot);
            else
                Click(CategoryTop.Find("AddSlot" + slot).GetComponent<UI_ButtonEx>());
            Click(Slot.tglType[type]);
        }

        [Fact]
        public void J26_An_accessory_type_toggle_is_a_step()
        {
            OpenMakerWithAddedSlot();
            foreach (int slot in Slots)
            {
                OpenSlot(slot, 2);
                Assert.Equal(CvsA_Slot.Types[2], Parts(slot).type);
                Undo();
                Assert.Equal(ChaControl.AccessoryNone, Parts(slot).type);
                Redo();
                Assert.Equal(CvsA_Slot.Types[2], Parts(slot).type);
                Assert.True(maker.chaCtrl.IsAccessory(slot));
            }
        }

        [Fact]
        public void J27_The_accessory_buttons_are_steps()
        {
            OpenMakerWithAddedSlot();
            var red = new Color(1f, 0f, 0f);
            foreach (int slot in Slots)
            {
                OpenSlot(slot, 2);
                Click(Slot.csColor.button);
                maker.customColorCtrl.sampleColor.UpdatePresetsColor(red);
                Click(Slot.btnDefaultColor);
                Assert.Equal(Color.white, Parts(slot).colorInfo[0].color);
                Click(Slot.tglParent[1]);
                Click(Slot.btnDefaultParent);
                Assert.Equal("N_Head", Parts(slot).parentKey);
                var correct = Slot.acCorrect[0];
                Click(correct.btnPos[1]);
                Click(correct.btnRot[5]);
                Click(correct.btnAllReset);
                Assert.Equal(Vector3.zero, Parts(slot).addMove[0, 1]);
                // The six Undo calls walk back in reverse: the reset, the rotation button (its
                // field shows 0 again), the position button, the default parent, the parent
                // toggle, and then the default colour, which leaves the red preset.
                Undo();
                Assert.Equal(0.1f, Parts(slot).addMove[0, 1].z, 4);
                Undo();
                Assert.Equal("0", correct.inpRot[2].text);
                Assert.Equal(0.1f, Parts(slot).addMove[0, 0].x, 4);
                Undo();
                Assert.Equal(0f, Parts(slot).addMove[0, 0].x);
                Undo();
                Assert.Equal("N_Hand_L", Parts(slot).parentKey);
                Undo();
                Undo();
                Assert.Equal(red, Parts(slot).colorInfo[0].color);

                // One Undo after the hair-colour button brings back red, so the colour before that
                // press was still red despite the type change.
                Click(Slot.tglType[1]);
                Click(Slot.btnGetHairColor[0]);
                Assert.Equal(maker.chaCtrl.chaFile.custom.hair.parts[0].baseColor, Parts(slot).colorInfo[0].color);
                Undo();
                Assert.Equal(red, Parts(slot).colorInfo[0].color);
            }
        }

        [Fact]
        public void J28_An_accessory_copy_is_one_step()
        {
            OpenMakerWithAddedSlot();
            OpenSlot(1, 2);
            // Sets slot 1's second correction x to 0.1; the copies below carry it over and
            // btnRevLR02 mirrors it to -0.1.
            Click(Slot.acCorrect[1].btnPos[1]);
            Open(4, 20);
            var copy = CvsA_Copy.Instance;
            copy.selSrc = 1;
            foreach (int slot in new[] { 2, 20 })
            {
                // Each destination takes two steps, the copy and the mirror, so two Undo calls
                // leave it with no accessory.
                copy.selDst = slot;
                Click(copy.btnCopy);
                Assert.Equal(CvsA_Slot.Types[2], Parts(slot).type);
                Click(copy.btnRevLR02);
                Assert.Equal(-0.1f, Parts(slot).addMove[1, 0].x, 4);
                Undo();
                Assert.Equal(0.1f, Parts(slot).addMove[1, 0].x, 4);
                Undo();
                Assert.Equal(ChaControl.AccessoryNone, Parts(slot).type);
                Redo();
                Assert.Equal(CvsA_Slot.Types[2], Parts(slot).type);
            }
        }

        [Fact]
        public void J29_Added_slots_are_removed_by_undo_and_added_again_by_redo()
        {
            OpenMakerWithAddedSlot();
            var parts = ((MoreAccessories)BepInEx.Bootstrap.Chainloader.PluginInfos[MoreAccessories.GUID].Instance).GetAdditionalDataByCharacter(maker.chaCtrl.chaFile).parts;
            Click(CategoryTop.Find("AddButtons/AddTen").GetComponent<UI_ButtonEx>());
            // One slot comes from AddOne and ten from AddTen; counting from 20, the last one added
            // is slot 30.
            Assert.Equal(11, parts.Count);
            Assert.NotNull(CategoryTop.Find("AddSlot30"));
            // The AddTen press is undone as one step, and then the AddOne press.
            Undo();
            Assert.Single(parts);
            Assert.Null(CategoryTop.Find("AddSlot30"));
            Undo();
            Assert.Empty(parts);
            Redo();
            Redo();
            Assert.Equal(11, parts.Count);
        }

        [Fact]
        public void J30_An_outfit_load_is_one_step()
        {
            OpenMaker();
            var outfit = new ChaFileCoordinate();
            outfit.clothes.parts[0].id = 2;
            outfit.accessory.parts[3].type = CvsA_Slot.Types[3];
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, CoordinateBuffer.GetBytes(outfit));
                Open(3, 8);
                var load = Singleton<CvsC_ClothesLoad>.Instance;
                load.path = path;
                Click(load.btnLoad);
                Assert.Equal(2, maker.chaCtrl.nowCoordinate.clothes.parts[0].id);
                Assert.True(maker.chaCtrl.IsAccessory(3));
                // One Undo reverts both the clothes and the accessory from the file; after Redo
                // the result is read from chaFile.coordinate instead of nowCoordinate.
                Undo();
                Assert.Equal(0, maker.chaCtrl.nowCoordinate.clothes.parts[0].id);
                Assert.False(maker.chaCtrl.IsAccessory(3));
                Redo();
                Assert.Equal(2, maker.chaCtrl.chaFile.coordinate.clothes.parts[0].id);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
