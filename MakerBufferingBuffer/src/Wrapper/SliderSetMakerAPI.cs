/*
 * Wraps a MonoBehaviour holding a slider, an input field and a button as an ISliderSet.
 * Instantiate looks up the first of each component in the object and its children and returns a
 * wrapper only when all three are found, otherwise null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffer.Wrapper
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

        public void SetSliderValue(float value)
        {
            // Assigning slider.value raises the slider's onValueChanged when the value differs;
            // the input field and button are kept but not touched here.
            slider.value = value;
        }

        public static SliderSetMakerAPI Instantiate(MonoBehaviour behaviour)
        {
            // GetComponentInChildren also checks the object itself, so components on the
            // behaviour's own object count.
            if(behaviour?.GetComponentInChildren<Slider>() is Slider slider)
            {
                if(behaviour?.GetComponentInChildren<InputField>() is InputField input)
                {
                    if(behaviour?.GetComponentInChildren<Button>() is Button button)
                    {
                        return new SliderSetMakerAPI(behaviour, slider, input, button);
                    }
                }
            }

            return null;
        }
    }
}
