// Stand-in for the guest DLL ExOcorrencias, outside code that is not in this repo: a small guest control with the members that HostContainer and Guest call.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Garlavel.Ocorrencias
{
	/// <summary>
	/// Ocorrências guardadas em memória por código e editadas num TextBox.
	/// </summary>
	public class ExOcorrencias : UserControl
	{
		private Dictionary<string, string> fOcorrencias = new Dictionary<string, string>();
		private TextBox fTexto = new TextBox();
		private object fHost;

		/// <summary>
		/// Disparado ao gravar, com o código e o texto.
		/// </summary>
		public event Action<string, string> Gravado;

		/// <summary>
		/// Disparado ao excluir, com o código.
		/// </summary>
		public event Action<string> Excluido;

		public ExOcorrencias()
		{
			fTexto.Multiline = true;
			fTexto.Dock = DockStyle.Fill;
			Controls.Add(fTexto);
		}

		public void SetHost(object host)
		{
			fHost = host;
		}

		/// <summary>
		/// Começa sem ocorrências.
		/// </summary>
		public void Inicializar()
		{
			fOcorrencias.Clear();
			fTexto.Clear();
		}

		/// <summary>
		/// Aplica ao TextBox as cores do controle.
		/// </summary>
		public void InitInterface()
		{
			fTexto.BackColor = BackColor;
			fTexto.ForeColor = ForeColor;
		}

		public void Carregar(string codigo)
		{
			fTexto.Text = Executar(codigo);
		}

		public void Gravar(string codigo)
		{
			fOcorrencias[codigo] = fTexto.Text;
			if (Gravado != null) Gravado(codigo, fTexto.Text);
		}

		public void Excluir(string codigo)
		{
			fOcorrencias.Remove(codigo);
			if (Excluido != null) Excluido(codigo);
		}

		/// <summary>
		/// Limpa o texto em edição.
		/// </summary>
		public void Limpar()
		{
			fTexto.Clear();
		}

		/// <summary>
		/// O texto da ocorrência do código; vazio quando não há.
		/// </summary>
		public string Executar(string parametros)
		{
			string texto;
			return fOcorrencias.TryGetValue(parametros, out texto) ? texto : string.Empty;
		}
	}
}
