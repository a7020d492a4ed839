using System;
using System.Reflection;

namespace ExControls
{
	/// <summary>
	/// Classe que contem as informações e o assembly do dll em embedded resource. 
	/// </summary>
	internal class AssemblyZipInfo
	{
		private string fNome;
		private byte[] fBuffer;
		private Assembly fAssembly;
		private bool fError;

		public AssemblyZipInfo(string nome, ref byte[] buffer)
		{
			fNome = nome;
			fBuffer = buffer;
		}
		/// <summary>
		/// Nome da dll
		/// </summary>
		public string Nome
		{
			get
			{
				return fNome;
			}
		}
		/// <summary>
		/// Buffer da dll em bytes.
		/// </summary>
		public byte[] Buffer
		{
			get
			{
				return fBuffer;
			}
		}

		/// <summary>
		/// Decompresses and loads on the first call, then caches the result. A failed load sets
		/// Error but leaves the cache null, so every later call tries to load again.
		/// </summary>
		public Assembly GetAssembly()
		{
			if (fAssembly == null)
			{
				try
				{
					fAssembly = Assembly.Load(AssemblyZip.Decompress(Buffer));
				}
				catch (Exception)
				{
					fError = true;
					fAssembly = null;
				}
			}
			return fAssembly;
		}

		public bool Error
		{
			get
			{
				return fError;
			}
		}
	}
}
