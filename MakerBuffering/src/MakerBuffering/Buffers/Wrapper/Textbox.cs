/*
 * Wraps a control that has an input field and a button in its children but no slider. A control
 * with a slider yields null here, so the same control never produces both a Textbox and a
 * SliderSetMakerAPI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Wrapper
{
    public class Textbox
    {
        public MonoBehaviour behaviour { get; private set; }
        public InputField input { get; private set; }
        public Button button { get; private set; }

        public Textbox(MonoBehaviour behaviour, InputField input, Button button)
        {
            this.behaviour = behaviour;
            this.input = input;
            this.button = button;
        }

        public static Textbox Instantiate(MonoBehaviour behaviour)
        {
            // The is null tests check only the C# reference, and the absent slider is what tells
            // this apart from a slider control.
            if(!(behaviour is null)
               && behaviour.GetComponentInChildren<Slider>() is null
               && !(behaviour.GetComponentInChildren<InputField>() is null)
               && !(behaviour.GetComponentInChildren<Button>() is null))
            {
                return new Textbox(
                    behaviour,
                    behaviour.GetComponentInChildren<InputField>(),
                    behaviour.GetComponentInChildren<Button>()
                );
            }
            return null;
        }
    }
}
