/*
 * Snapshots the color data of one clothing part. kind comes from the panel's SNo and indexes the
 * current coordinate's clothes parts; that part's colorInfo is serialized with MessagePack.
 */
using AIChara;
using CharaCustom;
using MessagePack;
using System;
using System.Linq;

namespace MakerBuffering.Buffers.Info
{
    public class ClothesColorInfo : IEquatable<ClothesColorInfo>
    {
        public int kind;
        public byte[] bytes;

        public ClothesColorInfo(CvsC_Clothes cvsC_Clothes)
        {
            kind = cvsC_Clothes.SNo;
            bytes = MessagePackSerializer.Serialize(Singleton<CustomBase>.Instance.chaCtrl.nowCoordinate.clothes.parts[kind].colorInfo);
        }

        #region From IEquatable<ClothesColorInfo>

        /// <summary>
        /// Same bytes on a different kind still compare unequal.
        /// </summary>
        public bool Equals(ClothesColorInfo other)
            => ReferenceEquals(this, other) || other != null && kind == other.kind && bytes.SequenceEqual(other.bytes);

        #endregion
    }
}
