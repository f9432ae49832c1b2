/*
 * Snapshots the color settings of the accessory in the currently selected slot. It serializes them
 * with MessagePack so two snapshots can be compared byte by byte.
 */
using AIChara;
using CharaCustom;
using MessagePack;
using MoreAccessoriesAI;
using System;
using System.Linq;

namespace MakerBuffering.Buffers.Info
{
    public class AcsColorInfo : IEquatable<AcsColorInfo>
    {
        public byte[] bytes;

        public AcsColorInfo()
        {
            var customBase = Singleton<CustomBase>.Instance;
            ChaControl chaCtrl = customBase.chaCtrl;
            int slot = customBase.customCtrl.cvsA_Slot.SNo;
            CmpAccessory cmp = MoreAccessoriesHelper.GetCmpAccessory(chaCtrl, slot);
            // bytes stays null when the slot has no accessory component or when that accessory is
            // a hair type.
            if(!(cmp is null) && !cmp.typeHair)
                bytes = MessagePackSerializer.Serialize(MoreAccessoriesHelper.GetOrgAcsParts(chaCtrl, slot).colorInfo);
        }

        #region From IEquatable<AcsColorInfo>

        public bool Equals(AcsColorInfo other)
        {
            if(ReferenceEquals(this, other)) return true;
            if(other is null) return false;
            // Two snapshots are equal only when the serialized color data matches exactly.
            return bytes.SequenceEqual(other.bytes);
        }

        #endregion
    }
}
