/*
 * Wraps four floats in a Vector4 and converts implicitly to Vector4, so a layout can go wherever a
 * Vector4 is expected.
 */
using UnityEngine;

namespace MakerBuffering.Buffer.Info
{
    public class MoleLayout
    {
        public Vector4 vector;

        public MoleLayout(float x, float y, float z, float w)
        {
            this.vector.x = x;
            this.vector.y = y;
            this.vector.z = z;
            this.vector.w = w;
        }

        public static implicit operator Vector4(MoleLayout layout)
        {
            return layout.vector;
        }
    }
}
