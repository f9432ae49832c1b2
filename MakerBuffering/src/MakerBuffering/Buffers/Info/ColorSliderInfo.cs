/*
 * Holds a slider together with the color it showed before a change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Info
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

        #region From IEquatable<ColorSliderInfo>

        /// <summary>
        /// Slider == uses Unity's object equality, and Color == allows a small tolerance, so
        /// near-identical colors count as equal.
        /// </summary>
        public bool Equals(ColorSliderInfo other)
            => ReferenceEquals(this, other)
               || other != null
               && slider == other.slider
               && previousColor == other.previousColor;

        #endregion
    }
}
