/*
 * Serializable pair holding a string name and a string value.
 */
namespace ZenveRix
{
	[System.Serializable]
	public struct ParmsString
	{
		public string name;

		public string value;
	}
}
