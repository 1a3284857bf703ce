// Stand-in for Unity's UnityEngine.Profiling.Profiler: memory figures from the .NET runtime.
using System;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }

		public static long GetTotalReservedMemory() { return GC.GetGCMemoryInfo().HeapSizeBytes; }

		public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }

		public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }

		public static long usedHeapSize { get { return GC.GetTotalMemory(false); } }
	}
}
