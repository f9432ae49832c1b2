/*
 * Wraps four floats in a Vector4 that converts implicitly.
 */
using UnityEngine;

namespace MakerBuffering.Buffers.Info
{
    public class PaintLayout
    {
        public Vector4 vector;

        public PaintLayout(float x, float y, float z, float w)
        {
            vector.x = x;
            vector.y = y;
            vector.z = z;
            vector.w = w;
        }

        /// <summary>
        /// Returns a copy of the stored vector, because Vector4 is a struct.
        /// </summary>
        public static implicit operator Vector4(PaintLayout layout) => layout.vector;
    }
}
