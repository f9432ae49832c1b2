/*
 * Pairs an ISliderSet with its value before a change. Two entries are equal when they hold the
 * same slider set reference and the floats are exactly equal; == on an interface type compares
 * references.
 */
using MakerBuffering.Buffer.Wrapper;
using System;

namespace MakerBuffering.Buffer.Info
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


        public bool Equals(SliderSetInfo other)
        {
            return this == other
                || (other != null
                && this.sliderSet == other.sliderSet
                && this.previousValue == other.previousValue);
        }
    }
}
