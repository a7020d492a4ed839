using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ExControls
{
	/// <summary>
	/// Ajuda o HostContainer a funcionar como controle ActiveX: cores OLE, registro COM e foco.
	/// </summary>
	internal static class ActiveXCtrlHelper
	{
		/// <summary>
		/// OLEMISC_SETCLIENTSITEFIRST | OLEMISC_INSIDEOUT | OLEMISC_CANTLINKINSIDE | OLEMISC_RECOMPOSEONRESIZE.
		/// </summary>
		private const int OleMiscFlags = 0x20000 | 0x100 | 0x80 | 0x1;

		/// <summary>
		/// Cor OLE no formato 0x00BBGGRR.
		/// </summary>
		internal static int GetOleColorFromColor(Color color)
		{
			return ColorTranslator.ToOle(color);
		}

		internal static Color GetColorFromOleColor(int oleColor)
		{
			return ColorTranslator.FromOle(oleColor);
		}

		/// <summary>
		/// Acrescenta às chaves do regasm o que faz a classe ser vista como controle ActiveX.
		/// </summary>
		internal static void RegasmRegisterControl(Type t)
		{
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ClsidKey(t)))
			{
				key.CreateSubKey("Control").Close();

				using (RegistryKey miscStatus = key.CreateSubKey("MiscStatus"))
				{
					miscStatus.SetValue("", "0");
					using (RegistryKey aspect = miscStatus.CreateSubKey("1"))
						aspect.SetValue("", OleMiscFlags.ToString());
				}

				object[] libGuid = t.Assembly.GetCustomAttributes(typeof(GuidAttribute), false);
				using (RegistryKey typeLib = key.CreateSubKey("TypeLib"))
					typeLib.SetValue("", "{" + ((GuidAttribute)libGuid[0]).Value + "}");

				Version version = t.Assembly.GetName().Version;
				using (RegistryKey versionKey = key.CreateSubKey("Version"))
					versionKey.SetValue("", string.Format("{0}.{1}", version.Major, version.Minor));
			}
		}

		/// <summary>
		/// Remove o que RegasmRegisterControl gravou; chaves ausentes são ignoradas.
		/// </summary>
		internal static void RegasmUnregisterControl(Type t)
		{
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(ClsidKey(t), true))
			{
				if (key == null)
					return;

				key.DeleteSubKey("Control", false);
				key.DeleteSubKeyTree("MiscStatus", false);
				key.DeleteSubKey("TypeLib", false);
				key.DeleteSubKey("Version", false);
			}
		}

		private static string ClsidKey(Type t)
		{
			return @"CLSID\{" + t.GUID.ToString().ToUpper() + "}";
		}

		/// <summary>
		/// Liga o handler ao LostFocus do controle e de todos os controles dentro dele.
		/// </summary>
		internal static void WireUpHandlers(Control control, EventHandler handler)
		{
			control.LostFocus += handler;
			foreach (Control child in control.Controls)
				WireUpHandlers(child, handler);
		}

		/// <summary>
		/// Para o LostFocus do próprio host, faz o que o ValidationHandler faz para os filhos:
		/// um container COM não dispara Leave nem Validating para um controle .NET.
		/// </summary>
		internal static void HandleFocus(UserControl host)
		{
			HostContainer container = host as HostContainer;
			if (container != null)
				container.ValidationHandler(host, EventArgs.Empty);
		}
	}
}
