/*
 * Holds a textbox together with the text it showed when this object was created.
 */
using MakerBuffering.Buffers.Wrapper;
using System;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Info
{
    public class TextboxInfo : IEquatable<TextboxInfo>
    {
        public Textbox textbox;
        public string previousText;

        public TextboxInfo(Textbox textbox)
        {
            this.textbox = textbox;
            // The text is read once here. The text property below always reads the current field
            // text.
            this.previousText = this.text;
        }

        public InputField input => textbox.input;

        public string text => textbox.input.text;

        #region From IEquatable<TextboxInfo>

        /// <summary>
        /// The textbox must be the same instance and the text recorded at construction must match.
        /// </summary>
        public bool Equals(TextboxInfo other)
            => ReferenceEquals(this, other)
               || other != null
               && ReferenceEquals(textbox, other.textbox)
               && previousText == other.previousText;

        #endregion
    }
}
