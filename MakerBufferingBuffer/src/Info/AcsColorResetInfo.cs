/*
 * Snapshots the selected accessory slot's colour array as MessagePack bytes for
 * AcsColorResetBuffer to restore. Equality compares the bytes by content, so two separately taken
 * snapshots of identical colours are equal.
 */
using AIChara;
using CharaCustom;
using System;
using System.Linq;
using MessagePack;
using MoreAccessoriesAI;

namespace MakerBuffering.Buffer.Info
{
    public class AcsColorResetInfo : IEquatable<AcsColorResetInfo>
    {
        /// <summary>
        /// Stays null when the selected slot has no accessory component or holds a hair-type
        /// accessory.
        /// </summary>
        public byte[] bytes = null;

        public AcsColorResetInfo()
        {
            var customBase = Singleton<CharaCustom.CustomBase>.Instance;
            var chaControl = customBase.chaCtrl;
            var slotNo = customBase.customCtrl.cvsA_Slot.SNo;

            var cmpAccessory = chaControl.GetCmpAccessory(slotNo);
            if (cmpAccessory != null && !cmpAccessory.typeHair)
            {
                this.bytes = MessagePackSerializer.Serialize(chaControl.GetNowAcsParts(slotNo).colorInfo);
            }
        }

        public bool Equals(AcsColorResetInfo other)
        {
            // Two null arrays match through the reference check, while one null and one filled
            // array never match.
            return this == other
                || (other != null
                && (this.bytes == other.bytes
                || this.bytes != null && other.bytes != null
                && this.bytes.SequenceEqual(other.bytes)));
        }
    }
}
