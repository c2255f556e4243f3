// Stand-in for CodeStage Anti-Cheat Toolkit: ObscuredInt/ObscuredFloat hold the plain number.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private int value;

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt { value = value };
		}

		public static implicit operator int(ObscuredInt o)
		{
			return o.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredFloat
	{
		private float value;

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat { value = value };
		}

		public static implicit operator float(ObscuredFloat o)
		{
			return o.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
