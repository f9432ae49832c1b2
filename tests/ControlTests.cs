/*
 * Feeds simulated pointer, wheel and keyboard input into maker controls and checks, through Undo
 * and Redo, how many steps each gesture makes. Each helper calls PlayerLoop.Step after every
 * event, so a drag or a typed entry spans several frames yet must count as one step.
 * OpenWithMakerApiControls builds controls named like those another plug-in makes through the
 * maker API, and the toggle, text, dropdown and slider tests use them beside the game's own
 * controls.
 */
using System.Linq;
using AIChara;
using CharaCustom;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace MakerBuffering.Tests
{
    public class ControlTests : MakerTest
    {
        /// <summary>
        /// With the stub Slider, x is the fraction of the slider's length, so At(0.3f) sets
        /// normalizedValue to 0.3; y matters only for the colour picker area.
        /// </summary>
        private static PointerEventData At(float x, float y = 0f) => new PointerEventData(null) { button = PointerEventData.InputButton.Left, position = new Vector2(x, y) };

        /// <summary>Presses the slider at the first point, drags through the others and lets go.</summary>
        private static void Drag(Slider slider, params float[] xs)
        {
            slider.OnPointerDown(At(xs[0]));
            PlayerLoop.Step();
            foreach (var x in xs.Skip(1))
            {
                slider.OnDrag(At(x));
                PlayerLoop.Step();
            }
            slider.OnPointerUp(At(xs.Last()));
            PlayerLoop.Step();
        }

        /// <summary>
        /// Sends one upward notch, scrollDelta y of 1, to the ObservableScrollTrigger on the
        /// slider, outside any drag.
        /// </summary>
        private static void Wheel(Slider slider)
        {
            ((IScrollHandler)slider.GetComponent<ObservableScrollTrigger>()).OnScroll(new PointerEventData(null) { scrollDelta = new Vector2(0f, 1f) });
            PlayerLoop.Step();
        }

        /// <summary>
        /// Selecting the field lets its Update take input; the text is queued with a trailing
        /// newline, and one step lets Update append the characters and then submit on the newline.
        /// </summary>
        private static void Type(InputField field, string text)
        {
            field.OnSelect(null);
            Keyboard.Type(text + "\n");
            PlayerLoop.Step();
        }

        private ChaFileControl File => maker.chaCtrl.chaFile;

        [Fact]
        public void J14_A_slider_drag_is_one_step()
        {
            var api = OpenWithMakerApiControls();
            Drag(api.slider, 0.1f, 0.3f);
            Undo();
            Assert.Equal(0f, api.slider.value);
            Open(0, 11);
            Drag(Singleton<CvsF_ShapeWhole>.Instance.ssShape[0].slider, 0.2f, 0.4f, 0.6f);
            Assert.Equal(0.6f, File.custom.face.shapeValueFace[0]);
            Undo();
            Assert.Equal(0f, File.custom.face.shapeValueFace[0]);
            Redo();
            Assert.Equal(0.6f, File.custom.face.shapeValueFace[0]);
        }

        [Fact]
        public void J15_Each_wheel_change_is_a_step_and_a_drag_is_counted_once()
        {
            OpenMaker();
            Open(1, 5);
            var slider = Singleton<CvsB_ShapeWhole>.Instance.ssHeight.slider;
            Drag(slider, 0.3f, 0.7f);
            Wheel(slider);
            Wheel(slider);
            // Each wheel notch adds 0.01 here: 0.7 after the drag, then 0.71 and 0.72.
            Assert.Equal(0.72f, File.custom.body.height, 4);
            Undo();
            Assert.Equal(0.71f, File.custom.body.height, 4);
            // The second Undo removes the first notch and the third removes the whole drag, which
            // brings back the starting 0.5.
            Undo();
            Undo();
            Assert.Equal(0.5f, File.custom.body.height, 4);
        }

        [Fact]
        public void J16_A_typed_value_and_the_reset_button_are_slider_steps()
        {
            OpenMaker();
            Open(0, 1);
            var set = Singleton<CvsF_Mole>.Instance.ssMoleX;
            Type(set.input, "70");
            // The field works in percent: "70" becomes 0.7, and the reset button's 0.5 shows as
            // "50".
            Assert.Equal(0.7f, File.custom.face.moleLayout.z, 4);
            Click(set.button);
            Assert.Equal(0.5f, File.custom.face.moleLayout.z, 4);
            Undo();
            Assert.Equal(0.7f, File.custom.face.moleLayout.z, 4);
            Undo();
            Assert.Equal(0.5f, File.custom.face.moleLayout.z, 4);
            Assert.Equal("50", set.input.text);
            Redo();
            Assert.Equal(0.7f, File.custom.face.moleLayout.z, 4);
        }

        [Fact]
        public void J17_Colour_sliders_picker_area_and_presets_are_colour_steps()
        {
            OpenMaker();
            Open(1, 0);
            var skin = File.custom.body.skinColor;
            var ctrl = maker.customColorCtrl;
            Click(Singleton<CvsB_Skin>.Instance.csSkinColor.button);
            Drag(ctrl.cmpPickerSliderI.sliderR, 0.3f, 0.1f);
            Assert.Equal(0.1f, File.custom.body.skinColor.r);
            // The picker area maps x and y to the red and green channels and leaves blue as it
            // was; down, drag and up together make one step.
            ctrl.cmpPickerArea.OnPointerDown(At(0.2f, 0.2f));
            ctrl.cmpPickerArea.OnDrag(At(0.4f, 0.6f));
            ctrl.cmpPickerArea.OnPointerUp(At(0.4f, 0.6f));
            PlayerLoop.Step();
            Assert.Equal(new Color(0.4f, 0.6f, skin.b), File.custom.body.skinColor);
            ctrl.sampleColor.UpdatePresetsColor(new Color(0.1f, 0.2f, 0.3f));
            PlayerLoop.Step();
            // Three steps come back out: the preset, the area gesture and the R slider drag.
            Undo();
            Assert.Equal(new Color(0.4f, 0.6f, skin.b), File.custom.body.skinColor);
            Undo();
            Assert.Equal(0.1f, File.custom.body.skinColor.r);
            Undo();
            Assert.Equal(skin, File.custom.body.skinColor);
        }

        /// <summary>Controls that another plug-in makes through the maker API, before the hooks go in.</summary>
        private (Toggle toggle, Toggle[] grouped, InputField field, Button button, Dropdown dropdown, Slider slider) OpenWithMakerApiControls()
        {
            maker = MakerScene.Open(1);
            var parent = new GameObject("MakerAPIWindow", maker.transform).transform;
            var toggle = new GameObject("Toggle(MakerAPI)", parent).AddComponent<Toggle>();
            var group = new GameObject("Group(MakerAPI)", parent).AddComponent<ToggleGroup>();
            var grouped = new[] { "A", "B" }.Select(n => new GameObject(n, group.transform).AddComponent<Toggle>()).ToArray();
            // A is on and B is off when the hooks go in, which is the state J18 expects after
            // undoing the click on B.
            grouped[0].group = grouped[1].group = group;
            grouped[0].isOn = true;
            var textbox = new GameObject("Textbox(MakerAPI)", parent).AddComponent<LayoutElement>();
            var field = new GameObject("Field", textbox.transform).AddComponent<InputField>();
            var button = new GameObject("Button", textbox.transform).AddComponent<Button>();
            // This click sets the field's text from code, and J19 expects that to be a step of its
            // own.
            button.onClick.AddListener(() => field.text = "Default");
            var dropdown = new GameObject("Dropdown", new GameObject("List(MakerAPI)", parent, typeof(LayoutElement)).transform).AddComponent<Dropdown>();
            dropdown.options = new[] { "A", "B", "C" }.Select(x => new Dropdown.OptionData(x)).ToList();
            var sliderSet = new GameObject("Slider(MakerAPI)", parent).AddComponent<LayoutElement>();
            var slider = new GameObject("Slider", sliderSet.transform).AddComponent<Slider>();
            new GameObject("Field", sliderSet.transform).AddComponent<InputField>();
            new GameObject("Button", sliderSet.transform).AddComponent<Button>();
            // Steps frames until Hooked() reports true, giving up after ten.
            for (int i = 0; i < 10 && !Hooked(); i++)
                PlayerLoop.Step();
            Open(5, 0);
            return (toggle, grouped, field, button, dropdown, slider);
        }

        [Fact]
        public void J18_Plain_and_grouped_toggles_and_the_bundles_of_the_hair_shown()
        {
            var api = OpenWithMakerApiControls();
            Click(api.toggle);
            Click(api.grouped[1]);
            Open(2, 0);
            Click(CvsH_SubmenuEx.Instance.tglShaderType[1]);
            // A hair with two bundles: its bundle controls replace the others.
            SscInfo.cvsH_Hair.sscHairType.OnValueChange(SscInfo.cvsH_Hair.sscHairType.scrollerDatas[1], true);
            Click(SscInfo.cvsH_Hair.lstHairBundleSet[1].tglNoShake);
            Assert.True(File.custom.hair.parts[0].dictBundle[1].noShake);
            Assert.Equal(1, File.custom.hair.shaderType);
            Undo();
            Assert.False(File.custom.hair.parts[0].dictBundle[1].noShake);
            // These two Undo calls take back the hair type change and then the shader toggle.
            Undo();
            Undo();
            Assert.Equal(0, File.custom.hair.shaderType);
            Undo();
            // Clicking B switched two toggles in the group, yet it undoes as one step.
            Assert.True(api.grouped[0].isOn && !api.grouped[1].isOn);
            Undo();
            Assert.False(api.toggle.isOn);
            Redo();
            Assert.True(api.toggle.isOn);
        }

        [Fact]
        public void J19_Typed_names_the_random_button_and_maker_API_text_boxes_are_text_steps()
        {
            var api = OpenWithMakerApiControls();
            var chara = Singleton<CvsO_Chara>.Instance;
            Type(chara.inpName, "Mio");
            Assert.Equal("Mio", File.parameter.fullname);
            Click(chara.btnRandom);
            Assert.Equal("Rin", File.parameter.fullname);
            Type(api.field, "Text");
            Click(api.button);
            Assert.Equal("Default", api.field.text);
            // Undo takes back, in turn, the button's text, the typed "Text", the random name and
            // the typed "Mio".
            Undo();
            Assert.Equal("Text", api.field.text);
            Undo();
            Assert.Equal("", api.field.text);
            Undo();
            Assert.Equal("Mio", File.parameter.fullname);
            Undo();
            Assert.Equal("", File.parameter.fullname);
            Redo();
            Assert.Equal("Mio", File.parameter.fullname);
        }

        [Fact]
        public void J20_Dropdown_picks_are_steps()
        {
            var api = OpenWithMakerApiControls();
            var chara = Singleton<CvsO_Chara>.Instance;
            // Item 4 is the fifth month, so the stored birth month is the item index plus one.
            Click(chara.ddBirthMonth.Show()[4]);
            Assert.Equal(5, File.parameter.birthMonth);
            // The API dropdown pick is not asserted directly; the next Undo has to bring its value
            // back to 0.
            Click(api.dropdown.Show()[2]);
            Undo();
            Assert.Equal(0, api.dropdown.value);
            Undo();
            Assert.Equal(1, File.parameter.birthMonth);
            Redo();
            Assert.Equal(5, File.parameter.birthMonth);
        }
    }
}
