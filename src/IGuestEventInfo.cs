using System.Runtime.InteropServices;

namespace ExControls
{
	/// <summary>
	/// Evento do controle hospedado, como o host COM o lê no ObjectEvent.
	/// </summary>
	[ComVisible(true)]
	[Guid("60D668D4-872F-4B1C-AB75-B264F35C6B3E")]
	public interface IGuestEventInfo
	{
		string Name { get; }
		GuestEventParameters EventParameters { get; }
	}

	[ComVisible(true)]
	[Guid("69776385-8A2E-4E55-A0BA-EF4B13D50F93")]
	public interface IGuestEventParameters
	{
		int Count { get; }
		GuestEventParameter Item(int index);
	}

	[ComVisible(true)]
	[Guid("CBD968E4-F0EA-44D7-91DF-5D9FBF2E560E")]
	public interface IGuestEventParameter
	{
		string Name { get; }
		object Value { get; }
	}
}
