/*
 * Adapts CustomSliderSet to ISliderSet. Each property reads straight through to the wrapped
 * object, and SetSliderValue delegates to it.
 */
using CharaCustom;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Wrapper
{
    public class SliderSetWrapper : ISliderSet
    {
        private CustomSliderSet sliderSet;

        public MonoBehaviour behaviour => sliderSet;
        public Slider slider => sliderSet.slider;
        public InputField input => sliderSet.input;
        public Button button => sliderSet.button;

        public SliderSetWrapper(CustomSliderSet sliderSet) => this.sliderSet = sliderSet;

        public void SetSliderValue(float value) => sliderSet.SetSliderValue(value);
    }
}
