/*
 * Serializable pair holding a string name and an int value.
 */
namespace ZenveRix
{
	[System.Serializable]
	public struct ParmsInt
	{
		public string name;

		public int value;
	}
}
