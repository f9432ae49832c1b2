/*
 * Captures the whole character file as bytes from SaveBytes with a fixed set of flags, so two
 * states around an accessory copy can be compared. Equality is a byte-by-byte SequenceEqual.
 */
using AIChara;
using CharaCustom;
using KK_Plugins.MaterialEditor;
using MessagePack;
using ExtensibleSaveFormat;
using MakerBuffering.Buffer.Wrapper;
using System;
using System.Linq;

namespace MakerBuffering.Buffer.Info
{
    public class AcsCopyInfo : IEquatable<AcsCopyInfo>
    {
        public byte[] bytes;

        public AcsCopyInfo()
        {
            var chaControl = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl;
            this.bytes = chaControl.chaFile.SaveBytes(false, false, true, false, false, false, false, false, true);
        }
        public bool Equals(AcsCopyInfo other)
        {
            return this == other
                || (other != null
                && this.bytes.SequenceEqual(other.bytes));
        }
    }
}
