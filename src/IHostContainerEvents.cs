using System.Runtime.InteropServices;

namespace ExControls
{
	/// <summary>
	/// Eventos que o host COM recebe; cada membro corresponde pelo nome a um evento do HostContainer.
	/// </summary>
	[ComVisible(true)]
	[Guid("1D2D8697-322D-4693-85C9-BBFB6B65BE32")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHostContainerEvents
	{
		void ObjectEvent(GuestEventInfo info);
		void ResizeEvent();
		void Click();
	}
}
