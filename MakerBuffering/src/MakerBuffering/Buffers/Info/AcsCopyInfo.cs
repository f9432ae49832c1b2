/*
 * Snapshots the character file as bytes from ChaFile.SaveBytes at construction. Two snapshots are
 * equal when their byte sequences match.
 */
using AIChara;
using CharaCustom;
using System;
using System.Linq;

namespace MakerBuffering.Buffers.Info
{
    public class AcsCopyInfo : IEquatable<AcsCopyInfo>
    {
        public byte[] bytes;

        public AcsCopyInfo()
        {
            // The same argument pattern is used by AcsSelectInfo and AcsTypeInfo.
            bytes = Singleton<CustomBase>.Instance.chaCtrl.chaFile.SaveBytes(false, false, true, false, false, false, false, false, true);
        }

        #region From IEquatable<AcsCopyInfo>

        public bool Equals(AcsCopyInfo other)
        {
            if(ReferenceEquals(this, other)) return true;
            if(other is null) return false;
            return bytes.SequenceEqual(other.bytes);
        }

        #endregion
    }
}
