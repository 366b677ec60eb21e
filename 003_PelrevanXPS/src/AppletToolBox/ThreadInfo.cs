using System.Threading;

namespace Pelrevan.XPS.AppletToolBox
{
    /// <summary>
    /// What a cycle thread is started with.
    /// </summary>
    public class ThreadInfo
    {
        public string m_targetValue;
        public Thread m_threadForCycle;
    }
}
