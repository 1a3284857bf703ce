// Stand-in for Unity's UnityEngine.Profiling.Profiler: memory figures from the .NET runtime.
using System;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }

		public static long GetTotalReservedMemory() { return HeapSize(); }

		public static long GetMonoHeapSize() { return HeapSize(); }

		public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }

		public static long usedHeapSize { get { return GC.GetTotalMemory(false); } }

		// the heap's size at the last collection (0 before the first), never below the memory in use
		static long HeapSize() { return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
	}
}
