/*
 * Generic priority-queue interface. Push returns an int and Update takes one.
 */
namespace Algorithms
{
    public interface IPriorityQueue<T>
    {
        int Push(T item);
        T Pop();
        T Peek();
        void Update(int i);
    }
}
