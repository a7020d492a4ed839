using System;
using System.Reflection;
using System.Windows.Forms;

namespace ExControls
{
	/// <summary>
	/// Classe que carrega os metodos do controle selecionado via plugin Garlavel.
	/// </summary>
	internal class Guest
	{
		private Control GuestControl;
		/// <summary>
		/// Inicia a classe que seleciona o controle.
		/// </summary>
		/// <param name="guest">Controle que deve abrir</param>
		public Guest(Control guest)
		{
			// A null control leaves GuestControl null. Every action then fails inside InvokeMethod
			// and does nothing, and Executar returns an empty string.
			if (guest == null) return;
			GuestControl = guest;
		}

		/// <summary>
		/// Método para carregar a edição do controle passado no método inicial. .
		/// </summary>
		/// <param name="codigo">Codigo para ser o nome aberto no controle.</param>
		public void Carregar(string codigo)
		{
			InvokeMethod("Carregar", new object[] { codigo });
		}
		/// <summary>
		/// Metodo para gravar a edição do controle aberta.
		/// </summary>
		/// <param name="codigo">Codigo para gravar o controle.</param>
		public void Gravar(string codigo)
		{
			InvokeMethod("Gravar", new object[] { codigo });
		}
		/// <summary>
		/// Método para excluir a edição do controle. 
		/// </summary>
		/// <param name="codigo">Codigo a ser gravado na exclusão.</param>
		public void Excluir(string codigo)
		{
			InvokeMethod("Excluir", new object[] { codigo });
		}

		/// <summary>
		/// Método para setar o tema atual do controle.
		/// </summary>
		/// <param name="temaAtual">Codigo do tema a ser trocado.</param>
		public void SetTemaAtual(int temaAtual)
		{
			InvokeMethod("SetTemaAtual", new object[] { temaAtual });
		}

		/// <summary>
		/// Metodo para limpar o codigo do controle atual.
		/// </summary>
		public void Limpar()
		{
			InvokeMethod("Limpar", null);
		}

		public string Executar(string parametros)
		{			
			object result = InvokeMethod("Executar", new object[] { parametros });
			// A void method and a missing method both end up as an empty string.
			if (result == null) result = string.Empty;
			return result.ToString();
		}

		/// <summary>
		/// Invoca o comando no controle atual.
		/// </summary>
		/// <param name="name">Método a ser aberto</param>
		/// <param name="values">Valores a ser aberto.</param>
		/// <returns>retorna o objeto</returns>
		private object InvokeMethod(string name, object[] values)
		{
			object result = null;
			try
			{
				// The method is resolved by name and argument values at run time, so the control
				// only needs a matching method. An exception thrown by the method reaches the caller;
				// any other failure, such as a missing method, is swallowed and yields null.
				result = GuestControl.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, GuestControl, values);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
			catch (Exception)
			{
			}
			return result;
		}
	}
}
