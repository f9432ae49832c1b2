/*
 * Adapts a control that has a slider, an input field and a button in its children to ISliderSet.
 * Instantiate returns null unless all three components are found.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Wrapper
{
    public class SliderSetMakerAPI : ISliderSet
    {
        public MonoBehaviour behaviour { get; private set; }
        public Slider slider { get; private set; }
        public InputField input { get; private set; }
        public Button button { get; private set; }

        public SliderSetMakerAPI(MonoBehaviour behaviour, Slider slider, InputField input, Button button)
        {
            this.behaviour = behaviour;
            this.slider = slider;
            this.input = input;
            this.button = button;
        }

        public void SetSliderValue(float value) => slider.value = value;

        public static SliderSetMakerAPI Instantiate(MonoBehaviour behaviour)
        {
            // The is null tests check only the C# reference. GetComponentInChildren is called
            // twice for each type: once here and once in the constructor call below.
            if(!(behaviour is null)
               && !(behaviour.GetComponentInChildren<Slider>() is null)
               && !(behaviour.GetComponentInChildren<InputField>() is null)
               && !(behaviour.GetComponentInChildren<Button>() is null))
            {
                return new SliderSetMakerAPI(
                    behaviour,
                    behaviour.GetComponentInChildren<Slider>(),
                    behaviour.GetComponentInChildren<InputField>(),
                    behaviour.GetComponentInChildren<Button>()
                );
            }
            return null;
        }
    }
}
