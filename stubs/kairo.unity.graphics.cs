// Stand-in for the framework's mesh batching (kairo.unity.graphics.MeshManager): nothing is drawn,
// so the depth of the next draws is not kept.
namespace kairo.unity.graphics
{
	public class MeshManager
	{
		/// <summary>The depth of what is drawn next; relative adds it to the current depth.</summary>
		public void SetDepth(int depth, bool relative) { }

		/// <summary>What is drawn next goes in front of everything.</summary>
		public void SetDepthFront() { }
	}
}
