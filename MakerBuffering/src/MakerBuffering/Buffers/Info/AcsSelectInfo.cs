/*
 * Pairs a selected list entry's category and id with a snapshot of the character file bytes. The
 * ScrollData and CustomSelectInfo constructors both chain down to the (category, id) constructor.
 */
using AIChara;
using CharaCustom;
using System;
using System.Linq;

namespace MakerBuffering.Buffers.Info
{
    public class AcsSelectInfo : IEquatable<AcsSelectInfo>
    {
        public int category;
        public int id;
        public byte[] bytes;

        public AcsSelectInfo(CustomSelectScrollController.ScrollData selectInfo)
            : this(selectInfo.info)
        { }

        public AcsSelectInfo(CustomSelectInfo info)
            : this(info.category, info.id)
        { }

        public AcsSelectInfo(int category, int id)
        {
            this.category = category;
            this.id = id;
            bytes = Singleton<CustomBase>.Instance.chaCtrl.chaFile.SaveBytes(false, false, true, false, false, false, false, false, true);
        }

        #region From IEquatable<AcsSelectInfo>

        /// <summary>
        /// Equal only when category, id and every byte all match.
        /// </summary>
        public bool Equals(AcsSelectInfo other)
            => ReferenceEquals(this, other)
               || other != null && category == other.category && id == other.id && bytes.SequenceEqual(other.bytes);

        #endregion
    }
}
