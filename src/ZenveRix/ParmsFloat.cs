/*
 * Serializable pair holding a string name and a float value.
 */
namespace ZenveRix
{
	[System.Serializable]
	public struct ParmsFloat
	{
		public string name;

		public float value;
	}
}
