/*
 * Snapshots the colour array of the clothing part selected in the given panel as MessagePack
 * bytes, with that part's index kept in kind. Two snapshots are equal when kind matches and the
 * bytes match by content.
 */
using AIChara;
using CharaCustom;
using System;
using MessagePack;
using System.Linq;

namespace MakerBuffering.Buffer.Info
{
    public class ClothesColorResetInfo : IEquatable<ClothesColorResetInfo>
    {
        public int kind;
        public byte[] bytes;

        public ClothesColorResetInfo(CvsC_Clothes cvsC_Clothes)
        {
            this.kind = cvsC_Clothes.SNo;
            this.bytes = MessagePackSerializer.Serialize(Singleton<CharaCustom.CustomBase>.Instance.chaCtrl.nowCoordinate.clothes.parts[this.kind].colorInfo);
        }

        public bool Equals(ClothesColorResetInfo other)
        {
            return this == other
                || other != null
                && this.kind == other.kind
                && this.bytes.SequenceEqual(other.bytes);
        }
    }
}
