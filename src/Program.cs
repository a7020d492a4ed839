using System;
using System.Windows.Forms;

namespace ExControls
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Every setting is filled before LoadControl, which uses Dlls for the new domain's
            // base path and file permissions.
            HostContainer host = new HostContainer();

            {
                host.LicNome = "Empresa Exemplo Ltda";
                host.LicFilial = "1";
                host.LicMaquina = "12";
                host.LicEndereco = "Rua Exemplo, 1";
                host.LicBairro = "Centro";
                host.LicCEP = "00000000";
                host.LicUF = "RS";
                host.LicTelefone = "(00) 0000-0000";
                host.LicCNPJ = "00000000000000";
                host.LicIE = "000/0000000";
                host.LicVersao = "10";

                host.IDUsuario = 2000009;
                host.IDUnidade = 2;
                host.TemaAtual = 2899;

                host.DbTipo = 0;
                host.DbArquivo = @"C:\ProjetoOryon\Projeto9\Oryon\Oryon.mdb";
                host.DbUsuario = "";
                host.DbServidor = "";
                host.DbDatabase = "";
                host.DbSenha = "DB_PASSWORD_PLACEHOLDER";

                host.Dlls = @"C:\ProjetoOryon\Projeto9\Oryon\Dlls";
                host.Parametros = "";
            }

            // Unloaded straight after loading, so only load and unload are exercised. The form
            // below just keeps a message loop running.
            // args[0], when given, is the guest DLL and args[1] the Dlls folder.
            string assemblyFile = @"C:\Users\Usuario\Temp\Oryon\Dlls\ExOcorrencias.dll";
            if (args.Length > 0) assemblyFile = args[0];
            if (args.Length > 1) host.Dlls = args[1];
            host.LoadControl(assemblyFile, "ExOcorrencias");
            host.UnloadControl();

            {
                Form f1 = new Form();
                f1.Text = "Teste";
                Application.Run(f1);
            }

            return;
        }
    }
}
