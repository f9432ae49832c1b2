/*
 * Checks that preset buttons and reset-all buttons are each recorded as one undo step. Each test
 * opens a screen and applies the preset or reset, then reads the new values from the character
 * file. It then undoes and compares with what was read or set before. Some tests also check that
 * undo refreshes the screen's control, not only the data.
 */
using System.Linq;
using CharaCustom;
using KK_Plugins.MaterialEditor;
using UnityEngine;
using Xunit;

namespace MakerBuffering.Tests
{
    public class PresetTests : MakerTest
    {
        /// <summary>
        /// Evaluated on each use, so it follows the maker that OpenMaker last assigned.
        /// </summary>
        private AIChara.ChaFileControl File => maker.chaCtrl.chaFile;

        [Fact]
        public void J21_A_skin_colour_preset_is_a_step()
        {
            OpenMaker();
            var before = File.custom.body.skinColor;
            Open(1, 0);
            var preset = Singleton<CvsB_Skin>.Instance.hcPreset.items[2];
            Click(preset.button);
            Assert.Equal(preset.color, File.custom.body.skinColor);
            Undo();
            Assert.Equal(before, File.custom.body.skinColor);
            Redo();
            Assert.Equal(preset.color, File.custom.body.skinColor);
        }

        [Fact]
        public void J22_A_hair_colour_preset_is_a_step()
        {
            OpenMaker();
            var parts = File.custom.hair.parts[1];
            // Base colour and smoothness are taken as a pair, because the preset sets both and one
            // Undo must restore both.
            var before = (parts.baseColor, parts.smoothness);
            Open(2, 1);
            var preset = SscInfo.cvsH_Hair.hcPreset.items[1];
            Click(preset.button);
            Assert.Equal((preset.info.baseColor, preset.info.smoothness), (parts.baseColor, parts.smoothness));
            Undo();
            Assert.Equal(before, (parts.baseColor, parts.smoothness));
        }

        [Fact]
        public void J23_The_hair_bundle_reset_all_is_a_step()
        {
            OpenMaker();
            Open(2, 0);
            var hair = SscInfo.cvsH_Hair;
            // A hair type is picked and bundle 1's z rotation set to 0.4, so the reset has a
            // non-zero value to clear.
            hair.sscHairType.OnValueChange(hair.sscHairType.scrollerDatas[1], true);
            hair.lstHairBundleSet[1].ssRot[2].SetSliderValue(0.4f);
            PlayerLoop.Step();
            Click(hair.btnCorrectAllReset);
            var bundle = File.custom.hair.parts[0].dictBundle[1];
            Assert.Equal(0f, bundle.rotRate.z);
            Undo();
            Assert.Equal(0.4f, bundle.rotRate.z);
            // Undo moves the slider back to 0.4 too, not only the data.
            Assert.Equal(0.4f, hair.lstHairBundleSet[1].ssRot[2].slider.value);
        }

        [Fact]
        public void J24_The_clothes_colour_reset_all_is_a_step()
        {
            OpenMaker();
            Open(3, 2);
            var clothes = SscInfo.cvsC_Clothes;
            Click(clothes.ccsColorSet[1].colorSet.button);
            // With colour set 1 opened, red goes to colour 1 of clothes part 2.
            maker.customColorCtrl.sampleColor.UpdatePresetsColor(new Color(1f, 0f, 0f));
            Click(clothes.btnColorAllReset);
            Assert.Equal(Color.white, maker.chaCtrl.nowCoordinate.clothes.parts[2].colorInfo[1].baseColor);
            // Reset all made it white. Undo brings back red both in the data and on the set's
            // swatch image.
            Undo();
            Assert.Equal(new Color(1f, 0f, 0f), maker.chaCtrl.nowCoordinate.clothes.parts[2].colorInfo[1].baseColor);
            Assert.Equal(new Color(1f, 0f, 0f), clothes.ccsColorSet[1].colorSet.image.color);
        }

        [Fact]
        public void J25_Face_preset_with_the_material_data_and_mole_and_paint_layouts_are_steps()
        {
            OpenMaker();
            var material = MaterialEditorPlugin.GetCharaController(maker.chaCtrl);
            material.SetMaterialFloatProperty("Face", "_Gloss", 0.3f);
            var face = SscInfo.cvsF_FaceType;
            face.pscFacePreset.OnClick(face.pscFacePreset.scrollerDatas[2]);
            PlayerLoop.Step();
            // The face preset gives shapeValueFace[0] 0.6, compared to four decimal places. The
            // gloss changes to 0.9 only afterwards.
            Assert.Equal(0.6f, File.custom.face.shapeValueFace[0], 4);
            material.SetMaterialFloatProperty("Face", "_Gloss", 0.9f);

            var mole = SscInfo.cvsF_Mole;
            // The mole and paint layout clicks share one frame, yet they are separate steps: the
            // first Undo restores only the paint layout, the second the mole layout.
            mole.pscMoleLayout.OnClick(mole.pscMoleLayout.scrollerDatas[0]);
            var paint = SscInfo.cvsF_MakeupPaint;
            paint.pscPaintLayout.OnClick(paint.pscPaintLayout.scrollerDatas[2]);
            PlayerLoop.Step();
            Assert.True(new Vector4(0.2f, 0.3f, 0.4f, 0.6f) == File.custom.face.moleLayout);
            Assert.True(new Vector4(0.6f, 0.5f, 0.4f, 0.2f) == File.custom.face.paintLayout);

            Undo();
            Assert.True(new Vector4(0.5f, 0.5f, 0.5f, 0.5f) == File.custom.face.paintLayout);
            Undo();
            Assert.True(new Vector4(0.5f, 0.5f, 0.5f, 0.5f) == File.custom.face.moleLayout);
            // The third Undo reverts the face preset, along with the gloss of 0.3 set before it.
            Undo();
            Assert.Equal(0f, File.custom.face.shapeValueFace[0]);
            Assert.Equal(0.3f, material.GetMaterialFloatProperty("Face", "_Gloss"));
        }
    }
}
