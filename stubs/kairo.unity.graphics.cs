// Stand-in for the framework's mesh batching (kairo.unity.graphics.MeshManager): nothing is drawn,
// so only the depth the next draws would get is kept.
namespace kairo.unity.graphics
{
	public class MeshManager
	{
		private int depth_;
		private bool front_;

		/// <summary>The depth of what is drawn next; relative adds it to the current depth.</summary>
		public void SetDepth(int depth, bool relative)
		{
			depth_ = relative ? depth_ + depth : depth;
			front_ = false;
		}

		/// <summary>What is drawn next goes in front of everything.</summary>
		public void SetDepthFront()
		{
			front_ = true;
		}
	}
}
