/*
 * Hosts a Windows Forms control loaded from a DLL inside a COM-visible user control and relays the
 * guest's events to the COM side. The string overload of LoadControl creates an AppDomain with a
 * restricted permission set and the Dlls folder as base. It loads the DLL's bytes, picks a Control
 * subclass by case-insensitive simple name and creates it, then hands it to the Control overload
 * to be docked and wired. The guest's events reach ObjectEvent and ObjectClassEvent as string
 * parameters, and host methods forward to the guest by reflection or through the Guest wrapper. A
 * static AssemblyResolve handler searches the guest DLL's folder, then AssemblyZip, then a Dlls
 * folder, and UnloadControl tears the domain down.
 */
namespace ExControls
{
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Security.Policy;
    using System.Windows.Forms;

    /// <summary>
    /// Exposed to COM only through IHostContainer, since no class interface is generated, with its
    /// COM events described by IHostContainerEvents.
    /// </summary>
    [Guid("E9CC7814-8C40-4B9C-864F-6A9722A7D8A0"), ClassInterface(ClassInterfaceType.None), ComVisible(true), ComSourceInterfaces(typeof(IHostContainerEvents))]
    public class HostContainer : UserControl, IHostContainer
    {
        public HostContainer()
        {
            // The handler is static and process-wide, so an earlier instance's subscription is
            // removed first and a missing DLL is looked up and reported only once.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            // Runs the control-created hook during construction instead of waiting for a window
            // handle.
            this.OnCreateControl();
        }

        private static string fAppNome;
        /// <summary>
        /// Built once from the executing assembly's version and cached in the static field; version
        /// 3.5.42 gives "(3.05.042)" after the fixed text.
        /// </summary>
        public static string AppNome
        {
            get
            {
                if (fAppNome == null)
                {
                    var v = Assembly.GetExecutingAssembly().GetName().Version;
                    fAppNome = string.Format("Extensão de componentes Oryon ({0}.{1:00}.{2:000})", v.Major, v.Minor, v.Build);
                }

                return fAppNome;
            }
        }

        /// <summary>
        /// Raised once per guest event, with every parameter value already turned into a string.
        /// </summary>
        public event ObjectEventHandler ObjectEvent;
        /// <summary>
        /// Raised by SetTemaAtual after a numeric theme has been applied.
        /// </summary>
        public event ResizeEventHandler ResizeEvent;

        /// <summary>
        /// Replaced on each LoadControl(Control) call; it turns the guest's events into EventDef
        /// values.
        /// </summary>
        private EventListener Listener = null;
        /// <summary>
        /// Sets up a guest that already exists; the string overload calls it after creating the
        /// instance, and it also sets GuestType, GuestAssembly and GuestProp from that control.
        /// </summary>
        internal void LoadControl(Control control)
        {
            this.GuestControl = control;
            this.GuestType = control.GetType();
            this.GuestAssembly = this.GuestType.Assembly;
            this.GuestProp = new Guest(control);

            try
            {
                // Gives the guest a reference to this host when it has a SetHost method of any
                // visibility; a guest without one, or one that throws, is hosted anyway.
                control.GetType().InvokeMember("SetHost", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, control, new object[] { this });
            }
            catch (Exception ex)
            {
            }

            // The host takes the guest's designed size before the guest is docked, so the host
            // opens at that size and Fill then makes the guest follow later host resizes.
            this.Location = new Point(0, 0);
            this.Size = control.Size;
            control.Dock = System.Windows.Forms.DockStyle.Fill;

            // Adding the guest runs OnControlAdded, which passes it with ValidationHandler to the
            // helper.
            this.Controls.Add(control);
            control.Visible = true;
            this.Listener = new EventListener(control);
            this.Listener.ObjectEvent += new Action<EventDef>(Listener_ObjectEvent);
        }

