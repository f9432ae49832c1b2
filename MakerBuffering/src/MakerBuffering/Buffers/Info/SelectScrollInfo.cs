/*
 * Records a list selection as its category and id. The ScrollData and CustomSelectInfo
 * constructors chain down to the (category, id) constructor.
 */
using CharaCustom;
using System;

namespace MakerBuffering.Buffers.Info
{
    public class SelectScrollInfo : IEquatable<SelectScrollInfo>
    {
        public int category;
        public int id;

        public SelectScrollInfo(CustomSelectScrollController.ScrollData selectInfo)
            : this(selectInfo.info)
        { }

        public SelectScrollInfo(CustomSelectInfo info)
            : this(info.category, info.id)
        { }

        public SelectScrollInfo(int category, int id)
        {
            this.category = category;
            this.id = id;
        }

        #region From IEquatable<SelectScrollInfo>

        /// <summary>
        /// Equal when both category and id match; no other state is compared.
        /// </summary>
        public bool Equals(SelectScrollInfo other)
            => ReferenceEquals(this, other) || other != null && category == other.category && id == other.id;

        #endregion
    }
}
