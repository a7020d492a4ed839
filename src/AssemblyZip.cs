using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.IO.Compression;
using System.Windows.Forms;

namespace ExControls
{
	/// <summary>
	/// Carrega as dlls embbedded resource e as descomprime de acordo com o nome especificado.
	/// </summary>
	internal class AssemblyZip
	{
		/// <summary>
		/// Lista das dll(s) em embedded resource.
		/// </summary>
		private static List<AssemblyZipInfo> Assemblies = new List<AssemblyZipInfo>();

		/// <summary>
		/// Descomprime um byte array.
		/// </summary>
		/// <param name="gzip">Byte array comprimido</param>
		/// <returns>Byte array dodificado com bytes comprimidos removidos.</returns>
		internal static byte[] Decompress(byte[] gzip)
		{
			// Reads in 4096-byte chunks until Read returns 0, so the decompressed size does not
			// have to be known beforehand.
			using (GZipStream stream = new GZipStream(new MemoryStream(gzip),
				  CompressionMode.Decompress))
			{
				const int size = 4096;
				byte[] buffer = new byte[size];
				using (MemoryStream memory = new MemoryStream())
				{
					int count = 0;
					do
					{
						count = stream.Read(buffer, 0, size);
						if (count > 0)
						{
							memory.Write(buffer, 0, count);
						}
					}
					while (count > 0);
					return memory.ToArray();
				}
			}
		}

		/// <summary>
		/// Carrega as dlls em embedded resource.
		/// </summary>
		private static void LoadResources()
		{
			//carrega o inefo das dlls a partir dos recursos do programa
			var asm = Assembly.GetExecutingAssembly();
			foreach (string resourceName in asm.GetManifestResourceNames())
			{
				using (Stream resource = asm.GetManifestResourceStream(resourceName))
				using (IResourceReader reader = new ResourceReader(resource))
				{
					foreach (DictionaryEntry item in reader)
					{
						if (item.Value is byte[])
						{
							byte[] buffer = (item.Value as byte[]);
							// Only gzip data using deflate, with the file-name flag as its only
							// flag, is taken. With no extra field, the stored name starts right
							// after the 10-byte header.
							if (buffer[0] == 0x1F && buffer[1] == 0x8B && buffer[2] == 8 && buffer[3] == 8)
							{
								int start = 10;
								// The name ends at the first zero byte. For example, a 7-character
								// name at offset 10 puts the zero at 17, giving 7 bytes.
								int end = Array.FindIndex<byte>(buffer, start, f => f == 0x00);
								byte[] rawname = new byte[end - start];
								Array.Copy(buffer, start, rawname, 0, end - start);
								string name = Encoding.Default.GetString(rawname);
								if (!Assemblies.Exists(f => f.Nome == name))
								{
									Assemblies.Add(new AssemblyZipInfo(name, ref buffer));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Carrega o assembly da dll de acordo com o nome fornecido.
		/// </summary>
		/// <param name="nome">Nome da dll.</param>
		/// <returns>Assembly da dll embedded resource solicitada.</returns>
		public static Assembly Load(string nome)
		{
			// Resources are scanned only while the list is empty, so the scan repeats on every
			// call if nothing was found.
			if (Assemblies.Count == 0)
			{
				LoadResources();
			}
			// The match ignores letter case. The result is null when no name matches or the load
			// failed.
			return (from item in Assemblies
					where item.Nome.ToLower() == nome.ToLower()
					select item.GetAssembly()).FirstOrDefault();
		}
	}
}
