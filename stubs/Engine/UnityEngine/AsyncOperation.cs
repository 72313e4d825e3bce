// Stand-in of the Unity engine: AsyncOperation, yielded by coroutines until it is done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly System.Func<bool> m_IsDone;

        internal AsyncOperation(System.Func<bool> isDone)
        {
            m_IsDone = isDone;
        }

        public bool isDone
        {
            get { return m_IsDone(); }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }
}
