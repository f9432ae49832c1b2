// Stand-in for the maker's controls (CharaCustom): slider sets, colour sets and the colour
// control, select lists, push lists, presets, accessory correction sets and hair bundle sets,
// each doing what its name says to the character through the actions its screen gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AIChara;
using Illusion.Component.UI.ColorPicker;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace CharaCustom
{
    /// <summary>A slider with its field and reset button; the wheel steps the slider.</summary>
    public class CustomSliderSet : MonoBehaviour
    {
        public Slider slider;
        public InputField input;
        public Button button;
        public Action<float> onChange;
        public Func<float> onSetDefaultValue;

        public void SetSliderValue(float value) => slider.value = value;

        public static CustomSliderSet Create(string name, Transform parent, Action<float> onChange = null, float defaultValue = 0.5f)
        {
            var set = new GameObject(name, parent).AddComponent<CustomSliderSet>();
            set.slider = new GameObject("Slider", set.transform).AddComponent<Slider>();
            set.input = new GameObject("InputField", set.transform).AddComponent<InputField>();
            set.button = new GameObject("Button", set.transform).AddComponent<Button>();
            set.onChange = onChange;
            set.onSetDefaultValue = () => defaultValue;
            set.slider.onValueChanged.AddListener(v =>
            {
                set.input.text = ((int)Math.Round(v * 100f)).ToString();
                set.onChange?.Invoke(v);
            });
            set.input.onEndEdit.AddListener(text =>
            {
                if (float.TryParse(text, out float v))
                    set.slider.value = v / 100f;
                set.input.text = ((int)Math.Round(set.slider.value * 100f)).ToString();
            });
            set.button.onClick.AddListener(() => set.slider.value = set.onSetDefaultValue());
            var wheel = set.slider.gameObject.AddComponent<ObservableScrollTrigger>();
            wheel.OnScrollAsObservable().Subscribe(e => set.slider.value += e.scrollDelta.y * 0.01f);
            return set;
        }
    }

    /// <summary>A colour swatch: SetColor shows a colour, actUpdateColor writes it into the character.</summary>
    public class CustomColorSet : MonoBehaviour
    {
        public Image image;
        public Button button;
        public Action<Color> actUpdateColor;

        public void SetColor(Color color) => image.color = color;

        public static CustomColorSet Create(string name, Transform parent, Action<Color> actUpdateColor)
        {
            var set = new GameObject(name, parent).AddComponent<CustomColorSet>();
            set.image = new GameObject("Image", set.transform).AddComponent<Image>();
            set.button = new GameObject("Button", set.transform).AddComponent<Button>();
            set.actUpdateColor = actUpdateColor;
            set.button.onClick.AddListener(() => CustomBase.Instance.customColorCtrl.Setup(set));
            return set;
        }
    }

    /// <summary>The colour sets of one clothes part.</summary>
    public class CustomClothesColorSet : MonoBehaviour
    {
        public int idx;
        public CustomColorSet colorSet;
        public Func<Color> read;

        public void UpdateCustomUI() => colorSet.SetColor(read());
    }

    /// <summary>The colour window: the picker's sliders and area, the sample, and the set being edited.</summary>
    public class CustomColorCtrl : MonoBehaviour
    {
        public PickerRect cmpPickerRect;
        public PickerSliderInput cmpPickerSliderI;
        public Info cmpPickerArea;
        public UI_SampleColor sampleColor;
        public CustomColorSet linkCustomColorSet;

        /// <summary>Links a colour set to the window and shows its colour.</summary>
        public void Setup(CustomColorSet set)
        {
            linkCustomColorSet = set;
            Show(set.image.color);
        }

        internal void Show(Color color)
        {
            sampleColor.image.color = color;
            cmpPickerSliderI.Show(color);
            cmpPickerRect.Show(color);
        }

        /// <summary>A colour picked in the window: shown, then written through the linked set.</summary>
        internal void Pick(Color color)
        {
            Show(color);
            if (linkCustomColorSet)
            {
                linkCustomColorSet.SetColor(color);
                linkCustomColorSet.actUpdateColor?.Invoke(color);
            }
        }
    }

    public class UI_SampleColor : MonoBehaviour
    {
        public Image image;

        /// <summary>A colour preset picked: the window takes it.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdatePresetsColor(Color color) => CustomBase.Instance.customColorCtrl.Pick(color);
    }

    public class CustomSelectInfo
    {
        public int category;
        public int id;
        public string name;
    }

    /// <summary>A select list: a user's pick calls OnValueChange(data, true), which runs onSelect.</summary>
    public class CustomSelectScrollController : MonoBehaviour
    {
        public class ScrollData
        {
            public int index;
            public CustomSelectInfo info;
        }

        public ScrollData[] scrollerDatas = new ScrollData[0];
        public ScrollData selectInfo;
        public Action<CustomSelectInfo> onSelect;
        public int countPerRow = 3;
        public Text text;
        public string SelectName;
        public int line;

        public void CreateList(List<CustomSelectInfo> lst)
        {
            scrollerDatas = lst.Select((info, index) => new ScrollData { index = index, info = info }).ToArray();
            if (selectInfo != null)
                selectInfo = scrollerDatas.FirstOrDefault(x => x.info.category == selectInfo.info.category && x.info.id == selectInfo.info.id);
        }

        public void SetToggle(int index)
        {
            selectInfo = scrollerDatas.FirstOrDefault(x => x.index == index);
            if (selectInfo != null && text)
                text.text = SelectName = selectInfo.info.name;
        }

        public void SetToggleID(int id) => SetToggle(scrollerDatas.FirstOrDefault(x => x.info.id == id)?.index ?? -1);

        public void SetLine(int line) => this.line = line;

        public bool IsNowSelectInfo(CustomSelectInfo info)
            => selectInfo != null && info != null && selectInfo.info.category == info.category && selectInfo.info.id == info.id;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectInfoClear() => selectInfo = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnValueChange(ScrollData _data, bool _isOn)
        {
            if (!_isOn || _data == null || IsNowSelectInfo(_data.info))
                return;
            SetToggle(_data.index);
            onSelect?.Invoke(_data.info);
        }

        public static CustomSelectScrollController Create(string name, Transform parent)
        {
            var ssc = new GameObject(name, parent).AddComponent<CustomSelectScrollController>();
            ssc.text = new GameObject("Text", ssc.transform).AddComponent<Text>();
            return ssc;
        }
    }

    public class CustomPushInfo
    {
        public int id;
        public string name;
        public float[] values = new float[0];
    }

    /// <summary>A push list: a click on an item runs onPush.</summary>
    public class CustomPushScrollController : MonoBehaviour
    {
        public class ScrollData
        {
            public int index;
            public CustomPushInfo info;
        }

        public ScrollData[] scrollerDatas = new ScrollData[0];
        public Action<CustomPushInfo> onPush;

        public void CreateList(List<CustomPushInfo> lst) => scrollerDatas = lst.Select((info, index) => new ScrollData { index = index, info = info }).ToArray();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnClick(ScrollData data) => onPush?.Invoke(data.info);
    }

    public class CustomHairColorPreset : MonoBehaviour
    {
        public class HairColorInfo
        {
            public Color baseColor;
            public Color topColor;
            public Color underColor;
            public Color specular;
            public float metallic;
            public float smoothness;
        }

        public class PresetItem
        {
            public Button button;
            public HairColorInfo info;
        }

        public PresetItem[] items = new PresetItem[0];
        public Action<HairColorInfo> onClick;
    }

    public class CustomSkinColorPreset : MonoBehaviour
    {
        public class PresetItem
        {
            public Button button;
            public Color color;
        }

        public PresetItem[] items = new PresetItem[0];
        public Action<Color> onClick;
    }

    /// <summary>One correction of an accessory: three fields each for position, rotation and scale,
    /// two step buttons and one reset button per axis, and a reset-all button.</summary>
    public class CustomAcsCorrectSet : MonoBehaviour
    {
        public int slotNo;
        public int correctNo;
        public InputField[] inpPos = new InputField[3];
        public InputField[] inpRot = new InputField[3];
        public InputField[] inpScl = new InputField[3];
        public Button[] btnPos = new Button[6];
        public Button[] btnRot = new Button[6];
        public Button[] btnScl = new Button[6];
        public Button[] btnPosReset = new Button[3];
        public Button[] btnRotReset = new Button[3];
        public Button[] btnSclReset = new Button[3];
        public Button btnAllReset;

        public void SetControllerTransform() { }
    }

    public class CustomHairBundleSet : MonoBehaviour
    {
        public int idx;
        public CustomSliderSet[] ssMove = new CustomSliderSet[3];
        public CustomSliderSet[] ssRot = new CustomSliderSet[3];
        public Toggle tglNoShake;
    }
}

