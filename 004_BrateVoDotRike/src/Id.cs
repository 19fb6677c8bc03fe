using GeneratedCommon;

namespace BrateVo.DotRike
{
	/// <summary>
	/// An id kept in the saved data; it is stored as the bare int.
	/// </summary>
	public struct Id : ITypeAlias<int>, ITypeAlias
	{
		private readonly int _value;

		public Id(int value)
		{
			_value = value;
		}

		public int Value => _value;
		object ITypeAlias.Value => _value;

		public override string ToString()
		{
			return _value.ToString();
		}
	}
}
