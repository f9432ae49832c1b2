/*
 * Exposes the behaviour, slider, input field and button of one slider control, plus a way to set
 * its value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffer.Wrapper
{
    /// <summary>CustomSliderのまわり</summary>
    public interface ISliderSet
    {
        MonoBehaviour behaviour { get; }
        Slider slider { get; }
        InputField input { get; }
        Button button { get; }
        void SetSliderValue(float value);
    }
}