namespace Illusion.Component.UI.ColorPicker
{
    /// <summary>The picker's area: a drag in it picks a colour, x the red and y the green.</summary>
    public class Info : Illusion.Component.UI.MouseButtonCheck, UnityEngine.EventSystems.IDragHandler
    {
        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            var ctrl = CharaCustom.CustomBase.Instance.customColorCtrl;
            var color = ctrl.sampleColor.image.color;
            ctrl.Pick(new Color(Mathf.Clamp(eventData.position.x, 0f, 1f), Mathf.Clamp(eventData.position.y, 0f, 1f), color.b, color.a));
        }
    }

    /// <summary>The picker's grey and alpha sliders: the first sets red, green and blue alike.</summary>
    public class PickerRect : MonoBehaviour
    {
        public Slider slider;
        public Slider sliderA;

        internal void Show(Color color)
        {
            slider.Set((color.r + color.g + color.b) / 3f, false);
            sliderA.Set(color.a, false);
        }

        internal void Wire(CharaCustom.CustomColorCtrl ctrl)
        {
            slider.onValueChanged.AddListener(v => ctrl.Pick(new Color(v, v, v, ctrl.sampleColor.image.color.a)));
            sliderA.onValueChanged.AddListener(v => { var c = ctrl.sampleColor.image.color; ctrl.Pick(new Color(c.r, c.g, c.b, v)); });
        }
    }

    /// <summary>The picker's red, green, blue and alpha sliders.</summary>
    public class PickerSliderInput : MonoBehaviour
    {
        public Slider sliderR;
        public Slider sliderG;
        public Slider sliderB;
        public Slider sliderA;

        internal void Show(Color color)
        {
            sliderR.Set(color.r, false);
            sliderG.Set(color.g, false);
            sliderB.Set(color.b, false);
            sliderA.Set(color.a, false);
        }

        internal void Wire(CharaCustom.CustomColorCtrl ctrl)
        {
            foreach (var slider in new[] { sliderR, sliderG, sliderB, sliderA })
                slider.onValueChanged.AddListener(_ => ctrl.Pick(new Color(sliderR.value, sliderG.value, sliderB.value, sliderA.value)));
        }
    }
}
