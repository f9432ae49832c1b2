/*
 * Pairs a UI slider with the colour it held before a change. Two entries are equal when they hold
 * the same slider object and the colours compare equal under Color's == operator.
 */
using MakerBuffering.Buffer.Wrapper;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffer.Info
{
    public class ColorSliderInfo : IEquatable<ColorSliderInfo>
    {
        public Slider slider;
        public Color previousColor;

        public ColorSliderInfo(Slider slider, Color previousColor)
        {
            this.slider = slider;
            this.previousColor = previousColor;
        }


        public bool Equals(ColorSliderInfo other)
        {
            return this == other
                || (other != null
                && this.slider == other.slider
                && this.previousColor == other.previousColor);
        }
    }
}
