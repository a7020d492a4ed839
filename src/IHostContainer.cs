/*
 * Declares the COM surface of HostContainer: properties a COM host sets or reads, and methods that
 * load, unload and drive one guest control. Carregar, Gravar, Excluir, Limpar and Executar reach
 * the guest's methods of the same name. Colors cross as OLE integers in 0x00BBGGRR form, so
 * 0x000000FF is red.
 */
using System;
using System.Runtime.InteropServices;

namespace ExControls
{
	/// <summary>
	/// Interface COM do HostContainer: o que o host lê, configura e chama.
	/// </summary>
	[ComVisible(true)]
	[Guid("EB7E60F0-AAD8-4EA6-969C-E71DA2A88707")]
	public interface IHostContainer
	{
		string Parametros { get; set; }
		string ExVersao { get; }
		string Dlls { get; set; }
		object ObjectClassEvent { get; set; }

		string LicFilial { get; set; }
		string LicNome { get; set; }
		string LicEndereco { get; set; }
		string LicBairro { get; set; }
		string LicCidade { get; set; }
		string LicCEP { get; set; }
		string LicUF { get; set; }
		string LicTelefone { get; set; }
		string LicCNPJ { get; set; }
		string LicIE { get; set; }
		string LicVersao { get; set; }
		string LicMaquina { get; set; }

		string DbArquivo { get; set; }
		string DbServidor { get; set; }
		string DbDatabase { get; set; }
		string DbUsuario { get; set; }
		string DbSenha { get; set; }
		int DbTipo { get; set; }

		int IDUsuario { get; set; }
		int IDUnidade { get; set; }

		int ForeColor { get; set; }
		int BackColor { get; set; }
		bool FixedSizeForm { get; set; }
		bool FixedPosition { get; set; }
		bool MinButton { get; set; }
		bool MaxButton { get; set; }
		string Caption { get; set; }
		int TemaAtual { get; set; }
		bool Alterado { get; set; }

		int Height { get; set; }
		int Width { get; set; }
		bool Visible { get; set; }
		bool Enabled { get; set; }

		/// <summary>
		/// Returns false after showing a message when the file cannot be loaded, the class is
		/// absent, is not a Control, or its constructor throws.
		/// </summary>
		bool LoadControl(string assemblyFile, string className);
		void UnloadControl();
		void SetTemaAtual(string temaAtual);
		void Inicializar();
		bool PodeFecharForm();
		void InitInterface();
		void Carregar(String codigo);
		void Gravar(String codigo);
		void Excluir(String codigo);
		void Limpar();
		string Executar(string parametros);
		/// <summary>
		/// IDs are stored upper-cased, so "conexao" and "CONEXAO" name one resource; an empty ID is
		/// ignored here and in Deletar.
		/// </summary>
		void Registrar(string ID, object value);
		void Deletar(string ID);
	}
}
