/*
 * Stores a toggle together with a snapshot of the character file bytes. Equality ignores the
 * toggle and compares only the bytes.
 */
using AIChara;
using CharaCustom;
using System;
using System.Linq;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Info
{
    public class AcsTypeInfo : IEquatable<AcsTypeInfo>
    {
        public Toggle toggle;
        public byte[] bytes;

        public AcsTypeInfo(Toggle toggle)
        {
            this.toggle = toggle;
            bytes = Singleton<CustomBase>.Instance.chaCtrl.chaFile.SaveBytes(false, false, true, false, false, false, false, false, true);
        }

        #region From IEquatable<AcsTypeInfo>

        public bool Equals(AcsTypeInfo other)
            => ReferenceEquals(this, other)
               || other != null && bytes.SequenceEqual(other.bytes);

        #endregion
    }
}
