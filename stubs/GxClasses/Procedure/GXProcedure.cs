// Stand-in for GeneXus.Procedure.GXProcedure of the GeneXus .NET runtime (base class of generated procedures).
using System;
using System.Threading;
using GeneXus.Application;

namespace GeneXus.Procedure
{
    public abstract class GXProcedure
    {
        protected IGxContext context;

        protected bool IsMain;

        public virtual void initialize()
        {
        }

        public virtual void cleanup()
        {
        }

        /// <summary>Ends the procedure: generated code calls it last in cleanup() and returns right after it.</summary>
        protected void ExitApp()
        {
        }

        /// <summary>Runs <paramref name="executeMethod"/> on a thread-pool thread (executeSubmit).</summary>
        protected void Submit(Action<object> executeMethod, object state)
        {
            ThreadPool.QueueUserWorkItem(s => executeMethod(s), state);
        }
    }
}
