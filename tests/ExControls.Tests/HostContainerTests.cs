/*
 * Checks HostContainer's resource table, OLE color properties, ActiveX registry entries and focus
 * events. These touch shared state such as HKEY_CLASSES_ROOT, focus and open forms, so the
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExControls.Tests
{
	public class HostContainerTests
	{
		[Fact]
		public void RegistrarDeletar_UpperCasedKeys_EmptyIdIgnored()
		{
			HostContainer host = new HostContainer();
			host.Registrar("conexao", 1);
			host.Registrar("CONEXAO", 2);
			host.Registrar("", 3);
			// The second call replaces the first under "CONEXAO" and the empty ID adds nothing:
			// one entry, value 2.
			Assert.Single(host.Resources);
			Assert.Equal(2, host.Resources["CONEXAO"]);

			host.Deletar("");
			// Deletar upper-cases too, so "Conexao" removes "CONEXAO".
			host.Deletar("Conexao");
			Assert.Empty(host.Resources);
		}

		[Fact]
		public void Colors_TakeAndGiveOleInts()
		{
			HostContainer host = new HostContainer();
			host.ForeColor = 0x00FF0000;
			host.BackColor = 0x000000FF;
			// OLE 0x00FF0000 is blue because OLE keeps red in the low byte.
			Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), ((Control)host).ForeColor.ToArgb());
			Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), ((Control)host).BackColor.ToArgb());
			Assert.Equal(0x00FF0000, host.ForeColor);
		}

		[Fact]
		public void RegisterAndUnregister_WriteAndRemoveActiveXKeys()
		{
			// Same key that ActiveXCtrlHelper.ClsidKey builds: CLSID\{GUID in upper case}.
			string clsid = @"CLSID\{" + typeof(HostContainer).GUID.ToString().ToUpper() + "}";
			HostContainer.Register(typeof(HostContainer));
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(clsid))
			{
				Assert.NotNull(key.OpenSubKey("Control"));
				Assert.Equal("0", key.OpenSubKey("MiscStatus").GetValue(""));
				// 131457 is OleMiscFlags in decimal: 0x20000 + 0x100 + 0x80 + 0x1.
				Assert.Equal("131457", key.OpenSubKey(@"MiscStatus\1").GetValue(""));
				Assert.Equal("{0A83AC20-24A8-47FB-9865-7A7981326F83}", key.OpenSubKey("TypeLib").GetValue(""));
				// Major.Minor of the assembly version; build and revision are dropped.
				Assert.Equal("1.2", key.OpenSubKey("Version").GetValue(""));
			}

			HostContainer.Unregister(typeof(HostContainer));
			// A second Unregister must not throw: missing subkeys are skipped.
			HostContainer.Unregister(typeof(HostContainer));
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(clsid))
			{
				// Only the added subkeys go; the CLSID key itself remains.
				Assert.Empty(key.GetSubKeyNames());
			}
		}

		[Fact]
		public void ChildLosingFocus_RaisesLeaveAndValidating_CancelPutsFocusBack()
		{
			HostContainer host = new HostContainer();
			TextBox inside = new TextBox();
			host.Controls.Add(inside);
			bool cancel = false;
			int leave = 0, validating = 0;
			host.Leave += (s, e) => leave++;
			host.Validating += (s, e) => { validating++; e.Cancel = cancel; };
			host.Show();
			host.CreateControl();

			Form other = new Form();
			TextBox outside = new TextBox();
			other.Controls.Add(outside);
			other.Show();
			Application.DoEvents();

			inside.Focus();
			Application.DoEvents();
			// Focus moving to another form fires LostFocus on the child, and the host raises Leave
			// and Validating once for it.
			outside.Focus();
			Application.DoEvents();
			Assert.Equal(1, leave);
			Assert.Equal(1, validating);

			cancel = true;
			inside.Focus();
			Application.DoEvents();
			outside.Focus();
			Application.DoEvents();
			Assert.Equal(2, validating);
			// Validating set Cancel, so focus went back to the child inside the host.
			Assert.True(inside.Focused);
			other.Dispose();
			host.Dispose();
		}

		[Fact]
		public void HostWithNoParent_Focused_RaisesEnter()
		{
			HostContainer host = new HostContainer();
			int enter = 0;
			host.Enter += (s, e) => enter++;
			host.Show();
			host.CreateControl();

			// With no parent the host still raises Enter; only a positive count is required.
			host.Focus();
			Application.DoEvents();
			Assert.True(enter > 0);
			host.Dispose();
		}
	}
}
