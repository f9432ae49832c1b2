/*
 * Declares the undo and redo pair that the buffer classes below implement, each restoring one
 * recorded state.
 */
namespace MakerBuffering.Buffer.Base
{
    public interface IBuffer
    {
        void Undo();
        void Redo();
    }
}