        /// <summary>
        /// Text that int.TryParse rejects changes nothing; "2899" sets TemaAtual to 2899, asks the
        /// guest to rebuild its interface, then raises ResizeEvent.
        /// </summary>
        public void SetTemaAtual(string temaAtual)
        {
            int ta = 0;
            if (int.TryParse(temaAtual, out ta))
            {
                this.TemaAtual = ta;
                this.InitInterface();

                if (this.ResizeEvent != null)
                    this.ResizeEvent();
            }
        }

        /// <summary>
        /// Only the string overload of LoadControl sets this, so only guests loaded from a file can
        /// be unloaded.
        /// </summary>
        private System.AppDomain GuestDomain;
        private System.Reflection.Assembly GuestAssembly;
        private System.Windows.Forms.Control GuestControl;
        private System.Type GuestType;
        private Guest GuestProp;

        /// <summary>
        /// Returns true only when the class was found, was a Control subclass, was instantiated and
        /// was hosted; every failure shows a message box and returns false.
        /// </summary>
        public bool LoadControl(string assemblyFile, string className)
        {
            System.Windows.Forms.Control ResultControl = null;
            System.Reflection.Assembly currentAssembly = null;
            System.Type guestType = null;

            // Empty arguments only warn and loading continues. An empty file name then fails
            // inside the try block below and is reported as a DLL that was not loaded; an empty
            // class name matches no class.
            if (string.IsNullOrEmpty(assemblyFile)) MessageBox.Show("AssemblyFile não encontrado!");
            if (string.IsNullOrEmpty(className)) MessageBox.Show("Classe não informada!");

            try
            {
                // The permission set starts empty and grants only execution, full file access to
                // the Dlls folder and to the guest DLL's folder, and all windows and clipboard.
                PermissionSet pset = new PermissionSet(PermissionState.None);
                pset.AddPermission(new SecurityPermission(SecurityPermissionFlag.Execution));

                pset.AddPermission(new FileIOPermission(FileIOPermissionAccess.AllAccess, this.Dlls));
                pset.AddPermission(new FileIOPermission(FileIOPermissionAccess.AllAccess, Path.GetDirectoryName(assemblyFile)));
                pset.AddPermission(new UIPermission(UIPermissionWindow.AllWindows, UIPermissionClipboard.AllClipboard));

                // The new domain probes the Dlls folder, so Dlls needs to be set before this call,
                // and shadow copying is turned on for assemblies it loads from there.
                AppDomainSetup domaininfo = new AppDomainSetup();
                domaininfo.ApplicationBase = this.Dlls;
                domaininfo.PrivateBinPath = this.Dlls;
                domaininfo.ShadowCopyFiles = "true";

                Evidence adevidence = AppDomain.CurrentDomain.Evidence;

                // Stored in a static before loading so the resolve handler can find the guest's
                // dependencies in its own folder; as a static, the last call from any instance
                // wins.
                fAlternativePath = Path.GetDirectoryName(assemblyFile);
                this.GuestDomain = AppDomain.CreateDomain("Oryon.Controls", adevidence, domaininfo, pset);
                // The assembly is loaded from a byte array read here rather than from its path.
                this.GuestAssembly = this.GuestDomain.Load(File.ReadAllBytes(assemblyFile));

                currentAssembly = this.GuestAssembly;
            }
            catch (Exception ex)
            {
                // A missing file, a bad image or a denied permission all end here and produce the
                // "DLL não carregada" message below.
                currentAssembly = null;
            }

            if (currentAssembly != null)
            {
                var assemblyTypes = currentAssembly.GetTypes();
                // Matches the simple type name only, ignoring case and namespace, so
                // "exocorrencias" finds a class ExOcorrencias; if two namespaces hold that name,
                // the first in GetTypes order is used.
                guestType = assemblyTypes.Where(item => string.Equals(item.Name, className, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                if (guestType != null)
                {
                    // IsSubclassOf is strict, so Control itself is refused and only derived
                    // classes are accepted.
                    if (!guestType.IsSubclassOf(typeof(Control)))
                    {
                        guestType = null;
                        MessageBox.Show("Classe não é uma especialização de Control!");
                    }
                }
                else
                {
                    MessageBox.Show("A opção selecionada não está disponível!", AppNome, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                MessageBox.Show(string.Format("DLL não carregada. ({0})!", assemblyFile), AppNome, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (guestType != null)
            {
                try
                {
                    // Needs a public parameterless constructor; a missing one, or one that throws,
                    // is reported below with the full exception text.
                    ResultControl = (System.Windows.Forms.Control)Activator.CreateInstance(guestType);
                }
                catch (Exception ex)
                {
                    ResultControl = null;
                    MessageBox.Show(string.Format("Erro ao criar objeto ({0}), da DLL ({1})!\n{2}", className, assemblyFile, ex.ToString()), AppNome, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            if (ResultControl != null)
                this.LoadControl(ResultControl);

            return !(ResultControl == null);
        }

        /// <summary>
        /// Does nothing for a guest passed straight to LoadControl(Control), since GuestDomain is
        /// then null.
        /// </summary>
        public void UnloadControl()
        {
            if (this.GuestDomain != null)
            {
                try
                {
                    // References are dropped before unloading and then a collection is forced; if
                    // Unload throws, the error is swallowed and GuestDomain stays set, so a later
                    // call tries again.
                    this.GuestControl = null;
                    this.GuestAssembly = null;

                    AppDomain.Unload(this.GuestDomain);
                    System.GC.Collect();
                    this.GuestDomain = null;
                }
                catch (Exception ex)
                {
                }
            }
        }

        #region Eventos

        /// <summary>
        /// Copies the EventDef into a GuestEventInfo with null values turned into empty strings; an
        /// event "Salvar" with Id=5 and Obs=null gives the pairs ("Id","5") and ("Obs","").
        /// </summary>
        void Listener_ObjectEvent(EventDef obj)
        {
            GuestEventInfo info = new GuestEventInfo(obj.Name);

            String eName;
            Object eValue;
            foreach (EventValue eventValue in obj.Parameters)
            {
                eName = eventValue.Name;
                eValue = eventValue.Value;
                if (eValue == null) eValue = string.Empty;
                else eValue = eValue.ToString();

                info.EventParameters.Add(new GuestEventParameter(eName, eValue));
            }

            if (this.ObjectEvent != null)
                this.ObjectEvent(info);
            else
            {
                try
                {
                    this.ObjectEvent(info);
                }
                catch (Exception ex)
                {
                }
            }


            {
                try
                {
                    // ObjectClassEvent receives the event as one pipe-joined string, name first
                    // and then values; the example above becomes "Salvar|5|".
                    if (this.ObjectClassEvent != null)
                    {
                        var eventStr = new List<string>();
                        eventStr.Add(obj.Name);
                        eventStr.AddRange(obj.Parameters.Select(item => item.Value == null ? string.Empty : item.Value.ToString()).ToArray());

                        var eventID = string.Join("|", eventStr.ToArray());
                        // Late-bound call to the object's DotNetRaiseEvent method; any failure,
                        // including a missing method, is swallowed.
                        this.ObjectClassEvent.GetType().InvokeMember("DotNetRaiseEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, this.ObjectClassEvent, new object[] { eventID });
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // 0x0007 is WM_SETFOCUS; the host raises Enter itself when its own window gains focus.
            if (m.Msg == 0x0007)
            {
                OnEnter(EventArgs.Empty);
            }
            else if ((m.Msg == 0x0210) && (unchecked((int)(long)m.WParam) == 0x201 || unchecked((int)(long)m.WParam) == 0x204))
            {
                // Reached for WM_PARENTNOTIFY whose wParam is WM_LBUTTONDOWN or WM_RBUTTONDOWN, a
                // button press on a child; Enter is raised only when focus is not already inside
                // the host.
                if (!ContainsFocus)
                {
                    OnEnter(EventArgs.Empty);
                }
            }

            else if (m.Msg == 0x0002)//WM_DESTROY
            {
                // The host disposes itself when its window is destroyed; the checks keep Dispose
                // from running again while disposal is under way.
                if (!this.IsDisposed && !this.Disposing)
                    this.Dispose();
            }

            // Every message, including those handled above, still reaches the base handler.
            base.WndProc(ref m);
        }

        #endregion

        #region Registro

        /// <summary>
        /// This is called whenever a .NET activeX control is going to be
        /// registered for COM use.
        /// </summary>
        [ComRegisterFunctionAttribute,
         EditorBrowsable(EditorBrowsableState.Never)]
        public static void Register(Type t)
        {
            try
            {
                // Rethrowing keeps regasm reporting the failure instead of registering a
                // half-set-up control.
                ActiveXCtrlHelper.RegasmRegisterControl(t);
            }
            catch (Exception exc)
            {
                throw;
            }
        }

        /// <summary>
        /// This is called whenever a .NET activeX is having it's
        /// COM registration removed via regasm /u from 
        /// the command line.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), ComUnregisterFunctionAttribute]
        public static void Unregister(Type t)
        {
            try
            {
                ActiveXCtrlHelper.RegasmUnregisterControl(t);
            }
            catch (Exception exc)
            {
                throw;
            }

        }


        #endregion


        #region Trap for invalidcast and broken events (ActiveX messing things up)
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // The helper is called after the base handler, so the normal LostFocus event has
            // already run.
            ActiveXCtrlHelper.HandleFocus(this);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            // Runs for each added child, including the guest from LoadControl, passing
            // ValidationHandler to the helper together with that control.
            ActiveXCtrlHelper.WireUpHandlers(e.Control, this.ValidationHandler);
        }
        #endregion

        #region "Eventos ADD vb6"

        [ComVisible(false)]
        public delegate void ObjectEventHandler(GuestEventInfo info);

        [ComVisible(false)]
        public delegate void ResizeEventHandler();

        [ComVisible(false)]
        public delegate void ClickEventHandler();

        /// <summary>
        /// Hides the inherited Click with a parameterless event, raised from OnClick after the base
        /// handlers.
        /// </summary>
        public event ClickEventHandler Click;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.Click != null) this.Click();
        }

        #endregion


        #region Evento Validações

        /// <summary>
        /// Acts only once focus has left the host and all its children; it raises Leave, then
        /// Validating, and if that is cancelled with an active child, focus goes back there and
        /// Validated is skipped.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e)
        {
            if (this.ContainsFocus)
                return;

            this.OnLeave(e);

            // With CausesValidation off, only Leave is raised.
            if (this.CausesValidation)
            {
                CancelEventArgs evCancel = new CancelEventArgs();

                this.OnValidating(evCancel);
                if (evCancel.Cancel && this.ActiveControl != null)
                {
                    this.ActiveControl.Focus();

                    return;
                }

                this.OnValidated(e);
            }
        }

        #endregion


        private bool fFixedSizeForm = true;

        /// <summary>
        /// Like the other string properties below, the getter never returns null: a null that was
        /// stored reads back as an empty string.
        /// </summary>
        public string Parametros { get { if (fParametros == null) fParametros = string.Empty; return fParametros; } set { fParametros = value; } }
        /// <summary>
        /// Same version format as AppNome without the name text, e.g. "3.05.042".
        /// </summary>
        public string ExVersao
        {
            get
            {
                if (fExVersao == null)
                {
                    var v = Assembly.GetExecutingAssembly().GetName().Version;
                    fExVersao = string.Format("{0}.{1:00}.{2:000}", v.Major, v.Minor, v.Build);
                }
                return fExVersao;
            }
        }

        /// <summary>
        /// Used by LoadControl both as the new domain's base and private bin path and as a file
        /// permission path.
        /// </summary>
        public string Dlls { get { if (fDlls == null) fDlls = string.Empty; return fDlls; } set { fDlls = value; } }

        /// <summary>
        /// Any object with a DotNetRaiseEvent(string) method, called late-bound from
        /// Listener_ObjectEvent.
        /// </summary>
        public object ObjectClassEvent { get { return fObjectClassEvent; } set { fObjectClassEvent = value; } }

        public string LicFilial { get { if (fLicFilial == null) fLicFilial = string.Empty; return fLicFilial; } set { fLicFilial = value; } }
        public string LicNome { get { if (fLicNome == null) fLicNome = string.Empty; return fLicNome; } set { fLicNome = value; } }
        public string LicEndereco { get { if (fLicEndereco == null) fLicEndereco = string.Empty; return fLicEndereco; } set { fLicEndereco = value; } }
        public string LicBairro { get { if (fLicBairro == null) fLicBairro = string.Empty; return fLicBairro; } set { fLicBairro = value; } }
        public string LicCidade { get { if (fLicCidade == null) fLicCidade = string.Empty; return fLicCidade; } set { fLicCidade = value; } }
        public string LicCEP { get { if (fLicCEP == null) fLicCEP = string.Empty; return fLicCEP; } set { fLicCEP = value; } }
        public string LicUF { get { if (fLicUF == null) fLicUF = string.Empty; return fLicUF; } set { fLicUF = value; } }
        public string LicTelefone { get { if (fLicTelefone == null) fLicTelefone = string.Empty; return fLicTelefone; } set { fLicTelefone = value; } }
        public string LicCNPJ { get { if (fLicCNPJ == null) fLicCNPJ = string.Empty; return fLicCNPJ; } set { fLicCNPJ = value; } }
        public string LicIE { get { if (fLicIE == null) fLicIE = string.Empty; return fLicIE; } set { fLicIE = value; } }
        public string LicVersao { get { if (fLicVersao == null) fLicVersao = string.Empty; return fLicVersao; } set { fLicVersao = value; } }
        public string LicMaquina { get { if (fLicMaquina == null) fLicMaquina = string.Empty; return fLicMaquina; } set { fLicMaquina = value; } }

        public string DbArquivo { get { if (fDbArquivo == null) fDbArquivo = string.Empty; return fDbArquivo; } set { fDbArquivo = value; } }
        public string DbServidor { get { if (fDbServidor == null) fDbServidor = string.Empty; return fDbServidor; } set { fDbServidor = value; } }
        public string DbDatabase { get { if (fDbDatabase == null) fDbDatabase = string.Empty; return fDbDatabase; } set { fDbDatabase = value; } }
        public string DbUsuario { get { if (fDbUsuario == null) fDbUsuario = string.Empty; return fDbUsuario; } set { fDbUsuario = value; } }
        public string DbSenha { get { if (fDbSenha == null) fDbSenha = string.Empty; return fDbSenha; } set { fDbSenha = value; } }
        public int DbTipo { get { return fDbTipo; } set { fDbTipo = value; } }

        public int IDUsuario { get { return fIDUsuario; } set { fIDUsuario = value; } }
        public int IDUnidade { get { return fIDUnidade; } set { fIDUnidade = value; } }

        /// <summary>
        /// Hides the inherited color with an int, converted by the helper in both directions, so
        /// COM clients read and write an OLE color value.
        /// </summary>
        public int ForeColor
        {
            get { return ActiveXCtrlHelper.GetOleColorFromColor(base.ForeColor); }
            set { base.ForeColor = ActiveXCtrlHelper.GetColorFromOleColor(value); }
        }

        public int BackColor
        {
            get { return ActiveXCtrlHelper.GetOleColorFromColor(base.BackColor); }
            set { base.BackColor = ActiveXCtrlHelper.GetColorFromOleColor(value); }
        }

        public bool FixedSizeForm { get { return fFixedSizeForm; } set { fFixedSizeForm = value; } }

        public bool FixedPosition { get { return fFixedPosition; } set { fFixedPosition = value; } }

        public bool MinButton { get { return fMinButton; } set { fMinButton = value; } }

        public bool MaxButton { get { return fMaxButton; } set { fMaxButton = value; } }

        public string Caption { get { if (fCaption == null) fCaption = string.Empty; return fCaption; } set { fCaption = value; } }

        public int TemaAtual { get { return fTemaAtual; } set { fTemaAtual = value; } }

        #region Metodos Host

        /// <summary>
        /// Calls the guest's Inicializar by reflection at any visibility; with no guest loaded, or
        /// no such method, the exception is swallowed and nothing happens.
        /// </summary>
        public void Inicializar()
        {
            try
            {
                GuestControl.GetType().InvokeMember("Inicializar", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, GuestControl, null);
            }
            catch (Exception ex)
            {
            }
        }

        public bool PodeFecharForm()
        {
            return true;
        }

        public void InitInterface()
        {
            try
            {
                GuestControl.GetType().InvokeMember("InitInterface", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, GuestControl, null);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Forwards to the Guest wrapper, which exists only after LoadControl; called earlier, the
        /// NullReferenceException reaches the caller, unlike Inicializar.
        /// </summary>
        public void Carregar(String codigo)
        {
            this.GuestProp.Carregar(codigo);
        }

        public void Gravar(String codigo)
        {
            this.GuestProp.Gravar(codigo);
        }

        public void Excluir(String codigo)
        {
            this.GuestProp.Excluir(codigo);
        }

        public void Limpar()
        {
            this.GuestProp.Limpar();
        }

        public bool Alterado { get { return fAlterado; } set { fAlterado = value; } }

        #endregion

        #region Executar & DotNetRaiseEvent

        /// <summary>
        /// Passes the text to the guest through the Guest wrapper and returns its answer, with the
        /// same need for a loaded guest as Carregar.
        /// </summary>
        public string Executar(string parametros)
        {
            return this.GuestProp.Executar(parametros);
        }

        #endregion

        #region Resources

        /// <summary>
        /// Created on first read, so callers never see null.
        /// </summary>
        public Dictionary<string, object> Resources { get { if (fResources == null) fResources = new Dictionary<string, object>(); return fResources; } }

        /// <summary>
        /// Keys are upper-cased, so "Cliente" and "CLIENTE" are one entry, and a repeated key
        /// replaces the stored value; a null or empty ID is ignored.
        /// </summary>
        public void Registrar(string ID, object value)
        {
            if (!string.IsNullOrEmpty(ID))
            {
                ID = ID.ToUpper();

                if (!this.Resources.ContainsKey(ID))
                    this.Resources.Add(ID, value);
                else
                    this.Resources[ID] = value;
            }
        }

        /// <summary>
        /// Upper-cases the ID the same way as Registrar; an unknown, null or empty ID is a no-op.
        /// </summary>
        public void Deletar(string ID)
        {
            if (!string.IsNullOrEmpty(ID))
            {
                ID = ID.ToUpper();
                if (this.Resources.ContainsKey(ID))
                    this.Resources.Remove(ID);
            }
        }

        #endregion

        #region interface Propiary IHostContainer

        /// <summary>
        /// The explicit interface members map straight onto the control's own size, visibility and
        /// enabled state.
        /// </summary>
        int IHostContainer.Height { get { return this.Height; } set { this.Height = value; } }

        int IHostContainer.Width { get { return this.Width; } set { this.Width = value; } }

        bool IHostContainer.Visible { get { return this.Visible; } set { this.Visible = value; } }

        bool IHostContainer.Enabled { get { return this.Enabled; } set { this.Enabled = value; } }

        #endregion

        /// <summary>
        /// True only when both arrays have the same length and each parameter type equals the given
        /// type at the same position; (string, int) matches {string, int} but not {string, long}.
        /// types must not be null.
        /// </summary>
        private bool GetGuestMethodArguments(ParameterInfo[] parameters, Type[] types)
        {
            bool result = true;

            if (parameters.Length != types.Length)
                result = false;

            if (result)
            {
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (!parameters[i].ParameterType.Equals(types[i]))
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the first instance method whose name matches ignoring case and whose signature
        /// matches exactly; it returns null before a guest is loaded, and a null name matches
        /// nothing.
        /// </summary>
        private MethodInfo GetGuestMethod(String name, Type[] types)
        {
            MethodInfo found = null;

            if (this.GuestType != null)
            {
                if (name == null) name = string.Empty;

                var lstMethods = this.GuestType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                found = lstMethods.Where(item => item.Name.ToLower() == name.ToLower() && GetGuestMethodArguments(item.GetParameters(), types)).FirstOrDefault();
            }

            return found;
        }

        /// <summary>
        /// Unlike GetGuestMethod, the lookup is by exact, case-sensitive name.
        /// </summary>
        private PropertyInfo GetGuestProperty(String name, Type type)
        {
            PropertyInfo found = null;

            if (this.GuestType != null)
            {
                if (name == null) name = string.Empty;
                found = this.GuestType.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            return found;
        }



        private static Assembly GuestDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return CurrentDomain_AssemblyResolve(sender, args);
        }

        /// <summary>
        /// Search order is the last guest DLL's folder, then AssemblyZip, then a Dlls folder; if
        /// all fail, the user is told and the thread's message loop is ended.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyName = (new AssemblyName(args.Name)).Name;
            if (assemblyName == "dao")
                assemblyName = "Interop." + assemblyName;

            // Satellite resources, serializer assemblies and stdole get null without a message,
            // leaving the runtime's own handling of those names in place.
            if (assemblyName.ToUpper().EndsWith("resources".ToUpper())) return null;
            if (assemblyName.ToUpper().Contains("XmlSerializers".ToUpper())) return null;
            if (assemblyName.ToUpper().Contains("stdole".ToUpper())) return null;

            assemblyName += ".dll";

            Assembly result = null;

            if (!string.IsNullOrEmpty(fAlternativePath) &&
                System.IO.Directory.Exists(fAlternativePath) &&
                System.IO.File.Exists(System.IO.Path.Combine(fAlternativePath, assemblyName)))
            {
                result = Assembly.LoadFrom(System.IO.Path.Combine(fAlternativePath, assemblyName));
            }
            else
            {
                result = AssemblyZip.Load(assemblyName);
            }

            if (result == null)
            {
                String dllPath = null;
                
                // If the base directory is itself named Dlls, ignoring case, the file is looked
                // for beside it; otherwise in a Dlls subfolder, so a base of C:\App gives
                // C:\App\Dlls\Foo.dll.
                if(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Name.ToUpper() == "Dlls".ToUpper())
                    dllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName);
                else
                {
                    dllPath = Path.Combine("Dlls", assemblyName);
                    dllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllPath);
                }

                if (System.IO.File.Exists(dllPath))
                {
                    try
                    {
                        result = Assembly.LoadFrom(dllPath);
                    }
                    catch (Exception ex)
                    {
                        dllPath = (new FileInfo(dllPath)).FullName;
                        MessageBox.Show(string.Format("A DLL {0}.\nNão pode ser carregada!", dllPath), AppNome, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // After the message, the current thread's message loop is ended and null
                        // is returned, so the load that asked for this assembly fails.
                        Application.ExitThread();
                    }
                }
                else
                {
                    dllPath = (new FileInfo(dllPath)).FullName;
                    MessageBox.Show(string.Format("O arquivo {0}.\nNão foi encontrado!", dllPath), AppNome, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.ExitThread();
                }
            }

            return result;
        }

        private string fParametros;
        private string fExVersao;
        private string fDlls;
        /// <summary>
        /// Static, so it is shared by every HostContainer and by the static resolve handler.
        /// </summary>
        private static string fAlternativePath = null;
        private object fObjectClassEvent;

        private string fLicFilial;
        private string fLicNome;
        private string fLicEndereco;
        private string fLicBairro;
        private string fLicCidade;
        private string fLicCEP;
        private string fLicUF;
        private string fLicTelefone;
        private string fLicCNPJ;
        private string fLicIE;
        private string fLicVersao;
        private string fLicMaquina;

        private string fDbArquivo;
        private string fDbServidor;
        private string fDbDatabase;
        private string fDbUsuario;
        private string fDbSenha;
        private int fDbTipo;

        private int fIDUsuario;
        private int fIDUnidade;

        private bool fFixedPosition;
        private string fCaption;
        private int fTemaAtual;
        private bool fAlterado = false;

        private bool fMinButton = true;
        private bool fMaxButton = true;

        private Dictionary<string, object> fResources;
    }
}
