/*
 * Checks that picks in the maker's scroll lists become undo steps. Pick hands an item to a list's
 * OnValueChange as a user choice, then steps one frame so the pick can be recorded. Shown makes
 * the list's screen reread the character and returns the selected id. Every assertion therefore
 * compares what the list displays after undo and redo. The SscInfo tables give each list's
 * controller and screen by the same index.
 */
using System.Linq;
using AIChara;
using CharaCustom;
using UnityEngine;
using Xunit;

namespace MakerBuffering.Tests
{
    public class ListTests : MakerTest
    {
        /// <summary>The id that the list shows once its screen has read the character again.</summary>
        private static int Shown(int list)
        {
            SscInfo.cvs[list].UpdateCustomUI();
            return SscInfo.ssc[list].selectInfo.info.id;
        }

        private static void Pick(CustomSelectScrollController ssc, int id)
        {
            // First throws if the list holds no item with that id.
            ssc.OnValueChange(ssc.scrollerDatas.First(x => x.info.id == id), true);
            PlayerLoop.Step();
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void J11_Every_list_pick_is_undone_and_redone(byte sex)
        {
            OpenMaker(sex);
            // Runs over indexes 1 to Length - 2, for both sexes. Each pick takes the first item
            // whose id differs from the shown one, so it is always a real change.
            for (int list = 1; list < SscInfo.Length - 1; list++)
            {
                var ssc = SscInfo.ssc[list];
                int before = Shown(list);
                int picked = ssc.scrollerDatas.First(x => x.info.id != before).info.id;
                Pick(ssc, picked);
                Assert.Equal(picked, Shown(list));
                Undo();
                Assert.Equal(before, Shown(list));
                Redo();
                Assert.Equal(picked, Shown(list));
            }
        }

        [Fact]
        public void J11_Picking_the_same_item_records_nothing_and_a_cleared_list_records_from_the_kept_one()
        {
            OpenMaker();
            const int mole = (int)SSC.F_Mole;
            var ssc = SscInfo.ssc[mole];
            Pick(ssc, 1);
            // Picking id 1 again records nothing, so one Undo returns the list to 0.
            Pick(ssc, 1);
            Undo();
            Assert.Equal(0, Shown(mole));

            Pick(ssc, 2);
            ssc.SelectInfoClear();
            // After SelectInfoClear, this pick is recorded as a change from 2, the id the list
            // kept, so Undo shows 2 again.
            Pick(ssc, 1);
            Undo();
            Assert.Equal(2, Shown(mole));
        }

        [Fact]
        public void J12_A_face_type_pick_is_undone_with_its_skin_and_material_data()
        {
            var face = OpenMaker().chaCtrl.chaFile.custom.face;
            var material = KK_Plugins.MaterialEditor.MaterialEditorPlugin.GetCharaController(maker.chaCtrl);
            material.SetMaterialFloatProperty("Face", "_Gloss", 0.3f);
            Pick(SscInfo.cvsF_FaceType.sscSkinType, 2);
            // The skin pick is a step of its own. The face-type pick then sets headId 1 and skinId
            // 10.
            Pick(SscInfo.cvsF_FaceType.sscFaceType, 1);
            Assert.Equal((1, 10), (face.headId, face.skinId));
            material.SetMaterialFloatProperty("Face", "_Gloss", 0.9f);
            // One Undo restores the ids from just before the face-type pick, (0, 2), and the gloss
            // of 0.3 set before it, dropping the later 0.9.
            Undo();
            Assert.Equal((0, 2), (face.headId, face.skinId));
            Assert.Equal(0.3f, material.GetMaterialFloatProperty("Face", "_Gloss"));
            Redo();
            Assert.Equal((1, 10), (face.headId, face.skinId));
        }

        private static ChaFileControl HeadAccessory()
        {
            var file = new ChaFileControl();
            file.coordinate.accessory.parts[0].type = (int)ChaListDefine.CategoryNo.ao_head;
            return file;
        }

        [Fact]
        public void J13_An_accessory_pick_is_undone()
        {
            var parts = OpenMaker(1, HeadAccessory()).chaCtrl.nowCoordinate.accessory.parts;
            Open(4, 0);
            Pick(maker.customCtrl.cvsA_Slot.sscAcs, 2);
            Assert.Equal(2, parts[0].id);
            Undo();
            Assert.Equal(0, maker.chaCtrl.nowCoordinate.accessory.parts[0].id);
            Redo();
            Assert.Equal(2, maker.chaCtrl.nowCoordinate.accessory.parts[0].id);
        }

        [Fact]
        public void J31_An_entry_whose_list_was_destroyed_does_nothing()
        {
            OpenMaker(1, HeadAccessory());
            Open(4, 0);
            Pick(maker.customCtrl.cvsA_Slot.sscAcs, 2);
            // The next slot holds another type: showing it replaces the list.
            Open(4, 1);
            // The pick's entry belongs to the replaced list, so Undo and Redo leave id 2 in place.
            Undo();
            Assert.Equal(2, maker.chaCtrl.nowCoordinate.accessory.parts[0].id);
            Redo();
            Assert.Equal(2, maker.chaCtrl.nowCoordinate.accessory.parts[0].id);
        }
    }
}
