/*
 * Captures a toggle and the edited character's saved card bytes when constructed, so a type change
 * can be compared against an earlier capture.
 */
using AIChara;
using CharaCustom;
using MakerBuffering.Buffer.Wrapper;
using System;
using System.Linq;
using UnityEngine.UI;

namespace MakerBuffering.Buffer.Info
{
    /// <summary>
    /// Accessory type change, stored with the card's accessory bytes.
    /// </summary>
    public class AcsTypeInfo : IEquatable<AcsTypeInfo>
    {
        public Toggle toggle;
        public byte[] bytes;

        public AcsTypeInfo(Toggle toggle)
        {
            this.toggle = toggle;
            var chaControl = Singleton<CustomBase>.Instance.chaCtrl;
            this.bytes = chaControl.chaFile.SaveBytes(false, false, true, false, false, false, false, false, true);
        }

        public bool Equals(AcsTypeInfo other)
        {
            // Only the bytes are compared; two entries holding different toggles but identical
            // bytes count as equal.
            return this == other
                || (other != null
                && this.bytes.SequenceEqual(other.bytes));
        }
    }
}
