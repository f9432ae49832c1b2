/*
 * Declares a two-method contract for reversing and reapplying a change.
 */
namespace MakerBuffering.Buffers.Base
{
    public interface IBuffer
    {
        void Undo();
        void Redo();
    }
}
