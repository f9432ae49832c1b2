/*
 * Pairs an InputField with its text before an edit. Two entries are equal when they hold the same
 * field object and the texts match as strings.
 */
using System;
using UnityEngine.UI;

namespace MakerBuffering.Buffer.Info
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


        public bool Equals(InputInfo other)
        {
            return this == other
                || (other != null
                && this.input == other.input
                && this.previousText == other.previousText);
        }
    }
}
