// Part of the headless Unity engine stand-in: sorting groups (order kept, nothing drawn).
namespace UnityEngine.Rendering
{
	public class SortingGroup : Behaviour
	{
		public int sortingOrder { get; set; }
	}
}
