namespace Alsanor.Adv5.Tools
{
	/// <summary>
	/// The layer tree of one hidden-object scene file, as the scene validator checks it.
	/// </summary>
	public class ScenePSD
	{
		public PSDGraphNode Graph;

		public ScenePSD(PSDGraphNode graph)
		{
			Graph = graph;
		}
	}
}
