/*
 * Groups a Unity Slider with its InputField and Button under one MonoBehaviour, with a setter for
 * the slider value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Wrapper
{
    public interface ISliderSet
    {
        MonoBehaviour behaviour { get; }
        Slider slider { get; }
        InputField input { get; }
        Button button { get; }
        void SetSliderValue(float value);
    }
}
