/*
 * Groups a text input field and its button found under a MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffer.Wrapper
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
            // An object that also has a Slider is rejected, so anything
            // SliderSetMakerAPI.Instantiate would accept is never taken as a text box; null is
            // returned unless an input field and a button are both found.
            if (behaviour?.GetComponentInChildren<Slider>() == null && behaviour?.GetComponentInChildren<InputField>() is InputField input)
            {
                if (behaviour?.GetComponentInChildren<Button>() is Button button)
                {
                    return new Textbox(behaviour, input, button);
                }
            }

            return null;
        }
    }
}
