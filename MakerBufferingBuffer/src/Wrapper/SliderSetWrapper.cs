/*
 * Adapts the maker's CustomSliderSet to ISliderSet, reading each part through the wrapped set on
 * every access and passing value changes to its own SetSliderValue.
 */
using CharaCustom;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffer.Wrapper
{
    public class SliderSetWrapper : ISliderSet
    {
        private CustomSliderSet sliderSet;

        public MonoBehaviour behaviour { get { return sliderSet; } }
        public Slider slider { get { return sliderSet.slider; } }
        public InputField input { get { return sliderSet.input; } }
        public Button button { get { return sliderSet.button; } }

        public SliderSetWrapper(CustomSliderSet sliderSet)
        {
            this.sliderSet = sliderSet;
        }

        public void SetSliderValue(float value)
        {
            sliderSet.SetSliderValue(value);
        }
    }
}
