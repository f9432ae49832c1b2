/*
 * Holds an input field together with its text before an edit. Two are equal when they have the
 * same field and the same previous text.
 */
using System;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Info
{
    public class InputInfo : IEquatable<InputInfo>
    {
        public InputField input;
        public string previousText;

        public InputInfo(InputField input, string previousText)
        {
            this.input = input;
            this.previousText = previousText;
        }

        #region From IEquatable<InputInfo>

        public bool Equals(InputInfo other)
            => ReferenceEquals(this, other)
               || other != null
               && input == other.input
               && previousText == other.previousText;

        #endregion
    }
}
