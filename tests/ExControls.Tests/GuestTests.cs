/*
 * Exercises how HostContainer loads a guest control from a DLL, reports each load failure through
 * a message box, unloads the guest's AppDomain, forwards host calls and guest events, and resolves
 * assemblies. Guests come from this test assembly or from the ExOcorrencias build output.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Garlavel.Testes;
using Xunit;

namespace ExControls.Tests
{
	public class GuestTests
	{
		static readonly string TestDll = typeof(GuestTeste).Assembly.Location;
		/// <summary>
		/// Resolved against the test output folder, so it depends on the build layout of both
		/// projects.
		/// </summary>
		static readonly string StubDll = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
			@"../../../../../stubs/ExOcorrencias/bin/Debug/net48/ExOcorrencias.dll"));

		static HostContainer NewHost()
		{
			HostContainer host = new HostContainer();
			host.Dlls = Path.GetDirectoryName(TestDll);
			return host;
		}

		/// <summary>
		/// Runs the action, closes the message box that it shows and returns its text (null when none).
		/// </summary>
		static string Message(Action action)
		{
			string text = null;
			// A WinForms Timer ticks only while a message loop runs; the modal message box
			// supplies that loop, so the tick can find and close the box while action() is still
			// blocked in it.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms)
				{
					// Only a form that declares a non-public instance field msgbox_text counts as
					// the message box; other open forms are skipped.
					FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
					if (field != null)
					{
						text = (string)field.GetValue(form);
						form.Close();
						// Closing a form removes it from OpenForms, so the loop must stop before
						// enumerating the changed collection.
						break;
					}
				}
			};
			timer.Start();
			action();
			// Stopped once action returns, so a box shown later is not closed by this timer.
			timer.Stop();
			return text;
		}

		[Fact]
		public void LoadControl_FindsClassIgnoringCase_SetsHostAndDocksFill()
		{
			HostContainer host = NewHost();
			// The lower-case name still finds GuestTeste: the class lookup ignores case.
			Assert.True(host.LoadControl(TestDll, "guestteste"));

			GuestTeste guest = Assert.IsType<GuestTeste>(Assert.Single(host.Controls));
			// The guest's SetHost received the HostContainer itself.
			Assert.Same(host, guest.Host);
			Assert.Equal(DockStyle.Fill, guest.Dock);
			// GuestTeste.Executar returns void, and the host answers with an empty string.
			Assert.Equal("", host.Executar("x"));
		}

		[Fact]
		public void LoadControl_Failures_ShowTheirMessageAndReturnFalse()
		{
			bool loaded = true;
			// Each failure uses a fresh host; the message prefix tells which stage failed: missing
			// class, non-Control type, throwing constructor, unreadable file.
			Assert.StartsWith("A opção selecionada não está disponível!", Message(() => loaded = NewHost().LoadControl(TestDll, "Ausente")));
			Assert.False(loaded);
			Assert.StartsWith("Classe não é uma especialização de Control!", Message(() => loaded = NewHost().LoadControl(TestDll, "NaoControle")));
			Assert.False(loaded);
			Assert.StartsWith("Erro ao criar objeto (GuestQueFalha)", Message(() => loaded = NewHost().LoadControl(TestDll, "GuestQueFalha")));
			Assert.False(loaded);
			Assert.StartsWith("DLL não carregada.", Message(() => loaded = NewHost().LoadControl("/nao/existe/Guest.dll", "Guest")));
			Assert.False(loaded);
		}

		[Fact]
		public void UnloadControl_UnloadsGuestDomain()
		{
			HostContainer host = NewHost();
			// Unloading with nothing loaded must not throw.
			host.UnloadControl();
			Assert.True(host.LoadControl(TestDll, "GuestTeste"));
			// After unload, any access to the AppDomain proxy throws AppDomainUnloadedException.
			AppDomain domain = (AppDomain)typeof(HostContainer).GetField("GuestDomain", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host);

			host.UnloadControl();
			Assert.Throws<AppDomainUnloadedException>(() => domain.FriendlyName);
		}

		[Fact]
		public void HostMethods_ReachTheGuestByName()
		{
			HostContainer host = NewHost();
			Assert.True(host.LoadControl(StubDll, "ExOcorrencias"));
			// The guest is host.Controls[0] and its TextBox is the guest's only child.
			Control box = host.Controls[0].Controls[0];

			box.Text = "Queda";
			host.Gravar("7");
			host.Limpar();
			Assert.Equal("", box.Text);
			host.Carregar("7");
			Assert.Equal("Queda", box.Text);
			Assert.Equal("Queda", host.Executar("7"));
			host.Excluir("7");
			Assert.Equal("", host.Executar("7"));
			// Gravar(null) reaches the guest's Dictionary indexer, which rejects a null key with
			// ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => host.Gravar(null));

			int resized = 0;
			host.ResizeEvent += () => resized++;
			host.BackColor = 0x0000FF;
			// A non-numeric theme is ignored: no ResizeEvent and no color change in the guest's
			// TextBox.
			host.SetTemaAtual("x");
			Assert.Equal(0, resized);
			Assert.NotEqual(host.Controls[0].BackColor, box.BackColor);
			// A numeric theme sets TemaAtual, raises ResizeEvent once and leaves the TextBox with
			// the guest's BackColor.
			host.SetTemaAtual("2899");
			Assert.Equal(2899, host.TemaAtual);
			Assert.Equal(1, resized);
			Assert.Equal(host.Controls[0].BackColor, box.BackColor);
		}

		[Fact]
		public void GuestEvents_ReachObjectEventAndObjectClassEvent()
		{
			HostContainer host = NewHost();
			ClasseDeEventos classe = new ClasseDeEventos();
			host.ObjectClassEvent = classe;
			GuestEventInfo info = null;
			int events = 0;
			host.ObjectEvent += e => { info = e; events++; };
			Assert.True(host.LoadControl(TestDll, "GuestTeste"));
			GuestTeste guest = (GuestTeste)host.Controls[0];

			// Gravado carries an int and a null; each value reaches the host as a string, 7 as "7"
			// and null as "".
			guest.Disparar(7, null);
			// A Text change does not reach ObjectEvent; the count below stays 1.
			guest.Text = "mudou";

			Assert.Equal(1, events);
			Assert.Equal("Gravado", info.Name);
			Assert.Equal(2, info.EventParameters.Count);
			Assert.Equal("7", info.EventParameters.Item(0).Value);
			Assert.Equal("", info.EventParameters.Item(1).Value);
			// ObjectClassEvent gets DotNetRaiseEvent with the name and values joined by '|', here
			// "Gravado|7|".
			Assert.Equal(new[] { "Gravado|7|" }, classe.Recebidos);
		}

		[Fact]
		public void AssemblyResolve_LooksInTheLastGuestFolder_ElseShowsNotFound()
		{
			Assert.True(NewHost().LoadControl(StubDll, "ExOcorrencias"));
			// After a guest load, Assembly.Load by simple name finds the DLL in that guest's
			// folder.
			Assert.Equal(StubDll, Assembly.Load("ExOcorrencias").Location);

			// An unresolvable name shows a not-found message naming the .dll file, and the load
			// then fails with an IOException.
			Assert.Contains("Nao.Encontrada.dll.\nNão foi encontrado!", Message(() =>
				Assert.ThrowsAny<IOException>(() => Assembly.Load("Nao.Encontrada"))));
		}
	}
}
