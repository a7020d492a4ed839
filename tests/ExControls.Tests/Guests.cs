using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Garlavel.Testes
{
	/// <summary>
	/// Guests that the tests load with HostContainer.LoadControl from this test assembly.
	/// </summary>
	public class GuestTeste : UserControl
	{
		public object Host;

		public event Action<int, object> Gravado;

		public void SetHost(object host)
		{
			Host = host;
		}

		public void Executar(string parametros)
		{
		}

		public void Disparar(int codigo, object valor)
		{
			Gravado(codigo, valor);
		}
	}

	public class NaoControle
	{
	}

	public class GuestQueFalha : UserControl
	{
		public GuestQueFalha()
		{
			throw new InvalidOperationException("falha");
		}
	}

	/// <summary>
	/// What a COM host hands in as ObjectClassEvent.
	/// </summary>
	public class ClasseDeEventos
	{
		public List<string> Recebidos = new List<string>();

		public void DotNetRaiseEvent(string evento)
		{
			Recebidos.Add(evento);
		}
	}
}
