/*
 * Pairs an index with a snapshot of the whole character file, taken with the same SaveBytes flags
 * as AcsCopyInfo. Two snapshots are equal only when the indexes match and every byte matches.
 */
using AIChara;
using CharaCustom;
using MakerBuffering.Buffer.Wrapper;
using System;
using System.Linq;

namespace MakerBuffering.Buffer.Info
{
    public class AcsSelectInfo : IEquatable<AcsSelectInfo>
    {
        public int index;
        public byte[] bytes;

        public AcsSelectInfo(int index)
        {
            this.index = index;
            var chaControl = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl;
            this.bytes = chaControl.chaFile.SaveBytes(false, false, true, false, false, false, false, false, true);
        }

        public bool Equals(AcsSelectInfo other)
        {
            return this == other
                || (other != null
                && this.index == other.index
                && this.bytes.SequenceEqual(other.bytes));
        }
    }
}
