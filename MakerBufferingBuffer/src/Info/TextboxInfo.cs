/*
 * Records a Textbox together with its input text at construction. The input and text properties
 * read the live field on each access, while previousText stays fixed. Equality compares the
 * textbox reference and the saved text, never the current text.
 */
using MakerBuffering.Buffer.Wrapper;
using System;

namespace MakerBuffering.Buffer.Info
{
    public class TextboxInfo : IEquatable<TextboxInfo>
    {
        public Textbox textbox;
        public string previousText;

        public TextboxInfo(Textbox textbox)
        {
            this.textbox = textbox;
            // This goes through the text property, so the textbox and its input must be non-null
            // when the snapshot is built.
            this.previousText = this.text;
        }

        public UnityEngine.UI.InputField input
        {
            get
            {
                return this.textbox.input;
            }
        }
        public string text
        {
            get
            {
                return this.textbox.input.text;
            }
        }

        public bool Equals(TextboxInfo other)
        {
            return this == other
                || (other != null
                && this.textbox == other.textbox
                && this.previousText == other.previousText);
        }
    }
}
