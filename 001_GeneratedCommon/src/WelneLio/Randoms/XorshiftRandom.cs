namespace WelneLio.Randoms
{
	/// <summary>
	/// Xorshift128: one seed always gives the same sequence, so a floor can be rebuilt from its seed.
	/// </summary>
	public class XorshiftRandom : RandomBase
	{
		private uint _x = 123456789;
		private uint _y = 362436069;
		private uint _z = 521288629;
		private uint _w;

		public XorshiftRandom(uint seed)
		{
			// The fixed words keep the state from being all zero, whatever the seed.
			_w = 88675123 ^ seed;
		}

		public override uint NextUInt()
		{
			var t = _x ^ (_x << 11);
			_x = _y;
			_y = _z;
			_z = _w;
			_w = (_w ^ (_w >> 19)) ^ (t ^ (t >> 8));
			return _w;
		}
	}
}
