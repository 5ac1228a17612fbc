/*
 * Reports managed heap size in whole megabytes as the counter's text, and has no per-frame work.
 */
using System;

namespace SyroLio.UI.Diagnostics
{
    public sealed class MemoryCounterAttribute : DiagnosticAttribute
    {
        public MemoryCounterAttribute (DiagnosticColor color)
            : base (color)
        {
        }

        public override void OnUpdate ()
        {
        }

        public override void OnStart ()
        {

        }

        public override string ToString ()
        {
            // GetTotalMemory(true) waits for a collection first. Integer division truncates, so
            // 5,767,168 bytes becomes 5632 KB and then 5.
            return string.Format ("{0}", GC.GetTotalMemory (true)/1024/1024);
        }
    }
}
