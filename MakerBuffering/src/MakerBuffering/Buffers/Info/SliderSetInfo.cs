/*
 * Holds a slider set together with its value before a change.
 */
using MakerBuffering.Buffers.Wrapper;
using System;

namespace MakerBuffering.Buffers.Info
{
    public class SliderSetInfo : IEquatable<SliderSetInfo>
    {
        public ISliderSet sliderSet;
        public float previousValue;

        public SliderSetInfo(ISliderSet sliderSet, float previousValue)
        {
            this.sliderSet = sliderSet;
            this.previousValue = previousValue;
        }

        #region From IEquatable<SliderSetInfo>

        /// <summary>
        /// ReferenceEquals means two different wrappers around the same slider compare unequal. The
        /// value is compared with exact float equality.
        /// </summary>
        public bool Equals(SliderSetInfo other)
            => ReferenceEquals(this, other)
               || other != null
               && ReferenceEquals(sliderSet, other.sliderSet)
               && previousValue == other.previousValue;

        #endregion
    }
}
